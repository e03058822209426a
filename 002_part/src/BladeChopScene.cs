/*
 * Plays a timed trap sequence on a screen that starts blank. IntroSequence, when run as a
 * coroutine, waits, plays ambience, opens the gate, then starts CountDownSequence by name and lets
 * the look trigger allow looking into the shaft. CountDownSequence steps the screen from material7
 * down to material0 one second apart and then plays the blade chop. It then freezes controls,
 * pausing and mouse look while setting a camera shake, restores them, and opens the next door
 * after the message clip ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BladeChopScene : MonoBehaviour {


	public MeshRenderer screen;
	public AudioSource timerSound;
	public AudioSource timerStartAmbience;
	public Material materialBlank;
	public Material material0;
	public Material material1;
	public Material material2;
	public Material material3;
	public Material material4;
	public Material material5;
	public Material material6;
	public Material material7;
	public GameObject blade;
	public GameObject linda;
	public AudioSource message;
	public AudioSource bladeChopAmbience;
	public GameObject gate;
	public GameObject lookTrigger ;
	public GameObject nextDoor;
	

	

// Use this for initialization
	public virtual void  Start (){
	
	screen.material = materialBlank;

	}


	
	// Update is called once per frame
	public virtual void  Update (){
	
		
		
	}
	
	public virtual IEnumerator  IntroSequence (){
	
	// The delays add up to about 103.6 seconds (50.473 + 52.38 + 0.3 + 0.445) before the countdown
	// starts.
	yield return new WaitForSeconds (50.473f);
	bladeChopAmbience.Play();
	yield return new WaitForSeconds (52.38f);
	gate.GetComponent<Animation>().Play ("gate_open_4");
	yield return new WaitForSeconds (.3f);
	timerStartAmbience.Play();
	yield return new WaitForSeconds (.445f);
	// Started by string name, so it runs alongside this coroutine. Looking is enabled 0.02 seconds
	// later.
	StartCoroutine ("CountDownSequence");
	yield return new WaitForSeconds (.02f);
	// Looking stays allowed from here until the screen shows material1, about six seconds into
	// CountDownSequence.
	lookTrigger.GetComponent<LookIntoShaftTrigger>().canLook = true;
	timerSound.Play();
	
	}
	

	
	public virtual IEnumerator  CountDownSequence (){

	
	screen.material = material7;
	yield return new WaitForSeconds (1);
	screen.material = material6;
	yield return new WaitForSeconds (1);
	screen.material = material5;
	yield return new WaitForSeconds (1);
	screen.material = material4;
	yield return new WaitForSeconds (1);
	screen.material = material3;
	yield return new WaitForSeconds (1);
	screen.material = material2;
	yield return new WaitForSeconds (1);
	screen.material = material1;
	lookTrigger.GetComponent<LookIntoShaftTrigger>().canLook = false;
	//Pause for 1 second
	yield return new WaitForSeconds (1);
	screen.material = material0;
	blade.GetComponent<Animation>().Play("blade_chop");
	yield return new WaitForSeconds (.05f);
	// For 0.3 seconds, matching shakeDuration, the linda object can't pause or be controlled and
	// mouse look and camera animation are off. They are then restored in reverse order.
	linda.GetComponent<PauseMenuEXTENDED>().canPause = false;
	linda.GetComponent<LindaControls1>().canControl = false;
	Camera.main.GetComponent<SimpleSmoothMouseLook>().enabled =false;
	Camera.main.GetComponent<Animation>().enabled = false;
	Camera.main.GetComponent<CameraShake3>().shakeDuration = .3f;
	yield return new WaitForSeconds (.3f);
	Camera.main.GetComponent<Animation>().enabled = true;
	Camera.main.GetComponent<SimpleSmoothMouseLook>().enabled =true;
	linda.GetComponent<LindaControls1>().canControl = true;
	linda.GetComponent<PauseMenuEXTENDED>().canPause = true;
	yield return new WaitForSeconds (2.2f);
	message.Play();
	// Waiting for the clip's full length makes the door open just as the message ends.
	yield return new WaitForSeconds (message.clip.length);
	nextDoor.GetComponent<Animation>().Play("metal_door_open");
	}
	
	public virtual void  Main (){
		
		
	}
	
}
