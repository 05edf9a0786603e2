/*
 * Fish that caches the Ship singleton's transform at start. When pushed or sucked, it takes an
 * impulse and stays red until one second after the latest hit.
 */
using UnityEngine;
using System.Collections;

public class EyeBallFish : MonoBehaviour {

    public SpriteRenderer fishSprite;
    public Rigidbody2D rigi;
    private float xSize;
    private float ySize;
    private Vector3 velocity;
    private Transform player;
    private float stunTime;

    // Use this for initialization
    void Start () {
	    player = Ship.instance.gameObject.transform;
	}

    public void Push(Vector2 force)
    {
        rigi.AddForce(force, ForceMode2D.Impulse);
        stunTime = Time.time;
        StartCoroutine("Stunned");
    }

    public void Suck(Vector2 force)
    {
        rigi.AddForce(force, ForceMode2D.Impulse);
        stunTime = Time.time;
        StartCoroutine("Stunned");
    }

    IEnumerator Stunned()
    {
        fishSprite.color = Color.red;
        // stunTime is shared, so a newer hit keeps every running Stunned coroutine waiting.
        while(Time.time - stunTime < 1)
        {
            // Checks only every 0.2 s, so the red can linger slightly past one second.
            yield return new WaitForSeconds(0.2f);
        }
        fishSprite.color = Color.white;
    }
}
