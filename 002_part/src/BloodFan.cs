/*
 * Runs a timed scene in which a fan animation, blood particles, a funnel and many layered sounds
 * escalate in stages, then end in either a save or a kill. Activate starts NormalSequence, which
 * steps speedNumber through stages 1 to 5 and pushes rising values into an AmperageManager. Update
 * reads speedNumber every frame and eases the fan's animation speed and its spin sound's pitch
 * toward that stage's target. Saved and KillVictimManual are the endings, and KillVictimAuto is
 * started by NormalSequence once its timeline runs out. canKill and canSave are shared gates that
 * every ending checks or clears before it acts, and both endings finish by setting victimFreed on
 * the escape Lever and calling AutoFlip.
 */
using System;
using UnityEngine;

[Serializable]
public class BloodFan : MonoBehaviour
{
	public GameObject theFan;

	public ParticleSystem bloodParticle;

	public float bloodTimer;

	public GameObject amperageObject;

	/// <summary>
	/// Stage selector read by Update. Values 1 to 6 and 8 raise fan speed and pitch, 7 winds them
	/// down, and any other value leaves both untouched.
	/// </summary>
	public int speedNumber;

	/// <summary>
	/// Pushed onto the "blood_fan_turn" animation state every frame, so changing this value is how
	/// the fan's speed actually changes.
	/// </summary>
	public float animationSpeed;

	/// <summary>
	/// Set together with canKill by Activate, and cleared together by whichever ending runs first,
	/// so a second ending's guard fails.
	/// </summary>
	public bool canSave;

	public bool canKill;

	public AudioSource victimKillSound;

	public AudioSource victimSaveSound;

	public GameObject funnelObject;

	public GameObject bowlObject;

	public GameObject syringeBlock;

	public GameObject tableObject;

	public GameObject cauterizer;

	public ParticleSystem funnelBlood;

	public AudioSource bloodPumpMotorSound;

	public AudioSource fanSpinSound;

	public AudioSource bloodRunSound;

	public AudioSource bloodPumpingSound;

	public AudioSource bloodRain1Sound;

	public AudioSource bloodRain2Sound;

	public AudioSource bloodRain3Sound;

	public AudioSource postDrippingSound;

	public GameObject bloodPlane;

	public Material bloodPlaneMaterial;

	public Material victimMaterial;

	public Color32 victimStartingColor;

	public GameObject victimSkinObject;

	public AudioSource screamingLoop;

	public AudioSource musicBoxLoop;

	public GameObject exitDoor;

	public AudioSource victimStab1;

	public AudioSource victimStab2;

	public AudioSource victimStab3;

	public AudioSource victimDesperate;

	public AudioSource victimDeath;

	public AudioSource victimIdle;

	public AudioSource awaitinActivation;

	public AudioSource victimTheme;

	public bool victimKilled;

	public bool victimSaved;

	public GameObject handle1LookAt;

	public GameObject handle2LookAt;

	public GameObject handle3LookAt;

	public GameObject circuitLight1;

	public GameObject circuitLight2;

	public GameObject circuitLight3;

	public Material redLightMaterial;

	public bool funnelWithdraw;

	/// <summary>
	/// While true, Update calls CrossFade to "blood_stop" on every frame. BloodStopDelay clears it
	/// five seconds later.
	/// </summary>
	public bool stopBlood;

	public GameObject escapeLever;

	/// <summary>
	/// fanSpinIn fades the spin sound up, and fanSpinOut fades it down and lowers its pitch. The
	/// endings clear fanSpinIn before setting fanSpinOut, so the two fades do not fight each other.
	/// </summary>
	public bool fanSpinIn;

	public bool fanSpinOut;

	public BloodFan()
	{
	}

	/// <summary>
	/// Resets both materials at scene start, setting the blood plane's alpha to 0.797 and restoring
	/// the victim's colour to the inspector-set starting colour.
	/// </summary>
	public virtual void Start()
	{
		float num = 0.797f;
		Color color = this.bloodPlaneMaterial.color;
		float num2;
		color.a = num2 = num;
		Color value;
		this.bloodPlaneMaterial.color = (value = color);
		this.victimMaterial.color = this.victimStartingColor;
	}

