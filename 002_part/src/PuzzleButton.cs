/*
 * Makes a puzzle button pressable. While the sight trigger overlaps it, a left click plays the
 * press animation and sound, waits for the animation to finish, then passes letterToAdd to
 * ButtonPuzzle.PressedButton.
 */
using UnityEngine;
using System.Collections;

public class PuzzleButton : MonoBehaviour
{
	bool looking;
	public GameObject theButton;
	public AudioClip pressSound;
	bool pressed;
	public GameObject buttonPuzzleManagerObject;
	public string letterToAdd;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		bool boolTrue = true;
		
		// The pressed flag blocks new clicks until the animation ends, and no press starts once
		// the puzzle is solved or incorrectEntered is set.
		if(looking == boolTrue && Input.GetMouseButtonDown(0) && pressed == false && !buttonPuzzleManagerObject.GetComponent<ButtonPuzzle>().solved && !buttonPuzzleManagerObject.GetComponent<ButtonPuzzle>().incorrectEntered)
		{
			pressed = true;
			StartCoroutine(PressDelay());
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Sight"))
		{
			looking = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.CompareTag("Sight"))
		{
			looking = false;
		}
	}
	
	IEnumerator PressDelay()
	{
		theButton.GetComponent<Animation>().Play("button_press");
		GetComponent<AudioSource>().PlayOneShot(pressSound);
		yield return new WaitForSeconds(theButton.GetComponent<Animation>()["button_press"].length);
		pressed = false;
		// Concatenating with "" turns a null letterToAdd into an empty string.
		buttonPuzzleManagerObject.GetComponent<ButtonPuzzle>().PressedButton("" + letterToAdd);
	}
}
