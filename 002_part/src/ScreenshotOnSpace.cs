/*
 * Saves a screenshot each time space is pressed, scaled by supersize.
 */
using UnityEngine;

public class ScreenshotOnSpace : MonoBehaviour {
	public int supersize;
	
	void Start () {
	
	}
	
	void Update () {
		if (Input.GetKeyDown ("space"))
			Application.CaptureScreenshot ("Screenshot.png", supersize);
	}
}
