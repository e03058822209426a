/*
 * A first-aid pickup the player uses by looking at it and clicking. Triggers from the Sight-tagged
 * collider set looking, which Update turns into showing the crosshairs and info screen. A left
 * click while unpaused either runs UseDelay, which heals one point after secondsTakenToUse, or, at
 * full health, shows the already-full screen for two seconds. alreadyFullInProgress stops Update
 * from re-showing the prompt while either coroutine runs.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public class ItemPickup : MonoBehaviour
{
	public GUITexture crosshairs;

	public GameObject linda;

	public bool firstAidKit;

	public GUITexture itemInfoScreen;

	public GUITexture alreadyAtFullHealthScreen;

	public float secondsTakenToUse;

	public Renderer[] itemMesh;

	public bool used;

	private bool looking;

	private bool alreadyFullInProgress;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		bool isTrue = true;
		if (looking == isTrue && !alreadyFullInProgress)
		{
			if (((Behaviour)crosshairs).enabled != isTrue)
			{
				((Behaviour)crosshairs).enabled = isTrue;
				((Behaviour)itemInfoScreen).enabled = isTrue;
			}
			if (((Behaviour)crosshairs).enabled == isTrue && Input.GetMouseButtonDown(0) && !used && !((PauseMenuEXTENDED)linda.GetComponent(typeof(PauseMenuEXTENDED))).paused)
			{
				// A health of 3 counts as full; any other value allows use.
				if (((PlayerHealth)linda.GetComponent(typeof(PlayerHealth))).health != 3)
				{
					// Without firstAidKit, a click below full health does nothing.
					if (firstAidKit == isTrue)
					{
						used = true;
						((PauseMenuEXTENDED)linda.GetComponent(typeof(PauseMenuEXTENDED))).canPause = false;
						((DisableControls)linda.GetComponent(typeof(DisableControls))).AllControls(0);
						((Behaviour)crosshairs).enabled = false;
						((Behaviour)itemInfoScreen).enabled = false;
						StartCoroutine(UseDelay());
					}
				}
				else
				{
					// Stopping first restarts the two-second message on repeated clicks instead of
					// running overlapping copies. The string form lets StopCoroutine find it.
					StopCoroutine("AlreadyFull");
					StartCoroutine("AlreadyFull");
				}
			}
		}
		// Hides the prompt once the sight leaves, even while a coroutine is running.
		if (!looking && ((Behaviour)crosshairs).enabled == isTrue)
		{
			((Behaviour)crosshairs).enabled = false;
			((Behaviour)itemInfoScreen).enabled = false;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Ignored while paused or after use, so looking keeps its last value then.
		if (other.CompareTag("Sight") && !((PauseMenuEXTENDED)linda.GetComponent(typeof(PauseMenuEXTENDED))).paused && !used)
		{
			looking = true;
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Sight") && !((PauseMenuEXTENDED)linda.GetComponent(typeof(PauseMenuEXTENDED))).paused && !used)
		{
			looking = false;
		}
	}

	public virtual IEnumerator UseDelay()
	{
		// Controls and pausing stay locked from the click until the heal.
		alreadyFullInProgress = true;
		((Behaviour)crosshairs).enabled = false;
		((Behaviour)itemInfoScreen).enabled = false;
		((AudioSource)GetComponent(typeof(AudioSource))).Play();
		yield return new WaitForSeconds(secondsTakenToUse);
		((PlayerHealth)linda.GetComponent(typeof(PlayerHealth))).Heal(1);
		((DisableControls)linda.GetComponent(typeof(DisableControls))).AllControls(1);
		((PauseMenuEXTENDED)linda.GetComponent(typeof(PauseMenuEXTENDED))).canPause = true;
		alreadyFullInProgress = false;
		Renderer[] array;
		array = itemMesh;
		foreach (Renderer val in array)
		{
			val.enabled = false;
		}
		((Behaviour)this).enabled = false;
	}

	public virtual IEnumerator AlreadyFull()
	{
		bool isTrue = true;
		alreadyFullInProgress = true;
		((Behaviour)crosshairs).enabled = false;
		((Behaviour)itemInfoScreen).enabled = false;
		((Behaviour)alreadyAtFullHealthScreen).enabled = isTrue;
		yield return new WaitForSeconds(2f);
		((Behaviour)alreadyAtFullHealthScreen).enabled = false;
		if (looking == isTrue)
		{
			((Behaviour)crosshairs).enabled = isTrue;
			((Behaviour)itemInfoScreen).enabled = isTrue;
		}
		alreadyFullInProgress = false;
	}

	public virtual void Main()
	{
	}
}
