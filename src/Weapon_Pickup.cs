/*
 * A floating pickup that shows one weapon's colour and icon, or cycles through the first three
 * each second. When the player touches it, it passes the current index and colour to Ship and
 * disables itself. Push and Suck give it impulses.
 */
using UnityEngine;
using System.Collections;

public class Weapon_Pickup : MonoBehaviour
{

	public enum wep {Pulse, Sucker, LightWave, SoundWave, Randomer};
	public wep Weapon;

	public SpriteRenderer innerSprite;
	public SpriteRenderer icon;

	public Light myLight;

	public Rigidbody2D rigi;

	public Color[] wepColour;
	public Sprite[] wepSprite;

	int weaponIndex;
	bool randoming;

	void Start()
	{
		if (Weapon == wep.Randomer)
		{
			StartCoroutine("Randomiser");
		} else
			SetWeapon();
		
	}

	void SetWeapon()
	{
		// The enum order must match the order of wepColour and wepSprite.
		weaponIndex = (int)Weapon;

		innerSprite.color = wepColour [weaponIndex];
		icon.sprite = wepSprite[weaponIndex];
	}

	IEnumerator Randomiser()
	{
		randoming = true;
		// Integer Random.Range excludes 3, so only indices 0 to 2 are shown and granted.
		weaponIndex = Random.Range(0, 3);
		while (randoming)
		{
			innerSprite.color = wepColour [weaponIndex];
			icon.sprite = wepSprite[weaponIndex];

			yield return new WaitForSeconds(1);
			weaponIndex++;

			if (weaponIndex >= 3)
			{
				weaponIndex = 0;
			}

		}
	}
		
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			// Stops the cycling so the granted weapon matches the icon the player touched.
			randoming = false;
			Ship.instance.AcquireWeapon(weaponIndex, wepColour[weaponIndex]);
			gameObject.SetActive(false);
		}
	}


	public void Push(Vector2 force)
	{
		rigi.AddForce(force, ForceMode2D.Impulse);
	}

	public void Suck(Vector2 force)
	{
		rigi.AddForce(force, ForceMode2D.Impulse);
	}
}
