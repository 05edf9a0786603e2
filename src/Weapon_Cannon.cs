/*
 * Pressing Space spawns a bullet, pushes it 100 units along its local up axis and destroys it
 * seven seconds later.
 */
using UnityEngine;

public class Weapon_Cannon : MonoBehaviour
{
	public Rigidbody2D bullet;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			Fire();
		}
	}

	public void Fire()
	{
		Rigidbody2D bulletClone = Instantiate(bullet, transform.position, transform.rotation);
		bulletClone.AddRelativeForce(new Vector2(0, 100));
		Destroy(bulletClone.gameObject, 7);
	}
}
