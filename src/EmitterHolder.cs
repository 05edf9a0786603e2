/*
 * Player-controlled rigidbody: each frame, axis input adds force scaled by deltaTime times 200,
 * and holding B or V rotates it 80 degrees per second in opposite directions.
 */
using UnityEngine;

public class EmitterHolder : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    GetComponent<Rigidbody2D>().AddForce(new Vector2(Input.GetAxis("Horizontal") * Time.deltaTime * 200, Input.GetAxis("Vertical") * Time.deltaTime * 200));

        if(Input.GetKey(KeyCode.B))
        {
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * 80));
        }

        if (Input.GetKey(KeyCode.V))
        {
            transform.Rotate(new Vector3(0, 0, -Time.deltaTime * 80));
        }

    }
}
