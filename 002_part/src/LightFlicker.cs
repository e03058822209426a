/*
 * Empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

[System.Serializable]
public class LightFlicker : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
}
