/*
 * Plays door sounds on request: PlaySound(1) plays openSound and PlaySound(2) plays closeSound as
 * one-shots on this object's AudioSource, and an optional sting follows 0.4 seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MetalDoorOpen : MonoBehaviour {
	
	
	public AudioClip openSound;
	public AudioClip closeSound;
	public AudioSource sting;
	
	
	
	public virtual void Start () {
		
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void PlaySound (int theInt) {
		if(sting != null)
			StartCoroutine(StingDelay());
			if(theInt == 1)
				(GetComponent(typeof(AudioSource)) as AudioSource).PlayOneShot(openSound);
			if(theInt == 2)
				(GetComponent(typeof(AudioSource)) as AudioSource).PlayOneShot(closeSound);
	}
	
	public virtual IEnumerator StingDelay () {
		yield return new WaitForSeconds(0.4f);
		sting.Play ();
	}
	
	public virtual void Main () {
	}
}
