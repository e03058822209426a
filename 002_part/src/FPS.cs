/*
 * Shows a running frames-per-second figure in the GUIText on the same object. It averages the
 * per-frame rates over each updateInterval (0.5 s by default) and then resets. If there is no
 * GUIText, it disables itself in Start.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class FPS : MonoBehaviour
{
	public float updateInterval;

	private float accum;

	private int frames;

	private float timeleft;

	public FPS()
	{
		updateInterval = 0.5f;
	}

	public virtual void Start()
	{
		if (!(GetComponent(typeof(GUIText)) as GUIText))
		{
			MonoBehaviour.print("FramesPerSecond needs a GUIText component!");
			enabled = false;
		}
		else
		{
			timeleft = updateInterval;
		}
	}

	public virtual void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds this frame's instantaneous rate, scaled by timeScale. For example, 30 frames of
		// 1/60 s sum to 1800, which is shown as 60.00.
		accum += Time.timeScale / Time.deltaTime;
		frames++;
		if (!(0.0 < (double)timeleft))
		{
			GetComponent<GUIText>().text = RuntimeServices.op_Addition(string.Empty, (accum / (float)frames).ToString("f2"));
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}

	
}
