using UnityEngine;

/// <summary>
/// Hides its own object on start.
/// </summary>
public class CheatButton : MonoBehaviour {

	// Use this for initialization
	void Start () {

        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        
    }
}
