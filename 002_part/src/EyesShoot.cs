/*
 * While its rigidbody is not kinematic, pushes it along the object's forward axis with a force of
 * 12 every frame. Two seconds after the first push it freezes the body by making it kinematic;
 * thrusted is never reset, so the delay starts only once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EyesShoot : MonoBehaviour
{
	public Rigidbody rb;

	public bool thrusted;

	public EyesShoot()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Start()
	{
		rb = GetComponent(typeof(Rigidbody)) as Rigidbody;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Update()
	{
		if (!rb.isKinematic)
		{
			rb.AddForce(((Component)this).transform.forward * 12f);
			if (!thrusted)
			{
				thrusted = true;
				StartCoroutine(Delay());
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual IEnumerator Delay()
	{
		yield return new WaitForSeconds(2f);
		rb.isKinematic = true;
	}

	public virtual void Main()
	{
	}
}
