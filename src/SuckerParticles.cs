/*
 * Once Init is called, grows a particle system's shape length from startLength by lengthSpeed per
 * second until it reaches endLength.
 */
using UnityEngine;

public class SuckerParticles : MonoBehaviour
{
	public ParticleSystem system;
	bool active;
	ParticleSystem.ShapeModule s;
	public float startLength;
	public float endLength;
	public float lengthSpeed;

	void Start()
	{
		s = system.shape;
		s.length = startLength;
	}

	void Update()
	{
		if (active)
		{
			ParticleSystem.ShapeModule s = system.shape;

			if (s.length < endLength)
			{
				s.length += lengthSpeed * Time.deltaTime;
			} else
				active = false;
		}
	}

	public void Init()
	{
		active = true;
	}
}
