using UnityEngine;

// Require a character motor to be attached to the same game object
[RequireComponent (typeof (CharacterMotor))]

[AddComponentMenu ("Character/FPS Input Controller")]
public class FPSInputController : MonoBehaviour {
	private CharacterMotor motor;
	
	void  Awake (){
		motor = GetComponent (typeof(CharacterMotor)) as CharacterMotor;
	}
	
	/// <summary>
	/// Movement is rotated by this object's facing before it reaches the motor.
	/// </summary>
	void  Update (){
		// Get the input vector from keyboard or analog stick
		Vector3 directionVector = new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical"));
		
		// Zero input is skipped so the division never divides by zero. Diagonal keys give length
		// 1.41, capped to 1, so diagonals are not faster. A half-tilted stick at 0.5 gives 0.25.
		if (directionVector != Vector3.zero) {
			// Get the length of the direction vector and normalize the vector.
			float directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;
			// Make sure the length is no bigger than 1
			directionLength = Mathf.Min(1, directionLength);
			// We're mapping the previous length with a sqr (asymptote), to smoothen the speeds.
			directionLength = directionLength * directionLength;
			// Multiply the normalized direction vector by the modified length
			directionVector = directionVector * directionLength;
		}
		
		// Apply the direction to the CharacterMotor
		motor.inputMoveDirection = transform.rotation * directionVector;
		// True on every frame the button is held.
		motor.inputJump = Input.GetButton("Jump");
	}
}
