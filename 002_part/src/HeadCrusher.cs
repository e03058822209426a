/*
 * Drives a crusher trap and its victim by chaining Unity Animation clips, audio and coroutines.
 * StartSequence, begun by name through StartSequenceDelay, lowers the crusher in timed steps
 * toward a death sequence. Update starts VictimFate(1) to free the victim once connections reaches
 * 3 while canSave is still true. VictimFate(2) and AnimationSequence run the kill path. The flags
 * canSave, victimFreed, victimKilled and enableAnimationFunctions decide which branch each call
 * still takes. Both endings hand off to the Lever, RadioStatic and DamienAI components through
 * KillDelay or FreeVictim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class HeadCrusher : MonoBehaviour
{
	/// <summary>
	/// Sets the same defaults as the field initializers. Unity serialization can still overwrite
	/// them with scene values after construction.
	/// </summary>
	public HeadCrusher()
	{
		canSave = true;
		requiredConnections = 3;
		enableAnimationFunctions = true;
	}

	public GameObject victim;

	public AudioSource idleSounds;

	public AudioSource painSounds;

	public AudioSource nearDeathSounds;

	public AudioClip dieSound;

	public AudioClip teethClose;

	public AudioClip teethTighten;

	public AudioSource lowerSound;

	public Material skinMaterial;

	public Material gumsMaterial;

	public Material eyesMaterial;

	public Texture2D normalTexture;

	public Texture2D crushTexture1;

	public Texture2D crushTexture2;

	public GameObject eyeRight;

	public GameObject eyeLeft;

	public GameObject skinMesh;

	public ParticleSystem rightBloodSquirt;

	public ParticleSystem leftBloodSquirt;

	public AudioSource victimTheme;

	public AudioSource awaitingActivationTheme;

	public ParticleSystem teeth1;

	public ParticleSystem teeth2;

	public ParticleSystem teeth3;

	/// <summary>
	/// Set by VictimFate(1). While either this or victimKilled is true, StartSequence's loop does
	/// not begin again, and Crush does nothing.
	/// </summary>
	public bool victimFreed;

	public bool victimKilled;

	public AudioSource freedSound;

	public AudioSource deathSound;

	/// <summary>
	/// Stored by AnimationSequence on every call and read back by VictimFate(2), so the kill path
	/// resumes from the last step that was requested.
	/// </summary>
	public int theAnimValue;

	/// <summary>
	/// Gate for both outcomes: VictimFate acts only while this is true and clears it first.
	/// StartSequence, Crush(3) and AnimationSequence also clear it, which shuts off the rescue
	/// path.
	/// </summary>
	public bool canSave = true;

	public AudioSource speaker;

	public AudioClip distortedMusic;

	public AudioClip screamingLoop;

	public AudioSource horrorSting;

	public GameObject damien;

	/// <summary>
	/// Compared with the literal 3 in Update to trigger the rescue.
	/// </summary>
	public int connections;

	public GameObject rack;

	public AudioSource liftSound;

	public int requiredConnections = 3;

	public bool enableAnimationFunctions = true;

	public bool liftCrusher;

	public AudioSource radioStatic;

	public GameObject killLever;

	public bool turnDownRackSound;

	/// <summary>
	/// While true, Update cross-fades both eyes to the forward clip every frame. The coroutines set
	/// it true briefly and then false again.
	/// </summary>
	private bool lookForward;

	/// <summary>
	/// Starts the idle eye motion and puts the undamaged texture on the three skin materials.
	/// </summary>
	public virtual void Start()
	{
		((Animation)eyeRight.GetComponent(typeof(Animation))).Play("victim_1_eyes_move");
		((Animation)eyeLeft.GetComponent(typeof(Animation))).Play("victim_1_eyes_move");
		((Renderer)skinMesh.GetComponent(typeof(Renderer))).materials[0].mainTexture = normalTexture;
		((Renderer)skinMesh.GetComponent(typeof(Renderer))).materials[1].mainTexture = normalTexture;
		((Renderer)skinMesh.GetComponent(typeof(Renderer))).materials[2].mainTexture = normalTexture;
	}

	public virtual void Update()
	{
		bool flag = true;
		// Lerp with t = 0.4 * deltaTime moves the rack volume a small fraction toward 0 each
		// frame. At 60 fps, t is about 0.0067, so a volume of 1 becomes about 0.9933, which gives
		// a gradual exponential fade.
		if (turnDownRackSound == flag)
		{
			((AudioSource)rack.GetComponent(typeof(AudioSource))).volume = Mathf.Lerp(((AudioSource)rack.GetComponent(typeof(AudioSource))).volume, 0f, 0.4f * Time.deltaTime);
		}
		// FreeVictim keeps this true for the length of crusher_up_full, so the lift clip is
		// re-asserted each frame.
		if (liftCrusher == flag)
		{
			((Animation)GetComponent(typeof(Animation))).CrossFade("crusher_up_full");
		}
		if (lookForward == flag)
		{
			((Animation)eyeRight.GetComponent(typeof(Animation))).CrossFade("victim_1_eyes_forward");
			((Animation)eyeLeft.GetComponent(typeof(Animation))).CrossFade("victim_1_eyes_forward");
		}
		// VictimFate clears canSave before its first yield, so this condition fails on the next
		// frame and the rescue starts only once. The string-based StopCoroutine matches because
		// StartSequenceDelay started StartSequence by name.
		if (connections == 3 && canSave == flag)
		{
			StopCoroutine("StartSequence");
			StartCoroutine(VictimFate(1));
		}
	}

	/// <summary>
	/// Each pass plays crusher_down_10 to crusher_down_17, usually 8 s apart. The 14, 15 and 16
	/// steps add a teeth sound 0.5 s in. About 61 s pass before the death step at crusher_down_17.
	/// </summary>
	public virtual IEnumerator StartSequence()
	{
		while (!victimFreed && !victimKilled)
		{
			lowerSound.Play();
			((Animation)GetComponent(typeof(Animation))).Play("crusher_down_10");
			yield return new WaitForSeconds(8f);
			lowerSound.Play();
			((Animation)GetComponent(typeof(Animation))).Play("crusher_down_11");
			yield return new WaitForSeconds(8f);
			lowerSound.Play();
			((Animation)GetComponent(typeof(Animation))).Play("crusher_down_12");
			yield return new WaitForSeconds(8f);
			lowerSound.Play();
			((Animation)GetComponent(typeof(Animation))).Play("crusher_down_13");
			yield return new WaitForSeconds(8f);
			lowerSound.Play();
			((Animation)GetComponent(typeof(Animation))).Play("crusher_down_14");
			yield return new WaitForSeconds(0.5f);
			((AudioSource)GetComponent(typeof(AudioSource))).PlayOneShot(teethClose);
			yield return new WaitForSeconds(7.5f);
			lowerSound.Play();
			((Animation)GetComponent(typeof(Animation))).Play("crusher_down_15");
			yield return new WaitForSeconds(0.5f);
			((AudioSource)GetComponent(typeof(AudioSource))).PlayOneShot(teethTighten);
			yield return new WaitForSeconds(7.5f);
			lowerSound.Play();
			((Animation)GetComponent(typeof(Animation))).Play("crusher_down_16");
			yield return new WaitForSeconds(0.5f);
			((AudioSource)GetComponent(typeof(AudioSource))).PlayOneShot(teethTighten);
			((Renderer)skinMesh.GetComponent(typeof(Renderer))).materials[0].mainTexture = crushTexture1;
			((Renderer)skinMesh.GetComponent(typeof(Renderer))).materials[1].mainTexture = crushTexture1;
			// The crushed texture goes on the first two skin materials and the shared eyes
			// material, but not on material 2.
			eyesMaterial.mainTexture = crushTexture1;
			yield return new WaitForSeconds(12.5f);
			((Lever)killLever.GetComponent(typeof(Lever))).canFlip = false;
			canSave = false;
			StopCoroutine("AnimationSequence");
			deathSound.Play();
			((DamienAI)damien.GetComponent(typeof(DamienAI))).hearOverride = true;
			((DamienAI)damien.GetComponent(typeof(DamienAI))).canHear = false;
			StartCoroutine(((DamienAI)damien.GetComponent(typeof(DamienAI))).LosePlayer());
			((AudioSource)GetComponent(typeof(AudioSource))).loop = false;
			nearDeathSounds.Stop();
			lookForward = true;
			((AudioSource)GetComponent(typeof(AudioSource))).PlayOneShot(dieSound);
			((Animation)GetComponent(typeof(Animation))).Play("crusher_down_17");
			// The eyes face forward for 0.8 s. TeethDelay then fires 1.1 s later, which is 1.9 s
			// after the die sound.
			yield return new WaitForSeconds(0.8f);
			lookForward = false;
			StartCoroutine(TeethDelay(1.1f));
			// The eyes become physics-driven 2.38 s after the die sound (0.8 + 1.58), and the
			// blood follows 0.2 s later.
			yield return new WaitForSeconds(1.58f);
			((Rigidbody)eyeRight.GetComponent(typeof(Rigidbody))).isKinematic = false;
			((Rigidbody)eyeLeft.GetComponent(typeof(Rigidbody))).isKinematic = false;
			yield return new WaitForSeconds(0.2f);
			rightBloodSquirt.Play();
			leftBloodSquirt.Play();
			horrorSting.Play();
			StartCoroutine(KillDelay(1));
		}
	}

	/// <summary>
	/// Advances the victim through three damage stages by stage number 1, 2 or 3, swapping the
	/// victim animation and moving from idle to pain to near-death sounds. Stage 3 also closes the
	/// rescue. Any other number does nothing.
	/// </summary>
	public virtual IEnumerator Crush(int theInt)
	{
		if (!victimFreed)
		{
			if (theInt == 1)
			{
				((Animation)victim.GetComponent(typeof(Animation))).Play("victim_1_crush_1");
				yield return new WaitForSeconds(1f);
				idleSounds.Stop();
				painSounds.Play();
			}
			if (theInt == 2)
			{
				((Animation)victim.GetComponent(typeof(Animation))).Play("victim_1_crush_2");
				yield return new WaitForSeconds(1f);
				painSounds.Stop();
				nearDeathSounds.Play();
			}
			if (theInt == 3)
			{
				canSave = false;
				((Animation)victim.GetComponent(typeof(Animation))).Play("victim_1_crush_3");
			}
		}
	}

	/// <summary>
	/// Swaps in the second crushed texture after waitTime seconds, on the same two skin materials
	/// and the eyes material, then plays the three teeth particle systems.
	/// </summary>
	public virtual IEnumerator TeethDelay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		((Renderer)skinMesh.GetComponent(typeof(Renderer))).materials[0].mainTexture = crushTexture2;
		((Renderer)skinMesh.GetComponent(typeof(Renderer))).materials[1].mainTexture = crushTexture2;
		eyesMaterial.mainTexture = crushTexture2;
		teeth1.Play();
		teeth2.Play();
		teeth3.Play();
	}

	/// <summary>
	/// Waits one second beyond the length of the eye-move clip, then restarts it on both eyes.
	/// </summary>
	public virtual IEnumerator EyeDelay()
	{
		yield return new WaitForSeconds(((Animation)eyeRight.GetComponent(typeof(Animation)))["victim_1_eyes_move"].length + 1f);
		((Animation)eyeRight.GetComponent(typeof(Animation))).Play("victim_1_eyes_move");
		((Animation)eyeLeft.GetComponent(typeof(Animation))).Play("victim_1_eyes_move");
	}

	/// <summary>
	/// Leaves a 0.4 s gap between stopping the awaiting theme and starting the victim theme.
	/// </summary>
	public virtual IEnumerator MusicDelay()
	{
		awaitingActivationTheme.Stop();
		yield return new WaitForSeconds(0.4f);
		victimTheme.Play();
	}

	/// <summary>
	/// theValue 1 frees the victim and theValue 2 kills it; any other value only silences the
	/// victim and stops StartSequence. All of this runs once, because canSave is cleared before the
	/// first yield.
	/// </summary>
	public virtual IEnumerator VictimFate(int theValue)
	{
		bool flag = true;
		if (canSave == flag)
		{
			canSave = false;
			idleSounds.Stop();
			painSounds.Stop();
			nearDeathSounds.Stop();
			StopCoroutine("StartSequence");
			if (theValue == 1)
			{
				victimFreed = true;
				// Disabling this keeps later AnimationSequence calls out of their freed branch.
				enableAnimationFunctions = false;
				StopCoroutine("TeethDelay");
				freedSound.Play();
				victimTheme.Stop();
				StartCoroutine(FreeVictim());
				((RadioStatic)radioStatic.GetComponent(typeof(RadioStatic))).radioIn = true;
				((DamienAI)damien.GetComponent(typeof(DamienAI))).hearOverride = true;
				((DamienAI)damien.GetComponent(typeof(DamienAI))).canHear = false;
				StartCoroutine(((DamienAI)damien.GetComponent(typeof(DamienAI))).LosePlayer());
				((Animation)GetComponent(typeof(Animation)))["crusher_down_1"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_2"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_3"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_4"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_5"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_6"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_7"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_8"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_9"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_10"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_11"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_12"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_13"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_14"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_15"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_16"].speed = -1f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_17"].speed = -1f;
				// The distorted music starts 1 s after the release.
				yield return new WaitForSeconds(1f);
				speaker.clip = distortedMusic;
				speaker.mute = false;
				speaker.volume = 0.7f;
				speaker.Play();
				speaker.loop = true;
			}
			if (theValue == 2)
			{
				deathSound.Play();
				victimKilled = true;
				victimTheme.Stop();
				// Replays the last requested kill step with theAnimValue. The speed changes below
				// then make the remaining lowering clips and the final victim clip run twice as
				// fast.
				StartCoroutine(AnimationSequence(theAnimValue));
				((DamienAI)damien.GetComponent(typeof(DamienAI))).hearOverride = true;
				((DamienAI)damien.GetComponent(typeof(DamienAI))).canHear = false;
				StartCoroutine(((DamienAI)damien.GetComponent(typeof(DamienAI))).LosePlayer());
				((Animation)GetComponent(typeof(Animation)))["crusher_down_11"].speed = 2f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_12"].speed = 2f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_13"].speed = 2f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_14"].speed = 2f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_15"].speed = 2f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_16"].speed = 2f;
				((Animation)GetComponent(typeof(Animation)))["crusher_down_17"].speed = 2f;
				((Animation)victim.GetComponent(typeof(Animation)))["victim_1_crush_3"].speed = 2f;
			}
		}
	}

	/// <summary>
	/// Maps a step number to one crusher clip. In the freed branch, odd values -15 to 13 select
	/// crusher_down_((animValue + 17) / 2): for example, -15 gives clip 1 and 13 gives clip 15. -17
	/// runs the full lift-and-withdraw. In the killed branch, even values 2 to 14 select
	/// crusher_down_(animValue / 2 + 10): for example, 8 gives clip 14. Unmatched values play
	/// nothing.
	/// </summary>
	public virtual IEnumerator AnimationSequence(int animValue)
	{
		bool flag = true;
		theAnimValue = animValue;
		if (victimFreed == flag && enableAnimationFunctions == flag)
		{
			canSave = false;
			StopCoroutine("StartSequence");
			StopCoroutine("Crush");
			victimTheme.Stop();
			painSounds.Stop();
			painSounds.mute = true;
			nearDeathSounds.Stop();
			nearDeathSounds.mute = true;
			if (animValue == -17)
			{
				liftSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_up_full");
				// Waits the lift clip's full length before the rack is withdrawn.
				yield return new WaitForSeconds(((Animation)GetComponent(typeof(Animation)))["crusher_up_full"].length);
				liftSound.Stop();
				((AudioSource)rack.GetComponent(typeof(AudioSource))).Play();
				((Animation)rack.GetComponent(typeof(Animation))).Play("rack_withdraw");
				StartCoroutine(RackSoundDelay());
				lookForward = true;
				StartCoroutine(EyesDelay());
				yield return new WaitForSeconds(((Animation)rack.GetComponent(typeof(Animation)))["rack_withdraw"].length);
			}
			if (animValue == -15)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_1");
			}
			if (animValue == -13)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_2");
			}
			if (animValue == -11)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_3");
			}
			if (animValue == -9)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_4");
			}
			if (animValue == -7)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_5");
			}
			if (animValue == -5)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_6");
			}
			if (animValue == -3)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_7");
			}
			if (animValue == -1)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_8");
			}
			if (animValue == 1)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_9");
			}
			if (animValue == 3)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_10");
			}
			if (animValue == 5)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_11");
			}
			if (animValue == 7)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_12");
			}
			if (animValue == 9)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_13");
			}
			if (animValue == 11)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_14");
			}
			if (animValue == 13)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_15");
			}
			// Logs animValue. Adding it to an empty string through the Boo runtime yields its text
			// form.
			print((string)RuntimeServices.op_Addition(string.Empty, animValue));
		}
		if (victimKilled == flag)
		{
			canSave = false;
			StopCoroutine("StartSequence");
			victimTheme.Stop();
			if (animValue == 2)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_11");
			}
			if (animValue == 4)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_12");
			}
			if (animValue == 6)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_13");
			}
			// Step 8 mirrors StartSequence's crushing beat: texture swap, forward look, and the
			// die sound 0.2 s later.
			if (animValue == 8)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_14");
				((AudioSource)GetComponent(typeof(AudioSource))).PlayOneShot(teethTighten);
				((Renderer)skinMesh.GetComponent(typeof(Renderer))).materials[0].mainTexture = crushTexture1;
				((Renderer)skinMesh.GetComponent(typeof(Renderer))).materials[1].mainTexture = crushTexture1;
				eyesMaterial.mainTexture = crushTexture1;
				lookForward = true;
				((AudioSource)GetComponent(typeof(AudioSource))).loop = false;
				yield return new WaitForSeconds(0.2f);
				((AudioSource)GetComponent(typeof(AudioSource))).PlayOneShot(dieSound);
			}
			if (animValue == 10)
			{
				canSave = false;
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_15");
				lookForward = false;
				// The second texture and teeth follow 1.8 s after the clip starts.
				StartCoroutine(TeethDelay(1.8f));
			}
			if (animValue == 12)
			{
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_16");
			}
			// Final step: the eyes are released to physics, and 1.4 s later the blood and sting
			// play before KillDelay(2).
			if (animValue == 14)
			{
				nearDeathSounds.Stop();
				nearDeathSounds.mute = true;
				lookForward = false;
				lowerSound.Play();
				((Animation)GetComponent(typeof(Animation))).Play("crusher_down_17");
				((Rigidbody)eyeRight.GetComponent(typeof(Rigidbody))).isKinematic = false;
				((Rigidbody)eyeLeft.GetComponent(typeof(Rigidbody))).isKinematic = false;
				yield return new WaitForSeconds(1.4f);
				rightBloodSquirt.Play();
				leftBloodSquirt.Play();
				horrorSting.Play();
				StartCoroutine(KillDelay(2));
			}
		}
	}

	/// <summary>
	/// After 0.4 s, stops the forward look and disables both eye Animations, so the eyes stay where
	/// they are. It then plays the open-mouth clip on layer 20, which puts it above lower-layer
	/// victim clips.
	/// </summary>
	public virtual IEnumerator EyesDelay()
	{
		yield return new WaitForSeconds(0.4f);
		lookForward = false;
		((Animation)eyeRight.GetComponent(typeof(Animation))).enabled = false;
		((Animation)eyeLeft.GetComponent(typeof(Animation))).enabled = false;
		((Animation)victim.GetComponent(typeof(Animation)))["victim_1_open_mouth"].layer = 20;
		((Animation)victim.GetComponent(typeof(Animation))).Play("victim_1_open_mouth");
	}

	/// <summary>
	/// The rescue ending. It lifts the crusher, withdraws the rack, and settles the eyes. Once the
	/// rack clip ends, it freezes this Animation, tells the Lever the victim was freed and flips
	/// it. After 2 more seconds it disables this behaviour, so Update stops running.
	/// </summary>
	public virtual IEnumerator FreeVictim()
	{
		liftSound.Play();
		liftCrusher = true;
		yield return new WaitForSeconds(((Animation)GetComponent(typeof(Animation)))["crusher_up_full"].length);
		liftCrusher = false;
		liftSound.Stop();
		((AudioSource)rack.GetComponent(typeof(AudioSource))).Play();
		((Animation)rack.GetComponent(typeof(Animation))).Play("rack_withdraw");
		lookForward = true;
		StartCoroutine(EyesDelay());
		yield return new WaitForSeconds(((Animation)rack.GetComponent(typeof(Animation)))["rack_withdraw"].length);
		((Animation)GetComponent(typeof(Animation))).enabled = false;
		((Lever)killLever.GetComponent(typeof(Lever))).victimFreed = true;
		((Lever)killLever.GetComponent(typeof(Lever))).AutoFlip();
		yield return new WaitForSeconds(2f);
		enabled = false;
	}

	public virtual void StartSequenceDelay()
	{
		StartCoroutine("StartSequence");
	}

	/// <summary>
	/// typeOfKill 1 flips the lever before the radio cue. typeOfKill 2 opens the door through the
	/// Lever after the screaming loop starts. Both freeze the crusher first and finish with
	/// DeleteDelay. Other values do nothing.
	/// </summary>
	public virtual IEnumerator KillDelay(int typeOfKill)
	{
		if (typeOfKill == 1)
		{
			((Animation)GetComponent(typeof(Animation))).enabled = false;
			yield return new WaitForSeconds(1f);
			((Lever)killLever.GetComponent(typeof(Lever))).AutoFlip();
			((RadioStatic)radioStatic.GetComponent(typeof(RadioStatic))).radioIn = true;
			yield return new WaitForSeconds(0.4f);
			speaker.clip = screamingLoop;
			speaker.mute = false;
			speaker.volume = 0.7f;
			speaker.Play();
			speaker.loop = true;
			StartCoroutine(DeleteDelay());
		}
		if (typeOfKill == 2)
		{
			((Animation)GetComponent(typeof(Animation))).enabled = false;
			yield return new WaitForSeconds(1f);
			((RadioStatic)radioStatic.GetComponent(typeof(RadioStatic))).radioIn = true;
			yield return new WaitForSeconds(0.4f);
			speaker.clip = screamingLoop;
			speaker.mute = false;
			speaker.volume = 0.7f;
			speaker.Play();
			speaker.loop = true;
			((Lever)killLever.GetComponent(typeof(Lever))).AutoDoorOpen();
			StartCoroutine(DeleteDelay());
		}
	}

	public virtual IEnumerator DeleteDelay()
	{
		yield return new WaitForSeconds(2f);
		// Ends any coroutine still running on this behaviour, for example StartSequence's loop,
		// and then removes the Animation component so no crusher clip can play again.
		StopAllCoroutines();
		UnityEngine.Object.Destroy(((Animation)GetComponent(typeof(Animation))));
	}

	/// <summary>
	/// After 5 s, Update begins fading the rack's audio.
	/// </summary>
	public virtual IEnumerator RackSoundDelay()
	{
		yield return new WaitForSeconds(5f);
		turnDownRackSound = true;
	}

	public virtual void Main()
	{
	}
}
