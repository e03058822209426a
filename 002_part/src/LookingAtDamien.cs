/*
 * Tracks whether the player's view trigger overlaps a collider tagged Damien, and sets
 * playerLooking on the Damien the DamienManager marks active, which is not necessarily the
 * collider that entered or left.
 */
using UnityEngine;

[System.Serializable]
public class LookingAtDamien : MonoBehaviour {

	public GameObject damienManager;
	
	// Use this for initialization
	public virtual void  Start (){
	
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		
		if(other.CompareTag("Damien"))
			damienManager.GetComponent<DamienManager>().activeDamien.GetComponent<DamienAI>().playerLooking = true;
		
		
	}
	
	public virtual void  OnTriggerExit ( Collider other  ){
		
		if(other.CompareTag("Damien"))
			damienManager.GetComponent<DamienManager>().activeDamien.GetComponent<DamienAI>().playerLooking = false;
		
		
	}
	
	// Main function
	public virtual void  Main (){}
}
