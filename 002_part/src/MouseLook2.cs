/*
 * Turns mouse motion into rotation of this transform. Each frame the running yaw and/or pitch is
 * clamped and applied on top of the rotation captured in Start, while the cursor lock follows
 * hideCursor.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook2 : MonoBehaviour {
	
	public enum RotationAxes {
		
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	/// <summary>
	/// MouseX turns only about the up axis; any value other than the two named branches is handled
	/// as MouseY, pitch only.
	/// </summary>
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15;
	public float sensitivityY = 15;
	public float minimumX = -360;
	public float maximumX = 360;
	public float minimumY = -60;
	public float maximumY = 60;
	/// <summary>
	/// Running totals in degrees, not per-frame changes.
	/// </summary>
	public float rotationX = 0;
	public float rotationY = 0;
	public bool hideCursor = true;
	
	private Quaternion originalRotation;




	public virtual void Update () {
		if((hideCursor == true) && (Cursor.lockState != CursorLockMode.Locked))
			Cursor.lockState = CursorLockMode.Locked;
		if((hideCursor == false) && (Cursor.lockState != CursorLockMode.None))
			Cursor.lockState = CursorLockMode.None;

		

	if(axes == RotationAxes.MouseXAndY) {
			
		
			rotationX = rotationX + (Input.GetAxis("Mouse X") * sensitivityX);
			rotationY = rotationY + (Input.GetAxis("Mouse Y") * sensitivityY);
			rotationX = ClampAngle(rotationX,minimumX,maximumX);
			rotationY = ClampAngle(rotationY,minimumY,maximumY);
			
Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
Quaternion yQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);
					
			// Yaw about up is applied before pitch about left, both relative to the starting
			// rotation.
			transform.localRotation = originalRotation * xQuaternion * yQuaternion;

	
}
else if(axes == RotationAxes.MouseX) {
		rotationX = rotationX + (Input.GetAxis("Mouse X") * sensitivityX);
			rotationX = ClampAngle(rotationX,minimumX,maximumX);
Quaternion xxQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
			transform.localRotation = originalRotation * xxQuaternion;
		
}
else {
		rotationY = rotationY + (Input.GetAxis("Mouse Y") * sensitivityY);
			rotationY = ClampAngle(rotationY,minimumY,maximumY);
Quaternion yyQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);
			transform.localRotation = originalRotation * yyQuaternion;
		
}
	}
	
	public virtual void Start () {
		// Frozen so physics does not rotate the body against the mouse.
		if(GetComponent(typeof(Rigidbody)) as Rigidbody)
			(GetComponent(typeof(Rigidbody)) as Rigidbody).freezeRotation = true;
			// Captured once; rotation set before Start becomes the base for all later turns.
			originalRotation = transform.localRotation;
	}
	
	/// <summary>
	/// Wraps by one turn only past ±360, then clamps: 370 becomes 10, and 75 with limits ±60
	/// becomes 60.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		if(angle < -360)
			angle = angle + 360;
		if(angle > 360)
			angle = angle - 360;
		return Mathf.Clamp(angle, min, max);
	}
	
	public virtual void Main () {
	}
}
