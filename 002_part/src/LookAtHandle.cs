/*
 * Drives a grab-and-hold interaction: while the player looks at a handle inside its zone, holding
 * the left mouse button pushes a circuit connector upward until it connects, with the risk of a
 * fatal shock. Update runs every frame as a state machine over shared flags. Grabbing pulls the
 * player toward shockPosition and raises circuitMale, while holdingCounter times the lungs and
 * heart alerts toward death. With handsParalyzed set, letting go starts a mouse-shake struggle
 * that ends in Release. The trigger callbacks set looking, AmperageManager mirrors the grabbing
 * and dead states, and connecting clears canGrab.
 */
using System;
using UnityEngine;

[Serializable]
public class LookAtHandle : MonoBehaviour
{
	public bool looking;

	public bool inZone;

	public bool canGrab;

	public GUITexture crosshairs;

	public GameObject linda;

	public Transform shockPosition;

	public bool grabbing;

	public GameObject amperageObject;

	public GameObject circuitMale;

	public bool isConnected;

	public AudioSource connectedSound;

	public GameObject circuitLight;

	public Material greenLightMaterial;

	public Material redLightMaterial;

	public bool handsParalyzed;

	public bool lungsParalyzed;

	public bool heartDanger;

	public bool struggleTime;

	public GUITexture handsHUD;

	public AudioSource handsSound;

	public GUITexture lungsHUD;

	public AudioSource lungsSound;

	public GUITexture heartHUD;

	public AudioSource heartSound;

	public GameObject mouseShakeObject;

	/// <summary>
	/// Seconds held, restarted at zero whenever a lungs or heart alert first shows and zeroed by
	/// Release.
	/// </summary>
	public float holdingCounter;

	public AudioSource[] audioSourcesInRoom;

	public AudioSource[] audioSourcesInRoom2;

	public Color32 alertNormalColor;

	public AudioSource shockedDead;

	public bool isDead;

