/*
 * Bubble pickup whose rigidbody takes impulse pushes and pulls; its worth is derived from its
 * scale at start.
 */
using UnityEngine;

public class BubbleCode : MonoBehaviour {

    public Rigidbody2D rigi;
    private bool gettingSucked;
    public int worth;

	// Use this for initialization
	void Start () {
		// Rounds x scale, then doubles: scale 3.4 gives worth 6.
		worth = (int)Mathf.Round(transform.localScale.x) * 2;
	}
	
    public void Push(Vector2 force)
    {
        rigi.AddForce(force, ForceMode2D.Impulse);
    }

    public void Suck(Vector2 force)
    {
        rigi.AddForce(force, ForceMode2D.Impulse);
        gettingSucked = true;
    }
}
