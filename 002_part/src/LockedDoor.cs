/*
 * Gives a locked door its click response. While a collider tagged "Sight" overlaps it, a left
 * click plays lockedSound and alerts the active DamienAI found through DamienManager. Further
 * clicks are then blocked for one second.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class LockedDoor : MonoBehaviour
{
	/// <summary>
	/// Played with PlayOneShot on this object's AudioSource, so it can overlap whatever that source
	/// is already playing.
	/// </summary>
	public AudioClip lockedSound;
	public bool looking = false;
	public GameObject damienManager;
	private bool clicked = false;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		bool isTrue = true;
		if (looking == isTrue && Input.GetMouseButtonDown(0) && !clicked)
		{
			clicked = true;
			((AudioSource)GetComponent(typeof(AudioSource))).PlayOneShot(lockedSound);
			// The enemy is alerted only if the DamienManager on damienManager has a non-null
			// activeDamien that is active in the hierarchy; the properties are looked up by name.
			if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(damienManager.GetComponent<DamienManager>(), "activeDamien"), null) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(damienManager.GetComponent<DamienManager>(), "activeDamien"), "activeInHierarchy"), true))
			{
				// GetComponent is invoked by name on the activeDamien object, and HearPlayer is
				// then invoked on the DamienAI it returns.
				UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(damienManager.GetComponent<DamienManager>(), "activeDamien"), "GetComponent", new object[] { typeof(DamienAI) }, typeof(MonoBehaviour)), "HearPlayer", new object[0], typeof(MonoBehaviour));
			}
			// ClickDelay resets clicked after one second, so rapid clicks produce at most one
			// sound and alert per second.
			StartCoroutine(ClickDelay());
		}
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Sight"))
		{
			looking = true;
		}
	}
	
	public virtual void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Sight"))
		{
			looking = false;
		}
	}
	
	public virtual IEnumerator ClickDelay()
	{
		yield return new WaitForSeconds(1f);
		clicked = false;
	}
}
