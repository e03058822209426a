/*
 * Spins the object around its y axis at 10 degrees per second, holding still while FuguPause
 * reports the game paused.
 */
using System;
using UnityEngine;

[Serializable]
public class FuguRotateExample : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (!FuguPause.IsGamePaused())
		{
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.y = transform.eulerAngles.y + 10 * Time.deltaTime;
			transform.eulerAngles = eulerAngles;
		}
	}

	
}
