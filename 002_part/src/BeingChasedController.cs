using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component adds no behaviour.
/// </summary>
[System.Serializable]
public class BeingChasedController : MonoBehaviour
{
	// Use this for initialization
	public void  Start ()
	{
		
	}
	
	// Update is called once per frame
	public void  Update ()
	{
		
	}
}
