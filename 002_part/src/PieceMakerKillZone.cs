/*
 * The first time an object tagged Player enters this trigger, starts linda's
 * PlayerHealth.PieceMakerDeath coroutine; entered makes later entries do nothing.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PieceMakerKillZone : MonoBehaviour
{
	public GameObject linda;

	public bool entered;

	public new void Start()
	{
		
	}

	public new void Update()
	{
		
	}

	public new void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && !entered)
		{
			entered=true;
			StartCoroutine(((PlayerHealth) linda.GetComponent(typeof(PlayerHealth))).PieceMakerDeath());
		}
	}
}
