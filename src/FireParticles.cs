/*
 * Drives a weapon's particle effects according to this object's tag. For a sucker, FireMe turns
 * emission on, and Update stretches each shape's length toward endLength, then resets it and stops
 * emitting. For a pusher, Update records per-frame movement, and FireMe emits one particle per
 * system with that movement added to its velocity.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireParticles : MonoBehaviour
{
    public List<ParticleSystem> particleSystems = new List<ParticleSystem>();
    /// <summary>
    /// Reusable buffer for GetParticles that holds at most 100 particles per read.
    /// </summary>
    private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[100];
    private List<ParticleSystem.ShapeModule> shapeModules = new List<ParticleSystem.ShapeModule>();
    public float multX, multY;
    public float initialY;
    public float startLength;
    public float endLength;
    public float lengthSpeed;
    private Vector3 lastPos;
    private Vector3 currentPos;
    private Vector3 velocity;
    private bool active;

    // Use this for initialization
    void Start()
    {
        foreach (ParticleSystem ps in particleSystems)
        {
            // ShapeModule is a struct view onto the system, so setting its length writes through
            // to the particle system.
            ParticleSystem.ShapeModule sm = ps.shape;
            sm.length = startLength;
            shapeModules.Add(ps.shape);
            ParticleSystem.EmissionModule em = ps.emission;
            em.enabled = false;
        }
    }


    public void FireMe()
    {
        foreach (ParticleSystem ps in particleSystems)
        {
            if (this.gameObject.tag == "sucker")
            {
                ParticleSystem.EmissionModule em = ps.emission;
                em.enabled = true;
                active = true;
            }

            if (this.gameObject.tag == "pusher")
            {
                ps.Emit(1);
                int count = ps.GetParticles(particles);
                // Visits only index count - 1, the last particle returned.
                for (int n = count - 1; n > count - 2; n--)
                {
                    Vector3 v = new Vector3(velocity.x * multX, velocity.y * multY, 0);
                    // Scaled movement minus initialY: movement (0.1, 0.2) with multX 10, multY 10
                    // and initialY 1 adds (1, 1).
                    v.y -= initialY;
                    particles[n].velocity += v;
                }
                ps.SetParticles(particles, count);
            }
        }
    }

    void Update()
    {
        if (this.gameObject.tag == "pusher")
        {
            currentPos = transform.position;
            // Position change since the previous frame, not divided by deltaTime.
            velocity = currentPos - lastPos;
            lastPos = currentPos;
        }

        if(this.gameObject.tag == "sucker" && active)
        {
            foreach (ParticleSystem ps in particleSystems)
            {
                ParticleSystem.ShapeModule sm = ps.shape;
                // For example, startLength 1, endLength 5 and lengthSpeed 2 stretch the shape over
                // about two seconds.
                if(sm.length < endLength)
                {
                    sm.length += lengthSpeed * Time.deltaTime;
                }
                else
                {
                    active = false;
                    sm.length = startLength;
                    ParticleSystem.EmissionModule em = ps.emission;
                    em.enabled = false;
                }
            }
        }
    }
}
