/*
 * On start, sets the slide object's piece_maker_move animation to play at 1.4 times its normal
 * speed.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PieceMaker : MonoBehaviour
{
	public bool goingForward;

	public float destination;

	public GameObject slideObject;

	public GameObject swingObject;

	public new void Start()
	{
		slideObject.GetComponent<Animation>()["piece_maker_move"].speed = 1.4f;
	}

	public new void Update()
	{
		
	}

	public virtual void Shift(int value)
	{
	}
}
