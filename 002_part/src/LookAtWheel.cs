/*
 * Runs a wheel-turning puzzle through a sibling component found by the name "SpinWheel", whose
 * oldRotationValue is read each frame as a count that falls as the wheel is turned. While the
 * player is inside this trigger and looking at it, holding the left mouse button frees the cursor
 * for dragging. As the count passes scene-specific thresholds, theCircuit is eased upward in
 * steps. Passing the last threshold starts the Connect coroutine once, which updates connection
 * counts, swaps the light material, plays sounds and restores controls. Trigger callbacks keep
 * inZone and looking in step on both components. Update also tracks a hearing counter that makes
 * the DamienAI hear the player once it reaches 1.5.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LookAtWheel : MonoBehaviour
{

	/// <summary>
	/// Set by a "Sight"-tagged collider entering or leaving the trigger, and mirrored onto
	/// SpinWheel's own looking property.
	/// </summary>
	public bool looking;

	/// <summary>
	/// Set by a "Player"-tagged collider entering or leaving the trigger, and mirrored onto
	/// SpinWheel's inZone property.
	/// </summary>
	public bool inZone;

	/// <summary>
	/// Shown while the player is aimed at the wheel but not dragging, and hidden while the mouse
	/// button is held.
	/// </summary>
	public GUITexture crosshairs;

	/// <summary>
	/// Shown only while the mouse button is held down on the wheel. It is hidden again on release,
	/// on connection and by Release.
	/// </summary>
	public GUITexture arrows;

	/// <summary>
	/// Cursor image used while dragging. It is swapped back to the default cursor (null) on release
	/// or connection.
	/// </summary>
	public Texture2D hand;

	public GameObject linda;

	/// <summary>
	/// Gates all mouse handling in Update. It is cleared when the camera reports death and when the
	/// wheel connects, and nothing here sets it back to true.
	/// </summary>
	public bool canTurn;

	/// <summary>
	/// Its local y is eased toward a height chosen by how far the wheel has turned, then toward 0.8
	/// once connected.
	/// </summary>
	public GameObject theCircuit;

	public GameObject circuitLight;

	public Material greenLightMaterial;

	public AudioSource connectedSound;

	/// <summary>
	/// Becomes true when the final threshold is reached. After that, Update skips every threshold
	/// block and only eases theCircuit toward 0.8.
	/// </summary>
	public bool connected;

	/// <summary>
	/// Rises by one per second while the wheel is actively turning, and falls while it is idle. At
	/// 1.5 or more it makes the DamienAI hear the player.
	/// </summary>
	public float damienHearCounter;

	public GameObject damien;

	public GameObject killDevice;

	/// <summary>
	/// Component name looked up on killDevice. Its connections and requiredConnections are read and
	/// written at run time through dynamic property access.
	/// </summary>
	public string killDeviceScriptName;

	public AudioSource radioStatic;

	/// <summary>
	/// With secondButtonPuzzle, this makes Connect open doorToOpen instead of touching the kill
	/// device.
	/// </summary>
	public bool firstButtonPuzzle;

	public bool secondButtonPuzzle;

	/// <summary>
	/// Makes Connect count on PieceMakersScene instead of the kill device, and suppresses the
	/// hearing check in Update.
	/// </summary>
	public bool pieceMakersRoom;

	public GameObject doorToOpen;

	/// <summary>
	/// When true, every entry in objectsToActivate is switched on at the start of Connect.
	/// </summary>
	public bool activateObjects;

	public GameObject[] objectsToActivate;

	public GameObject pieceMaker1;

	public GameObject pieceMakersSceneObject;

	/// <summary>
	/// This flag and headCrusherScene pick which set of turn thresholds Update uses. When both are
	/// false, the default set applies.
	/// </summary>
	public bool pieceMakersScene;

	public bool headCrusherScene;

	public bool radioIn;

	/// <summary>
	/// Default for canTurn; serialized inspector values are applied after construction and can
	/// replace it.
	/// </summary>
	public LookAtWheel()
	{
		this.canTurn = true;
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Runs each frame in a fixed order: release checks, crosshair hiding, the hearing check,
	/// post-connection easing, then mouse handling gated on inZone, looking, canTurn and not
	/// paused, then turning-sound volume blending.
	/// </summary>
	public virtual void Update()
	{
		// Always true. The "== flag" comparisons below are plain truth tests.
		bool flag = true;
		// A hit on the player drops the drag cursor each frame the notifier is set. canTurn is
		// left alone, so turning can resume afterwards.
		if (((PlayerHealth)this.linda.GetComponent(typeof(PlayerHealth))).gotHitNotifier == flag)
		{
			this.Release();
		}
		// Death disables turning for good, because canTurn is not set true again anywhere here.
		if (((CameraShake)((Component)Camera.main).GetComponent(typeof(CameraShake))).isDead == flag)
		{
			this.canTurn = false;
			this.Release();
		}
		// Leaving the zone or looking away hides the crosshairs. This is skipped while paused, so
		// the pause menu's cursor state is left as it is.
		if (!this.inZone || !this.looking)
		{
			if (this.crosshairs.enabled == flag && !((PauseMenuEXTENDED)this.linda.GetComponent(typeof(PauseMenuEXTENDED))).paused)
			{
				this.crosshairs.enabled = false;
			}
		}
		// Calls HearPlayer only while hearsPlayer is still false, so it fires once rather than
		// every frame. It is skipped entirely in the first button puzzle and the piece makers
		// room.
		if (!this.firstButtonPuzzle && !this.pieceMakersRoom && !(this.damienHearCounter < 1.5f) && !((DamienAI)this.damien.GetComponent(typeof(DamienAI))).hearsPlayer)
		{
			((DamienAI)this.damien.GetComponent(typeof(DamienAI))).HearPlayer();
		}
		// Lerp with t = deltaTime*4 is an exponential approach. At 60 fps, t is about 0.067, so
		// from y 0.6 the first frame gives about 0.6 + 0.2*0.067 ≈ 0.613.
		if (this.connected == flag)
		{
			float num = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.8f, Time.deltaTime * 4f);
			// localPosition is a Vector3 struct copy, so it must be edited and then assigned back.
			// Setting y directly on the property would not change the transform.
			Vector3 localPosition = this.theCircuit.transform.localPosition;
			localPosition.y = num;
			this.theCircuit.transform.localPosition = localPosition;
		}
		// All mouse interaction with the wheel happens only inside this block.
		if (this.inZone == flag && this.looking == flag && this.canTurn == flag && !((PauseMenuEXTENDED)this.linda.GetComponent(typeof(PauseMenuEXTENDED))).paused)
		{
			// A value above 24 while the button is held resets SpinWheel to -200. That is the
			// boundary the audio blocks below treat as not turning. canTurn is switched off around
			// the writes and back on afterwards.
			if (Input.GetMouseButton(0) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)24)))
			{
				RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "canTurn", (object)false);
				RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "clickedDown", (object)false);
				RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue", (object)(-200));
				RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "canTurn", (object)true);
			}
			// Default thresholds: at or below -1500 (and above -3000) eases to 0.4, down to -4500
			// eases to 0.5, down to -6000 eases to 0.6, and -6000 or less connects. Each band
			// includes its upper bound and excludes its lower one, so -3000 falls in the 0.5 band.
			if (!this.pieceMakersScene && !this.headCrusherScene && Input.GetMouseButton(0) && !this.connected)
			{
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-1500))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-3000))))
				{
					float num2 = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.4f, Time.deltaTime * 4f);
					Vector3 localPosition3 = this.theCircuit.transform.localPosition;
					localPosition3.y = num2;
					this.theCircuit.transform.localPosition = localPosition3;
				}
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-3000))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-4500))))
				{
					float num3 = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.5f, Time.deltaTime * 4f);
					Vector3 localPosition5 = this.theCircuit.transform.localPosition;
					localPosition5.y = num3;
					this.theCircuit.transform.localPosition = localPosition5;
				}
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-4500))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-6000))))
				{
					float num4 = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.6f, Time.deltaTime * 4f);
					Vector3 localPosition7 = this.theCircuit.transform.localPosition;
					localPosition7.y = num4;
					this.theCircuit.transform.localPosition = localPosition7;
				}
				// Final threshold. Starting Connect only while SpinWheel's canTurn is still true,
				// and clearing it in the same step, makes the coroutine start once. connected is
				// set either way, which stops all threshold blocks on later frames.
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-6000))))
				{
					if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "canTurn"), (object)true))
					{
						RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "canTurn", (object)false);
						this.canTurn = false;
						RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "connected", (object)true);
						this.StartCoroutine(Connect());
					}
					this.connected = true;
				}
			}
			// Head crusher thresholds are shorter: bands at -1500, -2500 and -3500, with
			// connection at -4500.
			if (this.headCrusherScene == flag && Input.GetMouseButton(0) && !this.connected)
			{
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-1500))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-2500))))
				{
					float num5 = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.4f, Time.deltaTime * 4f);
					Vector3 localPosition9 = this.theCircuit.transform.localPosition;
					localPosition9.y = num5;
					this.theCircuit.transform.localPosition = localPosition9;
				}
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-2500))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-3500))))
				{
					float num6 = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.5f, Time.deltaTime * 4f);
					Vector3 localPosition11 = this.theCircuit.transform.localPosition;
					localPosition11.y = num6;
					this.theCircuit.transform.localPosition = localPosition11;
				}
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-3500))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-4500))))
				{
					float num7 = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.6f, Time.deltaTime * 4f);
					Vector3 localPosition13 = this.theCircuit.transform.localPosition;
					localPosition13.y = num7;
					this.theCircuit.transform.localPosition = localPosition13;
				}
				// The same one-shot connection step as the default set, reached at -4500.
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-4500))))
				{
					if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "canTurn"), (object)true))
					{
						RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "canTurn", (object)false);
						this.canTurn = false;
						RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "connected", (object)true);
						this.StartCoroutine(Connect());
					}
					this.connected = true;
				}
			}
			// Piece makers thresholds are longer: six bands easing from 0.2 up to 0.7 in steps of
			// 0.1 every 1000 or 1500 units, with connection at -9000.
			if (this.pieceMakersScene == flag && Input.GetMouseButton(0) && !this.connected)
			{
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-1500))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-3000))))
				{
					float num8 = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.2f, Time.deltaTime * 4f);
					Vector3 localPosition15 = this.theCircuit.transform.localPosition;
					localPosition15.y = num8;
					this.theCircuit.transform.localPosition = localPosition15;
				}
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-3000))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-4500))))
				{
					float num9 = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.3f, Time.deltaTime * 4f);
					Vector3 localPosition17 = this.theCircuit.transform.localPosition;
					localPosition17.y = num9;
					this.theCircuit.transform.localPosition = localPosition17;
				}
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-4500))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-6000))))
				{
					float num10 = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.4f, Time.deltaTime * 4f);
					Vector3 localPosition19 = this.theCircuit.transform.localPosition;
					localPosition19.y = num10;
					this.theCircuit.transform.localPosition = localPosition19;
				}
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-6000))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-7000))))
				{
					float num11 = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.5f, Time.deltaTime * 4f);
					Vector3 localPosition21 = this.theCircuit.transform.localPosition;
					localPosition21.y = num11;
					this.theCircuit.transform.localPosition = localPosition21;
				}
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-7000))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-8000))))
				{
					float num12 = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.6f, Time.deltaTime * 4f);
					Vector3 localPosition23 = this.theCircuit.transform.localPosition;
					localPosition23.y = num12;
					this.theCircuit.transform.localPosition = localPosition23;
				}
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-8000))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-9000))))
				{
					float num13 = Mathf.Lerp(this.theCircuit.transform.localPosition.y, 0.7f, Time.deltaTime * 4f);
					Vector3 localPosition25 = this.theCircuit.transform.localPosition;
					localPosition25.y = num13;
					this.theCircuit.transform.localPosition = localPosition25;
				}
				// The same one-shot connection step, reached at -9000.
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-9000))))
				{
					if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "canTurn"), (object)true))
					{
						RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "canTurn", (object)false);
						this.canTurn = false;
						RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "connected", (object)true);
						this.StartCoroutine(Connect());
					}
					this.connected = true;
				}
			}
			// Because && binds tighter than ||, this reads as two alternatives. Both need the
			// button up and canTurn set: one also needs SpinWheel's canTurn true, the other needs
			// clickedDown false. The inner check makes the cursor reset happen only on the
			// transition to the crosshair state.
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "canTurn"), (object)true) && !Input.GetMouseButton(0) && this.canTurn == flag || !Input.GetMouseButton(0) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "clickedDown"), (object)false) && this.canTurn == flag)
			{
				if (!this.crosshairs.enabled)
				{
					this.crosshairs.enabled = true;
					this.arrows.enabled = false;
					Cursor.visible = false;
					Cursor.lockState = CursorLockMode.Locked;
					Cursor.SetCursor((Texture2D)null, Vector2.zero, CursorMode.Auto);
				}
			}
			// On press, mouse look and character control are stopped and the cursor is unlocked
			// and shown with the hand image, so the drag moves the cursor instead of the camera.
			// clickedDown tells SpinWheel a drag has begun.
			if (Input.GetMouseButtonDown(0))
			{
				Cursor.SetCursor(this.hand, Vector2.zero, CursorMode.Auto);
				((SimpleSmoothMouseLook)((Component)Camera.main).GetComponent(typeof(SimpleSmoothMouseLook))).lockCursor = false;
				((SimpleSmoothMouseLook)((Component)Camera.main).GetComponent(typeof(SimpleSmoothMouseLook))).enabled = false;
				((LindaControls1)this.linda.GetComponent(typeof(LindaControls1))).canControl = false;
				this.crosshairs.enabled = false;
				this.arrows.enabled = true;
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
				RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "clickedDown", (object)true);
			}
			// On release, each change made on press is reversed, and SpinWheel's clickedDown is
			// cleared.
			if (Input.GetMouseButtonUp(0))
			{
				this.crosshairs.enabled = true;
				Cursor.visible = false;
				Cursor.lockState = CursorLockMode.Locked;
				this.arrows.enabled = false;
				((SimpleSmoothMouseLook)((Component)Camera.main).GetComponent(typeof(SimpleSmoothMouseLook))).lockCursor = true;
				((SimpleSmoothMouseLook)((Component)Camera.main).GetComponent(typeof(SimpleSmoothMouseLook))).enabled = true;
				((LindaControls1)this.linda.GetComponent(typeof(LindaControls1))).canControl = true;
				Cursor.SetCursor((Texture2D)null, Vector2.zero, CursorMode.Auto);
				RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "clickedDown", (object)false);
			}
		}
		// Uses SpinWheel's own inZone and looking, not this component's. The Mouse X test is true
		// for any nonzero horizontal movement, so the sound rises toward volume 0.8 only while the
		// wheel is held past -200 and the mouse is moving.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "inZone"), (object)true) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "looking"), (object)true) && this.canTurn == flag && !((PauseMenuEXTENDED)this.linda.GetComponent(typeof(PauseMenuEXTENDED))).paused && Input.GetMouseButton(0) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-200))) && (Input.GetAxis("Mouse X") < 0 || !(Input.GetAxis("Mouse X") <= 0)))
		{
			((AudioSource)((Component)this).GetComponent(typeof(AudioSource))).volume = Mathf.Lerp(((AudioSource)((Component)this).GetComponent(typeof(AudioSource))).volume, 0.8f, Time.deltaTime * 10f);
			// The counter stops growing once it reaches 1.5. The last step can overshoot slightly,
			// for example 1.49 plus 0.02 gives 1.51.
			if (this.damienHearCounter < 1.5f)
			{
				this.damienHearCounter += 1f * Time.deltaTime;
			}
		}
		// The sound fades toward zero at rate deltaTime*12 when the mouse is still or the button
		// is up (both ignored while paused), or when the value is at -200 or above. These cases
		// are the complement of the rising condition, so the two blocks do not both run in a frame
		// outside pause.
		if (Input.GetAxis("Mouse X") == 0f && !((PauseMenuEXTENDED)this.linda.GetComponent(typeof(PauseMenuEXTENDED))).paused || (!Input.GetMouseButton(0) && !((PauseMenuEXTENDED)this.linda.GetComponent(typeof(PauseMenuEXTENDED))).paused || RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.GetProperty((object)(Component)this.GetComponent("SpinWheel"), "oldRotationValue"), (object)(-200)))))
		{
			((AudioSource)((Component)this).GetComponent(typeof(AudioSource))).volume = Mathf.Lerp(((AudioSource)((Component)this).GetComponent(typeof(AudioSource))).volume, 0f, Time.deltaTime * 12f);
			// Decays by one per second of idling. The final step can take it just below zero.
			if (this.damienHearCounter > 0f)
			{
				this.damienHearCounter -= 1f * Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Ignored while paused. Otherwise "Sight" sets looking and "Player" sets inZone, and both are
	/// written onto SpinWheel too, since its own checks read its copies.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		if (((Component)other).CompareTag("Sight"))
		{
			if (!((PauseMenuEXTENDED)this.linda.GetComponent(typeof(PauseMenuEXTENDED))).paused)
			{
				this.looking = true;
				RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "looking", (object)true);
			}
		}
		if (((Component)other).CompareTag("Player") && !((PauseMenuEXTENDED)this.linda.GetComponent(typeof(PauseMenuEXTENDED))).paused)
		{
			this.inZone = true;
			RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "inZone", (object)true);
		}
	}

	/// <summary>
	/// Mirrors OnTriggerEnter, clearing the same flags on both components, and is likewise ignored
	/// while paused.
	/// </summary>
	public virtual void OnTriggerExit(Collider other)
	{
		if (((Component)other).CompareTag("Sight"))
		{
			if (!((PauseMenuEXTENDED)this.linda.GetComponent(typeof(PauseMenuEXTENDED))).paused)
			{
				this.looking = false;
				RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "looking", (object)false);
			}
		}
		if (((Component)other).CompareTag("Player") && !((PauseMenuEXTENDED)this.linda.GetComponent(typeof(PauseMenuEXTENDED))).paused)
		{
			this.inZone = false;
			RuntimeServices.SetProperty((object)(Component)this.GetComponent("SpinWheel"), "inZone", (object)false);
		}
	}

	/// <summary>
	/// Started from Update at most once per connection. It activates objects, updates the relevant
	/// connection count, then waits 0.1 s before turning the light green. It then restores the
	/// locked, hidden cursor, opens the door for button puzzles after a further 0.6 s, and finally
	/// calls AllControls(1) on DisableControls.
	/// </summary>
	public virtual System.Collections.IEnumerator Connect()
	{
		bool v = true;
		if (this.activateObjects == v)
		{
			int i = 0;
			GameObject[] gameObjectArray = this.objectsToActivate;
			for (int t = ((Array)gameObjectArray).Length; i < t; i++)
			{
				gameObjectArray[i].SetActive(true);
			}
		}
		// Main puzzle case (none of the three puzzle flags set). It adds one to the kill device's
		// connections, resets the hearing counter, and starts DamienAI.LosePlayer.
		if (!this.firstButtonPuzzle && !this.secondButtonPuzzle && !this.pieceMakersRoom)
		{
			RuntimeServices.SetProperty((object)this.killDevice.GetComponent(this.killDeviceScriptName), "connections", (object)RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty((object)this.killDevice.GetComponent(this.killDeviceScriptName), "connections"), (object)1));
			this.damienHearCounter = 0f;
			this.StartCoroutine(((DamienAI)this.damien.GetComponent(typeof(DamienAI))).LosePlayer());
		}
		// Piece makers room counts its connection on PieceMakersScene instead of the kill device.
		if (this.pieceMakersRoom == v)
		{
			((PieceMakersScene)this.pieceMakersSceneObject.GetComponent(typeof(PieceMakersScene))).connections = ((PieceMakersScene)this.pieceMakersSceneObject.GetComponent(typeof(PieceMakersScene))).connections + 1;
		}
		this.DisabledWheel();
		// The light material changes only after this 0.1 s wait, so it lands a few frames after
		// the connection.
		yield return new WaitForSeconds(0.1f); ((Renderer)this.circuitLight.GetComponent(typeof(Renderer))).material = this.greenLightMaterial;
		// While the kill device still has fewer connections than it requires, the radio static
		// wave is also started. connectedSound.Play is called again on the next line either way.
		if (!this.firstButtonPuzzle && !this.secondButtonPuzzle && !this.pieceMakersRoom && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty((object)this.killDevice.GetComponent(this.killDeviceScriptName), "connections"), (object)UnityRuntimeServices.GetProperty((object)this.killDevice.GetComponent(this.killDeviceScriptName), "requiredConnections"))))
		{
			this.connectedSound.Play();
			this.StartCoroutine(((RadioStatic)((Component)this.radioStatic).GetComponent(typeof(RadioStatic))).RadioWave());
		}
		this.connectedSound.Play();
		// Leaves the cursor in the same locked, hidden, default state that releasing the button
		// would give, and sets mouse look's lockCursor.
		Cursor.SetCursor((Texture2D)null, Vector2.zero, CursorMode.Auto);
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
		((SimpleSmoothMouseLook)((Component)Camera.main).GetComponent(typeof(SimpleSmoothMouseLook))).lockCursor = true;
		this.arrows.enabled = false;
		// Button puzzles play the sound, then wait 0.6 s before playing the "metal_door_open"
		// animation on doorToOpen.
		if (this.firstButtonPuzzle == v || this.secondButtonPuzzle == v)
		{
			this.connectedSound.Play();
			yield return new WaitForSeconds(0.6f); ((Animation)this.doorToOpen.GetComponent(typeof(Animation))).Play("metal_door_open");
		}
		((DisableControls)this.linda.GetComponent(typeof(DisableControls))).AllControls(1);
	}

	/// <summary>
	/// Only hides the arrows. It is called from Connect once the wheel has connected.
	/// </summary>
	public virtual void DisabledWheel()
	{
		this.arrows.enabled = false;
	}

	/// <summary>
	/// Hides the arrows and locks and hides a default cursor. Unlike a button release, it does not
	/// re-enable mouse look or character control.
	/// </summary>
	public virtual void Release()
	{
		this.arrows.enabled = false;
		Cursor.SetCursor((Texture2D)null, Vector2.zero, CursorMode.Auto);
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
	}

	/// <summary>
	/// After 0.8 s, sets the "piece_maker_move" animation state on pieceMaker1 to normal speed 1.
	/// </summary>
	public virtual System.Collections.IEnumerator PieceMakerPauseDelay()
	{
		yield return new WaitForSeconds(0.8f); ((Animation)this.pieceMaker1.GetComponent(typeof(Animation)))["piece_maker_move"].speed = 1f;
	}

	public virtual void Main()
	{
	}
}
