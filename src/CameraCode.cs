/*
 * Holds a ship reference; its physics-step callback does nothing.
 */
using UnityEngine;

public class CameraCode : MonoBehaviour {

    public Transform ship;

    void FixedUpdate()
    {
    }
}
