/*
 * Expanding wave launched by WaveEmitter. It unparents itself, grows its radius and fades its
 * alpha as strength drains each frame, and destroys itself once strength is no longer positive.
 * Objects entering its trigger inside the angle window receive Push or Suck by message, chosen by
 * tag and scaled by their offset and the current strength.
 */
using UnityEngine;

public class WaveWeapon : MonoBehaviour {

    public float strength;
    public float expanseSpeed;
    public float losingStrength;
    public float radius;
    public float angleSpread;
    public float fuzzyAngleSpread;
    private bool expand;
    private float visibility;
    private float initalStrength;
    private float tempScale;
    /// <summary>
    /// Accepted angles in degrees from transform.right, filled in by Start.
    /// </summary>
    private float[] angleRange = new float[] { 90, 90};
    private Rigidbody2D rb;
    public Vector3 initialForce = Vector3.zero;
    public bool readyForInitialForce;

	// Use this for initialization
	void Start () {
        initialForce = Vector3.zero;
        rb = GetComponent<Rigidbody2D>();
        transform.localScale = new Vector3(radius, radius, radius);
        initalStrength = strength;
        // Window centered on 90 degrees: spread 60 and fuzzy 10 give 50 to 130.
        angleRange[0] = 90 - angleSpread / 2 - fuzzyAngleSpread;
        angleRange[1] = 90 + angleSpread / 2 + fuzzyAngleSpread;
        // Detaching keeps the wave's world position, so it no longer moves with the emitter.
        transform.parent = null;
        expand = true;
    }
	
	// Update is called once per frame
	void Update () {
        if(readyForInitialForce)
        {
            // Applied once, in default Force mode, when WaveEmitter flags it.
            rb.AddForce(initialForce);
            readyForInitialForce = false;
        }
        if (expand && strength > 0)
        {
            Expand();
        }
        else
        {
            Die();
        }
    }

    void FixedUpdate()
    {

    }

	public void Init()
    {
        
    }

    public void InitialForce(Vector3 force)
    {
        initialForce = force;
    }

    void Expand()
    {
        radius += expanseSpeed * Time.deltaTime;
        strength -= losingStrength * Time.deltaTime;
        transform.localScale = new Vector3(radius, radius, radius);
        // Alpha is the fraction of starting strength left; with half drained, alpha is 0.5.
        Color c = new Color(1, 1, 1, strength / initalStrength);
        transform.GetComponent<Renderer>().material.color = c;
    }

    void Die()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        Vector2 otherRelativePos = c.transform.position - transform.position;

        // Vector3.Angle is unsigned, so the same window applies on both sides of the local x axis.
        float angle = Vector3.Angle(otherRelativePos, transform.right);

        if(angle >= angleRange[0] && angle <= angleRange[1])
        {
            if(gameObject.tag == "pusher")
            {
                // Force grows with distance from the wave's center and with current strength.
                c.SendMessage("Push", otherRelativePos * strength * 0.01f);
            }
            else if(gameObject.tag == "sucker")
            {

                // The direction is negated so the target is pulled toward the wave's center.
                c.SendMessage("Suck", -otherRelativePos * strength * 0.01f);
            }
        }
    }
}
