/*
 * Turns the integer ma into shock feedback each frame. Update tests ma against bands starting at
 * 5, 10, 15, 20, 25 and 30. For the band ma falls in, it swaps the meter texture, sets loop
 * volumes, camera shake, motion blur and circuitConnectSpeed, and pushes paralysis or heart flags
 * to the three LookAtHandle objects. Band loops are unmuted only while isGrabbing is true, and
 * grabbing also starts the camera's continuous shake and applies a low-pass cutoff chosen from the
 * lowPass flags. PlayConnect counts connections, and the third one can hand off to BloodFan's
 * Saved sequence when its canSave is set.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class AmperageManager : MonoBehaviour
{
	/// <summary>
	/// Values below 5 match no band, so Update then changes no texture, volume or effect, and
	/// whatever the last band set stays in place.
	/// </summary>
	public int ma;
	/// <summary>
	/// Start shows ma0; after that, each band assigns its texture only when it differs from the
	/// current one.
	/// </summary>
	public Material amperageMaterial;
	public Texture2D ma0;
	public Texture2D ma5;
	public Texture2D ma10;
	public Texture2D ma15;
	public Texture2D ma20;
	public Texture2D ma25;
	public Texture2D ma30;
	
	/// <summary>
	/// In each band, isGrabbing mutes or unmutes the two loops bordering that level together,
	/// except at 30 and up, where only the extreme loop is touched.
	/// </summary>
	public AudioSource shockLightLoop;
	public AudioSource shockMediumLoop;
	public AudioSource shockHeavyLoop;
	public AudioSource shockIntenseLoop;
	public AudioSource shockExtremeLoop;
	
	/// <summary>
	/// Each band from 10 up clears the previous flag and sets its own, so the flags climb one step
	/// at a time; nothing clears a higher flag when ma falls.
	/// </summary>
	public bool lowPassOne;
	public bool lowPassTwo;
	public bool lowPassThree;
	public bool lowPassFour;
	public bool lowPassFive;
	
	public bool isGrabbing;
	public bool electrocuting;
	public float lowPassInSpeed = 10;
	/// <summary>
	/// Set per band, from 0.01 at 5–9 up to 0.07 at 30 and above; it is not read in this class.
	/// </summary>
	public float circuitConnectSpeed;
	/// <summary>
	/// Seconds spent grabbing while ma is 10–14; nothing in this class resets it.
	/// </summary>
	public float gripCounter;
	public float lungsCounter;
	public float deathCounter;
	
	public bool handsParalyzed;
	public GameObject handleLookat1;
	public GameObject handleLookat2;
	public GameObject handleLookat3;
	
	public GameObject mouseShakeObject;
	
	public GameObject bloodFanObject;
	
	public AudioSource connectSound;
	public bool unmuted;
	public AudioSource[] audioSourcesInRoom;
	public AudioSource heartSound;
	
	/// <summary>
	/// Incremented by PlayConnect; the third call is the one that skips the ding and can trigger
	/// the save.
	/// </summary>
	public int connections;
	
	public bool isDead;

	// Use this for initialization
	public void  Start ()
	{
		amperageMaterial.mainTexture = ma0;
	}
	
	// Update is called once per frame
	public void  Update ()
	{
		if(isGrabbing == true)
		{
			if(handleLookat1.GetComponent<LookAtHandle>().struggleTime == true ||
			   handleLookat2.GetComponent<LookAtHandle>().struggleTime == true ||
			   handleLookat3.GetComponent<LookAtHandle>().struggleTime == true)
			{
				if(Cursor.lockState != CursorLockMode.None)
				{
				}
			}
		}
		
		// Paralysis flags are set only while ma is 10–14, so a reading that jumps past this band
		// never sets them here.
		if(ma >= 10 && ma < 15)
		{
			mouseShakeObject.GetComponent<MouseShake>().requiredShake = 5;
			
			if(handleLookat1.GetComponent<LookAtHandle>().handsParalyzed != true)
			{
				handleLookat1.GetComponent<LookAtHandle>().handsParalyzed = true;
			}
			
			if(handleLookat2.GetComponent<LookAtHandle>().handsParalyzed != true)
			{
				handleLookat2.GetComponent<LookAtHandle>().handsParalyzed = true;
			}
			
			if(handleLookat3.GetComponent<LookAtHandle>().handsParalyzed != true)
			{
				handleLookat3.GetComponent<LookAtHandle>().handsParalyzed = true;
			}
		}
		
		if(ma >= 15 && ma < 20)
		{
			mouseShakeObject.GetComponent<MouseShake>().requiredShake = 5;

			if(handleLookat1.GetComponent<LookAtHandle>().lungsParalyzed != true)
			{
			}
			
			if(handleLookat2.GetComponent<LookAtHandle>().lungsParalyzed != true)
			{
			}
			
			if(handleLookat3.GetComponent<LookAtHandle>().lungsParalyzed != true)
			{
			}
		}
		
		if(ma >= 20 && ma < 25)
		{
			mouseShakeObject.GetComponent<MouseShake>().requiredShake = 10;
		}
		
		// From 25 up, heartDanger is raised on all three handles and never lowered here.
		if(ma >= 25)
		{
			mouseShakeObject.GetComponent<MouseShake>().requiredShake = 10;
			
			if(handleLookat1.GetComponent<LookAtHandle>().heartDanger != true)
			{
				handleLookat1.GetComponent<LookAtHandle>().heartDanger = true;
			}
			
			if(handleLookat2.GetComponent<LookAtHandle>().heartDanger != true)
			{
				handleLookat2.GetComponent<LookAtHandle>().heartDanger = true;
			}
			
			if(handleLookat3.GetComponent<LookAtHandle>().heartDanger != true)
			{
				handleLookat3.GetComponent<LookAtHandle>().heartDanger = true;
			}
		}
		
		
		
		//SHOCK AUDIO
		if(ma >= 5 && ma < 10)
		{
			shockLightLoop.volume = 0.8f;
			
			if(amperageMaterial.mainTexture != ma5){amperageMaterial.mainTexture = ma5;}
			
			circuitConnectSpeed = 0.01f;
			Camera.main.GetComponent<CameraShake>().shockAmount = 0.01f;
			// MotionBlur is looked up by type name and its blurAmount is set through Boo's
			// runtime; blur climbs from 0 here to 0.8 at 30 and above.
			RuntimeServices.SetProperty(Camera.main.GetComponent("MotionBlur"), "blurAmount", 0f);
			
			if(isGrabbing == true)
			{
				unmuted = true;
				shockLightLoop.mute = false;
				shockMediumLoop.mute = false;
			}
			
			if(isGrabbing == false)
			{
				unmuted = false;
				shockLightLoop.mute = true;
				shockMediumLoop.mute = true;
			}
		}
		
		if(ma >= 10 && ma < 15)
		{
			if(shockLightLoop.isPlaying == true){shockLightLoop.Stop();}
			
			if(amperageMaterial.mainTexture != ma10){amperageMaterial.mainTexture = ma10;}
			circuitConnectSpeed = 0.02f;
			shockLightLoop.volume = 0;
			shockMediumLoop.volume = 0.9f;
			
			lowPassOne = true;
			
			Camera.main.GetComponent<CameraShake>().shockAmount = 0.01f;
			RuntimeServices.SetProperty(Camera.main.GetComponent("MotionBlur"), "blurAmount", 0.2f);

			if(isGrabbing == true)
			{
				// Time.deltaTime is added only while the counter is below 4, so at 60 frames per
				// second about 240 frames (four seconds) of grabbing reach the limit, after which
				// handsParalyzed is set on every frame.
				if(gripCounter >= 4)
				{
				}
				
				else
				{
					gripCounter += 1 * Time.deltaTime;
				}
				
				if(gripCounter >= 4)
				{
					handsParalyzed = true;
				}
			}

			
			if(isGrabbing == true)
			{
				unmuted = true;
				shockMediumLoop.mute = false;
				shockHeavyLoop.mute = false;
			}
			
			if(isGrabbing == false)
			{
				unmuted = false;
				shockMediumLoop.mute = true;
				shockHeavyLoop.mute = true;
			}
		}
		
		if(ma >= 15 && ma < 20)
		{
			if(shockMediumLoop.isPlaying == true){shockMediumLoop.Stop();}
			
			if(amperageMaterial.mainTexture != ma15){amperageMaterial.mainTexture = ma15;}
			circuitConnectSpeed = 0.03f;
			shockHeavyLoop.volume = 0.2f;
			shockIntenseLoop.volume = 0.6f;
			
			lowPassOne = false;
			lowPassTwo = true;

			Camera.main.GetComponent<CameraShake>().shockAmount = 0.02f;
			RuntimeServices.SetProperty(Camera.main.GetComponent("MotionBlur"), "blurAmount", 0.5f);
			
			if(isGrabbing == true)
			{
				unmuted = true;
				shockHeavyLoop.mute = false;
				shockIntenseLoop.mute = false;
			}
			
			if(isGrabbing == false)
			{
				unmuted = false;
				shockHeavyLoop.mute = true;
				shockIntenseLoop.mute = true;
			}
		}
		
		if(ma >= 20 && ma < 25)
		{
			shockHeavyLoop.volume = 0.1f;
			shockIntenseLoop.volume = 0.9f;
			
			lowPassTwo = false;
			lowPassThree = true;
			
			if(amperageMaterial.mainTexture != ma20){amperageMaterial.mainTexture = ma20;}
			circuitConnectSpeed = 0.04f;
			
			Camera.main.GetComponent<CameraShake>().shockAmount = 0.02f;
			RuntimeServices.SetProperty(Camera.main.GetComponent("MotionBlur"), "blurAmount", 0.6f);
			
			if(isGrabbing == true)
			{
				unmuted = true;
				shockHeavyLoop.mute = false;
				shockIntenseLoop.mute = false;
			}
			
			if(isGrabbing == false)
			{
				unmuted = false;
				shockHeavyLoop.mute = true;
				shockIntenseLoop.mute = true;
			}
		}
		
		if(ma >= 25 && ma < 30)
		{
			if(shockHeavyLoop.isPlaying == true){shockHeavyLoop.Stop();}
			
			if(amperageMaterial.mainTexture != ma25){amperageMaterial.mainTexture = ma25;}
			circuitConnectSpeed = 0.05f;
			shockIntenseLoop.volume = 0.2f;
			shockExtremeLoop.volume = 0.7f;
			
			lowPassThree = false;
			lowPassFour = true;

			Camera.main.GetComponent<CameraShake>().shockAmount = 0.03f;
			RuntimeServices.SetProperty(Camera.main.GetComponent("MotionBlur"), "blurAmount", 0.7f);
			
			if(isGrabbing == true)
			{
				unmuted = true;
				shockIntenseLoop.mute = false;
				shockExtremeLoop.mute = false;
			}
			
			if(isGrabbing == false)
			{
				unmuted = false;
				shockIntenseLoop.mute = true;
				shockExtremeLoop.mute = true;
			}
		}
		
		if(ma >= 30)
		{
			if(shockIntenseLoop.isPlaying == true){shockIntenseLoop.Stop();}
			
			if(amperageMaterial.mainTexture != ma30){amperageMaterial.mainTexture = ma30;}
			circuitConnectSpeed = 0.07f;
			shockIntenseLoop.volume = 0;
			shockExtremeLoop.volume = 0.8f;
			
			lowPassFour = false;
			lowPassFive = true;

			Camera.main.GetComponent<CameraShake>().shockAmount = 0.04f;
			RuntimeServices.SetProperty(Camera.main.GetComponent("MotionBlur"), "blurAmount", 0.8f);
			
			if(isGrabbing == true)
			{
				unmuted = true;
				shockExtremeLoop.mute = false;
			}
			
			if(isGrabbing == false)
			{
				unmuted = false;
				shockExtremeLoop.mute = true;
			}
		}
		
		// Letting go ends the ShakeContinuous coroutine by name and zeroes the camera's local x so
		// the view returns to centre.
		if(isGrabbing == false && electrocuting == true)
		{
			electrocuting = false;
			Camera.main.GetComponent<CameraShake>().StopCoroutine("ShakeContinuous");
			Vector3 cameraPosition = Camera.main.transform.localPosition;
			cameraPosition.x = 0;
			Camera.main.transform.localPosition = cameraPosition;
		}
		
		if(isGrabbing == true)
		{
			// The electrocuting flag makes the shake start once per grab rather than on every
			// frame.
			if(!electrocuting)
			{
				electrocuting = true;
				Camera.main.GetComponent<CameraShake>().StartCoroutine("ShakeContinuous");
			}

		}
		

		
		
		// Later checks override earlier ones, so the highest set flag wins: with lowPassTwo and
		// lowPassFour both true, the cutoff is 1000 Hz. With no flag set it opens to 22000 Hz;
		// when not grabbing, the cutoff is left as it was.
		if(isGrabbing == true)
		{
			if(lowPassOne == true)
			{
				Camera.main.GetComponent<AudioLowPassFilter>().cutoffFrequency = 4000f;
			}
			
			if(lowPassTwo == true)
			{
				Camera.main.GetComponent<AudioLowPassFilter>().cutoffFrequency = 3000f;
			}
			
			if(lowPassThree == true)
			{
				Camera.main.GetComponent<AudioLowPassFilter>().cutoffFrequency = 2000f;
			}
			
			if(lowPassFour == true)
			{
				Camera.main.GetComponent<AudioLowPassFilter>().cutoffFrequency = 1000f;
			}
			
			if(lowPassFive == true)
			{
				Camera.main.GetComponent<AudioLowPassFilter>().cutoffFrequency = 600f;
			}
			
			if(lowPassOne == false && lowPassTwo == false && lowPassThree == false && lowPassFour == false && lowPassFive == false)
			{
				Camera.main.GetComponent<AudioLowPassFilter>().cutoffFrequency = 22000f;
			}
		}
	}
	
	//SHOCK - ELECTROCUTION
	public IEnumerator Electrocute(float amount)
	{
		// Never ends by itself: it marks CameraShake as dead once a second until stopped.
		while(true)
		{
			Camera.main.GetComponent<CameraShake>().isDead = true;
			yield return new WaitForSeconds(1);
		}
	}
	
	//PLAY DING
	public void PlayConnect()
	{
		connections++;
		
		// The third connection replaces the ding with the save check; later calls ding again,
		// since connections equals 3 only once.
		if(connections != 3){connectSound.Play();}
		
		if(connections == 3)
		{
			// Runs only if BloodFan allows a save; otherwise the third connection does nothing
			// audible.
			if(bloodFanObject.GetComponent<BloodFan>().canSave == true)
			{
				bloodFanObject.GetComponent<BloodFan>().StopAllCoroutines();
				heartSound.Stop();
				foreach(AudioSource audioSource in audioSourcesInRoom)
				{
					audioSource.mute = false;
				}
				
				Camera.main.GetComponent<AudioLowPassFilter>().cutoffFrequency = 22000f;
				
				// Saved is started on this component, so stopping BloodFan's coroutines does not
				// stop it.
				StartCoroutine(bloodFanObject.GetComponent<BloodFan>().Saved());
			}
		}
	}
}
