/*
 * Builds a code from button presses in enteredString and checks it against correctString once both
 * have the same length. PressedButton appends letters, and Update does the comparison every frame.
 * A match clears the entry, plays the success sound, opens the cage and lets the wheel turn. A
 * mismatch clears the entry, plays the failure sound and raises incorrectEntered for 0.6 s. Puzzle
 * 2 differs from puzzle 1 only in that it also starts the nervous bass and its fade-in animation.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ButtonPuzzle : MonoBehaviour
{
	public int puzzleNumber;
	public bool solved;
	public bool inProgress;
	public string enteredString;
	public string correctString;
	public AudioSource correctSound;
	public AudioSource incorrectSound;
	public GameObject theWheel;
	public GameObject theCage;
	public AudioSource nervousBass;
	public bool incorrectEntered;
	public bool testing;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
		bool uf = true;
		
		if (puzzleNumber == 1){
			// inProgress is set back to true at the start of each frame, so the false written
			// after a solve does not stop later entries from being checked.
			if (!inProgress){
				inProgress = true;
			}
			if (inProgress == uf){
				// The entry is judged only at full length. For example, with correctString "WBS",
				// nothing happens after "WB", and the entry is judged on the third press.
				if (enteredString.Length == correctString.Length){
					if (enteredString == correctString){
						solved = true;
						enteredString = string.Empty;
						correctSound.Play();
						inProgress = false;
						theCage.GetComponent<Animation>().Play("gate_open_3");
						Boo.Lang.Runtime.RuntimeServices.SetProperty(theWheel.GetComponent("SpinWheel"), "canTurn", true);
						theWheel.GetComponent<LookAtWheel>().canTurn = true;
					} else{
						incorrectEntered = true;
						// Clearing here lets the player retry at once; incorrectEntered is only a
						// short-lived flag.
						enteredString = string.Empty;
						incorrectSound.Play();
						StartCoroutine(IncorrectDelay());
					}
				}
			}
		}
		
		if (puzzleNumber == 2){
			if (!inProgress){
				inProgress = true;
			}
			if (inProgress == uf){
				if (enteredString.Length == correctString.Length){
					if (enteredString == correctString){
						solved = true;
						enteredString = string.Empty;
						correctSound.Play();
						nervousBass.Play();
						// The bass source must also carry an Animation with this clip.
						nervousBass.GetComponent<Animation>().Play("nervous_bass_in");
						inProgress = false;
						theCage.GetComponent<Animation>().Play("gate_open_3");
						Boo.Lang.Runtime.RuntimeServices.SetProperty(theWheel.GetComponent("SpinWheel"), "canTurn", true);
						theWheel.GetComponent<LookAtWheel>().canTurn = true;
					} else{
						incorrectEntered = true;
						enteredString = string.Empty;
						incorrectSound.Play();
						StartCoroutine(IncorrectDelay());
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Letters other than W, B, S, M and T are ignored and leave enteredString unchanged.
	/// </summary>
	public virtual void  PressedButton ( string letter  ){
		if (letter == "W"){
			enteredString = enteredString + "W";
		}
		if (letter == "B"){
			enteredString = enteredString + "B";
		}
		if (letter == "S"){
			enteredString = enteredString + "S";
		}
		if (letter == "M"){
			enteredString = enteredString + "M";
		}
		if (letter == "T"){
			enteredString = enteredString + "T";
		}
	}
	
	public virtual IEnumerator IncorrectDelay (){
		yield return new WaitForSeconds(0.6f);
		incorrectEntered = false;
	}
}
