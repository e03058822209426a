/*
 * Jitters this object's local rotation at random around a saved rotation while shake_intensity is
 * above 0. Shake starts a strong 0.6 burst, turns off the main camera's animation, and StopShake
 * ends it 0.3 s later. ShakeConstant sets a weak 0.04 jitter and schedules no end. When canDecay
 * is true, the intensity falls each frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CameraShake2 : MonoBehaviour
{
	public Vector3 originPosition;
	public Quaternion originRotation;
	public bool canDecay;
	public bool shakeTime;
	public bool fovUp;
	public bool fovDown  = true;
	public float fovValue;
	public float fovSpeed  = .4f;
	public float fovSpeed2  = .4f;
	public float shake_decay;
	public float shake_intensity;
	public Transform camPos;
	public GameObject mainCam;
	
	public virtual void  Start (){
		if (mainCam == null){
			// Falls back to the scene's main camera when none is assigned in the Inspector.
			mainCam = Camera.main.gameObject;
		}
	}
	
	public virtual void  Update (){
		bool uf = true;
		if (shake_intensity > 0){
			// Each component moves by at most 0.2 × intensity, for example ±0.12 at 0.6. The four
			// values are not normalized here.
			transform.localRotation = new Quaternion(
			originRotation.x + UnityEngine.Random.Range (-shake_intensity,shake_intensity) * .2f,
			originRotation.y + UnityEngine.Random.Range (-shake_intensity,shake_intensity) * .2f,
			originRotation.z + UnityEngine.Random.Range (-shake_intensity,shake_intensity) * .2f,
			originRotation.w + UnityEngine.Random.Range (-shake_intensity,shake_intensity) * .2f);
			if (canDecay == uf){
				// Decay is counted per frame, not per second, so 0.6 reaches zero after about 60
				// frames.
				shake_intensity -= 0.01f;
			}
		}
		
	}
	
	public virtual void  Shake (){
		mainCam.GetComponent<Animation>().enabled = false;
		originPosition = mainCam.transform.position;
		// The base rotation is read from mainCam, while the jitter is written to this object's
		// transform.
		originRotation = mainCam.transform.localRotation;
		shakeTime = true;
		shake_intensity = .6f;
		StartCoroutine(StopShake());
	}
	
	public virtual void  ShakeConstant (){
		fovValue = 0;
		fovDown = false;
		fovUp = true;
		mainCam.GetComponent<Animation>().enabled = false;
		shake_intensity = .04f;
	}
	
	public virtual IEnumerator StopShake (){
		yield return new WaitForSeconds(0.3f);
		fovValue = 0;
		fovUp = false;
		fovDown = true;
		mainCam.GetComponent<Animation>().enabled = true;
		shake_intensity = 0;
		// Only the y component is zeroed, so the other components keep the last jittered values.
		var b = transform.localRotation;
		b.y = 0;
		transform.localRotation = b;
		
		yield break;
	}
}
