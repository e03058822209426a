/*
 * Plays footstep sounds when PlayStep is called, picking one clip at random from the clip set that
 * matches each floor flag set to true; Start and Update do nothing.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Footsteps3 : MonoBehaviour
{
	public AudioClip[] footstepSounds1;

	public AudioClip[] footstepSounds2;

	public AudioClip[] footstepSounds3;

	public bool onHardFloor;

	public bool onCarpet;

	public bool onCement;

	public Footsteps3()
	{
		onHardFloor = true;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// theVal is not read. Each true floor flag plays its own clip, so two true flags play two
	/// clips together.
	/// </summary>
	public virtual void PlayStep(int theVal)
	{
		bool flag = true;
		if (onHardFloor == flag)
		{
			// Random.Range with ints excludes the upper bound, so the index always falls inside
			// the array.
			GetComponent<AudioSource>().PlayOneShot(footstepSounds1[UnityEngine.Random.Range(0, footstepSounds1.Length)]);
		}
		if (onCarpet == flag)
		{
			GetComponent<AudioSource>().PlayOneShot(footstepSounds2[UnityEngine.Random.Range(0, footstepSounds2.Length)]);
		}
		if (onCement == flag)
		{
			GetComponent<AudioSource>().PlayOneShot(footstepSounds3[UnityEngine.Random.Range(0, footstepSounds3.Length)]);
		}
	}

	
}
