/*
 * Reacts to the Player-tagged collider crossing this trigger. With isWaterTrigger1 set, it plays
 * the enter or exit sound. With isWaterTrigger2 set, it sets or clears isInWater on the
 * LindaControls1 of linda.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class InWaterTrigger : MonoBehaviour
{
	public GameObject linda;

	public bool isWaterTrigger1;

	public bool isWaterTrigger2;

	public AudioSource getInWaterSound;

	public AudioSource getOutOfWaterSound;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		bool isTrue = true;
		if (other.CompareTag("Player"))
		{
			if (isWaterTrigger1 == isTrue)
			{
				getInWaterSound.Play();
			}
			// The two flags are checked independently, so one trigger with both set does both
			// actions.
			if (isWaterTrigger2 == isTrue)
			{
				((LindaControls1)linda.GetComponent(typeof(LindaControls1))).isInWater = true;
			}
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		bool isTrue = true;
		if (other.CompareTag("Player"))
		{
			if (isWaterTrigger1 == isTrue)
			{
				getOutOfWaterSound.Play();
			}
			if (isWaterTrigger2 == isTrue)
			{
				((LindaControls1)linda.GetComponent(typeof(LindaControls1))).isInWater = false;
			}
		}
	}

	public virtual void Main()
	{
	}
}