	public LookAtHandle()
	{
		// Serialized inspector values replace this default after construction when present.
		canGrab = true;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// Death from either this component or AmperageManager ends up in the manager, and the
		// manager's flag then switches pausing off.
		if (isDead == true && !amperageObject.GetComponent<AmperageManager>().isDead)
		{
			amperageObject.GetComponent<AmperageManager>().isDead = true;
		}
		if (amperageObject.GetComponent<AmperageManager>().isDead == true && linda.GetComponent<PauseMenuEXTENDED>().canPause)
		{
			linda.GetComponent<PauseMenuEXTENDED>().canPause = false;
		}
		if (grabbing == true)
		{
			// Pausing stays disabled for the whole grab, so the menu cannot interrupt the shock
			// sequence.
			if (linda.GetComponent<PauseMenuEXTENDED>().canPause)
			{
				linda.GetComponent<PauseMenuEXTENDED>().canPause = false;
			}
			holdingCounter += 1 * Time.deltaTime;
			if (lungsParalyzed == true)
			{
				// A disabled HUD marks the first frame of this alert, so the counter restarts
				// here. The flash then begins 7 s after onset and death comes at 10 s.
				if (!lungsHUD.enabled)
				{
					lungsHUD.GetComponent<Animation>().Stop("alert_flash");
					holdingCounter = 0;
					lungsHUD.GetComponent<Animation>().Play("lungs_hud_in");
					lungsHUD.enabled = true;
					lungsSound.Play();
				}
				if (holdingCounter >= 7)
				{
					lungsHUD.GetComponent<Animation>().Play("alert_flash");
				}
				// The isDead check makes the death steps run once even though the counter keeps
				// rising.
				if (holdingCounter >= 10 && !isDead)
				{
					isDead = true;
					// The HUDs hide and ShockedDead starts once, however many sources are muted.
					foreach (AudioSource source in audioSourcesInRoom2)
					{
						source.mute = true;
					}
					handsHUD.gameObject.SetActive(false);
					lungsHUD.gameObject.SetActive(false);
					heartHUD.gameObject.SetActive(false);
					StartCoroutine(linda.GetComponent<PlayerHealth>().ShockedDead());
				}
			}
			if (heartDanger == true)
			{
				// This shares holdingCounter with the lungs alert. If the heart alert appears 4 s
				// after the lungs alert, the count restarts, and the heart threshold of 6 s is
				// reached before the lungs threshold of 10 s.
				if (!heartHUD.enabled)
				{
					holdingCounter = 0;
					heartHUD.enabled = true;
					heartSound.Play();
					heartHUD.GetComponent<Animation>().Play("alert_flash");
					foreach (AudioSource source in audioSourcesInRoom)
					{
						source.mute = true;
					}
				}
				if (holdingCounter >= 6 && !isDead)
				{
					isDead = true;
					heartSound.Stop();
					shockedDead.Play();
					foreach (AudioSource source in audioSourcesInRoom2)
					{
						source.mute = true;
					}
					handsHUD.gameObject.SetActive(false);
					lungsHUD.gameObject.SetActive(false);
					heartHUD.gameObject.SetActive(false);
					StartCoroutine(linda.GetComponent<PlayerHealth>().ShockedDead());
				}
			}
		}
		// The struggle succeeds once MouseShake's counter reaches requiredShake. The shake state
		// is reset so a later struggle starts from zero.
		if (grabbing == true && struggleTime == true && !(mouseShakeObject.GetComponent<MouseShake>().shakeCounter < mouseShakeObject.GetComponent<MouseShake>().requiredShake))
		{
			struggleTime = false;
			mouseShakeObject.GetComponent<MouseShake>().shakeTime = false;
			mouseShakeObject.GetComponent<MouseShake>().shakeCounter = 0;
			Cursor.lockState = CursorLockMode.Locked;
			// Release runs while grabbing is still true, because it does nothing unless the player
			// is grabbing.
			Release();
			foreach (AudioSource source in audioSourcesInRoom)
			{
				source.mute = false;
			}
		}
		// Grab input is read only before connection, inside the zone, while looking, while
		// grabbing is allowed and while not paused.
		if (isConnected == false && inZone == true && looking == true && canGrab == true && !linda.GetComponent<PauseMenuEXTENDED>().paused)
		{
			// Grabbing and struggling are both checked, so holding the button across frames or
			// pressing it during a struggle does not restart the grab.
			if (Input.GetMouseButton(0) && !grabbing && !struggleTime)
			{
				grabbing = true;
				// A grab passes 2 to AllControls, and every way out of a grab passes 3.
				linda.GetComponent<DisableControls>().AllControls(2);
				Camera.main.GetComponent<CameraShake>().shockTime = true;
				((Behaviour)Camera.main.GetComponent("MotionBlur")).enabled = true;
				Camera.main.GetComponent<CameraShake>().StartCoroutine("ShakeContinuous");
			}
			// Letting go normally ends the grab at once, but paralysed hands turn the release into
			// a struggle and keep grabbing true.
			if (!Input.GetMouseButton(0) && grabbing == true)
			{
				if (!handsParalyzed)
				{
					grabbing = false;
					struggleTime = false;
					Camera.main.GetComponent<CameraShake>().shockTime = false;
					Camera.main.GetComponent<CameraShake>().StopAllCoroutines();
					Vector3 localPosition = Camera.main.transform.localPosition;
					localPosition.x = 0;
					Camera.main.transform.localPosition = localPosition;
					Camera.main.GetComponent<Animation>().enabled = true;
					linda.GetComponent<DisableControls>().AllControls(3);
					((Behaviour)Camera.main.GetComponent("MotionBlur")).enabled = false;
					if (amperageObject.GetComponent<AmperageManager>().isGrabbing == true)
					{
						amperageObject.GetComponent<AmperageManager>().isGrabbing = false;
					}
				}
				if (handsParalyzed == true && !struggleTime && !isDead)
				{
					struggleTime = true;
					handsSound.Play();
					handsHUD.enabled = true;
					mouseShakeObject.GetComponent<MouseShake>().shakeCounter = 0;
					mouseShakeObject.GetComponent<MouseShake>().shakeTime = true;
					// The cursor is freed from its lock but stays hidden for the duration of the
					// shake challenge.
					Cursor.lockState = CursorLockMode.None;
					Cursor.visible = false;
				}
			}
			// The crosshair reappears only while the button is up, so it stays hidden during a
			// press.
			if (!Input.GetMouseButton(0) && !crosshairs.enabled)
			{
				crosshairs.enabled = true;
			}
		}
		// The crosshair is hidden whenever any grab condition fails, but the paused check leaves
		// it unchanged while the menu is open.
		if ((!inZone || !looking || grabbing == true || isConnected == true) && crosshairs.enabled == true && !linda.GetComponent<PauseMenuEXTENDED>().paused)
		{
			crosshairs.enabled = false;
		}
		if (grabbing == true && !isConnected)
		{
			if (!amperageObject.GetComponent<AmperageManager>().isGrabbing)
			{
				amperageObject.GetComponent<AmperageManager>().isGrabbing = true;
			}
			// The lerp factor scales with frame time. At 60 fps it is about 0.17, so each frame
			// the player covers roughly a sixth of the remaining distance. Yaw eases in more
			// slowly, at about 0.1.
			linda.transform.position = Vector3.Lerp(linda.transform.position, shockPosition.position, 10 * Time.deltaTime);
			float angleY = Mathf.LerpAngle(linda.transform.eulerAngles.y, shockPosition.eulerAngles.y, 6 * Time.deltaTime);
			Vector3 eulerAngles = linda.transform.eulerAngles;
			eulerAngles.y = angleY;
			linda.transform.eulerAngles = eulerAngles;
			// The connector rises at circuitConnectSpeed units per second only while grabbing. For
			// example, at a speed of 0.1 it takes 2 s to rise by 0.2.
			float circuitY = circuitMale.transform.localPosition.y + amperageObject.GetComponent<AmperageManager>().circuitConnectSpeed * Time.deltaTime;
			Vector3 circuitPosition = circuitMale.transform.localPosition;
			circuitPosition.y = circuitY;
			circuitMale.transform.localPosition = circuitPosition;
		}
		// Connection fires once the connector's local y reaches 0.77, and the isConnected guard
		// limits it to a single frame.
		if (circuitMale.transform.localPosition.y < 0.77f || isConnected)
		{
			return;
		}
		isConnected = true;
		foreach (AudioSource source in audioSourcesInRoom)
		{
			source.mute = false;
		}
		amperageObject.GetComponent<AmperageManager>().PlayConnect();
		grabbing = false;
		// Clearing canGrab together with isConnected closes the grab input block for good within
		// this component.
		canGrab = false;
		Camera.main.GetComponent<CameraShake>().shockTime = false;
		Camera.main.GetComponent<CameraShake>().StopAllCoroutines();
		circuitLight.GetComponent<Renderer>().material = greenLightMaterial;
		Vector3 cameraPosition = Camera.main.transform.localPosition;
		cameraPosition.x = 0;
		Camera.main.transform.localPosition = cameraPosition;
		Camera.main.GetComponent<Animation>().enabled = true;
		linda.GetComponent<DisableControls>().AllControls(3);
		((Behaviour)Camera.main.GetComponent("MotionBlur")).enabled = false;
		// Alerts are hidden on connection, so a grab that connects in time avoids the death steps.
		handsHUD.enabled = false;
		lungsHUD.enabled = false;
		heartHUD.enabled = false;
		heartSound.Stop();
		if (amperageObject.GetComponent<AmperageManager>().isGrabbing == true)
		{
			amperageObject.GetComponent<AmperageManager>().isGrabbing = false;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Sight") && !linda.GetComponent<PauseMenuEXTENDED>().paused)
		{
			looking = true;
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Sight") && !linda.GetComponent<PauseMenuEXTENDED>().paused)
		{
			looking = false;
		}
	}

	public virtual void Release()
	{
		// Release acts only during a live grab and never after death, so the death state is left
		// untouched.
		if (grabbing == true && !isDead && !amperageObject.GetComponent<AmperageManager>().isDead)
		{
			grabbing = false;
			handsHUD.enabled = false;
			// The flash animations are stopped and the colours reset before hiding, so the next
			// alert starts from the normal colour.
			lungsHUD.GetComponent<Animation>().Stop("alert_flash");
			heartHUD.GetComponent<Animation>().Stop("alert_flash");
			lungsHUD.enabled = false;
			heartHUD.enabled = false;
			lungsHUD.color = alertNormalColor;
			heartHUD.color = alertNormalColor;
			heartSound.Stop();
			holdingCounter = 0;
			Camera.main.GetComponent<CameraShake>().shockTime = false;
			Camera.main.GetComponent<CameraShake>().StopAllCoroutines();
			Vector3 localPosition = Camera.main.transform.localPosition;
			localPosition.x = 0;
			Camera.main.transform.localPosition = localPosition;
			Camera.main.GetComponent<Animation>().enabled = true;
			linda.GetComponent<DisableControls>().AllControls(3);
			((Behaviour)Camera.main.GetComponent("MotionBlur")).enabled = false;
			if (amperageObject.GetComponent<AmperageManager>().isGrabbing == true)
			{
				amperageObject.GetComponent<AmperageManager>().isGrabbing = false;
			}
		}
	}
}
