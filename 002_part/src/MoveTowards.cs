/*
 * Moves myObject between its starting position and newPos, one leg per Activate coroutine call.
 * Start records startPos. Activate picks the leg from moved and starts MoveToNew or MoveToStart.
 * Both legs share endLoop, so a new call stops the leg in progress and sets off from wherever the
 * object is.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MoveTowards : MonoBehaviour
{
	public Transform myObject;

	public float speed;

	public Vector3 newPos;

	private Vector3 startPos;

	private bool moved;

	private bool endLoop;

	public MoveTowards()
	{
		speed = 5f;
		endLoop = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Start()
	{
		startPos = ((Component)myObject).transform.position;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual IEnumerator Activate()
	{
		if (!moved)
		{
			endLoop = true;
			yield return null;
			StartCoroutine(MoveToNew());
		}
		else
		{
			endLoop = true;
			yield return null;
			StartCoroutine(MoveToStart());
		}
		// moved flips only after the one-frame wait, so a second call made during that frame picks
		// the same leg.
		moved = !moved;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual IEnumerator MoveToNew()
	{
		endLoop = false;
		while (!endLoop)
		{
			((Component)myObject).transform.position = Vector3.MoveTowards(((Component)myObject).transform.position, newPos, speed * Time.deltaTime);
			float distanceBetween = Vector3.Distance(((Component)myObject).transform.position, newPos);
			// Snaps exactly onto the target once within 0.1, which ends the loop.
			if (!(distanceBetween >= 0.1f))
			{
				((Component)myObject).transform.position = newPos;
				endLoop = true;
			}
			yield return null;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual IEnumerator MoveToStart()
	{
		endLoop = false;
		while (!endLoop)
		{
			((Component)myObject).transform.position = Vector3.MoveTowards(((Component)myObject).transform.position, startPos, speed * Time.deltaTime);
			float distanceBetween = Vector3.Distance(((Component)myObject).transform.position, startPos);
			if (!(distanceBetween >= 0.1f))
			{
				((Component)myObject).transform.position = startPos;
				endLoop = true;
			}
			yield return null;
		}
	}

	public virtual void Main()
	{
	}
}
