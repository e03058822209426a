/*
 * Runs a one-time scare when the player first enters the trigger: flicker, the body's sit-up
 * animation, two sounds and a material crossfade through four textures. Update eases lerpValue
 * toward 1 while any lerp flag is set and writes it to the shader's _Blend. MaterialSequence
 * resets lerpValue to 0 and shifts the texture pair at each stage, so the fade moves from one
 * texture to the next.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class BodySitUp : MonoBehaviour
{
	public GameObject theBody;
	public AudioSource horrorSting;
	public AudioSource vomitSounds;
	public GameObject fluorescentLightsFlickerObject;
	public Texture2D firstTex;
	public Texture2D secondTex;
	public Texture2D thirdTex;
	public Texture2D fourthTex;
	public bool lerp1;
	public bool lerp2;
	public bool lerp3;
	public float lerpValue;
	public Renderer rend;
	bool done;
	
	public virtual void  Start (){
		// The material starts fully on firstTex (blend 0), with secondTex as the fade target.
		rend.material.SetFloat("_Blend", 0);
		rend.material.SetTexture("_MainTex", firstTex);
		rend.material.SetTexture("_Texture2", secondTex);
	}
	
	public virtual void  Update (){
		bool uf = true;
		if (lerp1 == uf){
			// This is a frame-rate dependent ease. At deltaTime 0.02 each frame closes 2% of the
			// gap, so the value goes 0, then 0.02, then 0.0396, and never quite reaches 1.
			lerpValue = Mathf.Lerp(lerpValue, 1f, 1*Time.deltaTime);
		}
		if (lerp2 == uf){
			lerpValue = Mathf.Lerp(lerpValue, 1f, 1*Time.deltaTime);
		}
		if (lerp3 == uf){
			lerpValue = Mathf.Lerp(lerpValue, 1f, 1*Time.deltaTime);
		}
		rend.material.SetFloat("_Blend", lerpValue);
	}
	
	public virtual IEnumerator OnTriggerEnter ( Collider other  ){
		// Because done is set, later entries do nothing.
		if (other.CompareTag("Player") && !done){
			done = true;
			StartCoroutine(fluorescentLightsFlickerObject.GetComponent<FluorescentFlicker>().ScareFlickerSequence2());
			theBody.GetComponent<Animation>().Play("bodybag_sit_up");
			horrorSting.Play();
			vomitSounds.Play();
			StartCoroutine(MaterialSequence());
			yield return new WaitForSeconds(3);
			// The sit-up plays at 0.4 speed from 3 s to 6 s after entry and then returns to
			// normal.
			theBody.GetComponent<Animation>()["bodybag_sit_up"].speed = 0.4f;
			yield return new WaitForSeconds(3);
			theBody.GetComponent<Animation>()["bodybag_sit_up"].speed = 1f;
		}
		yield break;
	}
	
	public virtual IEnumerator MaterialSequence (){
		yield return new WaitForSeconds(0.2f);
		lerp1 = true;
		yield return new WaitForSeconds(2.4f);
		// The new _MainTex is the texture the last stage was fading toward, so resetting the blend
		// to 0 keeps the image nearly unchanged.
		lerpValue = 0f;
		rend.material.SetTexture("_MainTex", secondTex);
		rend.material.SetTexture("_Texture2", thirdTex);
		lerp1 = false;
		lerp2 = true;
		yield return new WaitForSeconds(3);
		lerpValue = 0f;
		rend.material.SetTexture("_MainTex", thirdTex);
		rend.material.SetTexture("_Texture2", fourthTex);
		lerp2 = false;
		// lerp3 is never cleared, so the last stage keeps easing toward fourthTex.
		lerp3 = true;
		
	}
}
