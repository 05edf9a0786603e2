/*
 * Wandering fish that picks a random size, then patrols back and forth horizontally in a
 * coroutine. It starts by heading away from whichever side of x = 0 it spawned on. Push and Suck
 * apply an impulse and tint the sprite red. Every running stun coroutine reads the shared
 * stunTime, so repeated hits extend the tint.
 */
using UnityEngine;
using System.Collections;

public class DarkCivilian : MonoBehaviour {

    private float speed;
    private bool moving;
    public SpriteRenderer fishSprite;
    public Rigidbody2D rigi;
    private float stunTime;

    // Use this for initialization
    void Start()
    {
        moving = true;
        float size = Random.Range(0.5f, 1.5f);
        transform.localScale = new Vector3(size, size, size);

        // Spawning right of x = 0 heads left first; spawning at or left of it heads right first.
        if (this.transform.position.x > 0)
        {
            StartCoroutine("MoveLeft");
        }
        else
        {
            StartCoroutine("MoveRight");
        }
    }

    IEnumerator MoveLeft()
    {
        Vector3 scale = transform.localScale;
        // moving is set true in Start and never cleared in this class, so the patrol loops for the
        // object's lifetime.
        while (moving)
        {
            speed = Random.Range(0.05f, 0.35f);
            // The sign of scale.x selects the facing for this leg.
            scale.x = 1;
            transform.localScale = scale;
            // Sets the rigidbody velocity each frame until x passes -9, then turns toward +9.
            while (transform.position.x > -9)
            {
                rigi.velocity = new Vector3(-1 * speed, 0, 0);
                yield return null;
            }
            speed = Random.Range(0.05f, 0.5f);
            scale.x = -1;
            transform.localScale = scale;
            while (transform.position.x < 9)
            {
                rigi.velocity = new Vector3(1 * speed, 0, 0);
                yield return null;
            }
        }
    }

    IEnumerator MoveRight()
    {
        Vector3 scale = transform.localScale;
        while (moving)
        {
            speed = Random.Range(0.05f, 0.5f);
            scale.x = -1;
            transform.localScale = scale;
            // This coroutine moves with Translate scaled by deltaTime instead of setting velocity,
            // and turns at ±10.
            while (transform.position.x < 10)
            {
                transform.Translate(new Vector3(1 * Time.deltaTime * speed, 0, 0));
                yield return null;
            }
            speed = Random.Range(0.05f, 0.35f);
            scale.x = 1;
            transform.localScale = scale;
            while (transform.position.x > -10)
            {
                transform.Translate(new Vector3(-1 * Time.deltaTime * speed, 0, 0));
                yield return null;
            }
        }
    }

    public void Push(Vector2 force)
    {
        rigi.AddForce(force, ForceMode2D.Impulse);
        // Recorded before starting Stunned, so both the new coroutine and any already running
        // measure from this hit.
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
        // Checks every 0.2 s, so the red can last up to about 0.2 s past one second.
        while (Time.time - stunTime < 1)
        {
            yield return new WaitForSeconds(0.2f);
        }
        fishSprite.color = Color.white;
    }
}
