/*
 * Player weapon that fires on Space. Each shot instantiates a wave as a child, copies tuning
 * values into its WaveWeapon, triggers the particle effect, and for the Suck type enables a
 * collider for two seconds. On the next physics step, the ship's velocity, with any backward local
 * y part removed, is handed to the wave as its initial force. Bubbles entering this trigger heal
 * the ship and are destroyed.
 */
using UnityEngine;
using System.Collections;

public class WaveEmitter : MonoBehaviour {

    public enum type { Pulse, Suck }
    public type weapon;
    private GameObject shipHolder;
    public GameObject wavePrefab;
    private SpriteRenderer mySprite;
    public FireParticles fireParticles;

    public float strength;
    public float expanseSpeed;
    public float losingStrength;
    public float radius;
    public float angleSpread;
    public float fuzzyAngleSpread;
    public float initialVelocityMult = 10;

    private WaveWeapon waveWeapon;
    private Vector3 lastPos;
    private Vector3 currentPos;
    private Vector3 velocity;
    /// <summary>
    /// Set by Fire and consumed by the next FixedUpdate, which relies on waveWeapon assigned by
    /// that same Fire.
    /// </summary>
    private bool fireTime;
    private Collider2D col;
    private float colliderTimer;
    private bool countDown, flicker;

    // Use this for initialization
    void Start () {
        currentPos = transform.position;
        lastPos = transform.position;
        shipHolder = Ship.instance.gameObject;

        if(weapon == type.Suck)
        {
            // Only Suck emitters cache a collider and sprite; otherwise col stays null and
            // ActivateCollider returns at once.
            col = GetComponent<Collider2D>();
            mySprite = GetComponent<SpriteRenderer>();
        }
    }

    // Update is called once per frame
    void Update () {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            Fire();
        }
    }

    void FixedUpdate()
    {
        // Read every physics step, so the shot inherits the ship's current motion.
        velocity = shipHolder.GetComponent<Rigidbody2D>().velocity;

        if(fireTime)
        {
            Vector3 localVel = transform.InverseTransformDirection(velocity);
            // Drops motion along negative local y: a local velocity of (2, -3) becomes (2, 0).
            if(localVel.y < 0 ) localVel.y = 0;
            velocity = transform.TransformDirection(localVel);
            // WaveWeapon applies this in its own Update once readyForInitialForce is set.
            waveWeapon.initialForce = velocity * initialVelocityMult;
            waveWeapon.readyForInitialForce = true;
            fireTime = false;
        }
    }

    private void Fire()
    {
        GameObject w = Instantiate(wavePrefab);
        w.transform.parent = this.gameObject.transform;
        // Starts at the emitter; WaveWeapon.Start then unparents it, so it stays in world space.
        w.transform.localPosition = Vector3.zero;
        w.transform.localRotation = Quaternion.identity;
        waveWeapon = w.GetComponent<WaveWeapon>();
        waveWeapon.strength = strength;
        waveWeapon.expanseSpeed = expanseSpeed;
        waveWeapon.losingStrength = losingStrength;
        waveWeapon.radius = radius;
        waveWeapon.angleSpread = angleSpread;
        waveWeapon.fuzzyAngleSpread = fuzzyAngleSpread;

        fireTime = true;
        fireParticles.FireMe();
        ActivateCollider(true);
    }

    private void ActivateCollider(bool value)
    {
        if (col == null) return;
        //Activating and deactivating is expensive, only use when necessary
        if(col.enabled != value)
        {
            col.enabled = value;
        }
        if(value)
        {
            // Refilling to 2 s extends a countdown already in progress; a second ColliderTimer
            // start exits at once because of the countDown guard.
            colliderTimer = 2;
            StartCoroutine("ColliderTimer");
        }
    }

    IEnumerator ColliderTimer()
    {
        if(!countDown)
        {
            countDown = true;
            // Captured before flickering so the original color can be restored afterward.
            Color purple = mySprite.color;
            while(colliderTimer > 0)
            {
                // Alternates white and the original color every frame until two seconds of frame
                // time have passed.
                if(flicker) mySprite.color = Color.white;
                else mySprite.color = purple;
                flicker = !flicker;
                colliderTimer -= Time.deltaTime;
                yield return null;
            }
            mySprite.color = purple;
            countDown = false;
            ActivateCollider(false);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.tag == "Bubbles")
        {
            // worth is derived from bubble scale and goes to both Heal and PrepBubble before the
            // bubble is destroyed.
            int bubbleWorth = coll.GetComponent<BubbleCode>().worth;
            Ship.instance.Heal(bubbleWorth);
            Ship.instance.PrepBubble(bubbleWorth);
            Destroy(coll.gameObject);
        }
    }
}
