/*
 * Drives a first-person character each frame: it reads movement buttons and moves a
 * CharacterController on land, while wading and while under water. It also sets the main camera's
 * footstep volume, head-bob clip and field of view, and applies a constant downward step as
 * gravity. The canControl flag gates player input, and Start, Submerge, Resurface and CheckStatus
 * each clear or restore it around timed sequences that wait on clip lengths or fixed delays. Water
 * state lives in isInWater, isUnder, isSubmerging and isResurfacing; Update reads them to pick a
 * movement branch and a camera clip, and starts the coroutines that change the last three. Camera
 * effects are reached by component name through runtime property calls.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;
using UnityEngine;

/// <summary>
/// Unity creates this component, calls Start once and calls Update each frame while it is enabled;
/// the coroutines below run through StartCoroutine.
/// </summary>
[Serializable]
public class LindaControls1 : MonoBehaviour
{
	/// <summary>
	/// Speed for forward running, reset each frame to 5.4 on land and 4.8 while wading; Update also
	/// uses it as the per-second fall distance when lowerGravity is off.
	/// </summary>
	public float runSpeed;
	public float walkSpeed;
	/// <summary>
	/// Eased state under water: each held direction pulls it toward its own target, so it carries
	/// over between frames instead of jumping.
	/// </summary>
	public float swimSpeed;
	/// <summary>
	/// Gate for movement, zoom and dive keys; cleared during the start delay, dives, resurfacing
	/// and the CheckStatus window.
	/// </summary>
	public bool canControl;
	/// <summary>
	/// Set by StatusDelay and cleared by the first enabled Update, which also returns control.
	/// </summary>
	public bool changedStatus;
	public GameObject flashlight;
	/// <summary>
	/// When set, the fall step drops from runSpeed to 1 unit per second.
	/// </summary>
	public bool lowerGravity;
	public float gameTimer;
	public int minutes;
	public int hours;
	/// <summary>
	/// Holds the animation whose bars_out clip Start plays when the start delay ends.
	/// </summary>
	public GameObject blackBars;
	/// <summary>
	/// While set, Update skips all movement and gravity; Start clears it after the wake_up clip.
	/// </summary>
	public bool delayControlsAtStart;
	public float originalBlur;
	public bool isInWater;
	/// <summary>
	/// True from the end of Submerge until a resurface key press; selects the swimming branch in
	/// Update.
	/// </summary>
	public bool isUnder;
	/// <summary>
	/// Kept true while the go_underwater clip plays, so Update crossfades it each frame and skips
	/// the underwater idle easing.
	/// </summary>
	public bool isSubmerging;
	public bool isResurfacing;
	/// <summary>
	/// Muted once under water and unmuted by Resurface.
	/// </summary>
	public AudioSource waterLapping;
	public GUIText promptText;
	public AudioSource takeBreathSound;
	/// <summary>
	/// Only the first dive shows the prompt line and plays the breath sound.
	/// </summary>
	private bool firstSubmerge;
	/// <summary>
	/// True from a zoom press until its blur is restored, so the restore runs once per zoom.
	/// </summary>
	private bool zoomBlurOn;

	public LindaControls1()
	{
		// Update overwrites walkSpeed on every unblocked frame with 2 on land or 1.3 while wading,
		// so this value lasts at most until then.
		walkSpeed = 3;
		firstSubmerge = true;
	}

	/// <summary>
	/// Runs as a coroutine so it can hold the player until the camera's wake_up clip ends; if
	/// delayControlsAtStart is off, it ends at once and canControl keeps whatever value it already
	/// had.
	/// </summary>
	public virtual IEnumerator Start()
	{
		bool yes = true;
		// Only level 3 turns on the two extra camera effects; other levels leave them as they are.
		int qualityLevel = QualitySettings.GetQualityLevel();
		print(RuntimeServices.op_Addition(String.Empty, qualityLevel));
		if (qualityLevel == 3)
		{
			RuntimeServices.SetProperty(((Component)Camera.main).GetComponent("ScreenSpaceAmbientOcclusion"), "enabled", true);
			RuntimeServices.SetProperty(((Component)Camera.main).GetComponent("AmplifyMotionEffect"), "enabled", true);
		}
		// CrossFade by default fades out only clips in the same layer, and higher layers take
		// precedence, so moving these clips to layer 10 keeps the per-frame layer-0 crossfades in
		// Update from fading them out.
		if (Application.loadedLevelName == "scene_3_extended")
		{
			((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["sullivan_near"].layer = 10;
		}
		if (Application.loadedLevelName == "scene_4_extended")
		{
			((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["decrease_effects_1"].layer = 10;
			((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["decrease_effects_2"].layer = 10;
		}
		// The wait uses the clip's own length, so a longer wake_up clip delays control to match;
		// mouse look and pausing stay off until then.
		if (delayControlsAtStart == yes)
		{
			yield return new WaitForSeconds(((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["wake_up"].length);
			((Animation)blackBars.GetComponent(typeof(Animation))).Play("bars_out");
			RuntimeServices.SetProperty(((Component)Camera.main).GetComponent("MotionBlur"), "enabled", false);
			RuntimeServices.SetProperty(((Component)Camera.main).GetComponent("SimpleSmoothMouseLook"), "enabled", true);
			RuntimeServices.SetProperty(((Component)this).GetComponent("PauseMenuEXTENDED"), "canPause", true);
			canControl = true;
			// From the next Update on, gravity and movement run.
			delayControlsAtStart = false;
		}
		yield break;
	}

	/// <summary>
	/// Runs in a fixed order each frame: motion blur and zoom, water clips, then, once the start
	/// delay is over, gravity, the status hand-back and one of three movement modes picked from
	/// isInWater and isUnder. Each direction branch calls Move on its own, so held buttons add up:
	/// Forward and Right at a walk on land move 2 forward and 1 right per second. When several
	/// branches run, the last one sets the volume and bob speed.
	/// </summary>
	public virtual void Update()
	{
		bool yes = true;
		CharacterController characterController = (CharacterController) ((Component)this).GetComponent(typeof(CharacterController));
		// Directions are taken from this object's rotation, so each Move follows the body's
		// facing.
		Vector3 forward = ((Component)this).transform.TransformDirection(Vector3.forward);
		Vector3 right = ((Component)this).transform.TransformDirection(Vector3.right);
		Vector3 left = ((Component)this).transform.TransformDirection(Vector3.left);
		Vector3 down = ((Component)this).transform.TransformDirection(Vector3.down);
		// Motion blur is forced off on every frame the player has control, so blur turned on
		// elsewhere only shows while control is withheld.
		if (canControl == yes && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(((Component)Camera.main).GetComponent("MotionBlur"), "enabled"), true))
		{
			RuntimeServices.SetProperty(((Component)Camera.main).GetComponent("MotionBlur"), "enabled", false);
		}
		// The factor is deltaTime*4, about 0.067 at 60 frames per second, so the first zoom frame
		// goes from 58 to about 55.7, and each later frame closes the same share of the remaining
		// gap.
		if (canControl == yes && Input.GetMouseButton(2))
		{
			Camera.main.fieldOfView = (float)Mathf.Lerp(Camera.main.fieldOfView, 24, (float)((float)Time.deltaTime * 4));
		}
		// This is the exact complement of the zoom test above, so exactly one of the two lerps
		// runs every frame.
		if ((canControl == yes && !Input.GetMouseButton(2)) || !canControl)
		{
			Camera.main.fieldOfView = (float)Mathf.Lerp(Camera.main.fieldOfView, 58, (float)((float)Time.deltaTime * 4));
		}
		// The blur value from before the zoom is saved on the press frame only. It is written back
		// once, on release or on the first frame without control while the zoom blur is on, so a
		// zoom cut short by a cutscene does not leave the extra blur behind, and blur that other
		// scripts set (hits, death) stays.
		if (canControl == yes && Input.GetMouseButtonDown(2))
		{
			originalBlur = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(((Component)Camera.main).GetComponent("VignetteAndChromaticAberration"), "blur"));
			RuntimeServices.SetProperty(((Component)Camera.main).GetComponent("VignetteAndChromaticAberration"), "blur", 0.6f);
			zoomBlurOn = true;
		}
		if (zoomBlurOn == yes && ((canControl == yes && Input.GetMouseButtonUp(2)) || !canControl))
		{
			zoomBlurOn = false;
			RuntimeServices.SetProperty(((Component)Camera.main).GetComponent("VignetteAndChromaticAberration"), "blur", originalBlur);
		}
		// These run even during the start delay, so each clip is crossfaded every frame until its
		// flag clears.
		if (isSubmerging == yes)
		{
			((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("go_underwater");
		}
		if (isResurfacing == yes)
		{
			((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("resurface");
		}
		if (!delayControlsAtStart)
		{
			if (!lowerGravity)
			{
				// Gravity is a constant fall speed, not an acceleration. On land it is 5.4 per
				// second once the land branch has run, and 4.8 after wading, which also holds
				// under water because the swim branch does not reset runSpeed.
				characterController.Move(down * runSpeed * Time.deltaTime);
			}
			else
			{
				characterController.Move(down * (float)1 * Time.deltaTime);
			}
			// Completes the CheckStatus cycle: after StatusDelay has disabled this component and
			// set changedStatus, the first frame the component is enabled again clears the flag
			// and returns control.
			if (((Behaviour)this).enabled == yes && changedStatus == yes)
			{
				changedStatus = false;
				canControl = true;
			}
			if (!isInWater)
			{
				// Land speeds are rewritten every land frame, so values set in the inspector do
				// not last past it.
				if (walkSpeed != 2)
				{
					walkSpeed = 2;
				}
				if ((float)runSpeed != 5.4f)
				{
					runSpeed = 5.4f;
				}
				// Walking and running forward are split on the Run button; volume 0.3 with bob
				// speed 1 marks walking, and volume 1 with bob speed 1.6 marks running.
				if (Input.GetButton("Forward") && !Input.GetButton("Run") && canControl == yes)
				{
					((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = 0.3f;
					characterController.Move(forward * walkSpeed * Time.deltaTime);
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1f;
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
				}
				// Backward has no Run check, so it always uses walkSpeed, and it is skipped while
				// Forward is also held.
				if (Input.GetButton("Backward") && !Input.GetButton("Forward") && canControl == yes)
				{
					((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = 0.3f;
					characterController.Move(-forward * walkSpeed * Time.deltaTime);
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1f;
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
				}
				// idle_2 is crossfaded when no direction is held or control is withheld; the
				// Camera.main check guards only this call.
				if ((!Input.GetButton("Forward") && !Input.GetButton("Backward") && !Input.GetButton("Right") && !Input.GetButton("Left")) || !canControl)
				{
					if (Camera.main != null)
					{
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("idle_2");
					}
				}
				if (Input.GetButton("Forward") && Input.GetButton("Run") && canControl == yes)
				{
					((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = (float)1;
					characterController.Move(forward * runSpeed * Time.deltaTime);
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1.6f;
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
				}
				// Strafing uses fixed speeds, 1 unit per second walking and 2 running, and ignores
				// walkSpeed and runSpeed.
				if (Input.GetButton("Right") && !Input.GetButton("Run") && canControl == yes)
				{
					((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = 0.3f;
					characterController.Move(right * (float)1 * Time.deltaTime);
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1f;
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
				}
				if (Input.GetButton("Left") && !Input.GetButton("Run") && canControl == yes)
				{
					((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = 0.3f;
					characterController.Move(left * (float)1 * Time.deltaTime);
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1f;
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
				}
				if (Input.GetButton("Right") && Input.GetButton("Run") && canControl == yes)
				{
					((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = (float)1;
					characterController.Move(right * (float)2 * Time.deltaTime);
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1.6f;
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
				}
				if (Input.GetButton("Left") && Input.GetButton("Run") && canControl == yes)
				{
					((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = (float)1;
					characterController.Move(left * (float)2 * Time.deltaTime);
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1.6f;
					((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
				}
			}
			// Each of the two key checks below clears canControl, so one press triggers at most
			// one of dive or resurface.
			if (isInWater == yes)
			{
				if ((Input.GetKeyDown("right ctrl") && !isUnder && canControl == yes) || (Input.GetKeyDown("left ctrl") && !isUnder && canControl == yes))
				{
					canControl = false;
					StartCoroutine(Submerge());
				}
				if ((Input.GetKeyDown("right ctrl") && isUnder == yes && canControl == yes) || (Input.GetKeyDown("left ctrl") && isUnder == yes && canControl == yes))
				{
					// isUnder is cleared at once, so from the next frame the wading rules apply
					// while the "resurface" clip plays. isResurfacing keeps that clip crossfading
					// until Resurface clears it. Control is dropped, as for a dive, so no dive
					// starts before Resurface finishes.
					canControl = false;
					isResurfacing = true;
					isUnder = false;
					StartCoroutine(Resurface());
					print("Called Resurface()");
				}
				// Wading repeats the land controls with slower forward speeds, walk 1.3 and run
				// 4.8; strafing keeps the fixed 1 and 2.
				if (!isUnder)
				{
					if ((float)walkSpeed != 1.3f)
					{
						walkSpeed = 1.3f;
					}
					if ((float)runSpeed != 4.8f)
					{
						runSpeed = 4.8f;
					}
					if (Input.GetButton("Forward") && !Input.GetButton("Run") && canControl == yes)
					{
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = 0.3f;
						characterController.Move(forward * walkSpeed * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
					}
					if (Input.GetButton("Backward") && !Input.GetButton("Forward") && canControl == yes)
					{
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = 0.3f;
						characterController.Move(-forward * walkSpeed * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
					}
					if ((!Input.GetButton("Forward") && !Input.GetButton("Backward") && !Input.GetButton("Right") && !Input.GetButton("Left")) || !canControl)
					{
						if (Camera.main != null)
						{
							((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("idle_2");
						}
					}
					if (Input.GetButton("Forward") && Input.GetButton("Run") && canControl == yes)
					{
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = (float)1;
						characterController.Move(forward * runSpeed * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1.6f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
					}
					if (Input.GetButton("Right") && !Input.GetButton("Run") && canControl == yes)
					{
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = 0.3f;
						characterController.Move(right * (float)1 * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
					}
					if (Input.GetButton("Left") && !Input.GetButton("Run") && canControl == yes)
					{
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = 0.3f;
						characterController.Move(left * (float)1 * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
					}
					if (Input.GetButton("Right") && Input.GetButton("Run") && canControl == yes)
					{
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = (float)1;
						characterController.Move(right * (float)2 * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1.6f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
					}
					if (Input.GetButton("Left") && Input.GetButton("Run") && canControl == yes)
					{
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = (float)1;
						characterController.Move(left * (float)2 * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1.6f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("bob");
					}
				}
				// Every direction eases the shared swimSpeed toward a target (2 forward or back, 4
				// running, 1 strafing) with factor deltaTime. From rest at a steady frame rate it
				// covers roughly 63% of the gap in one second, about 1.26 of 2 going forward.
				// Several held directions pull it toward different targets in turn each frame, and
				// all of them move at the result.
				if (isUnder == yes)
				{
					if (Input.GetButton("Forward") && !Input.GetButton("Run") && canControl == yes)
					{
						swimSpeed = (float)Mathf.Lerp(swimSpeed, 2, (float)((float)Time.deltaTime * 1));
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = 0.3f;
						characterController.Move(forward * swimSpeed * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("idle_underwater");
					}
					// Backward ignores Run, so it eases toward 2 even while Run is held.
					if (Input.GetButton("Backward") && !Input.GetButton("Forward") && canControl == yes)
					{
						swimSpeed = (float)Mathf.Lerp(swimSpeed, 2, (float)((float)Time.deltaTime * 1));
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = 0.3f;
						characterController.Move(-forward * swimSpeed * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("idle_underwater");
					}
					// No Move runs here, so stopping is instant; the eased-down value only sets
					// the speed at which the next stroke starts.
					if ((!Input.GetButton("Forward") && !Input.GetButton("Backward") && !Input.GetButton("Right") && !Input.GetButton("Left") && !isSubmerging) || (!canControl && !isSubmerging))
					{
						swimSpeed = (float)Mathf.Lerp(swimSpeed, 0, (float)((float)Time.deltaTime * 1));
						if (Camera.main != null)
						{
							((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("idle_underwater");
						}
					}
					if (Input.GetButton("Forward") && Input.GetButton("Run") && canControl == yes)
					{
						swimSpeed = (float)Mathf.Lerp(swimSpeed, 4, (float)((float)Time.deltaTime * 1));
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = (float)1;
						characterController.Move(forward * swimSpeed * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1.6f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("idle_underwater");
					}
					if (Input.GetButton("Right") && !Input.GetButton("Run") && canControl == yes)
					{
						swimSpeed = (float)Mathf.Lerp(swimSpeed, 1, (float)((float)Time.deltaTime * 1));
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = 0.3f;
						characterController.Move(right * swimSpeed * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("idle_underwater");
					}
					if (Input.GetButton("Left") && !Input.GetButton("Run") && canControl == yes)
					{
						swimSpeed = (float)Mathf.Lerp(swimSpeed, 1, (float)((float)Time.deltaTime * 1));
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = 0.3f;
						characterController.Move(left * swimSpeed * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("idle_underwater");
					}
					if (Input.GetButton("Right") && Input.GetButton("Run") && canControl == yes)
					{
						swimSpeed = (float)Mathf.Lerp(swimSpeed, 4, (float)((float)Time.deltaTime * 1));
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = (float)1;
						characterController.Move(right * swimSpeed * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1.6f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("idle_underwater");
					}
					if (Input.GetButton("Left") && Input.GetButton("Run") && canControl == yes)
					{
						swimSpeed = (float)Mathf.Lerp(swimSpeed, 4, (float)((float)Time.deltaTime * 1));
						((AudioSource)((Component)Camera.main).GetComponent(typeof(AudioSource))).volume = (float)1;
						characterController.Move(left * swimSpeed * Time.deltaTime);
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["bob"].speed = 1.6f;
						((Animation)((Component)Camera.main).GetComponent(typeof(Animation))).CrossFade("idle_underwater");
					}
				}
			}
		}
	}

	/// <summary>
	/// Acts only when the component is disabled and no earlier cycle is pending. It enables the
	/// component with control withheld, so Update's upkeep (field of view back to 58, idle clip,
	/// gravity) runs for 0.2 seconds before StatusDelay disables it again. A second call before
	/// Update clears changedStatus does nothing.
	/// </summary>
	public virtual void CheckStatus()
	{
		if (!((Behaviour)this).enabled && !changedStatus)
		{
			((Behaviour)this).enabled = true;
			canControl = false;
			StartCoroutine(StatusDelay());
		}
	}

	public virtual IEnumerator StatusDelay()
	{
		// Disabling and setting the flag happen in one step, so no Update sees changedStatus while
		// this cycle still has the component enabled.
		yield return new WaitForSeconds(0.2f);
		((Behaviour)this).enabled = false;
		changedStatus = true;
	}

	/// <summary>
	/// Started by Update with control already withheld; control comes back only at its end.
	/// </summary>
	public virtual IEnumerator Submerge()
	{
		bool yes = true;
		// The first dive adds 3 seconds of prompt text and a 0.2-second pause after the breath
		// sound before the clip starts.
		if (firstSubmerge == yes)
		{
			promptText.text = "Damnit... I'm really doing this, aren't I?";
			yield return new WaitForSeconds((float)3);
			promptText.text = String.Empty;
			firstSubmerge = false;
			takeBreathSound.Play();
			yield return new WaitForSeconds(0.2f);
		}
		// The wait below matches the go_underwater clip that Update crossfades while this flag is
		// set.
		isSubmerging = true;
		yield return new WaitForSeconds(((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["go_underwater"].length);
		// isUnder is set and isSubmerging cleared in the same step, so Update switches from the
		// dive clip to swimming on one frame, with control returned alongside.
		isUnder = true;
		waterLapping.mute = true;
		isSubmerging = false;
		canControl = true;
		yield break;
	}

	public virtual IEnumerator Resurface()
	{
		// Control returns to the player once the clip has played.
		yield return new WaitForSeconds(((Animation)((Component)Camera.main).GetComponent(typeof(Animation)))["resurface"].length);
		// Clearing isResurfacing stops Update from crossfading the resurface clip; the lapping
		// sound muted on the dive comes back here.
		waterLapping.mute = false;
		isResurfacing = false;
		canControl = true;
		yield break;
	}
}
