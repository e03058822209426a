/*
 * Sets up a one-time fridge scare. One instance has isFridgeZone and tracks the Player entering
 * its trigger. A second instance on the fridge has isFridge and tracks the Sight collider. The
 * zone instance's Update reads the fridge instance's looking flag. Crosshairs show while both
 * conditions hold. A click then locks pause, mouse look and controls, and starts the FridgeScare
 * coroutine.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FridgeZone : MonoBehaviour
{
	public bool isFridge;

	public bool isFridgeZone;

	public GameObject fridge;

	public AudioSource fridgeOpenSound;

	public AudioSource fridgeScareSound;

	public AudioSource lindaGaspSound;

	public bool inZone;

	public bool looking;

	public GUITexture crosshairs;

	public GameObject linda;

	/// <summary>
	/// Set on the first click and never cleared, so the scare plays at most once.
	/// </summary>
	private bool done;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		bool flag = true;
		if (isFridgeZone == flag && !done)
		{
			if (inZone == flag && ((FridgeZone)fridge.GetComponent(typeof(FridgeZone))).looking == flag && !((PauseMenuEXTENDED)linda.GetComponent(typeof(PauseMenuEXTENDED))).paused)
			{
				if (!crosshairs.enabled)
				{
					crosshairs.enabled = true;
				}
				if (Input.GetMouseButtonDown(0))
				{
					// Setting done first keeps later frames from starting a second scare while the
					// coroutine runs.
					done = true;
					((PauseMenuEXTENDED)linda.GetComponent(typeof(PauseMenuEXTENDED))).canPause = false;
					crosshairs.enabled = false;
					// The mouse-look component is found by its name string and toggled through
					// RuntimeServices, so its type is not referenced here.
					RuntimeServices.SetProperty(Camera.main.GetComponent("SimpleSmoothMouseLook"), "enabled", false);
					((LindaControls1)linda.GetComponent(typeof(LindaControls1))).canControl = false;
					((Animation)fridge.GetComponent(typeof(Animation))).Play("open_fridge");
					StartCoroutine(FridgeScare());
				}
			}
			// Hides the crosshairs when the player leaves or the fridge is out of sight. Both
			// cases are skipped while paused, so the pause menu leaves the crosshairs as they
			// were.
			if (!inZone && !((PauseMenuEXTENDED)linda.GetComponent(typeof(PauseMenuEXTENDED))).paused || !((FridgeZone)fridge.GetComponent(typeof(FridgeZone))).looking && !((PauseMenuEXTENDED)linda.GetComponent(typeof(PauseMenuEXTENDED))).paused)
			{
				if (crosshairs.enabled == flag)
				{
					crosshairs.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// The flags choose the role: the zone instance reacts to Player-tagged colliders, and the
	/// fridge instance reacts to Sight-tagged ones.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		bool flag = true;
		if (isFridgeZone == flag && other.CompareTag("Player"))
		{
			inZone = true;
		}
		if (isFridge == flag && other.CompareTag("Sight"))
		{
			looking = true;
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		bool flag = true;
		if (isFridgeZone == flag && other.CompareTag("Player"))
		{
			inZone = false;
		}
		if (isFridge == flag && other.CompareTag("Sight"))
		{
			looking = false;
		}
	}

	/// <summary>
	/// Timeline from the click: open sound at 0 s, scare sound at 0.6 s, gasp at 1.255 s, slam at
	/// 2.386 s, and mouse look, controls and pausing restored at 3.586 s.
	/// </summary>
	public virtual IEnumerator FridgeScare()
	{
		fridgeOpenSound.Play();
		// Started alongside rather than awaited, so its 0.6 s wait overlaps this coroutine's first
		// wait.
		StartCoroutine(SoundsDelay());
		yield return new WaitForSeconds(1.255f);
		lindaGaspSound.Play();
		yield return new WaitForSeconds(1.131f);
		((Animation)fridge.GetComponent(typeof(Animation))).Play("slam_fridge");
		yield return new WaitForSeconds(1.2f);
		RuntimeServices.SetProperty(Camera.main.GetComponent("SimpleSmoothMouseLook"), "enabled", true);
		((LindaControls1)linda.GetComponent(typeof(LindaControls1))).canControl = true;
		((PauseMenuEXTENDED)linda.GetComponent(typeof(PauseMenuEXTENDED))).canPause = true;
	}

	public virtual IEnumerator SoundsDelay()
	{
		yield return new WaitForSeconds(0.6f);
		fridgeScareSound.Play();
	}

	
}
