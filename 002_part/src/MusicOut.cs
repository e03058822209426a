/*
 * Stops this object's AudioSource, waits 0.3 seconds of scaled time, then sets its volume back to
 * the given normal volume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class MusicOut : MonoBehaviour
{
	public new void Start() {}

	public new void Update() {}

	public new IEnumerator StopMusic(float normalVolume)
	{
		((AudioSource) GetComponent(typeof(AudioSource))).Stop();
		yield return new WaitForSeconds(0.3f);
		((AudioSource) GetComponent(typeof(AudioSource))).volume=normalVolume;
	}
}
