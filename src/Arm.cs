/*
 * Plays arm animations chosen by the GameObject's tag. A "riseArm" arm, once BeginFight is called,
 * rolls each frame for a chance to fire its "Rise" trigger. It then pauses rolling until a
 * coroutine clears the trigger and resumes. Cover arms set left or right cover and uncover
 * triggers on request.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Arm : MonoBehaviour {


	bool randomBegin = false;
	Animator anim;
	/// <summary>
	/// Percent chance per frame, so the default 1 gives a threshold of 0.01.
	/// </summary>
	public float chanceOfHandAttack = 1f;
	float fallWaitTime = 1f;



	void Start () {
		anim = GetComponent<Animator>();

	}

	void Update () {

		// Rolling happens only while randomBegin is set.
		if (randomBegin) RandomTrigger();

	}

	public void BeginFight() {
		if (this.gameObject.tag == "riseArm") randomBegin = true;
	}

	public void EndFight() {
		if (this.gameObject.tag == "riseArm") randomBegin = false;
	}


	/// <summary>
	/// Only arms tagged for one side react; others ignore the call.
	/// </summary>
	public void CoverEyes() {
		
		if (this.gameObject.tag == "coverArm-left") {
			print ("colver-left");
			anim.SetTrigger ("cover-left");
		}
		else if (this.gameObject.tag == "coverArm-right") {
			print ("colver-right");
			anim.SetTrigger ("cover-right");
		}
	}

	public void UncoverEyes() {
		if (this.gameObject.tag == "coverArm-left") {
			print ("uncolver-left");
			anim.SetTrigger ("uncover-left");
		}
		else if (this.gameObject.tag == "coverArm-right")
		{
			print ("uncolver-right");
			anim.SetTrigger ("uncover-right");
		}
	}

	IEnumerator ResetCoverAnimation()
	{
		yield return new WaitForSeconds(2f);
		if (this.gameObject.tag == "cover-left" || this.gameObject.tag == "cover-right") 
		{
			anim.ResetTrigger ("cover-left");
			anim.ResetTrigger ("cover-right");
			anim.ResetTrigger ("uncover-left");
			anim.ResetTrigger ("uncover-right");
			randomBegin = true;
		}
	}

	IEnumerator ResetRiseAnimation()
	{
		// Rolling resumes only after this four-second wait.
		yield return new WaitForSeconds(4f);
		if (this.gameObject.tag == "riseArm") {
			anim.ResetTrigger ("Rise");
			randomBegin = true;
		}
	}


	void RandomTrigger(){
		if (this.gameObject.tag == "riseArm")
		{
			if (Random.Range(0f, 1f) < chanceOfHandAttack/100) 
			{
				// Clearing the flag first stops further rolls during the four-second wait.
				randomBegin = false;
				anim.SetTrigger ("Rise");
				StartCoroutine(ResetRiseAnimation());
			}
				
		}
	}



}
