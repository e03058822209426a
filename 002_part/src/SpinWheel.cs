using UnityEngine;

/// <summary>
/// The wheel that the player turns by dragging. Dragging right lowers the rotation values, which
/// LookAtWheel and LookAtWheel2 read as turning the right way.
/// </summary>
[System.Serializable]
public class SpinWheel : MonoBehaviour {

	public bool canTurn = true;
	public bool clickedDown = false;
	public bool connected = false;
	public bool inZone = false;
	public bool looking = false;
	public bool triggeredDamien = false;

	public float oldRotationValue = 0;
	public float newRotationValue = 0;

	// Rotation units (degrees of the wheel) per unit of horizontal mouse movement.
	private float turnRate = 10;

	public virtual void  Update (){

		if(canTurn == true && clickedDown == true && Input.GetMouseButton(0))
		{
			newRotationValue = oldRotationValue - Input.GetAxis("Mouse X") * turnRate;
			transform.Rotate(0, 0, newRotationValue - oldRotationValue);
			oldRotationValue = newRotationValue;
		}

	}
}
