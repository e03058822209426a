/*
 * Drives five lights and their glowing materials through endless flicker loops, plus one-shot
 * scare sequences that interrupt those loops. Start uses the isBodySitUpScene flag to pick one of
 * two loops. The first loop dims and restores the wheel, fluorescent and overhead materials, and
 * the second dims and restores only the bulb material. Each scare stops its matching loop by
 * string name, runs a fixed pattern, then restarts that loop by the same name. This only works
 * because the loops are also started with the string overload, since StopCoroutine with a string
 * finds only coroutines started that way. Every step plays a clip on the AudioSource of light1 to
 * light4, while light5 is only switched on and off.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FluorescentFlicker : MonoBehaviour
{
	/// <summary>
	/// Each of light1 to light4 needs an AudioSource on the same GameObject, because every step
	/// fetches it with GetComponent and would throw a NullReferenceException without one.
	/// </summary>
	public Light light1;

	public Light light2;

	public Light light3;

	public Light light4;

	/// <summary>
	/// Switched on and off with the others at every step, but it is never given a sound.
	/// </summary>
	public Light light5;

	/// <summary>
	/// Pool of clips for the switch-on steps. Each light draws its own index with the integer
	/// Random.Range, whose upper bound is exclusive, so three clips give an index of 0, 1 or 2. An
	/// empty array gives index 0, and the lookup throws, ending whichever coroutine was running.
	/// </summary>
	public AudioClip[] lightOnSounds;

	/// <summary>
	/// Played by light1 to light4 at every off step except the quick dropout.
	/// </summary>
	public AudioClip lightOff;

	/// <summary>
	/// Played only at the 0.06 second dropout in each pass of a loop.
	/// </summary>
	public AudioClip lightFlicker;

	/// <summary>
	/// These materials are changed in place through color and SetColor, so every renderer sharing
	/// one of them flickers along with the lights.
	/// </summary>
	public Material wheelMaterial;

	public Material fluorescentMaterial;

	public Material overheadLightMaterial;

	public Material bulbMaterial;

	/// <summary>
	/// Resting colors restored at each switch-on. As Color32 they convert to Color with each byte
	/// divided by 255, so 255 becomes 1.0 and 128 about 0.5, and no restored channel can exceed 1.
	/// </summary>
	public Color32 wheelNormal;

	public Color32 fluorescentNormal;

	public Color32 overheadLightNormal;

	/// <summary>
	/// Used only by NormalFlickerSequence2 and ScareFlickerSequence2, and Start does not apply it.
	/// </summary>
	public Color32 bulbNormal;

	public GameObject runningSheetFigure;

	/// <summary>
	/// Hidden by ScareFlickerSequence during its blackout.
	/// </summary>
	public GameObject oldSheet;

	/// <summary>
	/// Every collider here is disabled during the first scare's blackout, and every element must be
	/// non-null.
	/// </summary>
	public Collider[] runningFigureColliders;

	/// <summary>
	/// Activated by ScareFlickerSequence in the same dark step that hides oldSheet, and nothing in
	/// this class deactivates it again.
	/// </summary>
	public GameObject newDamien;

	public GameObject newFallingSheet;

	/// <summary>
	/// Muted, not stopped, by ScareFlickerSequence, and nothing in this class unmutes it.
	/// </summary>
	public AudioSource nervousBass;

	/// <summary>
	/// Chooses at Start which loop runs: false starts NormalFlickerSequence, true starts
	/// NormalFlickerSequence2. Callers must use the matching scare, because each scare stops and
	/// restarts only its own loop.
	/// </summary>
	public bool isBodySitUpScene;

	/// <summary>
	/// Gives the wheel, fluorescent and overhead materials their resting look before any loop step
	/// runs. Each loop is started by its string name so that the scare coroutines can stop it with
	/// StopCoroutine and the same string.
	/// </summary>
	public virtual void Start()
	{
		wheelMaterial.color = wheelNormal;
		fluorescentMaterial.SetColor("_EmissionColor", fluorescentNormal);
		overheadLightMaterial.SetColor("_EmissionColor", overheadLightNormal);
		if (!isBodySitUpScene)
		{
			StartCoroutine("NormalFlickerSequence");
		}
		else
		{
			StartCoroutine("NormalFlickerSequence2");
		}
	}

	// Update is called once per frame
	public virtual void Update()
	{
	}

	/// <summary>
	/// Repeats eight timed steps forever, alternating off and on with random waits. One pass takes
	/// between 3.86 seconds (0.1+1+0.06+0.6+0.1+1+0.4+0.6) and 7.16 seconds
	/// (0.2+1.4+0.06+1.2+0.3+1.4+0.6+2). It ends only when stopped by name, as ScareFlickerSequence
	/// does, or when the GameObject is deactivated or the component destroyed.
	/// </summary>
	public virtual IEnumerator NormalFlickerSequence()
	{
		while (true)
		{
			// Off step: each source gets the off clip, and Play starts it from the beginning,
			// cutting off any clip still sounding on that source.
			light1.GetComponent<AudioSource>().clip = lightOff;
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOff;
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOff;
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOff;
			light4.GetComponent<AudioSource>().Play();
			wheelMaterial.color = wheelNormal;
			// Black emission stops the fluorescent and overhead materials from glowing while the
			// lights are disabled.
			fluorescentMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			overheadLightMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			light1.enabled = false;
			light2.enabled = false;
			light3.enabled = false;
			light4.enabled = false;
            light5.enabled = false;

			// The float Random.Range includes both ends, so this dark gap lasts 0.1 to 0.2
			// seconds.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
			// On step: each light draws its own random clip, so the four sources can play
			// different sounds at the same moment.
			light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light4.GetComponent<AudioSource>().Play();
			wheelMaterial.color = wheelNormal;
			// The Color32 fields bring the emission back to its resting level.
			fluorescentMaterial.SetColor("_EmissionColor", fluorescentNormal);
			overheadLightMaterial.SetColor("_EmissionColor", overheadLightNormal);
			light1.enabled = true;
			light2.enabled = true;
			light3.enabled = true;
			light4.enabled = true;
            light5.enabled = true;

			// Stays lit for 1 to 1.4 seconds before the quick dropout.
			yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 1.4f));
			// Dropout step: the only place in this loop that uses lightFlicker instead of
			// lightOff.
			light1.GetComponent<AudioSource>().clip = lightFlicker;
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightFlicker;
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightFlicker;
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightFlicker;
			light4.GetComponent<AudioSource>().Play();
			wheelMaterial.color = new Color(0f, 0f, 0f);
			fluorescentMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			overheadLightMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			light1.enabled = false;
			light2.enabled = false;
			light3.enabled = false;
			light4.enabled = false;
            light5.enabled = false;

			// A fixed 0.06 seconds, between three and four frames at 60 frames per second, gives a
			// brief blink rather than a full outage.
			yield return new WaitForSeconds(0.06f);
			light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light4.GetComponent<AudioSource>().Play();
			wheelMaterial.color = wheelNormal;
			fluorescentMaterial.SetColor("_EmissionColor", fluorescentNormal);
			overheadLightMaterial.SetColor("_EmissionColor", overheadLightNormal);
			light1.enabled = true;
			light2.enabled = true;
			light3.enabled = true;
			light4.enabled = true;
            light5.enabled = true;

			// Stays lit for 0.6 to 1.2 seconds before the next outage.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 1.2f));
			light1.GetComponent<AudioSource>().clip = lightOff;
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOff;
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOff;
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOff;
			light4.GetComponent<AudioSource>().Play();
			// From here on, each off step also sets the wheel color to black, not just the
			// emission.
			wheelMaterial.color = new Color(0f, 0f, 0f);
			fluorescentMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			overheadLightMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			light1.enabled = false;
			light2.enabled = false;
			light3.enabled = false;
			light4.enabled = false;
            light5.enabled = false;

			// A dark gap of 0.1 to 0.3 seconds, slightly longer at most than the opening one.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.3f));
			light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light4.GetComponent<AudioSource>().Play();
			wheelMaterial.color = wheelNormal;
			fluorescentMaterial.SetColor("_EmissionColor", fluorescentNormal);
			overheadLightMaterial.SetColor("_EmissionColor", overheadLightNormal);
			light1.enabled = true;
			light2.enabled = true;
			light3.enabled = true;
			light4.enabled = true;
            light5.enabled = true;

			// The same 1 to 1.4 second lit spell as the second step.
			yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 1.4f));
			light1.GetComponent<AudioSource>().clip = lightOff;
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOff;
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOff;
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOff;
			light4.GetComponent<AudioSource>().Play();
			wheelMaterial.color = new Color(0f, 0f, 0f);
			fluorescentMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			overheadLightMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			light1.enabled = false;
			light2.enabled = false;
			light3.enabled = false;
			light4.enabled = false;
            light5.enabled = false;

			// The longest outage in a pass, 0.4 to 0.6 seconds.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.6f));
			light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light4.GetComponent<AudioSource>().Play();
			wheelMaterial.color = wheelNormal;
			fluorescentMaterial.SetColor("_EmissionColor", fluorescentNormal);
			overheadLightMaterial.SetColor("_EmissionColor", overheadLightNormal);
			light1.enabled = true;
			light2.enabled = true;
			light3.enabled = true;
			light4.enabled = true;
            light5.enabled = true;

			// The widest rest, 0.6 to 2 seconds. After it the pass starts over with an off step,
			// so the lights never stay on longer than this.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 2f));
		}
	}

	/// <summary>
	/// Runs the same eight steps with the same wait ranges as NormalFlickerSequence, so a pass also
	/// takes 3.86 to 7.16 seconds. Only bulbMaterial's emission is toggled, and the wheel,
	/// fluorescent and overhead materials keep whatever Start gave them. It ends only when stopped
	/// by the name NormalFlickerSequence2.
	/// </summary>
	public virtual IEnumerator NormalFlickerSequence2()
	{
		while (true)
		{
			light1.GetComponent<AudioSource>().clip = lightOff;
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOff;
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOff;
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOff;
			light4.GetComponent<AudioSource>().Play();
			// The bulb goes black together with the lights, so the glowing surface and the light
			// output stay in step.
			bulbMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			light1.enabled = false;
			light2.enabled = false;
			light3.enabled = false;
			light4.enabled = false;
			light5.enabled = false;

			yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
			// Each light again picks its own switch-on clip at random.
			light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light4.GetComponent<AudioSource>().Play();
			// Restores the bulb from bulbNormal, the only place outside the second scare that
			// applies that color.
			bulbMaterial.SetColor("_EmissionColor", bulbNormal);
			light1.enabled = true;
			light2.enabled = true;
			light3.enabled = true;
			light4.enabled = true;
			light5.enabled = true;

			yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 1.4f));
			// Dropout step: the only use of lightFlicker in this loop.
			light1.GetComponent<AudioSource>().clip = lightFlicker;
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightFlicker;
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightFlicker;
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightFlicker;
			light4.GetComponent<AudioSource>().Play();
			bulbMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			light1.enabled = false;
			light2.enabled = false;
			light3.enabled = false;
			light4.enabled = false;
			light5.enabled = false;

			// The same fixed 0.06 second blink as in the first loop.
			yield return new WaitForSeconds(0.06f);
			light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light4.GetComponent<AudioSource>().Play();
			bulbMaterial.SetColor("_EmissionColor", bulbNormal);
			light1.enabled = true;
			light2.enabled = true;
			light3.enabled = true;
			light4.enabled = true;
			light5.enabled = true;

			// From here the timings mirror the first loop step by step: 0.6 to 1.2, then 0.1 to
			// 0.3, then 1 to 1.4 seconds.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 1.2f));
			light1.GetComponent<AudioSource>().clip = lightOff;
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOff;
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOff;
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOff;
			light4.GetComponent<AudioSource>().Play();
			bulbMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			light1.enabled = false;
			light2.enabled = false;
			light3.enabled = false;
			light4.enabled = false;
			light5.enabled = false;

			yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.3f));
			light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light4.GetComponent<AudioSource>().Play();
			bulbMaterial.SetColor("_EmissionColor", bulbNormal);
			light1.enabled = true;
			light2.enabled = true;
			light3.enabled = true;
			light4.enabled = true;
			light5.enabled = true;

			yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 1.4f));
			light1.GetComponent<AudioSource>().clip = lightOff;
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOff;
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOff;
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOff;
			light4.GetComponent<AudioSource>().Play();
			bulbMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			light1.enabled = false;
			light2.enabled = false;
			light3.enabled = false;
			light4.enabled = false;
			light5.enabled = false;

			// The longest outage in a pass, 0.4 to 0.6 seconds.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.6f));
			light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light1.GetComponent<AudioSource>().Play();
			light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light2.GetComponent<AudioSource>().Play();
			light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light3.GetComponent<AudioSource>().Play();
			light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
			light4.GetComponent<AudioSource>().Play();
			bulbMaterial.SetColor("_EmissionColor", bulbNormal);
			light1.enabled = true;
			light2.enabled = true;
			light3.enabled = true;
			light4.enabled = true;
			light5.enabled = true;

			// A rest of 0.6 to 2 seconds, then the pass repeats from its off step.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 2f));
		}
	}

	/// <summary>
	/// Interrupts the first loop with a fixed sequence of about 1.4 seconds: 0.6 seconds lit, 0.7
	/// seconds dark while scene objects are swapped, and 0.1 seconds lit, after which the loop
	/// restarts. It must run as a coroutine, for example through StartCoroutine, or its waits have
	/// no effect.
	/// </summary>
	public virtual IEnumerator ScareFlickerSequence()
	{
		// Stops only a coroutine started with the string NormalFlickerSequence. If
		// NormalFlickerSequence2 is running instead, it keeps going, and the line that restarts
		// the first loop would leave both loops switching the same lights.
		StopCoroutine("NormalFlickerSequence");
		// Switches everything on at once, whatever state the loop left behind, so the scare always
		// begins from a fully lit room.
		light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light4.GetComponent<AudioSource>().Play();
		wheelMaterial.color = wheelNormal;
		fluorescentMaterial.SetColor("_EmissionColor", fluorescentNormal);
		overheadLightMaterial.SetColor("_EmissionColor", overheadLightNormal);
		light1.enabled = true;
		light2.enabled = true;
		light3.enabled = true;
		light4.enabled = true;
		light5.enabled = true;

		yield return new WaitForSeconds(0.6f);
		light1.GetComponent<AudioSource>().clip = lightOff;
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOff;
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOff;
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOff;
		light4.GetComponent<AudioSource>().Play();
		// This blackout hides the swap below: the old sheet disappears and the new objects appear
		// while every light is off.
		wheelMaterial.color = new Color(0f, 0f, 0f);
		fluorescentMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
		overheadLightMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
		light1.enabled = false;
		light2.enabled = false;
		light3.enabled = false;
		light4.enabled = false;
		light5.enabled = false;
		oldSheet.SetActive(false);

		// Disables each collider by index. An empty array skips the loop, while a null array or a
		// null element throws, which halts the scare with the lights still off.
		int i = 0;
		Collider[] colliders = runningFigureColliders;
		int count = colliders.Length;
		while (i < count)
		{
			Collider collider = colliders[i];
			collider.enabled = false;
			i++;
		}
		// newDamien and newFallingSheet are activated only here, so a second run of this scare
		// leaves them as they are.
		newDamien.SetActive(true);
		newFallingSheet.SetActive(true);
		// Muting keeps the source playing silently, so clearing mute would bring the sound back at
		// its current position.
		nervousBass.mute = true;

		// 0.7 seconds of darkness before the lights return on the swapped scene.
		yield return new WaitForSeconds(0.7f);
		light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light4.GetComponent<AudioSource>().Play();
		wheelMaterial.color = wheelNormal;
		fluorescentMaterial.SetColor("_EmissionColor", fluorescentNormal);
		overheadLightMaterial.SetColor("_EmissionColor", overheadLightNormal);
		light1.enabled = true;
		light2.enabled = true;
		light3.enabled = true;
		light4.enabled = true;
		light5.enabled = true;

		// A short lit pause, then the loop restarts from its first step. That step is an off step,
		// so the lights drop again right after this 0.1 seconds.
		yield return new WaitForSeconds(0.1f);
		// Restarted with the same string so that a later call to this scare can stop it again.
		StartCoroutine("NormalFlickerSequence");
		print("Started normal sequence again...");
	}

	/// <summary>
	/// Interrupts the second loop with a fixed pattern that touches only the lights, their sounds
	/// and the bulb emission, swapping no scene objects. Its waits are 0.6, 0.5, 0.6, 0.5, 0.7,
	/// 0.6, 0.7, 0.6, 1.4, 4 and 0.3 seconds, about 10.5 seconds in all. It ends lit and then
	/// restarts the loop.
	/// </summary>
	public virtual IEnumerator ScareFlickerSequence2()
	{
		// Stops only a coroutine started with the string NormalFlickerSequence2, so it pairs with
		// the isBodySitUpScene setting.
		StopCoroutine("NormalFlickerSequence2");
		light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light4.GetComponent<AudioSource>().Play();
		// The bulb is lit together with the lights, so the pattern starts from a lit room.
		bulbMaterial.SetColor("_EmissionColor", bulbNormal);
		light1.enabled = true;
		light2.enabled = true;
		light3.enabled = true;
		light4.enabled = true;
		light5.enabled = true;

		// The first lit spell lasts 0.6 seconds, and the dark spells that follow last 0.5 seconds.
		yield return new WaitForSeconds(0.6f);
		light1.GetComponent<AudioSource>().clip = lightOff;
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOff;
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOff;
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOff;
		light4.GetComponent<AudioSource>().Play();
		bulbMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
		light1.enabled = false;
		light2.enabled = false;
		light3.enabled = false;
		light4.enabled = false;
		light5.enabled = false;

		yield return new WaitForSeconds(0.5f);
		light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light4.GetComponent<AudioSource>().Play();
		bulbMaterial.SetColor("_EmissionColor", bulbNormal);
		light1.enabled = true;
		light2.enabled = true;
		light3.enabled = true;
		light4.enabled = true;
		light5.enabled = true;

		yield return new WaitForSeconds(0.6f);
		light1.GetComponent<AudioSource>().clip = lightOff;
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOff;
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOff;
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOff;
		light4.GetComponent<AudioSource>().Play();
		bulbMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
		light1.enabled = false;
		light2.enabled = false;
		light3.enabled = false;
		light4.enabled = false;
		light5.enabled = false;

		yield return new WaitForSeconds(0.5f);
		// From here the spells lengthen slightly: lit for 0.7 seconds and dark for 0.6 seconds.
		light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light4.GetComponent<AudioSource>().Play();
		bulbMaterial.SetColor("_EmissionColor", bulbNormal);
		light1.enabled = true;
		light2.enabled = true;
		light3.enabled = true;
		light4.enabled = true;
		light5.enabled = true;

		yield return new WaitForSeconds(0.7f);
		light1.GetComponent<AudioSource>().clip = lightOff;
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOff;
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOff;
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOff;
		light4.GetComponent<AudioSource>().Play();
		bulbMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
		light1.enabled = false;
		light2.enabled = false;
		light3.enabled = false;
		light4.enabled = false;
		light5.enabled = false;

		yield return new WaitForSeconds(0.6f);
		light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light4.GetComponent<AudioSource>().Play();
		bulbMaterial.SetColor("_EmissionColor", bulbNormal);
		light1.enabled = true;
		light2.enabled = true;
		light3.enabled = true;
		light4.enabled = true;
		light5.enabled = true;

		yield return new WaitForSeconds(0.7f);
		light1.GetComponent<AudioSource>().clip = lightOff;
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOff;
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOff;
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOff;
		light4.GetComponent<AudioSource>().Play();
		bulbMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
		light1.enabled = false;
		light2.enabled = false;
		light3.enabled = false;
		light4.enabled = false;
		light5.enabled = false;

		yield return new WaitForSeconds(0.6f);
		// The final lit spell is the longest, 1.4 seconds, and leads into the long blackout.
		light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light4.GetComponent<AudioSource>().Play();
		bulbMaterial.SetColor("_EmissionColor", bulbNormal);
		light1.enabled = true;
		light2.enabled = true;
		light3.enabled = true;
		light4.enabled = true;
		light5.enabled = true;

		yield return new WaitForSeconds(1.4f);
		light1.GetComponent<AudioSource>().clip = lightOff;
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOff;
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOff;
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOff;
		light4.GetComponent<AudioSource>().Play();
		bulbMaterial.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
		light1.enabled = false;
		light2.enabled = false;
		light3.enabled = false;
		light4.enabled = false;
		light5.enabled = false;

		// Four seconds of darkness, the longest wait anywhere in this class.
		yield return new WaitForSeconds(4f);
		light1.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light1.GetComponent<AudioSource>().Play();
		light2.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light2.GetComponent<AudioSource>().Play();
		light3.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light3.GetComponent<AudioSource>().Play();
		light4.GetComponent<AudioSource>().clip = lightOnSounds[UnityEngine.Random.Range(0, lightOnSounds.Length)];
		light4.GetComponent<AudioSource>().Play();
		bulbMaterial.SetColor("_EmissionColor", bulbNormal);
		light1.enabled = true;
		light2.enabled = true;
		light3.enabled = true;
		light4.enabled = true;
		light5.enabled = true;

		// After 0.3 seconds lit, the loop restarts with its off step, ending the same way as
		// ScareFlickerSequence.
		yield return new WaitForSeconds(0.3f);
		// Restarted by the same string so that a later call to ScareFlickerSequence2 can stop it
		// again.
		StartCoroutine("NormalFlickerSequence2");
		print("Started normal sequence again...");
	}
}
