/*
 * Orients the object once, when it starts, using the main camera's position.
 */
using UnityEngine;

public class PanesLookAtCamera : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        transform.LookAt(Camera.main.transform.position);
        // Points forward along the up axis that LookAt just produced.
        transform.forward = transform.up;
    }
}
