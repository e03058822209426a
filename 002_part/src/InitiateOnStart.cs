/*
 * Plays every AudioSource in audioToPlay. If no animation object is assigned, this happens at
 * Start; otherwise it happens 0.2 seconds after that object's Animation starts playing.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public class InitiateOnStart : MonoBehaviour
{
	public AudioSource[] audioToPlay;

	public GameObject checkIfAnimationIsPLayingOn;

	public string animationName;

	public bool initiated;

	public virtual void Start()
	{
		AudioSource[] array;
		if (checkIfAnimationIsPLayingOn == null)
		{
			array = audioToPlay;
			foreach (AudioSource val in array)
			{
				val.Play();
			}
		}
	}

	public virtual void Update()
	{
		bool isTrue = true;
		// Runs at most once, and waits as long as any object named Demo Note exists.
		if (checkIfAnimationIsPLayingOn != null && ((Animation)checkIfAnimationIsPLayingOn.GetComponent(typeof(Animation))).isPlaying == isTrue && !initiated && GameObject.Find("Demo Note") == null)
		{
			// Set before the coroutine starts so that later frames cannot start it again.
			initiated = true;
			StartCoroutine(InitiateDelay());
		}
	}

	public virtual IEnumerator InitiateDelay()
	{
		yield return new WaitForSeconds(0.2f);
		AudioSource[] array;
		array = audioToPlay;
		foreach (AudioSource val in array)
		{
			val.Play();
		}
	}

	public virtual void Main()
	{
	}
}
