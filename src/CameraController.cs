/*
 * Each frame moves the camera toward the target's x and y, keeping its own z, then clamps the
 * result to fixed bounds.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public Transform target;
    public float speed;
    /// <summary>
    /// Order is min x, max x, max y, min y, as the clamps below read them.
    /// </summary>
    public float[] limits = new float[4];
    private Vector3 newPosition;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {

        // t is speed/100, so speed 10 gives t = 0.1 each frame.
        newPosition = Vector3.Slerp(transform.position, new Vector3(target.position.x, target.position.y, transform.position.z), speed / 100);
        if(newPosition.x < limits[0])
        {
            newPosition.x = limits[0];
        }
        else if(newPosition.x > limits[1])
        {
            newPosition.x = limits[1];
        }

        if (newPosition.y > limits[2])
        {
            newPosition.y = limits[2];
        }
        else if (newPosition.y < limits[3])
        {
            newPosition.y = limits[3];
        }

        transform.position = newPosition;
    }
}
