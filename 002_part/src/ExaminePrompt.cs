/*
 * Shows an examine message in a GUIText when the player clicks on this object, and erases it again
 * after a delay. Each frame Update measures the distance from linda to set near, and the Sight
 * trigger callbacks set looking. A click counts only when near and looking are both set and
 * LindaControls1.canControl is true. If requirePosition is set, the InInTriggerZone on
 * requiredPositionTrigger must also report inZone. awayTimer and leftArea then decide when the
 * message is erased.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ExaminePrompt : MonoBehaviour
{
	public GUIText textObject;

	public string promptText;

	public Transform linda;

	public float nearDistance;

	public bool requirePosition;

	public GameObject requiredPositionTrigger;

	public bool isTinyBoxTim;

	/// <summary>
	/// Set on entering the nearDistance radius and cleared on leaving it; the test is inclusive, so
	/// a distance of exactly nearDistance counts as near.
	/// </summary>
	private bool near;

	private bool looking;

	private float awayTimer;

	private bool leftArea;

	public ExaminePrompt()
	{
		nearDistance = 3f;
		leftArea = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Start()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Update()
	{
		bool flag = true;
		float num = Vector3.Distance(((Component)linda).transform.position, ((Component)this).transform.position);
		if (!(num > nearDistance) && !near)
		{
			near = true;
		}
		if (!(num <= nearDistance) && near == flag)
		{
			near = false;
			leftArea = true;
		}
		// This path handles objects with no position requirement; a click restarts awayTimer, so
		// the message stays for its full time.
		if (!requirePosition && near == flag && looking == flag && (linda.GetComponent(typeof(LindaControls1)) as LindaControls1).canControl == flag && Input.GetMouseButtonDown(0))
		{
			awayTimer = 0f;
			if (!isTinyBoxTim)
			{
				textObject.text = promptText;
			}
			else
			{
				textObject.text = "For some reason, looking at this particular box makes\nme think of the color pink... That's weird...";
			}
		}
		if (requirePosition == flag && (requiredPositionTrigger.GetComponent(typeof(InTriggerZone)) as InTriggerZone).inZone == flag && near == flag && looking == flag && (linda.GetComponent(typeof(LindaControls1)) as LindaControls1).canControl == flag && Input.GetMouseButtonDown(0))
		{
			awayTimer = 0f;
			if (!isTinyBoxTim)
			{
				textObject.text = promptText;
			}
			else
			{
				textObject.text = "For some reason, looking at this particular box makes\nme think of the color pink... That's weird...";
			}
		}
		// awayTimer runs while out of range until it reaches 1, and while near.
		if (!near && awayTimer < 1f || near == flag)
		{
			awayTimer += 1f * Time.deltaTime;
		}
		// Fires 1 s after going out of range, or 1 s after coming back into range. It erases only
		// text this prompt wrote, so another prompt's message survives.
		if (!near && awayTimer >= 1f || near == flag && leftArea == flag && !(awayTimer < 1f))
		{
			awayTimer = 0f;
			leftArea = false;
			if (!isTinyBoxTim)
			{
				if (textObject.text == promptText)
				{
					textObject.text = string.Empty;
				}
			}
			else if (textObject.text == "For some reason, looking at this particular box makes\nme think of the color pink... That's weird...")
			{
				textObject.text = string.Empty;
			}
		}
		// Once leftArea is cleared, a shown message stays 4 s while near: a click sets awayTimer
		// to 0, and the text is cleared when the timer reaches 4.
		if (near == flag && !leftArea && !(awayTimer < 4f))
		{
			awayTimer = 0f;
			if (textObject.text == promptText)
			{
				textObject.text = string.Empty;
			}
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (((Component)other).CompareTag("Sight") && !looking)
		{
			looking = true;
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		bool flag = true;
		if (((Component)other).CompareTag("Sight") && looking == flag)
		{
			looking = false;
		}
	}

	public virtual void Main()
	{
	}
}
