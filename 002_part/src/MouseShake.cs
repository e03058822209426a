/*
 * Counts side-to-side mouse shakes while shakeTime is set: a leftward move of at least 30 pixels
 * after a rightward move adds one to shakeCounter, which drains by one per second.
 */
using UnityEngine;

[System.Serializable]
public class MouseShake : MonoBehaviour {
	
	
	public bool shakeTime;
	public float currentPosRight;
	public float currentPosLeft;
	public float lastPos;
	public bool isRight;
	public bool isLeft;
	public bool changedDirection;
	public float timedValue;
	public float shakeCounter;
	public int requiredShake;
	
	
	
	
	public virtual void Start () {
		
	}
	
	public virtual void Update () {

		
		if(shakeTime == true) {

			// Stops draining once at or below zero.
			if(shakeCounter > 0) {
				shakeCounter -= (1) * Time.deltaTime;
			}
			
			if(Input.mousePosition.x > Screen.width / 2 && isRight == false) {
				isRight = true;
			}
			if(Input.mousePosition.x < Screen.width / 2 && isLeft == false)
				isLeft = true;
			if(timedValue > 0) {
				timedValue -= (Screen.width) * Time.deltaTime;
			}
			if(lastPos < Input.mousePosition.x && changedDirection == false) {
				changedDirection = true;
				lastPos = Input.mousePosition.x;
					}
			
			if(lastPos > Input.mousePosition.x && changedDirection == true) {
				changedDirection = false;
				// lastPos is overwritten every frame below, so this is only this frame's leftward
				// distance: 400 to 360 gives 40, which counts.
				float result = lastPos - Input.mousePosition.x;
				if(result >= 30)
					shakeCounter += 1;
				print (""+result);
				lastPos = Input.mousePosition.x;
			}

			if(changedDirection == true)
				lastPos = Input.mousePosition.x;
			if(changedDirection == false)
				lastPos = Input.mousePosition.x;
		}
			
			
	}
	
	public virtual void Main () {
	}
}
