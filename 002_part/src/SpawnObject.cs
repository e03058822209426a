/*
 * Activate makes one copy of myObject at each spawn point's position and rotation. It tints each
 * copy's material with a color picked at random from randomColors.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SpawnObject : MonoBehaviour
{
	public Transform myObject;

	public Transform[] spawnPos;

	public Color[] randomColors;

	public virtual void Activate()
	{
		int num = 0;
		Transform[] array = spawnPos;
		int length = array.Length;
		while (num < length)
		{
			Transform transform = array[num] as Transform;
			Transform transform2 = UnityEngine.Object.Instantiate(myObject, transform.transform.position, transform.transform.rotation) as Transform;
			// Reading material gives each copy its own material instance, so each copy keeps its
			// own color.
			transform2.GetComponent<Renderer>().material.color = randomColors[UnityEngine.Random.Range(0, Extensions.get_length(randomColors))];
			num++;
		}
	}

	
}
