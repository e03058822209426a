/*
 * Plays footstep sounds at a speed-dependent interval for a CharacterController and, while
 * running, sways the flashLight transform in step with them. The Start coroutine is the step loop:
 * it reads the controller's velocity, plays a random clip from walkSounds, calls ChangeDirections
 * and then waits. Update reads the Run, Forward, Backward and Horizontal axes to set running,
 * walking and minInterval, which the loop uses on its next step. InTomb and NotInTomb toggle
 * inTomb, which silences steps and prevents running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Footsteps2 : MonoBehaviour
{
	public AudioClip[] walkSounds;

	public float minInterval;

	public float minInterval2;

	public float maxVelocity;

	public float maxVelocity2;

	public float bias;

	public bool inTomb;

	public bool playingSound;

	public bool running;

	public bool walking;

	public Transform flashLight;

	public float currentAngle;

	public Quaternion standingAngle;

	public float maxTime;

	public int minTime;

	public float timer;

	public bool canIncrease;

	public bool canDecrease;

	public float startAngle;

	public bool playingSound2;

	public float angleChangeSpeed;

	public Quaternion endRotation;

	public float t;

	public bool rotating;

	public bool running2;

	public bool endScene;

	public Footsteps2()
	{
		minInterval = 0.8f;
		minInterval2 = 0.326f;
		maxVelocity = 7.8f;
		maxVelocity2 = 18.8f;
		bias = 20f;
		standingAngle = Quaternion.Euler(0f, -4.63f, 0f);
		maxTime = 2f;
		canIncrease = true;
		angleChangeSpeed = 2f;
		endRotation = Quaternion.Euler(0f, 0f, 0f);
		running2 = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual IEnumerator Start()
	{
		CharacterController character = GetComponent(typeof(CharacterController)) as CharacterController;
		startAngle = flashLight.localRotation.y;
		currentAngle = startAngle;
		// This replaces the constructor's 0.8 before the first step; Update later switches the
		// value between 0.36 and 0.5.
		minInterval = 0.6f;
		while (true)
		{
			float speed = character.velocity.magnitude;
			if (speed > 0f && !inTomb && !endScene)
			{
				(GetComponent(typeof(AudioSource)) as AudioSource).clip = walkSounds[UnityEngine.Random.Range(0, walkSounds.Length)];
				(GetComponent(typeof(AudioSource)) as AudioSource).Play();
				running2 = true;
				playingSound = true;
				yield return new WaitForSeconds(0.001f);
				playingSound = false;
				ChangeDirections();
				// Faster movement shortens the wait. With minInterval 0.36, maxVelocity 7.8 and
				// bias 20, a speed of 7.8 waits 0.36 s, and a speed of 18.8 waits 0.36*27.8/38.8 ≈
				// 0.26 s.
				float yield = minInterval * (maxVelocity + bias) / (speed + bias);
				yield return new WaitForSeconds(yield);
			}
			else
			{
				yield return null;
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Update()
	{
		bool flag = true;
		// The third block has the same test and runs last. So while running with playingSound2
		// false the timer counts down, and with playingSound and playingSound2 both true it counts
		// up.
		if (running == flag && !playingSound2)
		{
			canDecrease = false;
			canIncrease = true;
		}
		if (running == flag && playingSound == flag)
		{
			canDecrease = false;
			canIncrease = true;
		}
		if (running == flag && !playingSound2)
		{
			canIncrease = false;
			canDecrease = true;
		}
		if (canIncrease == flag)
		{
			timer += 1f * Time.deltaTime;
		}
		if (canDecrease == flag)
		{
			timer -= 1f * Time.deltaTime;
		}
		if (!running)
		{
			canIncrease = false;
			canDecrease = false;
			timer = 0f;
			playingSound2 = false;
			endRotation.x = 0f;
			flashLight.localRotation = Quaternion.Slerp(flashLight.localRotation, standingAngle, t);
		}
		if (Mathf.Abs(Input.GetAxis("Run")) != 0 && Input.GetAxis("Forward") != 0 && !inTomb)
		{
			minInterval = 0.36f;
			running = true;
		}
		else
		{
			running = false;
		}
		if (Input.GetAxis("Forward") != 0 && !running || (Input.GetAxis("Backward") != 0 && !running || Input.GetAxis("Horizontal") != 0 && !running))
		{
			walking = true;
		}
		else
		{
			walking = false;
		}
		// && binds tighter than ||, so releasing Run or any Horizontal input sets 0.5 whatever
		// running and inTomb are.
		if (Input.GetButtonUp("Run") || Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Backward") != 0 && !running && !inTomb)
		{
			minInterval = 0.5f;
		}
	}

	public virtual void InTomb()
	{
		inTomb = true;
	}

	public virtual void NotInTomb()
	{
		inTomb = false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual IEnumerator RotateX(float angle, float angle2, float duration)
	{
		// A call made while another rotation is running is dropped, but ChangeDirections still
		// flips playingSound2.
		if (rotating)
		{
			yield break;
		}
		rotating = true;
		Quaternion oldRot = flashLight.localRotation;
		// The Euler offset is applied on top of the current local rotation and is reached when t
		// hits 1, after duration seconds.
		Quaternion newRot = Quaternion.Euler(angle, angle2, 0f) * oldRot;
		float t = 0f;
		while (t < 1f)
		{
			t += Time.deltaTime / duration;
			flashLight.localRotation = Quaternion.Slerp(oldRot, newRot, t);
			yield return null;
		}
		rotating = false;
	}

	public virtual void ChangeDirections()
	{
		bool flag = true;
		// Alternates on each step: +7/-4 degrees, then -7/+4, so consecutive running steps tilt
		// the light back and forth.
		if (running == flag && playingSound2 == flag)
		{
			StartCoroutine(RotateX(-7f, 4f, 0.26f));
			playingSound2 = false;
		}
		else if (running == flag)
		{
			StartCoroutine(RotateX(7f, -4f, 0.26f));
			playingSound2 = true;
		}
	}

	public virtual void Main()
	{
	}
}