	/// <summary>
	/// Every easing here uses Mathf.Lerp with t equal to rate times deltaTime. At 50 fps (deltaTime
	/// 0.02) with rate 0.04, t is 0.0008, so easing from speed 0.3 toward 0.4 moves only to 0.30008
	/// that frame. Each stage therefore creeps toward its target over many seconds.
	/// </summary>
	public virtual void Update()
	{
		bool flag = true;
		((Animation)this.theFan.GetComponent(typeof(Animation)))["blood_fan_turn"].speed = this.animationSpeed;
		// flag is always true, so this test is just stopBlood itself.
		bool flag3 = this.stopBlood == flag;
		if (flag3)
		{
			((Animation)this.bloodParticle.GetComponent(typeof(Animation))).CrossFade("blood_stop", 0.4f);
		}
		if (this.fanSpinIn == flag)
		{
			this.fanSpinSound.volume = Mathf.Lerp(this.fanSpinSound.volume, 0.6f, 0.1f * Time.deltaTime);
		}
		if (this.fanSpinOut == flag)
		{
			this.fanSpinSound.volume = Mathf.Lerp(this.fanSpinSound.volume, 0f, 0.1f * Time.deltaTime);
			this.fanSpinSound.pitch = Mathf.Lerp(this.fanSpinSound.pitch, 0.6f, 0.1f * Time.deltaTime);
		}
		// The speed checks read the animation state's speed, which was set to animationSpeed
		// earlier in this same frame, so they compare against the current animationSpeed.
		if (this.speedNumber == 1)
		{
			if (!(((Animation)this.theFan.GetComponent(typeof(Animation)))["blood_fan_turn"].speed >= 0.3f))
			{
				this.animationSpeed = Mathf.Lerp(this.animationSpeed, 0.3f, 0.04f * Time.deltaTime);
			}
		}
		if (this.speedNumber == 2)
		{
			if (!(((Animation)this.theFan.GetComponent(typeof(Animation)))["blood_fan_turn"].speed >= 0.4f))
			{
				this.animationSpeed = Mathf.Lerp(this.animationSpeed, 0.4f, 0.04f * Time.deltaTime);
			}
			if (!(this.fanSpinSound.pitch >= 0.66f))
			{
				this.fanSpinSound.pitch = Mathf.Lerp(this.fanSpinSound.pitch, 0.66f, 0.04f * Time.deltaTime);
			}
		}
		if (this.speedNumber == 3)
		{
			if (!(((Animation)this.theFan.GetComponent(typeof(Animation)))["blood_fan_turn"].speed >= 0.5f))
			{
				this.animationSpeed = Mathf.Lerp(this.animationSpeed, 0.5f, 0.04f * Time.deltaTime);
			}
			if (!(this.fanSpinSound.pitch >= 0.7f))
			{
				this.fanSpinSound.pitch = Mathf.Lerp(this.fanSpinSound.pitch, 0.7f, 0.04f * Time.deltaTime);
			}
		}
		if (this.speedNumber == 4)
		{
			if (!(((Animation)this.theFan.GetComponent(typeof(Animation)))["blood_fan_turn"].speed >= 0.6f))
			{
				this.animationSpeed = Mathf.Lerp(this.animationSpeed, 0.6f, 0.04f * Time.deltaTime);
			}
			if (!(this.fanSpinSound.pitch >= 0.8f))
			{
				this.fanSpinSound.pitch = Mathf.Lerp(this.fanSpinSound.pitch, 0.8f, 0.04f * Time.deltaTime);
			}
		}
		if (this.speedNumber == 5)
		{
			if (!(((Animation)this.theFan.GetComponent(typeof(Animation)))["blood_fan_turn"].speed >= 0.7f))
			{
				this.animationSpeed = Mathf.Lerp(this.animationSpeed, 0.7f, 0.04f * Time.deltaTime);
			}
			if (!(this.fanSpinSound.pitch >= 0.9f))
			{
				this.fanSpinSound.pitch = Mathf.Lerp(this.fanSpinSound.pitch, 0.9f, 0.04f * Time.deltaTime);
			}
		}
		// Stage 6 is set by both kill paths. It drives the fan to full speed 1 with a faster rate
		// of 0.1 than the 0.04 used by stages 1 to 5.
		if (this.speedNumber == 6)
		{
			if (!(((Animation)this.theFan.GetComponent(typeof(Animation)))["blood_fan_turn"].speed >= 1f))
			{
				this.animationSpeed = Mathf.Lerp(this.animationSpeed, 1f, 0.1f * Time.deltaTime);
			}
			if (!(this.fanSpinSound.pitch >= 1f))
			{
				this.fanSpinSound.pitch = Mathf.Lerp(this.fanSpinSound.pitch, 1f, 0.04f * Time.deltaTime);
			}
		}
		// Stage 8 targets the same full speed and pitch as stage 6, but with faster rates of 0.3
		// and 0.12.
		if (this.speedNumber == 8)
		{
			if (!(((Animation)this.theFan.GetComponent(typeof(Animation)))["blood_fan_turn"].speed >= 1f))
			{
				this.animationSpeed = Mathf.Lerp(this.animationSpeed, 1f, 0.3f * Time.deltaTime);
			}
			if (!(this.fanSpinSound.pitch >= 1f))
			{
				this.fanSpinSound.pitch = Mathf.Lerp(this.fanSpinSound.pitch, 1f, 0.12f * Time.deltaTime);
			}
		}
		// Stage 7 is the wind-down used by Saved and by both kill paths after the blood decreases.
		// It eases the fan toward a standstill and the pitch down to 0.6.
		if (this.speedNumber == 7)
		{
			if (!(((Animation)this.theFan.GetComponent(typeof(Animation)))["blood_fan_turn"].speed <= 0f))
			{
				this.animationSpeed = Mathf.Lerp(this.animationSpeed, 0f, 0.1f * Time.deltaTime);
			}
			if (!(this.fanSpinSound.pitch <= 0.6f))
			{
				this.fanSpinSound.pitch = Mathf.Lerp(this.fanSpinSound.pitch, 0.6f, 0.04f * Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Escalation timeline. The waits add up to 60 seconds (1+1+2+6+10+1+9+10+1+9+10), so if no
	/// ending has cleared canKill by then, the automatic kill starts.
	/// </summary>
	public virtual System.Collections.IEnumerator NormalSequence()
	{
		bool flag = true;
		bloodPumpMotorSound.Play();
		((Animation)bloodPumpMotorSound.GetComponent(typeof(Animation))).Play("blood_pump_motor_in");
		((Lever)escapeLever.GetComponent(typeof(Lever))).canFlip = true;
		((Animation)funnelObject.GetComponent(typeof(Animation))).Play("funnel_inject_2");
		yield return new WaitForSeconds(1f);
		victimIdle.Stop();
		victimStab1.Play();
		print("NormalSequence This Far 1");
		yield return new WaitForSeconds(1f);
		funnelBlood.Play();
		yield return new WaitForSeconds(2f);
		print("NormalSequence This Far 2");
		// Stage 1 begins about 4 seconds in. At that point amperage starts at 5 and the three
		// handles become grabbable.
		speedNumber = 1;
		UpdateAmperage(5);
		((LookAtHandle)handle1LookAt.GetComponent(typeof(LookAtHandle))).canGrab = true;
		((LookAtHandle)handle2LookAt.GetComponent(typeof(LookAtHandle))).canGrab = true;
		((LookAtHandle)handle3LookAt.GetComponent(typeof(LookAtHandle))).canGrab = true;
		yield return new WaitForSeconds(6f);
		print("NormalSequence This Far 3");
		// The spin sound only starts at stage 2, which is why KillVictimManual checks whether it
		// is playing.
		fanSpinSound.Play();
		fanSpinIn = true;
		speedNumber = 2;
		// Amperage rises by 5 at each step, from 5 up to 30.
		UpdateAmperage(10);
		((Animation)bloodParticle.GetComponent(typeof(Animation))).Play("blood_increase_1");
		yield return new WaitForSeconds(10f);
		((Animation)funnelObject.GetComponent(typeof(Animation))).Play("funnel_inject_3");
		((Animation)funnelBlood.GetComponent(typeof(Animation))).Play("funnel_blood_increase_1");
		yield return new WaitForSeconds(1f);
		victimStab2.Play();
		speedNumber = 3;
		UpdateAmperage(15);
		bloodRunSound.Play();
		((Animation)bloodRunSound.GetComponent(typeof(Animation))).Play("blood_run_1_in");
		yield return new WaitForSeconds(9f);
		speedNumber = 4;
		UpdateAmperage(20);
		((Animation)bloodParticle.GetComponent(typeof(Animation))).Play("blood_increase_2");
		bloodRain1Sound.Play();
		((Animation)bloodRain1Sound.GetComponent(typeof(Animation))).Play("blood_rain_1_in");
		yield return new WaitForSeconds(10f);
		((Animation)funnelObject.GetComponent(typeof(Animation))).Play("funnel_inject_4");
		((Animation)funnelBlood.GetComponent(typeof(Animation))).Play("funnel_blood_increase_2");
		yield return new WaitForSeconds(1f);
		victimStab3.Play();
		speedNumber = 5;
		UpdateAmperage(25);
		((Animation)bloodParticle.GetComponent(typeof(Animation))).Play("blood_increase_3");
		bloodPumpingSound.Play();
		((Animation)bloodRain1Sound.GetComponent(typeof(Animation))).Play("blood_rain_1_out");
		bloodRain2Sound.Play();
		((Animation)bloodRain2Sound.GetComponent(typeof(Animation))).Play("blood_rain_2_in");
		yield return new WaitForSeconds(9f);
		bloodRain1Sound.Stop();
		victimDesperate.Play();
		UpdateAmperage(30);
		yield return new WaitForSeconds(10f);
		// This runs only if neither Saved nor KillVictimManual has already cleared canKill. Both
		// flags are cleared before KillVictimAuto starts, so no later ending can run.
		if (canKill == flag)
		{
			canKill = false;
			canSave = false;
			victimKilled = true;
			StartCoroutine(KillVictimAuto());
		}
	}

	/// <summary>
	/// Writes the value into the ma field of the AmperageManager found on amperageObject, looking
	/// the component up on each call.
	/// </summary>
	public virtual void UpdateAmperage(int value)
	{
		((AmperageManager)amperageObject.GetComponent(typeof(AmperageManager))).ma = value;
	}

	public virtual void Activate()
	{
		// The sequence is started by its name so that StopCoroutine("NormalSequence") in
		// KillVictimManual can stop it. A name-based stop only affects coroutines that were
		// started by name.
		StartCoroutine("NormalSequence");
		awaitinActivation.Stop();
		victimTheme.Play();
		// Opening both gates makes Saved and KillVictimManual able to run from now on.
		canKill = true;
		canSave = true;
		bloodParticle.Play();
		((Animation)theFan.GetComponent(typeof(Animation))).Play("blood_fan_turn");
	}

	/// <summary>
	/// Save ending, which does nothing unless canSave is still true. It clears both gates at once
	/// so no kill can follow.
	/// </summary>
	public virtual System.Collections.IEnumerator Saved()
	{
		bool flag = true;
		if (canSave == flag)
		{
			canKill = false;
			canSave = false;
			victimSaveSound.Play();
			victimDesperate.Stop();
			victimDesperate.mute = true;
			// Stage 7 begins the fan wind-down right away, while the funnel withdraws and the bowl
			// rises.
			speedNumber = 7;
			victimTheme.Stop();
			bloodRain1Sound.Stop();
			((Animation)funnelBlood.GetComponent(typeof(Animation))).Play("funnel_blood_stop");
			((Animation)bloodRain2Sound.GetComponent(typeof(Animation))).Play("blood_rain_2_out");
			((Animation)funnelObject.GetComponent(typeof(Animation))).Play("funnel_withdraw");
			((Animation)bowlObject.GetComponent(typeof(Animation))).Play("bowl_raise_2");
			victimIdle.Play();
			// After about two seconds the blood is stopped. BloodStopDelay then runs alongside and
			// halts the particles five seconds later.
			yield return new WaitForSeconds(1.99f);
			stopBlood = true;
			StartCoroutine(BloodStopDelay());
			victimIdle.Stop();
			((Animation)cauterizer.GetComponent(typeof(Animation))).Play("cauterize");
			// Waits exactly the length of the cauterize clip before the table releases, so the
			// next animations start when it ends.
			yield return new WaitForSeconds(((Animation)cauterizer.GetComponent(typeof(Animation)))["cauterize"].length);
			((Animation)tableObject.GetComponent(typeof(Animation))).Play("blood_fan_table_freed");
			((Animation)syringeBlock.GetComponent(typeof(Animation))).Play("blood_fan_syringe_inject");
			((Animation)bloodRunSound.GetComponent(typeof(Animation))).Play("blood_run_1_out");
			((Animation)bloodPumpingSound.GetComponent(typeof(Animation))).Play("blood_pumping_out");
			print("pump out played");
			((Animation)bloodPumpMotorSound.GetComponent(typeof(Animation))).Play("blood_pump_motor_out");
			print("pump motor out played");
			fanSpinIn = false;
			fanSpinOut = true;
			print("fan out played");
			// The lever auto-flips only after the table-freed clip has finished.
			yield return new WaitForSeconds(((Animation)tableObject.GetComponent(typeof(Animation)))["blood_fan_table_freed"].length);
			((Lever)escapeLever.GetComponent(typeof(Lever))).victimFreed = true;
			((Lever)escapeLever.GetComponent(typeof(Lever))).AutoFlip();
			musicBoxLoop.Play();
		}
	}

	/// <summary>
	/// Automatic kill ending, started only from NormalSequence after that method has already
	/// cleared the gates, so it has no guard of its own. Unlike the manual path, it does not start
	/// the blood-run or pumping sounds, which NormalSequence has already been playing since stages
	/// 3 and 5.
	/// </summary>
	public virtual System.Collections.IEnumerator KillVictimAuto()
	{
		((Lever)escapeLever.GetComponent(typeof(Lever))).canFlip = false;
		((LookAtHandle)handle1LookAt.GetComponent(typeof(LookAtHandle))).canGrab = false;
		((LookAtHandle)handle2LookAt.GetComponent(typeof(LookAtHandle))).canGrab = false;
		((LookAtHandle)handle3LookAt.GetComponent(typeof(LookAtHandle))).canGrab = false;
		((LookAtHandle)handle1LookAt.GetComponent(typeof(LookAtHandle))).Release();
		((LookAtHandle)handle2LookAt.GetComponent(typeof(LookAtHandle))).Release();
		((LookAtHandle)handle3LookAt.GetComponent(typeof(LookAtHandle))).Release();
		((Renderer)circuitLight1.GetComponent(typeof(Renderer))).material = redLightMaterial;
		((Renderer)circuitLight2.GetComponent(typeof(Renderer))).material = redLightMaterial;
		((Renderer)circuitLight3.GetComponent(typeof(Renderer))).material = redLightMaterial;
		// Full fan speed is set at once here, while the manual path waits one second before doing
		// so.
		speedNumber = 6;
		victimKillSound.Play();
		((Animation)victimSkinObject.GetComponent(typeof(Animation))).Play("victim_skin_fade");
		((Animation)funnelObject.GetComponent(typeof(Animation))).Play("funnel_inject_5");
		((Animation)funnelBlood.GetComponent(typeof(Animation))).Play("funnel_blood_increase_3");
		yield return new WaitForSeconds(1f);
		victimDeath.Play();
		yield return new WaitForSeconds(1f);
		((Animation)bloodPlane.GetComponent(typeof(Animation))).Play("blood_plane_fade_in");
		bloodRain3Sound.Play();
		((Animation)bloodRain2Sound.GetComponent(typeof(Animation))).Play("blood_rain_2_out");
		((Animation)bloodParticle.GetComponent(typeof(Animation))).Play("blood_increase_4");
		yield return new WaitForSeconds(4f);
		((Animation)funnelBlood.GetComponent(typeof(Animation))).Play("funnel_blood_decrease");
		yield return new WaitForSeconds(5f);
		((Animation)bloodParticle.GetComponent(typeof(Animation))).Play("blood_decrease");
		// Winding down starts 11 seconds into this routine, once the blood decrease animation
		// begins.
		speedNumber = 7;
		yield return new WaitForSeconds(4f);
		((Animation)bloodRunSound.GetComponent(typeof(Animation))).Play("blood_run_1_out");
		((Animation)bloodPumpingSound.GetComponent(typeof(Animation))).Play("blood_pumping_out");
		print("pump out played");
		((Animation)bloodPumpMotorSound.GetComponent(typeof(Animation))).Play("blood_pump_motor_out");
		print("pump motor out played");
		fanSpinIn = false;
		fanSpinOut = true;
		print("fan out played");
		// The sound tail lasts 3 + 4 + 4 seconds before the screaming loop starts and the lever
		// flips. The whole routine takes 26 seconds.
		yield return new WaitForSeconds(3f);
		bloodRunSound.Stop();
		bloodPumpingSound.Stop();
		yield return new WaitForSeconds(4f);
		postDrippingSound.Play();
		yield return new WaitForSeconds(4f);
		screamingLoop.Play();
		bloodPumpMotorSound.Stop();
		fanSpinSound.Stop();
		((Lever)escapeLever.GetComponent(typeof(Lever))).victimFreed = true;
		((Lever)escapeLever.GetComponent(typeof(Lever))).AutoFlip();
	}

	/// <summary>
	/// Gives the "blood_stop" crossfade five seconds of repeats from Update. It then clears
	/// stopBlood so the repeats end, and stops the particle system.
	/// </summary>
	public virtual System.Collections.IEnumerator BloodStopDelay()
	{
		yield return new WaitForSeconds(5f);
		stopBlood = false;
		bloodParticle.Stop();
	}

	/// <summary>
	/// Manual kill ending, which does nothing unless canKill is still true. Clearing canSave here
	/// also blocks a later Saved.
	/// </summary>
	public virtual System.Collections.IEnumerator KillVictimManual()
	{
		bool flag = true;
		if (canKill == flag)
		{
			canKill = false;
			canSave = false;
			// Stopping the timeline prevents later stage changes from overriding stage 6 and 7,
			// and prevents NormalSequence's own automatic kill from starting.
			StopCoroutine("NormalSequence");
			victimKilled = true;
			((LookAtHandle)handle1LookAt.GetComponent(typeof(LookAtHandle))).canGrab = false;
			((LookAtHandle)handle2LookAt.GetComponent(typeof(LookAtHandle))).canGrab = false;
			((LookAtHandle)handle3LookAt.GetComponent(typeof(LookAtHandle))).canGrab = false;
			((LookAtHandle)handle1LookAt.GetComponent(typeof(LookAtHandle))).Release();
			((LookAtHandle)handle2LookAt.GetComponent(typeof(LookAtHandle))).Release();
			((LookAtHandle)handle3LookAt.GetComponent(typeof(LookAtHandle))).Release();
			((Renderer)circuitLight1.GetComponent(typeof(Renderer))).material = redLightMaterial;
			((Renderer)circuitLight2.GetComponent(typeof(Renderer))).material = redLightMaterial;
			((Renderer)circuitLight3.GetComponent(typeof(Renderer))).material = redLightMaterial;
			// A kill before stage 2 would find the spin sound not yet started, so it is started
			// and faded in here.
			if (!fanSpinSound.isPlaying)
			{
				fanSpinSound.Play();
				fanSpinIn = true;
			}
			victimKillSound.Play();
			((Animation)victimSkinObject.GetComponent(typeof(Animation))).Play("victim_skin_fade");
			((Animation)funnelObject.GetComponent(typeof(Animation))).Play("funnel_inject_5");
			((Animation)funnelBlood.GetComponent(typeof(Animation))).Play("funnel_blood_increase_3");
			yield return new WaitForSeconds(1f);
			victimDeath.Play();
			speedNumber = 6;
			yield return new WaitForSeconds(1f);
			// The blood-run and pumping sounds are started here because an early manual kill can
			// come before NormalSequence has started them.
			bloodRunSound.Play();
			((Animation)bloodRunSound.GetComponent(typeof(Animation))).Play("blood_run_1_in");
			bloodPumpingSound.Play();
			((Animation)bloodPlane.GetComponent(typeof(Animation))).Play("blood_plane_fade_in");
			bloodRain3Sound.Play();
			((Animation)bloodRain2Sound.GetComponent(typeof(Animation))).Play("blood_rain_2_out");
			((Animation)bloodParticle.GetComponent(typeof(Animation))).Play("blood_increase_4");
			yield return new WaitForSeconds(4f);
			((Animation)funnelBlood.GetComponent(typeof(Animation))).Play("funnel_blood_decrease");
			yield return new WaitForSeconds(5f);
			((Animation)bloodParticle.GetComponent(typeof(Animation))).Play("blood_decrease");
			// From here the timing matches KillVictimAuto: 4, 3, 4 and 4 second waits until the
			// lever flips.
			speedNumber = 7;
			yield return new WaitForSeconds(4f);
			((Animation)bloodRunSound.GetComponent(typeof(Animation))).Play("blood_run_1_out");
			((Animation)bloodPumpingSound.GetComponent(typeof(Animation))).Play("blood_pumping_out");
			((Animation)bloodPumpMotorSound.GetComponent(typeof(Animation))).Play("blood_pump_motor_out");
			fanSpinIn = false;
			fanSpinOut = true;
			yield return new WaitForSeconds(3f);
			bloodRunSound.Stop();
			bloodPumpingSound.Stop();
			yield return new WaitForSeconds(4f);
			postDrippingSound.Play();
			yield return new WaitForSeconds(4f);
			screamingLoop.Play();
			bloodPumpMotorSound.Stop();
			fanSpinSound.Stop();
			((Lever)escapeLever.GetComponent(typeof(Lever))).victimFreed = true;
			((Lever)escapeLever.GetComponent(typeof(Lever))).AutoFlip();
		}
	}

	public virtual void Main()
	{
	}
}
