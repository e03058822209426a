/*
 * When hit by a Pickup-tagged object that has a destruction component and whose rotation's x and z
 * components lie strictly between -10 and 10, sends that object MakeNoise.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class KickObject : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Pickup" && other.gameObject.GetComponent("destruction") != null && (!(other.transform.rotation.x >= 10) && !(other.transform.rotation.x <= -10) && !(other.transform.rotation.z >= 10) && !(other.transform.rotation.z <= -10)))
		{
			other.gameObject.SendMessage("MakeNoise");
		}
	}

	public virtual void Main()
	{
	}
}
