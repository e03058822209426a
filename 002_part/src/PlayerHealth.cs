/*
 * Tracks hit points from 3 down to 0 and maps each level to camera vignette, blur and aberration
 * settings. Start restores a saved value from PlayerPrefs unless firstScene is set. GotHit lowers
 * health and applies the matching look, and at 0 it runs a death sequence. ShockedDead and
 * PieceMakerDeath are separate death paths with the same camera and control shutdown. All three
 * death paths load the game_over scene after a delay.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections;

public class PlayerHealth : MonoBehaviour
{
	/// <summary>
	/// Health counts down from 3, and each level from 2 to 0 has its own camera settings in the
	/// methods below.
	/// </summary>
	public int health = 3;
	public GameObject redScreen;
	public GameObject redScreen2;
	public AudioSource dieSound;
	public AudioSource[] audioSourcesToMute;
	public GameObject damienManager;
	public GameObject linda;
	public bool gotHitNotifier;
	public bool firstScene;
	public AudioSource[] objectsToMuteWhenDead;
	public GUITexture arrows;
	
	void Start () 
	{
		bool boolTrue = true;
		// With firstScene set, the saved value is skipped and the field's value is kept; otherwise
		// the stored "Health" replaces it and UpdateHealth reapplies the matching look.
		if(PlayerPrefs.HasKey("Health") == boolTrue && !firstScene)
		{
			health = PlayerPrefs.GetInt("Health");
			UpdateHealth();
		}
	}
	
	void Update () 
	{
	
	}
	
	/// <summary>
	/// This runs only when started with StartCoroutine. Each call removes one point, and a call at
	/// 0 or below drives health negative, which matches no branch, so nothing more happens.
	/// </summary>
	public IEnumerator GotHit()
	{
		health--;
		
		if(health == 2)
		{
			Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = .2f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blur = .4f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blurSpread = .8f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().chromaticAberration = 4;
			redScreen.GetComponent<Animation>().Play("red_screen");
			// The notifier is raised for 0.3 seconds and then cleared; the death paths set it and
			// never clear it before the scene change.
			gotHitNotifier = true;
			yield return new WaitForSeconds(.3f);
			gotHitNotifier = false;
		}
		
		if(health == 1)
		{
			Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = .3f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blur = .8f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blurSpread = 1;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().chromaticAberration = 7;
			redScreen.GetComponent<Animation>().Play("red_screen");
			gotHitNotifier = true;
			yield return new WaitForSeconds(.3f);
			gotHitNotifier = false;
		}
		
		if(health == 0)
		{
			linda.GetComponent<PauseMenuEXTENDED>().canPause = false;
			dieSound.Play();
			for(int i = 0; i < audioSourcesToMute.Length; i++)
			{
				if(audioSourcesToMute[i] != null)
				{
					audioSourcesToMute[i].mute = true;
				}
			}
			// Stops every coroutine on the activeDamien's DamienAI and clears its chasing,
			// attacking and searching flags.
			damienManager.GetComponent<DamienManager>().activeDamien.GetComponent<DamienAI>().StopAllCoroutines();
			damienManager.GetComponent<DamienManager>().activeDamien.GetComponent<DamienAI>().chasing = false;
			damienManager.GetComponent<DamienManager>().activeDamien.GetComponent<DamienAI>().attacking = false;
			damienManager.GetComponent<DamienManager>().activeDamien.GetComponent<DamienAI>().searching = false;
			Camera.main.GetComponent<CameraShake>().isDead = true;
			Camera.main.GetComponent<SimpleSmoothMouseLook>().enabled = false;
			linda.GetComponent<LindaControls1>().canControl = false;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blur = 1;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = .4f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().chromaticAberration = 20;
			redScreen2.GetComponent<Animation>().Play("red_screen_die");
			Camera.main.GetComponent<ColorCorrectionCurves>().enabled = true;
			Camera.main.GetComponent<BlurOptimized>().enabled = true;
			gotHitNotifier = true;
			// The death effects hold for six seconds before the game_over scene is loaded.
			yield return new WaitForSeconds(6);
			Application.LoadLevel("game_over");
		}
	}
	
	/// <summary>
	/// Adds healValue and reapplies effects only when the result is 3 or 2; a result of 1 or above
	/// 3 leaves the camera unchanged. For example, health 1 plus 2 gives 3, which zeroes intensity,
	/// blur and aberration.
	/// </summary>
	public void Heal(int healValue)
	{
		health = health + healValue;
		
		if(health == 3)
		{
			Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = 0;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blur = 0;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blurSpread = .75f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().chromaticAberration = 0;
		}
		
		if(health == 2)
		{
			Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = .2f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blur = .4f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blurSpread = .8f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().chromaticAberration = 4;
		}
	}
	
	/// <summary>
	/// Applies the look for a loaded health value. Its blur, spread and aberration numbers differ
	/// slightly from GotHit's, and health 3 or 0 changes nothing.
	/// </summary>
	public void UpdateHealth()
	{
		if(health == 2)
		{
			Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = .2f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blur = .6f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blurSpread = .6f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().chromaticAberration = 5;
		}
		
		if(health == 1)
		{
			Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = .3f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blur = .74f;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().blurSpread = 1;
			Camera.main.GetComponent<VignetteAndChromaticAberration>().chromaticAberration = 8;
		}
	}
	
	/// <summary>
	/// Uses the same camera and control shutdown as GotHit's death branch, but plays no die sound
	/// and leaves audioSourcesToMute alone. Instead it deactivates the objectsToMuteWhenDead game
	/// objects, and health is not changed.
	/// </summary>
	public IEnumerator ShockedDead()
	{
		Camera.main.GetComponent<CameraShake>().isDead = true;
		Camera.main.GetComponent<SimpleSmoothMouseLook>().enabled = false;
		linda.GetComponent<LindaControls1>().canControl = false;
		Camera.main.GetComponent<VignetteAndChromaticAberration>().blur = 1;
		Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = .4f;
		Camera.main.GetComponent<VignetteAndChromaticAberration>().chromaticAberration = 20;
		redScreen2.GetComponent<Animation>().Play("red_screen_die");
		Camera.main.GetComponent<ColorCorrectionCurves>().enabled = true;
		Camera.main.GetComponent<BlurOptimized>().enabled = true;
		gotHitNotifier = true;
		for(int i = 0; i < objectsToMuteWhenDead.Length; i++)
		{
			objectsToMuteWhenDead[i].gameObject.SetActive(false);
		}
		yield return new WaitForSeconds(6);
		Application.LoadLevel("game_over");
	}
	
	public IEnumerator PieceMakerDeath()
	{
		arrows.enabled = false;
		// Hides and locks the cursor and resets it to the default image before the shared death
		// shutdown.
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		linda.GetComponent<PauseMenuEXTENDED>().canPause = false;
		dieSound.Play();
		for(int i = 0; i < audioSourcesToMute.Length; i++)
		{
			// Entries may be empty here, as in GotHit, so null slots are skipped.
			if(audioSourcesToMute[i] != null)
			{
				audioSourcesToMute[i].mute = true;
			}
		}
		Camera.main.GetComponent<CameraShake>().isDead = true;
		Camera.main.GetComponent<SimpleSmoothMouseLook>().enabled = false;
		linda.GetComponent<LindaControls1>().canControl = false;
		Camera.main.GetComponent<VignetteAndChromaticAberration>().blur = 1;
		Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = .4f;
		Camera.main.GetComponent<VignetteAndChromaticAberration>().chromaticAberration = 20;
		redScreen2.GetComponent<Animation>().Play("red_screen_die");
		Camera.main.GetComponent<ColorCorrectionCurves>().enabled = true;
		Camera.main.GetComponent<BlurOptimized>().enabled = true;
		gotHitNotifier = true;
		for(int i = 0; i < objectsToMuteWhenDead.Length; i++)
		{
			objectsToMuteWhenDead[i].gameObject.SetActive(false);
		}
		// Waiting for the clip length makes the scene change follow the end of the die sound.
		yield return new WaitForSeconds(dieSound.clip.length);
		Application.LoadLevel("game_over");
	}
}
