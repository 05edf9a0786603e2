/*
 * Drives the player ship: each frame it turns axis input into forces on the Rigidbody2D, tilts and
 * flips the sprite through animator triggers, and spins the weapon socket ring. In FixedUpdate it
 * eases a camera rig toward the ship and drains air, which is shown on a slider and a text label.
 * Picking up a weapon runs AcquireWeapon, which zooms the camera in and then shows the socket
 * canvas. SelectSocket mounts the weapon, zooms back out and hides the canvas. Enemy contact costs
 * air, shows a floating number, flashes the sprites red and shakes the camera.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Ship : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so pickups can call AcquireWeapon directly; if several ships exist, the last
	/// one to wake is the one kept here.
	/// </summary>
	[Header ("Game SYSTEM")]
	public static Ship instance;

	//Speed
	[Header ("Movement System")]
	public float speed = 2;

	//Rigidbody
	public Vector2 vTest;
	public Rigidbody2D rigi;
	public Transform thrusterPt;

	//VISUALS
	public Transform shipRoot;
	public Transform ship;
	public Transform thrusters;
	public SpriteRenderer thrusterSprite;
	public SpriteRenderer shipSprite;
	public Transform thrusterRoot;
	public Animator anim;
	public Transform left;
	public Transform right;
	/// <summary>
	/// These flags stop TurnLeft and TurnRight from firing the animator trigger again on every
	/// frame the key is held.
	/// </summary>
	bool facingLeft;
	bool facingRight;

	//Thurst Particles
	public ParticleSystem thrustParti;

	//INPUT
	float hori;
	float verti;
	float horiArrows;
	float vertiArrows;

	//GAME SYSTEM
	public static bool gameOver;

	//===========================================================================================================
	//WEAPON SYSTEM
	//===========================================================================================================
	[Header ("Weapon System")]
	public GameObject[] weaponPrefab;
	public Sprite[] weaponSprite;
	GameObject loadedWeapon;
	/// <summary>
	/// Kept so SelectSocket can take the matching entry from weaponSprite, so weaponPrefab and
	/// weaponSprite must share the same order.
	/// </summary>
	int loadedWeaponIndex;
	Color weapColor;
	public Transform socketRoot;
	/// <summary>
	/// socket and canvasSocket are parallel arrays that SelectSocket reads with the same index.
	/// </summary>
	public Transform[] socket;
	public GameObject socketCanvas;
	public Button[] canvasSocket;
	public ParticleSystem bubblePop;

	//===========================================================================================================
	//CAMERA
	//===========================================================================================================
	[Header("Camera System")]
	public Transform camHori;
	Camera cam;
	private Transform camRoot;

	//Shaking Camera
	float shakeAmount = 0.2f;
	/// <summary>
	/// shakeAmount and shakeDuration act as running totals: Shake decays them, and ShakeCamera adds
	/// to whatever is left.
	/// </summary>
	float shakeDuration = 0.2f;
	public float smoothAmount = 5;

	//Camera 
	float camFollowSpeed = 0.05f;
	/// <summary>
	/// Captured in Start; both zoom coroutines lerp between this size and 1.5.
	/// </summary>
	float camOriginalSize;
	bool zoomed;

	//AESTHETICS
	[Header ("AESTHETICS")]
	public Transform waterbubblesBG;

	float shakePercentage;
	float startAmount;
	float startDuration;
	bool isRunning;
	public bool smooth;

	//===========================================================================================================
	//Health
	//===========================================================================================================
	[Header("Health System")]
	//HEALTH
	public Slider healthUI;
	public Text airUI;
	private float health = 100;
	public Color blue;

	//===========================================================================================================
	//Floating Text GUI
	//===========================================================================================================
	[Header("GUI")]
	public CanvasGroup[] bubbleUI;
	public Transform origin;
	public Transform dest;
	/// <summary>
	/// Round-robin cursor into the bubbleUI pool.
	/// </summary>
	int bubbleIndex;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		cam = Camera.main;
		camOriginalSize = cam.orthographicSize;

		// Following moves this parent while Shake rotates the camera itself, so the two never
		// overwrite each other; the main camera must have a parent.
		camRoot = cam.transform.parent;

		gameOver = false;

		StartCoroutine("BubbleFollow");

	}


	void Update()
	{
		hori = Input.GetAxis("Horizontal");
		verti = Input.GetAxis("Vertical");

		// SlowVertical input adds up to ±10 degrees of z tilt on top of shipRoot, e.g. an axis
		// value of 0.5 gives -5 degrees.
		ship.transform.localEulerAngles = shipRoot.localEulerAngles + new Vector3(0,0, -Input.GetAxis("SlowVertical") * 10);

		//SOCKET ROOT
		horiArrows = Input.GetAxis("HoriArrows");
		vertiArrows = Input.GetAxis("VertiArrows");

		// Force is proportional to the axes; with speed 2, full right pushes (2, 0).
		rigi.AddForce(new Vector2(hori * speed, verti * speed));
		// Arrow keys spin the ring at up to 200 degrees per second, and the canvas copies its
		// rotation so the buttons stay over their sockets.
		socketRoot.transform.Rotate(0, 0, -horiArrows * 200 * Time.deltaTime);
		socketCanvas.transform.localRotation = socketRoot.localRotation;

		//FLIPPING
		if (hori < 0)
		{
			// A zero axis keeps the current facing; TurnLeft only sets a trigger, and the scale
			// change itself lives in FlipLeft.
			TurnLeft();
		} else
		if (hori > 0)
		{
			TurnRight();
		}

		//THRUST PARTICLES
		if (hori != 0 || verti != 0)
		{
			// Checking isPlaying first avoids calling Play every frame while the ship moves.
			if (!thrustParti.isPlaying)
				thrustParti.Play();
		} else
		{
			thrustParti.Stop();
		}

		// LookRotation needs a non-zero direction, so a resting ship keeps its last thruster
		// angle.
		if (rigi.velocity != Vector2.zero)
		{
			thrusters.parent.transform.rotation = Quaternion.LookRotation(rigi.velocity);
		}

		// The N key plays the same shake as an enemy hit.
		if (Input.GetKeyDown(KeyCode.N))
		{
			ShakeCamera(0.1f, 0.2f);
		}
	
	}

	public void FlipLeft()
	{
		
		// Scale 1 is the unflipped sprite, and the thrusters move to the right marker to sit
		// behind the ship.
		shipRoot.localScale = new Vector3(1, 1, 1);
		thrusterRoot.localPosition = right.localPosition;

	}

	public void FlipRight()
	{
		
		shipRoot.localScale = new Vector3(-1, 1, 1);
		thrusterRoot.localPosition = left.localPosition;

	}

	public void TurnLeft()
	{
		// The trigger fires only if the ship is not already at scale 1 and a left turn has not
		// already been requested.
		if (shipRoot.localScale.x != 1 && !facingLeft)
		{
			anim.SetTrigger("FlipLeft");
			facingLeft = true;
			facingRight = false;
		}
	}

	public void TurnRight()
	{
		if (shipRoot.localScale.x != -1 && !facingRight)
		{
			anim.SetTrigger("FlipRight");
			facingRight = true;
			facingLeft = false;
		}
	}

	public void HideThursters()
	{
		thrusterSprite.enabled = false;
	}

	public void ShowThursters()
	{
		thrusterSprite.enabled = true;
	}

	void FixedUpdate()
	{
		// Vertical follow runs only while y is between -215 and 0, so the camera stops at those
		// limits unless zoomed. Each step closes camFollowSpeed of the gap, e.g. a gap of 10
		// becomes 9.5 at 0.05.
		if ((transform.position.y < 0 && transform.position.y > -215) || zoomed)
		{
			Vector3 pos = camRoot.position;
			pos.y = Mathf.Lerp(camRoot.position.y, transform.position.y, camFollowSpeed);
			camRoot.position = pos;
		}

		// Horizontal follow moves camHori, and only while x is inside ±8.
		if ((transform.position.x > -8 && transform.position.x < 8)|| zoomed)
		{
			Vector3 pos = camHori.position;
			pos.x = Mathf.Lerp(camHori.position.x, transform.position.x, camFollowSpeed);
			camHori.position = pos;
		}

		//HEALTH
		healthUI.value = health;
		// The "00" format rounds and pads, e.g. 7.6 shows as "08%".
		airUI.text = health.ToString("00") + "%";
		// Air drains at 0.5 per second, so a full 100 lasts 200 seconds with no healing or damage.
		health -= Time.deltaTime / 2;
	}

	void ShakeCamera()
	{
		startAmount = shakeAmount;
		startDuration = shakeDuration;

		// The isRunning guard keeps only one Shake coroutine alive; new calls change the values
		// that coroutine reads.
		if (!isRunning)
		{
			StartCoroutine (Shake());
		}
	}

	public void ShakeCamera(float amount, float duration)
	{
		// Adding to the current values extends an ongoing shake, e.g. 0.1 s left plus 0.2 gives
		// 0.3. Resetting the start values makes the decay ratio begin again at 1.
		shakeAmount += amount;
		startAmount = shakeAmount;
		shakeDuration += duration;
		startDuration = shakeDuration;

		if (!isRunning)
		{
			StartCoroutine(Shake());
		}
	}

	IEnumerator Shake()
	{
		isRunning = true;
		// Each frame shakeDuration shrinks by the fraction deltaTime, so decay is roughly
		// exponential; amplitude follows the same ratio to its starting value.
		while (shakeDuration > 0.02f)
		{
			Vector3 rotationAmount = Random.insideUnitSphere * shakeAmount;
			// Dropping z keeps the camera from rolling.
			rotationAmount.z = 0;


			shakePercentage = shakeDuration / startDuration;
			shakeAmount = startAmount * shakePercentage;
			shakeDuration = Mathf.Lerp(shakeDuration, 0, Time.deltaTime);

			if (smooth)
			{
				cam.transform.localRotation = Quaternion.Lerp (cam.transform.localRotation, Quaternion.Euler (rotationAmount), Time.deltaTime * smoothAmount);
			} else
			{
				cam.transform.localRotation = Quaternion.Euler (rotationAmount);
			}

			yield return null;
		}

		// Resets the camera's rotation once the shake has decayed.
		cam.transform.localRotation = Quaternion.identity;
		isRunning = false;
	}

	public void AcquireWeapon(int num, Color wepColor)
	{
		print("ACQUIRED WEAPON : " + num);
		// num is the pickup's index and is used without range checks.
		loadedWeapon = weaponPrefab[num];
		loadedWeaponIndex = num;
		weapColor = wepColor;

		StartCoroutine("CameraZoomIn");

	}

	IEnumerator CameraZoomIn()
	{
		//Changing Camera System
		camFollowSpeed = 0.5f;
		// A faster follow and the zoomed flag lift the follow limits, so the camera centres
		// tightly on the ship while zoomed.
		zoomed = true;
		float t = 0;
		while (t < 1)
		{
			t += Time.deltaTime;
			// t reaches 1 after about one second, and SmoothStep eases both ends of the zoom to
			// size 1.5.
			cam.orthographicSize = Mathf.Lerp(camOriginalSize, 1.5f, Mathf.SmoothStep (0, 1, t));
			yield return null;
		}
		// Sockets appear only once the zoom has finished.
		ToggleWeaponSockets(true);
	}


	//Toggles
	void ToggleWeaponSockets(bool value)
	{
		socketCanvas.SetActive(value);

	}

	public void SelectSocket(int num)
	{
		// AcquireWeapon must run first to set loadedWeapon. Parenting the weapon to the socket
		// makes it turn with socketRoot.
		Instantiate (loadedWeapon, socket [num].position, socket [num].rotation, socket [num]);

		// Needs a child named "Wep" that has an Image.
		Image img = canvasSocket [num].transform.FindChild ("Wep").GetComponent<Image> ();
		img.sprite = weaponSprite [loadedWeaponIndex];
		img.enabled = true;

		canvasSocket [num].GetComponent<Image> ().color = weapColor;

		StartCoroutine ("CameraZoomOut");
		ToggleWeaponSockets (false);
	}


	IEnumerator CameraZoomOut()
	{
		float t = 0;
		// zoomed is cleared at once so the follow limits return, but the fast follow speed stays
		// until the zoom finishes.
		zoomed = false;
		while (t < 1)
		{
			t += Time.deltaTime;
			cam.orthographicSize = Mathf.Lerp(1.5f, camOriginalSize, Mathf.SmoothStep (0, 1, t));
			yield return null;
		}

		//CHANGING CAMERA BACK
		camFollowSpeed = 0.05f;
	}

	//Prepping dyanmic display of Sucking of Bubbles
	public void PrepBubble(int worth)
	{
		//Setting Dynamic UI
		bubbleUI[bubbleIndex].transform.localPosition = origin.localPosition;
		// Resets a pooled element that may still be fading from an earlier call.
		bubbleUI[bubbleIndex].alpha = 1;
		bubbleUI[bubbleIndex].gameObject.SetActive(true);

		Text guiText = bubbleUI [bubbleIndex].transform.FindChild ("Text").GetComponent<Text> ();
		// Positive values show blue with a plus sign; zero and negative values show red, e.g. -5
		// shows as "-5".
		if (worth > 0) {
			guiText.text = "+" + worth;
			guiText.color = blue;
		} else {
			guiText.text = worth.ToString();
			guiText.color = Color.red;
		}

		StartCoroutine("DisplayBubbleUI", bubbleUI[bubbleIndex]);
		// The index wraps, so with 3 elements the fourth call reuses the first.
		bubbleIndex++;
		if (bubbleIndex >= bubbleUI.Length)
		{
			bubbleIndex = 0;
		}

	}


	IEnumerator DisplayBubbleUI(CanvasGroup ui)
	{
		float t = 0;
		while (t < 1)
		{
			t += Time.deltaTime;
			ui.transform.localPosition = Vector3.Lerp (origin.localPosition, dest.localPosition, Mathf.SmoothStep(0,1,t));
			// Alpha fades linearly from 1 to 0 while the position eases.
			ui.alpha = 1 - t;
			yield return null;
		}

		ui.gameObject.SetActive(false);
	}



	//COLLISION CHECK--------------------------------------------------------------------------------------------
	void OnCollisionEnter2D(Collision2D col)
	{
		// Each enemy contact costs 5 air.
		if (col.gameObject.tag == "enemy")
		{
			health -= 5;
			PrepBubble(-5);
			StartCoroutine("DamageFlash");
			ShakeCamera(0.1f, 0.2f);
		}

		// Bubbles only pop here; healing is done through Heal.
		if (col.gameObject.tag == "Bubbles")
		{
			bubblePop.transform.position = col.transform.position;
			bubblePop.Play();
			Destroy(col.gameObject);
		}
	}

	public void Heal(int amount)
	{
		health += amount;
		// Clamped to 0..100, e.g. 98 plus 5 gives 100.
		health = Mathf.Clamp(health, 0, 100);
	}

	IEnumerator DamageFlash()
	{
		// Three red and white cycles take 1.2 seconds in total.
		for (int i = 0; i < 3; i++)
		{
			shipSprite.color = thrusterSprite.color = Color.red;
			yield return new WaitForSeconds(0.2f);
			shipSprite.color = thrusterSprite.color = Color.white;
			yield return new WaitForSeconds(0.2f);
		}
	}

	IEnumerator BubbleFollow()
	{
		while (!gameOver)
		{
			//Water Bubbles BG
			Vector3 pos = waterbubblesBG.transform.position;
			pos.y = transform.position.y;
			waterbubblesBG.transform.position = pos;

			// The background's y jumps to the ship's y once per second instead of tracking it
			// every frame.
			yield return new WaitForSeconds(1);
		}
	}

}
