using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class TmpWhoHasMe : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
