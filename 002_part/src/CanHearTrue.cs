/*
 * When an object tagged Damien first enters the trigger, this waits 0.6 s and then sets canHear on
 * theDamien's DamienAI.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CanHearTrue : MonoBehaviour
{
	public GameObject theDamien;
	bool done;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
	}
	
	public virtual IEnumerator OnTriggerEnter ( Collider other  ){
		if (other.CompareTag("Damien") && !done){
			// done stops later entries from restarting the delay.
			done = true;
			yield return new WaitForSeconds(0.6f);
			theDamien.GetComponent<DamienAI>().canHear = true;
		}
		yield break;
	}
}
