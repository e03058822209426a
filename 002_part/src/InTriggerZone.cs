/*
 * Tracks whether the Player-tagged collider is inside this trigger volume. Entering sets the
 * public inZone flag and leaving clears it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class InTriggerZone : MonoBehaviour
{
	public bool inZone;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			if (!inZone)
			{
				inZone = true;
			}
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		bool isTrue = true;
		if (other.CompareTag("Player"))
		{
			if (inZone == isTrue)
			{
				inZone = false;
			}
		}
	}

	public virtual void Main()
	{
	}
}
