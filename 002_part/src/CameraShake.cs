/*
 * Shakes the camera sideways along its local x axis in sine cycles while taking control away from
 * the player. Shake runs only when shockTime is true. Outside the blood fan room, each of
 * numberOfShakes cycles shrinks by decreasePercentage; inside it, the amplitude is the fixed
 * shockAmount. AnimationDelay hands control back after 0.4 s, but only outside that room and only
 * if isDead is false. ShakeContinuous restarts Shake every 1.4 s with no end.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CameraShake : MonoBehaviour
{
	public float startingShakeDistance = 0.8f;
	public float decreasePercentage = 0.5f;
	public float shakeSpeed = 50f;
	public int numberOfShakes = 10;
	public Camera cam;
	public GameObject linda;
	public bool shockTime;
	public float shockAmount;
	public float shakeDistance;
	public bool inBloodFanRoom;
	public bool isDead;
	
	public virtual void  Update (){
	}
	
	public virtual IEnumerator Shake (){
		bool uf = true;
		var hitTime = Time.time;
		// Only x is saved and restored; y and z are left as they are.
		var originalPosition = cam.transform.localPosition.x;
		var shake = numberOfShakes;
		shakeDistance = startingShakeDistance;
		// With animation, mouse look (outside the room) and Linda's controls off, only this
		// coroutine moves the camera; AnimationDelay turns them back on.
		GetComponent<Animation>().enabled = false;
		if (!inBloodFanRoom){
			GetComponent<SimpleSmoothMouseLook>().enabled = false;
		}
		linda.GetComponent<LindaControls1>().canControl = false;
		StartCoroutine(AnimationDelay());
		if (shockTime == uf){
			while(shake != 0){

				// timer is the sine phase in radians. At shakeSpeed 50 one cycle (2π) takes about
				// 0.126 s, so 10 cycles last about 1.26 s, with amplitudes 0.8, 0.4, 0.2 and so
				// on.
				var timer = (Time.time - hitTime) * shakeSpeed;
				if (!inBloodFanRoom){
					var va = cam.transform.localPosition;
					va.x = originalPosition + Mathf.Sin(timer) * shakeDistance;
					cam.transform.localPosition = va;
				} else{
					var va = cam.transform.localPosition;
					va.x = originalPosition + Mathf.Sin(timer) * shockAmount;
					cam.transform.localPosition = va;
				}

				
				if (!inBloodFanRoom){
					if (timer > (Mathf.PI * 2)){
						hitTime = Time.time;
						shakeDistance *= decreasePercentage;
						shake--;
					}	
					yield return null;
				} else{
					if (shake <= 0){
						shake = 10;
					}
					if (timer > (Mathf.PI * 2)){
						hitTime = Time.time;
						// shakeDistance still halves here but is not used in this branch, so the
						// amplitude stays at shockAmount.
						shakeDistance *= decreasePercentage;
						shake--;
					}	
					yield return null;
				}
				
				
			}
			var clearannunges = cam.transform.localPosition;
			clearannunges.x = originalPosition;
			cam.transform.localPosition = clearannunges;
		}
		yield break;
	}

	public virtual IEnumerator AnimationDelay (){
		// Inside the blood fan room nothing is re-enabled here, so control stays off.
		if (!inBloodFanRoom){
			yield return new WaitForSeconds(0.4f);
			if (!isDead){
				GetComponent<Animation>().enabled = true;
				GetComponent<SimpleSmoothMouseLook>().enabled = true;
				linda.GetComponent<LindaControls1>().canControl = true;
			}
		}
		
	}
	
	public virtual IEnumerator ShakeContinuous (){
		while (true){
			StartCoroutine(Shake());
			yield return new WaitForSeconds(1.4f);
			// After each 1.4 s the camera x is forced to 0, not to the position that Shake saved.
			var b = cam.transform.localPosition;
			b.x = 0;
			cam.transform.localPosition = b;
		}
	}
}
