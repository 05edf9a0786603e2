using UnityEngine;

public class Enemy : MonoBehaviour {

    public Vector3 attackPos;

    private Rigidbody2D rb;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// Applies the force as an instant impulse. rb is set in Start, which must run first.
    /// </summary>
    public void Hit(Vector2 force)
    {
        rb.AddForce(force, ForceMode2D.Impulse);
    }
}
