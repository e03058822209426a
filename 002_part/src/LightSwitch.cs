/*
 * Fades a group of lights on or off each time Activate is started as a coroutine. Start takes the
 * initial on/off state from whether the first element's Light is enabled. Each Activate call flips
 * that state and starts LightsOff or LightsOn. Both fades share endLoop, which Activate sets to
 * stop a fade already in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LightSwitch : MonoBehaviour
{
	public Transform[] myObject;

	public float maxIntensity;

	public float speed;

	private bool lightsOn;

	private bool endLoop;

	public LightSwitch()
	{
		maxIntensity = 1f;
		speed = 2f;
		lightsOn = true;
		endLoop = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Start()
	{
		bool flag = true;
		if ((bool)myObject[0])
		{
			if ((bool)myObject[0].GetComponent(typeof(Light)))
			{
				if ((myObject[0].GetComponent(typeof(Light)) as Light).enabled == flag)
				{
					lightsOn = true;
				}
				else
				{
					lightsOn = false;
				}
			}
			else
			{
				Debug.LogWarning("This is not a Light! You have assigned a GameObject without a Light component to the LightSwitch script.");
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual IEnumerator Activate()
	{
		bool flag = true;
		endLoop = true;
		// Waits a frame so a running fade can see endLoop and leave its loop before the opposite
		// fade starts.
		yield return null;
		// Only the first light's intensity is checked; a request to turn off does nothing if that
		// light is already at 0.
		if (lightsOn == flag)
		{
			if (!((myObject[0].GetComponent(typeof(Light)) as Light).intensity <= 0f))
			{
				lightsOn = false;
				StartCoroutine(LightsOff());
			}
		}
		else if (!((myObject[0].GetComponent(typeof(Light)) as Light).intensity >= maxIntensity))
		{
			lightsOn = true;
			StartCoroutine(LightsOn());
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual IEnumerator LightsOff()
	{
		endLoop = false;
		while (!endLoop)
		{
			Transform[] array = myObject;
			for (int num = 0; array.Length > num; num++)
			{
				Transform transform = default(Transform);
				transform = array[num] as Transform;
				(transform.GetComponent(typeof(Light)) as Light).intensity -= speed * Time.deltaTime;
				// The loop ends after the pass in which any light reaches 0; with speed 2, a light
				// at intensity 1 takes about 0.5 s.
				if (!((transform.GetComponent(typeof(Light)) as Light).intensity > 0f))
				{
					endLoop = true;
				}
			}
			yield return null;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual IEnumerator LightsOn()
	{
		endLoop = false;
		while (!endLoop)
		{
			Transform[] array = myObject;
			for (int num = 0; array.Length > num; num++)
			{
				Transform transform = default(Transform);
				transform = array[num] as Transform;
				(transform.GetComponent(typeof(Light)) as Light).intensity += speed * Time.deltaTime;
				// Likewise stops after the pass in which any light reaches maxIntensity.
				if (!((transform.GetComponent(typeof(Light)) as Light).intensity < maxIntensity))
				{
					endLoop = true;
				}
			}
			yield return null;
		}
	}

	public virtual void Main()
	{
	}
}
