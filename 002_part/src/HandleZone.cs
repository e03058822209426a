/*
 * Sets inZone on the LookAtHandle of handlesObject to true while a Player-tagged collider is
 * inside this trigger, and back to false when it leaves.
 */
using UnityEngine;

[System.Serializable]
public class HandleZone : MonoBehaviour
{
	public GameObject handlesObject;
	
	public void Start () {
	}
	
	public void Update () {
	}
	
	public void OnTriggerEnter (Collider other) {
		if(other.CompareTag("Player")) handlesObject.GetComponent<LookAtHandle>().inZone = true;
	}
	
	public void OnTriggerExit (Collider other) {
		if(other.CompareTag("Player")) handlesObject.GetComponent<LookAtHandle>().inZone = false;
	}
}
