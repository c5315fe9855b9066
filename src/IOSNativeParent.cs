/*
 * Deactivates its own GameObject as soon as it awakes.
 */
using UnityEngine;


public class IOSNativeParent : MonoBehaviour {
    void Awake() {
        gameObject.SetActive(false);
    }
}
