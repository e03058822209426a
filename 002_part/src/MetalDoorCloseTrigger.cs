/*
 * Runs a one-shot door-closing sequence when a collider with the chosen tag enters this trigger.
 * OnTriggerEnter raises the barrier, plays the "metal_door_close" animation and starts coroutines,
 * most of which wait for that clip's length so their effects land once the door has shut.
 * MessageDelay then drives the timed events for each room, chosen by the room flags. LoadDelay
 * saves progress to PlayerPrefs before switching scenes. The private entered flag is never
 * cleared, so the sequence runs at most once per component.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MetalDoorCloseTrigger : MonoBehaviour {
	
	
	public GameObject doorToClose;
	public bool playNextMessage;
	public AudioSource nextMessage;
	public bool damienTriggeredAfterMessage;
	public bool doorTriggeredAfterMessage;
	public bool doorTriggeredAfterMessage2;
	public GameObject doorToTriggerOpen;
	public GameObject damien;
	public bool disablePreviousRoom;
	public GameObject[] previousRoomParts;
	public bool triggerAudio;
	public AudioSource audioToTrigger;
	public GameObject doorCloseBarrier;
	public AudioSource previousAudioToMute;
	public bool firstEncounter;
	public AudioSource firstEncounterAudio;
	public GameObject previousDamien;
	public AudioSource searchMusic;
	public AudioSource chaseMusic;
	public bool isDamienTrigger;
	
	public bool headCrusherRoom;
	public bool bloodFanRoom;
	public bool bladeChopRoom;
	public GameObject bladeChopSceneObject;
	public Renderer doorMesh;
	public Material bloodyDoorMaterial;
	public GameObject bloodFanManagerObject;
	public GameObject bloodFanTable;
	public GameObject bloodFanFunnelObject;
	public GameObject bloodFanBowlObject;
	public Light[] lightsToTurnOn;
	public Material wheelMaterial;
	public Material bulbMaterial;
	public Color32 bulbColorOn;
	public AudioSource headCrusherSceneAudio;
	public AudioSource awaitingActivation;
	public GameObject circuitBoxLightObject;
	public Light circuitBoxLight;
	public Material circuitBoxLightOnMaterial;
	public ParticleSystem dustStorm;
	public bool isDemoScene;
	public AudioSource demoSceneSlam;
	public AudioSource demoSceneSting;
	public GUITexture demoSceneCapturedTitle;
	public GUITexture demoSceneBlackScreen;
	public bool muteAudio;
	public AudioSource[] audioToMute;
	
	public GameObject linda;
	public GameObject trapLever;
	
	/// <summary>
	/// Read only when MessageDelay reaches its check, after the earlier waits, so clearing it
	/// before then skips the late steps.
	/// </summary>
	public bool stillTalking = true;
	
	public GUITexture blackScreen;
	public bool loadSceneAfterClose;
	public GUIText loadingText;
	public string sceneToLoad;
	public AudioSource victimIdle;
	public GameObject bloodFanLever;
	public bool stopAudio;
	public AudioSource[] audioToStop;
	
	/// <summary>
	/// Set on the first matching entry and never reset here, so later entries are ignored.
	/// </summary>
	private bool entered;
	
	
	
	
	
	public virtual void Start() {
		// Rooms start unlit; MessageDelay later sets bulbColorOn and white to light them.
		if(headCrusherRoom == true) {
			wheelMaterial.color = Color.black;
			bulbMaterial.color = Color.black;
			
		}
		if(bloodFanRoom == true) {
			bulbMaterial.color = Color.black;
			// Slot 1 is the slot swapped for the on material, so the renderer needs at least two
			// materials.
			Material[] lightMats = (circuitBoxLightObject.GetComponent(typeof(Renderer)) as Renderer).materials;
			lightMats[1] = circuitBoxLightOnMaterial;
			
		}
	}
	
	public virtual void Update () {
		
	}

	public virtual void OnTriggerEnter (Collider other) {
		// The two modes react to different tags: "Player" runs the full set of effects, "Damien"
		// runs a smaller set.
		if(isDamienTrigger == false) {
			if(other.CompareTag ("Player") && entered == false) {
			entered = true;
			// The barrier is turned on at once, before the close animation finishes.
			doorCloseBarrier.SetActive (true);
			// Both rooms black the screen only after the door has shut; MessageDelay lifts it
			// later with BlackScreenDelay(2).
			if(headCrusherRoom == true)
				StartCoroutine(BlackScreenDelay(1));
			if(bloodFanRoom == true)
				StartCoroutine(BlackScreenDelay(1));
			if(previousDamien != null) {
				
				// This component runs the enumerator, so it keeps going only while this object
				// stays active.
				StartCoroutine((previousDamien.GetComponent(typeof(DamienAI)) as DamienAI).StopChasing());
				StartCoroutine(DisablePreviousDamien());
				
			}
				
			(doorToClose.GetComponent(typeof(Animation)) as Animation).Play ("metal_door_close");
			// Started by name so it can be stopped with StopCoroutine("MessageDelay").
			StartCoroutine("MessageDelay");
			
			// Muting keeps the playback position; the stopAudio branch below resets it.
			if(muteAudio == true) {
				
				for(var i=0; i < audioToMute.Length; i++) {
					audioToMute[i].mute = true;
				}
			}
			if(stopAudio == true) {
				for(var j =0; j < audioToStop.Length; j++) {
					audioToStop[j].Stop ();
				}
			}
			if(disablePreviousRoom == true)
				StartCoroutine(DisableRoom());
			if(loadSceneAfterClose == true) {
				// Here the black screen shows at once, not after the door closes.
				blackScreen.enabled = true;
				if(loadingText!=null)
					loadingText.enabled = true;
				StartCoroutine(LoadDelay());
			}
			if(triggerAudio == true)
				StartCoroutine(AudioTriggerDelay());

			
			
		}
		}
		else if(isDamienTrigger == true) {
				// This branch skips the black screen, the previous chaser, muting and scene
				// loading.
				if(other.CompareTag ("Damien") && entered == false) {
				entered = true;
				doorCloseBarrier.SetActive (true);
				(doorToClose.GetComponent (typeof(Animation)) as Animation).Play ("metal_door_close");
				StartCoroutine ("MessageDelay");
				if(triggerAudio == true)
					StartCoroutine(AudioTriggerDelay());
				if(disablePreviousRoom == true)
					StartCoroutine(DisableRoom());
				}
			}
	}

	/// <summary>
	/// The room steps need playNextMessage; the Damien and door steps at the end run either way.
	/// </summary>
	public virtual IEnumerator MessageDelay () {
		if(playNextMessage == true) {
			
			
			// The blood fan room waits longer before its message starts.
			if(bloodFanRoom == false)
				yield return new WaitForSeconds (1.6f);
			else 
				yield return new WaitForSeconds (3.7f);
			
			nextMessage.Play ();
			if(bladeChopRoom == true)
				(bladeChopSceneObject.GetComponent(typeof(BladeChopScene)) as BladeChopScene).StartCoroutine("IntroSequence");
			// Runs in parallel, so the audio comes 1.6 + 14.7 = 16.3 seconds after entry.
			if(firstEncounter == true) 
				StartCoroutine(FirstEncounterDelay());
						
			// Timeline from entry: message at 1.6 s, lights at 46.216 s, scene audio at 46.916 s,
			// awaiting audio at 54.166 s, circuit box light at 105.766 s.
			if(headCrusherRoom == true) {
			yield return new WaitForSeconds(44.616f);
				bulbMaterial.color = bulbColorOn;
				StartCoroutine(BlackScreenDelay(2));
				// Renderer.materials returns a copy, so the array is edited and assigned back.
				Material[] lightMats = (circuitBoxLightObject.GetComponent(typeof(Renderer)) as Renderer).materials;
				lightMats[1] = circuitBoxLightOnMaterial;
				(circuitBoxLightObject.GetComponent(typeof(Renderer)) as Renderer).materials = lightMats;
				wheelMaterial.color = Color.white;
					// Each light is enabled, and any AudioSource on it is played too.
					foreach(var item in lightsToTurnOn) {
						item.enabled = true;
						if(item.GetComponent(typeof(AudioSource))!=null)
							(item.GetComponent(typeof(AudioSource)) as AudioSource).Play ();
					}
			yield return new WaitForSeconds(0.7f);
				headCrusherSceneAudio.Play ();
				(trapLever.GetComponent(typeof(Lever)) as Lever).enabled = true;
				
					if(isDemoScene == false && stillTalking == true) {
						yield return new WaitForSeconds(7.25f);
						awaitingActivation.Play ();
						yield return new WaitForSeconds(51.6f);
						(circuitBoxLight.GetComponent(typeof(AudioSource)) as AudioSource).Play ();
						circuitBoxLight.enabled = true;
					}
				
			}
			
			// Timeline from entry: message at 3.7 s, lights at 6.214 s, audio at 6.683 s, table
			// raise at 13.786 s, funnel and bowl at 19.786 s.
			if(bloodFanRoom == true) {
				(Camera.main.GetComponent(typeof(CameraShake)) as CameraShake).inBloodFanRoom = true;
				yield return new WaitForSeconds(2.514f);
				bulbMaterial.color = bulbColorOn;
				StartCoroutine(BlackScreenDelay(2));
				Material[] lightMats2 = (circuitBoxLightObject.GetComponent(typeof(Renderer)) as Renderer).materials;
				lightMats2[1] = circuitBoxLightOnMaterial;
				(circuitBoxLightObject.GetComponent(typeof(Renderer)) as Renderer).materials = lightMats2;
					// The circuit box light is switched on inside this loop, so with an empty
					// lightsToTurnOn it stays off.
					foreach(var item2 in lightsToTurnOn) {
						item2.enabled = true;
						if(item2.GetComponent(typeof(AudioSource))!=null)
							(item2.GetComponent(typeof(AudioSource)) as AudioSource).Play ();
						(circuitBoxLight.GetComponent(typeof(AudioSource)) as AudioSource).Play ();
						circuitBoxLight.enabled = true;
					}
				yield return new WaitForSeconds(0.469f);
				headCrusherSceneAudio.Play ();
				victimIdle.Play ();
				if(isDemoScene == false && stillTalking == true) {
					yield return new WaitForSeconds(7.103f);
					awaitingActivation.Play ();
					(bloodFanTable.GetComponent(typeof(Animation)) as Animation).Play ("blood_fan_table_raise");
					yield return new WaitForSeconds(6);
					(bloodFanFunnelObject.GetComponent(typeof(Animation)) as Animation).Play ("funnel_raise");
					(bloodFanBowlObject.GetComponent(typeof(Animation)) as Animation).Play ("bowl_raise");
					// Waits for the funnel clip to finish before the lever can be flipped.
					yield return new WaitForSeconds((bloodFanFunnelObject.GetComponent(typeof(Animation)) as Animation)["funnel_raise"].length);
					(bloodFanLever.GetComponent(typeof(Lever)) as Lever).canFlip = true;
				}
					
			}
				
		}
		// The wait starts after any room steps above; with none, Damien appears 0.2 s before the
		// message ends, e.g. at 9.8 s for a 10 s clip.
		if(damienTriggeredAfterMessage == true) {
			yield return new WaitForSeconds(nextMessage.clip.length - 0.2f);
			// Damien is activated only when previousAudioToMute is set.
			if(previousAudioToMute != null) {
				StartCoroutine(MuteDelay());
				damien.SetActive(true);
			}
				
		}
		if(doorTriggeredAfterMessage == true) {
			(doorToTriggerOpen.GetComponent(typeof(Animation)) as Animation).Play ("metal_door_open");
		}
		// Waits the full clip length; if damienTriggeredAfterMessage is also set, both waits add
		// up.
		if(doorTriggeredAfterMessage2 == true) {
			yield return new WaitForSeconds(nextMessage.clip.length);
			(doorToTriggerOpen.GetComponent(typeof(Animation)) as Animation).Play ("metal_door_open");
		}
		
		
	}

	public virtual IEnumerator DisableRoom () {
		// Parts are turned off only once the door has closed; null entries are skipped.
		yield return new WaitForSeconds((doorToClose.GetComponent(typeof(Animation)) as Animation)["metal_door_close"].length);
		foreach (var item in previousRoomParts) {
			if(item!=null)
				item.SetActive(false);
		}
	}
	
	public virtual IEnumerator AudioTriggerDelay () {
		yield return new WaitForSeconds((doorToClose.GetComponent(typeof(Animation)) as Animation)["metal_door_close"].length);
		audioToTrigger.Play ();
	}
	
	public virtual IEnumerator MuteDelay () {
		// The "ambience_out" animation is played on the muted source's object 0.4 s after Damien
		// appears.
		yield return new WaitForSeconds(0.4f);
		(previousAudioToMute.GetComponent(typeof(Animation)) as Animation).Play ("ambience_out");
	}
	
	public virtual IEnumerator FirstEncounterDelay () {
		yield return new WaitForSeconds (14.7f);
		firstEncounterAudio.Play ();
	}
	
	public virtual IEnumerator DisablePreviousDamien () {
		yield return new WaitForSeconds(1);
		previousDamien.SetActive (false);
	}
	
	/// <summary>
	/// Applies the circuit box light steps at once: sound, material slot 1 and light.
	/// </summary>
	public virtual void CircuitBoxLightDelay () {
		(circuitBoxLight.GetComponent(typeof(AudioSource)) as AudioSource).Play ();
		Material[] lightMats3 = (circuitBoxLightObject.GetComponent(typeof(Renderer)) as Renderer).materials;
		lightMats3[1] = circuitBoxLightOnMaterial;
		(circuitBoxLightObject.GetComponent(typeof(Renderer)) as Renderer).materials = lightMats3;
		circuitBoxLight.enabled = true;
	}
	
	/// <summary>
	/// 1 waits for the door to close, then shows the black screen and bloodies the door in the
	/// blood fan room; 2 hides it at once; any other value does nothing.
	/// </summary>
	public virtual IEnumerator BlackScreenDelay (int theInt) {
		if(theInt == 1) {
			yield return new WaitForSeconds((doorToClose.GetComponent (typeof(Animation)) as Animation)["metal_door_close"].length);
			blackScreen.enabled = true;
			if(bloodFanRoom == true)
				doorMesh.material = bloodyDoorMaterial;
		}
		
		if(theInt == 2) {
			blackScreen.enabled = false;
		}
		
	}
	
	public virtual IEnumerator LoadDelay () {
		// Saves the scene name and current health, except when the next scene is
		// "thanks_for_playing_demo".
		if(sceneToLoad != "thanks_for_playing_demo") { //don't use in demo
			PlayerPrefs.SetString("Level Name", sceneToLoad);
			PlayerPrefs.SetInt("Health", (linda.GetComponent(typeof(PlayerHealth)) as PlayerHealth).health);
		}
		// For that scene, controls are disabled, the saved keys are deleted and the wait is 3 s
		// instead of 0.6 s.
		if(sceneToLoad == "thanks_for_playing_demo") {
			(linda.GetComponent(typeof(DisableControls)) as DisableControls).AllControls(0);
			PlayerPrefs.DeleteKey("Level Name");
			PlayerPrefs.DeleteKey("Health");
			yield return new WaitForSeconds(3);
		}
		else {
		yield return new WaitForSeconds(0.6f);
		}
		Application.LoadLevel(sceneToLoad);
	}
	
	public virtual void Main () {
	}
}
