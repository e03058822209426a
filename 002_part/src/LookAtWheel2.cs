/*
 * Drives a wheel puzzle: while the player stands in the trigger zone and looks at the wheel,
 * holding the left mouse button frees the cursor so the SpinWheel component on the same object can
 * record rotation. This script reads SpinWheel.oldRotationValue to raise the circuit in stages
 * and, at -6000 or below, to run the Connect sequence once. The trigger callbacks copy inZone and
 * looking onto SpinWheel, and the two scripts also share canTurn, clickedDown and connected.
 * Dragging outside the puzzle rooms fills damienHearCounter, and a full counter makes Damien hear
 * the player. Connect then credits the kill device or the piece makers scene, lights the circuit,
 * and opens a door in the button puzzles.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LookAtWheel2 : MonoBehaviour {
	
	/// <summary>
	/// Set by colliders tagged Sight and Player entering the trigger; both must be true before the
	/// wheel reacts to the mouse.
	/// </summary>
	public bool looking = false;
	public bool inZone = false;

	public GUITexture crosshairs;
	public GUITexture arrows;

	public Texture2D hand;
	public GameObject linda;
	/// <summary>
	/// Cleared once the wheel connects or the camera reports death, which stops mouse handling and
	/// drag sounds; nothing here sets it back to true.
	/// </summary>
	public bool canTurn = true;

	public GameObject theCircuit;
	public GameObject circuitLight;
	public Material greenLightMaterial;
	public AudioSource connectedSound;
	/// <summary>
	/// Once true, every frame eases the circuit toward height 0.8, and the staged lowering below is
	/// skipped.
	/// </summary>
	public bool connected = false;

	/// <summary>
	/// Seconds of audible dragging: it climbs while the wheel is dragged sideways and falls
	/// otherwise, stopping at just over 1.5, the level that alerts Damien.
	/// </summary>
	public float damienHearCounter;
	public GameObject damien;
	public GameObject killDevice;
	/// <summary>
	/// The component is found by this name and accessed dynamically, so at run time it must expose
	/// connections and requiredConnections.
	/// </summary>
	public string killDeviceScriptName;

	public AudioSource radioStatic;

	/// <summary>
	/// These flags select the puzzle context; with all three false the wheel counts toward the kill
	/// device and can alert Damien.
	/// </summary>
	public bool firstButtonPuzzle = false;
	public bool secondButtonPuzzle = false;
	public bool pieceMakersRoom = false;

	public GameObject doorToOpen;

	public bool activateObjects = false;
	public GameObject[] objectsToActivate;

	public GameObject pieceMaker1;
	public GameObject pieceMakersSceneObject;

	// Use this for initialization
	public virtual void  Start (){
		
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
		// Being hit or dying puts the cursor back into locked look mode on every frame that the
		// condition holds.
		if(linda.GetComponent<PlayerHealth>().gotHitNotifier == true)
			Release();
		
		if(Camera.main.GetComponent<CameraShake>().isDead == true)
		{
			canTurn = false;
			Release();
		}

		if(inZone == false || looking == false)
		{
			// Crosshairs are left alone while paused.
			if(crosshairs.enabled == true && linda.GetComponent<PauseMenuEXTENDED>().paused == false)
				crosshairs.enabled = false;
		}

		/////////////////////////////////////////////////////////
		// Alert Damien if player is doing anything on this wheel OUTSIDE the puzzle room //
		/////////////////////////////////////////////////////////
		if(firstButtonPuzzle == false && pieceMakersRoom == false)
		{
			if(damienHearCounter >= 1.5f)
			{
				//activate Damien!
				if(damien.GetComponent<DamienAI>().hearsPlayer == false)
					damien.GetComponent<DamienAI>().HearPlayer();
			}
		}


		////////////////////////////////////////////////
		//The wheel and the circuit light up and lower//
		////////////////////////////////////////////////

		if(connected == true)
		{
			Vector3 circuitPosition = theCircuit.transform.localPosition;
			// Each frame closes the fraction Time.deltaTime*4 of the remaining gap; at 60 fps that
			// is about 6.7%, so starting from 0.6 the first frame moves the circuit to about
			// 0.613.
			circuitPosition.y = Mathf.Lerp(theCircuit.transform.localPosition.y, 0.8f, Time.deltaTime * 4);
			theCircuit.transform.localPosition = circuitPosition;
		}



		if(inZone == true && looking == true && canTurn == true && linda.GetComponent<PauseMenuEXTENDED>().paused == false)
		{
			
			/////////////////////////////////////
			//Spin the wheel in the wrong way!!//
			/////////////////////////////////////
			
			if(Input.GetMouseButton(0) && GetComponent<SpinWheel>().oldRotationValue > 24)
			{
				
				// Turning past 24 snaps the recorded rotation back to -200, so progress is only
				// made in the negative direction; the drag is also ended by clearing clickedDown.
				GetComponent<SpinWheel>().canTurn = false;
				GetComponent<SpinWheel>().clickedDown = false;
				GetComponent<SpinWheel>().oldRotationValue = -200;
				GetComponent<SpinWheel>().canTurn = true;

			}
			
				
			if(Input.GetMouseButton(0) && connected == false)
			{
				
				// Rotation bands 1500 wide set the target height: -1500 to -3000 gives 0.4, -3000
				// to -4500 gives 0.5, and -4500 to -6000 gives 0.6; above -1500 the circuit is not
				// moved.
				if(GetComponent<SpinWheel>().oldRotationValue <= -1500 && GetComponent<SpinWheel>().oldRotationValue > -3000)
				{
					
					Vector3 circuitPosition = theCircuit.transform.localPosition;
					circuitPosition.y = Mathf.Lerp(theCircuit.transform.localPosition.y, 0.4f, Time.deltaTime * 4);
					theCircuit.transform.localPosition = circuitPosition;
					
				}	
				
				if(GetComponent<SpinWheel>().oldRotationValue <= -3000 && GetComponent<SpinWheel>().oldRotationValue > -4500)
				{
					
					Vector3 circuitPosition = theCircuit.transform.localPosition;
					circuitPosition.y =  Mathf.Lerp(theCircuit.transform.localPosition.y, 0.5f, Time.deltaTime * 4);
					theCircuit.transform.localPosition = circuitPosition;
					
				}	
				
				if(GetComponent<SpinWheel>().oldRotationValue <= -4500 && GetComponent<SpinWheel>().oldRotationValue > -6000)
				{
					
					Vector3 circuitPosition = theCircuit.transform.localPosition;
					circuitPosition.y = Mathf.Lerp(theCircuit.transform.localPosition.y, 0.6f, Time.deltaTime * 4);
					theCircuit.transform.localPosition = circuitPosition;
					
				}	
				
				if(GetComponent<SpinWheel>().oldRotationValue <= -6000)//the wheel is connected!!
				{
					// SpinWheel.canTurn acts as a one-shot latch, so Connect starts only once even
					// though this branch stays true on later frames.
					if(GetComponent<SpinWheel>().canTurn == true)
					{
						GetComponent<SpinWheel>().canTurn = false;
						canTurn = false;
						GetComponent<SpinWheel>().connected = true;
						StartCoroutine(Connect());
					}
					connected = true;
				}
			}
			
			// Because && binds tighter than ||, crosshairs return when the button is up, this
			// script's canTurn is true, and either SpinWheel still allows turning or no drag is in
			// progress.
			if(GetComponent<SpinWheel>().canTurn == true && Input.GetMouseButton(0) == false && canTurn == true || Input.GetMouseButton(0) == false && GetComponent<SpinWheel>().clickedDown == false && canTurn == true)	{
				
			if(!crosshairs.enabled)
			{
				crosshairs.enabled = true;
				arrows.enabled = false;
				
				Cursor.visible = false;
				Cursor.lockState = CursorLockMode.Locked;
				
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
			}
				
			}
			
			// Pressing switches from mouse look to dragging: camera look and player movement are
			// disabled and a visible hand cursor replaces the crosshairs.
			if(Input.GetMouseButtonDown(0))
			{
				Cursor.SetCursor(hand, Vector2.zero, CursorMode.Auto);

				Camera.main.GetComponent<SimpleSmoothMouseLook>().lockCursor = false;
				Camera.main.GetComponent<SimpleSmoothMouseLook>().enabled = false;
				linda.GetComponent<LindaControls1>().canControl = false;
				
				crosshairs.enabled = false;
				arrows.enabled = true;
				
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;

                GetComponent<SpinWheel>().clickedDown = true;

			}
			
			// Releasing undoes every change the press made, on the same components.
			if(Input.GetMouseButtonUp(0))
			{
				crosshairs.enabled = true;
				Cursor.visible = false;
				Cursor.lockState = CursorLockMode.Locked;
				arrows.enabled = false;

				Camera.main.GetComponent<SimpleSmoothMouseLook>().lockCursor = true;
				Camera.main.GetComponent<SimpleSmoothMouseLook>().enabled = true;
				linda.GetComponent<LindaControls1>().canControl = true;
				

				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);

				GetComponent<SpinWheel>().clickedDown = false;

			}
			
		}
		//simulate "spinwheel" sound while dragging wheel
        if (GetComponent<SpinWheel>().inZone == true
            && GetComponent<SpinWheel>().looking == true && canTurn == true && linda.GetComponent<PauseMenuEXTENDED>().paused == false
        && Input.GetMouseButton(0) && GetComponent<SpinWheel>().oldRotationValue < -200)
		{
			// Any sideways mouse movement counts, but only while dragging below -200, that is,
			// after the wheel has actually been turned.
			if(Input.GetAxis("Mouse X") < 0 || Input.GetAxis("Mouse X") > 0)
			{
				//enable spinwheel sound
				this.GetComponent<AudioSource>().volume = Mathf.Lerp(this.GetComponent<AudioSource>().volume, 0.8f, Time.deltaTime * 10);
				
				if(damienHearCounter < 1.5f)
					damienHearCounter += 1 * Time.deltaTime;
			}
		}
		
		//////////////////////
		//No Mouse Movement//
		/////////////////////
	
		if(Input.GetAxis("Mouse X") == 0 && linda.GetComponent<PauseMenuEXTENDED>().paused == false || Input.GetMouseButton(0) == false && linda.GetComponent<PauseMenuEXTENDED>().paused == false || GetComponent<SpinWheel>().oldRotationValue >= -200)
		{
			//turn off spinwheel sound
			this.GetComponent<AudioSource>().volume = Mathf.Lerp(this.GetComponent<AudioSource>().volume, 0, Time.deltaTime * 12);
			
			// The counter decays when the mouse is still, the button is up, or rotation is at or
			// above -200; at 60 fps, one second of dragging reaches 1.0 and one idle second brings
			// it back to 0.
			if(damienHearCounter > 0)
				damienHearCounter -= 1 * Time.deltaTime;
		}

	}

	public virtual void  OnTriggerEnter ( Collider other  ){
		
		// Trigger changes are ignored while paused, so entering or leaving during the pause menu
		// leaves both flags unchanged.
		if(other.CompareTag("Sight") && linda.GetComponent<PauseMenuEXTENDED>().paused == false)
		{
			looking = true;
			GetComponent<SpinWheel>().looking = true;
		}
		if(other.CompareTag("Player") && linda.GetComponent<PauseMenuEXTENDED>().paused == false)
		{
			inZone = true;
			GetComponent<SpinWheel>().inZone = true;
		}
		
	}

	public virtual void  OnTriggerExit ( Collider other  ){
		
		if(other.CompareTag("Sight") && linda.GetComponent<PauseMenuEXTENDED>().paused == false)
		{
			looking = false;
			GetComponent<SpinWheel>().looking = false;
		}
		if(other.CompareTag("Player") && linda.GetComponent<PauseMenuEXTENDED>().paused == false)
		{
			inZone = false;
			GetComponent<SpinWheel>().inZone = false;
		}
		
	}


	/////////////////////
	//CONNECTED SEQUENCE//
	/////////////////////

	public virtual IEnumerator  Connect (){
		if(activateObjects == true)
		{
			foreach (GameObject go in objectsToActivate)
			{
				go.SetActive(true);
			}
		}


		// Only the main wheels, with all three flags false, credit the kill device and reset the
		// hearing counter so that Damien loses the player.
		if(firstButtonPuzzle == false && secondButtonPuzzle == false && pieceMakersRoom == false)
		{	
			((dynamic)killDevice.GetComponent(killDeviceScriptName)).connections += 1;		
			damienHearCounter = 0;
			StartCoroutine(damien.GetComponent<DamienAI>().LosePlayer());
		}
		if(pieceMakersRoom == true)
			pieceMakersSceneObject.GetComponent<PieceMakersScene>().connections = pieceMakersSceneObject.GetComponent<PieceMakersScene>().connections +1;

		DisabledWheel();
		yield return new WaitForSeconds (0.1f);
	
		circuitLight.GetComponent<Renderer>().material = greenLightMaterial;


		/////
		//play sound
		/////

		
		//////////////
		//Radio static increase with connections
		//////////////
		if(firstButtonPuzzle == false && secondButtonPuzzle == false && pieceMakersRoom == false && ((dynamic)killDevice.GetComponent(killDeviceScriptName)).connections < ((dynamic)killDevice.GetComponent(killDeviceScriptName)).requiredConnections)
		{
			// The radio cue plays only while the kill device still needs connections, and that
			// count already includes the connection added above.
			connectedSound.Play();
			
			radioStatic.GetComponent<Animation>().Play("radio_in_out");
		}

		connectedSound.Play();

		// The cursor is restored to look mode here because the player was mid-drag when the wheel
		// connected.
		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
		Camera.main.GetComponent<SimpleSmoothMouseLook>().lockCursor = true;

		arrows.enabled = false;

		if(firstButtonPuzzle == true ||secondButtonPuzzle == true)
		{
			connectedSound.Play();

			// In the button puzzles the door opens 0.6 seconds after the connection sound.
			yield return new WaitForSeconds (0.6f);

			doorToOpen.GetComponent<Animation>().Play("metal_door_open");
		}


		linda.GetComponent<DisableControls>().AllControls(1);

	}

	public virtual void  DisabledWheel (){
		
		arrows.enabled = false;
		
	}

	public virtual void  Release (){
		
		// Hides the drag arrows and returns the default cursor, locked and invisible, without
		// re-enabling mouse look or player control.
		arrows.enabled = false;
		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		
	}
	
	//coroutine for tweaking the piece maker pause (can only be done at run time)
	public virtual IEnumerator  PieceMakerPauseDelay (){
		// After 0.8 seconds, the piece maker animation speed is set back to normal.
		yield return new WaitForSeconds (0.8f);
		pieceMaker1.GetComponent<Animation>()["piece_maker_move"].speed = 1;
	}
	
	// Main function
	public virtual void  Main (){}
}
