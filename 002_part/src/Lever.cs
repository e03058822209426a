/*
 * Drives one in-world lever. While a collider tagged "Sight" overlaps it and the game is not
 * paused, a left click plays the "lever_up" animation. OpenDoor then carries out whatever effects
 * the inspector flags select. OpenDoor(2) checks every flag block in source order, so one flip can
 * open gates and doors, start trap scripts looked up by name, recolour lights and change the
 * hearing of the DamienAI on damien. It starts KillBoxOpen and TimerCountdown as timed follow-ups,
 * and AutoFlip lets other code flip the lever without a click.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class Lever : MonoBehaviour
{
	public GameObject theDoor;
	public GameObject secondDoor;
	/// <summary>
	/// Set and cleared by the trigger callbacks below; Update accepts a click only while this is
	/// true.
	/// </summary>
	public bool looking = false;
	public bool stopAudioAfterFlip = false;
	public AudioSource[] audioToStop;
	public bool notifyDamien = false;
	public GameObject damien;
	public bool floorLever = false;
	public bool timerLever = false;
	public GameObject smallGate;
	public GameObject bigGate;
	public bool activateObjectsAfter = false;
	public GameObject[] objectsToActivate;
	public GameObject damienDoor;
	public bool wheelCoverLever = false;
	public GameObject theWheel;
	public GameObject linda;
	public GameObject[] lightsToChangeMaterialOf;
	public Material lightOffMaterial;
	public Material lightRedMaterial;
	public Material lightGreenMaterial;
	public bool trapActivation = false;
	public GameObject trapObject;
	/// <summary>
	/// Passed to GetComponent(string) on trapObject, and the trap methods are then invoked on that
	/// component by name, so it must name a component that has those methods.
	/// </summary>
	public string trapScriptName;
	public GameObject[] wheelsToTurn;
	public AudioSource searchMusic;
	public AudioSource chaseMusic;
	public GameObject doorCloseTrigger;
	public bool isKillLever = false;
	public GameObject killBox;
	public GameObject killLever;
	public AudioSource awaitingActivation;
	public bool disableObjects = false;
	public GameObject[] objectsToDisable;
	public AudioSource radioStatic;
	/// <summary>
	/// Update only accepts a click while this is true, but AutoFlip ignores it, which is how
	/// OpenDoor can run with canFlip false.
	/// </summary>
	public bool canFlip = true;
	public bool autoFlip = false;
	public bool victimFreed = false;
	public bool isTimerRoom = false;
	public GameObject circuitMale;
	public AudioSource timerSound;
	public AudioSource timerUpSound;
	public AudioSource nervousLoop;
	public bool regularSmallGateOpenLever = false;
	public bool isFirstRoom = false;
	public bool isRegularLever = false;
	public bool isHeadCrusherRoom = false;
	/// <summary>
	/// Set on the first accepted click and never cleared in this class, so a given lever reacts to
	/// at most one player click.
	/// </summary>
	private bool clicked = false;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		bool isTrue = true;
		// The pause check reads the PauseMenuEXTENDED on linda, so linda must be assigned even on
		// levers that use none of its other fields.
		if (looking == isTrue && Input.GetMouseButtonDown(0) && !clicked && canFlip == isTrue && !((PauseMenuEXTENDED)linda.GetComponent(typeof(PauseMenuEXTENDED))).paused)
		{
			clicked = true;
			((Animation)GetComponent(typeof(Animation))).Play("lever_up");
		}
	}
	
	/// <summary>
	/// A theInt of 1 only plays this object's AudioSource, and 2 runs the flag blocks below in
	/// order. The objectsToActivate step runs for any theInt, including values other than 1 and 2.
	/// </summary>
	public virtual IEnumerator OpenDoor(int theInt)
	{
		bool isTrue = true;
		if (activateObjectsAfter == isTrue)
		{
			int i = 0;
			GameObject[] toActivate = objectsToActivate;
			for (; i < toActivate.Length; i++)
			{
				toActivate[i].SetActive(true);
			}
		}
		if (theInt == 1)
		{
			((AudioSource)GetComponent(typeof(AudioSource))).Play();
		}
		if (theInt == 2)
		{
			// Trap, main-gate and regular small-gate behaviour applies only to levers that are not
			// floor, wheel-cover, kill or timer-room levers.
			if (!floorLever && !wheelCoverLever && !isKillLever && !isTimerRoom)
			{
				// The GameObject name separates two trap variants. Every trap lever except "Lever
				// 5 (Activation)" mutes both music sources, activates damien, starts the trap's
				// StartSequenceDelay and MusicDelay, unlocks the listed wheels and opens the kill
				// box.
				if (trapActivation == isTrue && gameObject.name != "Lever 5 (Activation)")
				{
					searchMusic.mute = true;
					chaseMusic.mute = true;
					damien.SetActive(true);
					awaitingActivation.Stop();
					radioStatic.Play();
					if (disableObjects == isTrue)
					{
						int i2 = 0;
						GameObject[] toDisable = objectsToDisable;
						for (; i2 < toDisable.Length; i2++)
						{
							toDisable[i2].SetActive(false);
						}
					}
					UnityRuntimeServices.Invoke(trapObject.GetComponent(trapScriptName), "StartSequenceDelay", new object[0], typeof(MonoBehaviour));
					UnityRuntimeServices.Invoke(trapObject.GetComponent(trapScriptName), "MusicDelay", new object[0], typeof(MonoBehaviour));
					// Both trap variants quiet the MetalDoorCloseTrigger the same way: its
					// MessageDelay coroutine is stopped by name and its stillTalking flag is set
					// to false.
					UnityRuntimeServices.Invoke(doorCloseTrigger.GetComponent("MetalDoorCloseTrigger"), "StopCoroutine", new object[] { "MessageDelay" }, typeof(MonoBehaviour));
					RuntimeServices.SetProperty(doorCloseTrigger.GetComponent("MetalDoorCloseTrigger"), "stillTalking", false);
					UnityRuntimeServices.Invoke(doorCloseTrigger.GetComponent("MetalDoorCloseTrigger"), "CircuitBoxLightDelay", new object[0], typeof(MonoBehaviour));
					int i3 = 0;
					GameObject[] wheels = wheelsToTurn;
					for (; i3 < wheels.Length; i3++)
					{
						((LookAtWheel)wheels[i3].GetComponent(typeof(LookAtWheel))).canTurn = true;
					}
					int i4 = 0;
					GameObject[] lights = lightsToChangeMaterialOf;
					for (; i4 < lights.Length; i4++)
					{
						((Renderer)lights[i4].GetComponent(typeof(Renderer))).material = lightRedMaterial;
					}
					StartCoroutine(KillBoxOpen());
				}
				// The named activation lever calls the trap's Activate instead, and it leaves the
				// music, damien and the wheels untouched.
				if (trapActivation == isTrue && gameObject.name == "Lever 5 (Activation)")
				{
					if (stopAudioAfterFlip == isTrue)
					{
						int i5 = 0;
						AudioSource[] toStop = audioToStop;
						for (; i5 < toStop.Length; i5++)
						{
							toStop[i5].Stop();
						}
					}
					if (disableObjects == isTrue)
					{
						int i6 = 0;
						GameObject[] toDisable2 = objectsToDisable;
						for (; i6 < toDisable2.Length; i6++)
						{
							toDisable2[i6].SetActive(false);
						}
					}
					UnityRuntimeServices.Invoke(trapObject.GetComponent(trapScriptName), "Activate", new object[0], typeof(MonoBehaviour));
					UnityRuntimeServices.Invoke(doorCloseTrigger.GetComponent("MetalDoorCloseTrigger"), "StopCoroutine", new object[] { "MessageDelay" }, typeof(MonoBehaviour));
					RuntimeServices.SetProperty(doorCloseTrigger.GetComponent("MetalDoorCloseTrigger"), "stillTalking", false);
					int i7 = 0;
					GameObject[] lights2 = lightsToChangeMaterialOf;
					for (; i7 < lights2.Length; i7++)
					{
						((Renderer)lights2[i7].GetComponent(typeof(Renderer))).material = lightRedMaterial;
					}
					StartCoroutine(KillBoxOpen());
				}
				if (gameObject.name == "Lever 3 (Main)")
				{
					// This wait also delays every later block in the coroutine, so for this lever
					// the door, audio and hearing steps below run 0.1 seconds later.
					yield return new WaitForSeconds(0.1f);
					((Animation)smallGate.GetComponent(typeof(Animation))).Play("gate_open");
				}
				if (regularSmallGateOpenLever == isTrue)
				{
					((Animation)smallGate.GetComponent(typeof(Animation))).Play("gate_open");
				}
			}
			if (isTimerRoom == isTrue)
			{
				((Animation)circuitMale.GetComponent(typeof(Animation))).Play("circuit_male_up_slow");
				timerSound.Play();
				// Started by name, so it can be halted with StopCoroutine using the same string.
				StartCoroutine("TimerCountdown");
			}
			if (floorLever == isTrue)
			{
				((Animation)smallGate.GetComponent(typeof(Animation))).Play("gate_close");
				((Animation)bigGate.GetComponent(typeof(Animation))).Play("gate_open_2");
				damien.SetActive(true);
				((Animation)damienDoor.GetComponent(typeof(Animation))).Play("metal_door_open");
			}
			if (wheelCoverLever == isTrue)
			{
				((Animation)theDoor.GetComponent(typeof(Animation))).Play("gate_open_3");
				RuntimeServices.SetProperty(theWheel.GetComponent("SpinWheel"), "canTurn", true);
				((LookAtWheel)theWheel.GetComponent(typeof(LookAtWheel))).canTurn = true;
			}
			// With canFlip true, a lever named "Lever 5 (Kill)" calls the trap's KillVictimManual.
			// Any other kill lever calls VictimFate(2), locks wheels and reddens lights through
			// KilledVictim, and makes the DamienAI stop hearing and lose the player.
			if (isKillLever == isTrue && canFlip == isTrue && !victimFreed)
			{
				if (gameObject.name != "Lever 5 (Kill)")
				{
					UnityRuntimeServices.Invoke(trapObject.GetComponent(trapScriptName), "VictimFate", new object[] { 2 }, typeof(MonoBehaviour));
					KilledVictim();
					((DamienAI)damien.GetComponent(typeof(DamienAI))).hearOverride = true;
					((DamienAI)damien.GetComponent(typeof(DamienAI))).canHear = false;
					StartCoroutine(((DamienAI)damien.GetComponent(typeof(DamienAI))).LosePlayer());
				}
				else
				{
					UnityRuntimeServices.Invoke(trapObject.GetComponent(trapScriptName), "KillVictimManual", new object[0], typeof(MonoBehaviour));
				}
			}
			// Update never starts the flip while canFlip is false, but AutoFlip does. In that case
			// the kill lever opens theDoor and makes damien lose the player instead of killing.
			if (isKillLever == isTrue && !canFlip && !victimFreed)
			{
				((Animation)theDoor.GetComponent(typeof(Animation))).Play("metal_door_open");
				StartCoroutine(((DamienAI)damien.GetComponent(typeof(DamienAI))).LosePlayer());
			}
			if (isHeadCrusherRoom == isTrue)
			{
				((Animation)theDoor.GetComponent(typeof(Animation))).Play("metal_door_open");
			}
			if (isFirstRoom == isTrue || isRegularLever == isTrue)
			{
				((Animation)theDoor.GetComponent(typeof(Animation))).Play("metal_door_open");
			}
			// Auto flips leave the listed audio playing.
			if (stopAudioAfterFlip == isTrue && !autoFlip)
			{
				int i8 = 0;
				AudioSource[] toStop2 = audioToStop;
				for (; i8 < toStop2.Length; i8++)
				{
					toStop2[i8].Stop();
				}
			}
			// Once the victim is freed, an auto flip clears canFlip, so the player can no longer
			// click this lever, and opens theDoor.
			if (autoFlip == isTrue && victimFreed == isTrue)
			{
				canFlip = false;
				((Animation)theDoor.GetComponent(typeof(Animation))).Play("metal_door_open");
			}
			// HearPlayer is called only when the DamienAI is not already hearing the player, so an
			// alerted enemy is not alerted again.
			if (notifyDamien == isTrue && !((DamienAI)damien.GetComponent(typeof(DamienAI))).hearsPlayer)
			{
				((DamienAI)damien.GetComponent(typeof(DamienAI))).HearPlayer();
			}
		}
	}
	
	/// <summary>
	/// Only colliders tagged "Sight" count. Leaving clears the flag, so moving out of range before
	/// clicking blocks the flip.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Sight"))
		{
			looking = true;
		}
	}
	
	public virtual void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Sight"))
		{
			looking = false;
		}
	}
	
	/// <summary>
	/// Locks each wheel in wheelsToTurn, calls its DisabledWheel, and turns every listed light red.
	/// </summary>
	public virtual void KilledVictim()
	{
		int i = 0;
		GameObject[] wheels = wheelsToTurn;
		for (; i < wheels.Length; i++)
		{
			((LookAtWheel)wheels[i].GetComponent(typeof(LookAtWheel))).canTurn = false;
			((LookAtWheel)wheels[i].GetComponent(typeof(LookAtWheel))).DisabledWheel();
		}
		int i2 = 0;
		GameObject[] lights = lightsToChangeMaterialOf;
		for (; i2 < lights.Length; i2++)
		{
			((Renderer)lights[i2].GetComponent(typeof(Renderer))).material = lightRedMaterial;
		}
	}
	
	/// <summary>
	/// Waits the full length of the "killbox_open" clip before enabling the Lever on killLever.
	/// Until then that lever's Update, and with it any click, does not run.
	/// </summary>
	public virtual IEnumerator KillBoxOpen()
	{
		((Animation)killBox.GetComponent(typeof(Animation))).Play("killbox_open");
		yield return new WaitForSeconds(((Animation)killBox.GetComponent(typeof(Animation)))["killbox_open"].length);
		((Lever)killLever.GetComponent(typeof(Lever))).enabled = true;
	}
	
	/// <summary>
	/// Plays the flip animation without the looking, clicked, canFlip or pause checks that Update
	/// applies. The autoFlip flag then makes OpenDoor skip the audio stop and allows the
	/// victimFreed door branch.
	/// </summary>
	public virtual void AutoFlip()
	{
		autoFlip = true;
		((Animation)GetComponent(typeof(Animation))).Play("lever_up");
	}
	
	public virtual void AutoDoorOpen()
	{
		((Animation)theDoor.GetComponent(typeof(Animation))).Play("metal_door_open");
	}
	
	/// <summary>
	/// Opens secondDoor and shows red lights for a fixed 60 seconds. Then it swaps the lights to
	/// green, stops timerSound, opens theDoor and makes damien lose the player. nervousLoop plays
	/// for exactly that window.
	/// </summary>
	public virtual IEnumerator TimerCountdown()
	{
		((Animation)secondDoor.GetComponent(typeof(Animation))).Play("metal_door_open");
		nervousLoop.Play();
		int i = 0;
		GameObject[] lights = lightsToChangeMaterialOf;
		for (; i < lights.Length; i++)
		{
			((Renderer)lights[i].GetComponent(typeof(Renderer))).material = lightRedMaterial;
		}
		yield return new WaitForSeconds(60f);
		timerUpSound.Play();
		timerSound.Stop();
		int i2 = 0;
		GameObject[] lights2 = lightsToChangeMaterialOf;
		for (; i2 < lights2.Length; i2++)
		{
			((Renderer)lights2[i2].GetComponent(typeof(Renderer))).material = lightGreenMaterial;
		}
		((Animation)theDoor.GetComponent(typeof(Animation))).Play("metal_door_open");
		StartCoroutine(((DamienAI)damien.GetComponent(typeof(DamienAI))).LosePlayer());
		nervousLoop.Stop();
	}
}
