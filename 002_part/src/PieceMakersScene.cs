/*
 * Runs a timed intro and then polls a few public flags each frame. Start launches NormalSequence,
 * which plays the opening sounds, hides the black screen, starts both spinners, and about 35
 * seconds in gives the player movement, mouse look, pausing and the wheels. Update ramps spinner
 * 1's speed, crossfades both sliders while startMoving or startIdle is set, and opens the exit
 * door once connections reaches 4.
 */
using UnityEngine;
using System.Collections;

public class PieceMakersScene : MonoBehaviour
{
	public GameObject linda;
	public AudioSource lindaGetUpSound;
	public AudioSource message;
	public AudioSource pieceMakersIntroAudio;
	public AudioSource pieceMakersMusic;
	public GUITexture blackScreen;
	public GUITexture blackBars;
	public AudioSource pieceMaker1Startup;
	public AudioSource pieceMaker2Startup;
	public AudioSource pieceMaker1Spin;
	public AudioSource pieceMaker2Spin;
	public GameObject pieceMakerSlider1;
	public GameObject pieceMakerSlider2;
	public GameObject pieceMakerSpinner1;
	public GameObject pieceMakerSpinner2;
	public AudioSource[] lightOnSounds;
	public bool startSpinning;
	public bool startMoving;
	public bool startIdle;
	public GameObject[] wheels;
	/// <summary>
	/// Only the exact value 4 opens the door, and Update checks it every frame.
	/// </summary>
	public int connections;
	public GameObject exitDoor;
	public bool doorOpen;
	
	void Start()
	{
		StartCoroutine(NormalSequence());
	}
	
	void Update()
	{
		bool boolTrue = true;
		
		if(startSpinning == boolTrue)
		{
			// NormalSequence sets this speed to 0 before playing, so at 0.5 per second it reaches
			// 1 after about 2 seconds; the last step can leave it slightly above 1.
			if(pieceMakerSpinner1.GetComponent<Animation>()["piece_maker_spin_2"].speed < 1)
			{
				pieceMakerSpinner1.GetComponent<Animation>()["piece_maker_spin_2"].speed += 0.5f * Time.deltaTime;
			}
		}
		
		if(startMoving == boolTrue)
		{
			// This runs every frame while the flag stays true, and if startIdle is also true the
			// idle crossfade below is issued after this one in the same frame.
			pieceMakerSlider1.GetComponent<Animation>().CrossFade("piece_maker_move", .6f);
			pieceMakerSlider2.GetComponent<Animation>().CrossFade("piece_maker_move", .6f);
		}
		
		if(startIdle == boolTrue)
		{
			pieceMakerSlider1.GetComponent<Animation>().CrossFade("piece_maker_idle");
			pieceMakerSlider2.GetComponent<Animation>().CrossFade("piece_maker_idle");
		}
		
		if(connections == 4 && doorOpen == false)
		{
			// Setting doorOpen first makes the door animation play once, even though connections
			// stays at 4 on later frames.
			doorOpen = true;
			exitDoor.GetComponent<Animation>().Play("metal_door_open");
		}
	}
	
	IEnumerator NormalSequence()
	{
		lindaGetUpSound.Play();
		yield return new WaitForSeconds(4.26f);
		message.Play();
		yield return new WaitForSeconds(20);
		
		for(int i = 0; i < lightOnSounds.Length; i++)
		{
			lightOnSounds[i].Play();
		}
		blackScreen.enabled = false;
		yield return new WaitForSeconds(.627f);

		pieceMakersIntroAudio.Play();
		// MusicDelay runs as its own coroutine, so the music starts 10 seconds after the intro
		// audio without holding up the steps below.
		StartCoroutine(MusicDelay());
		yield return new WaitForSeconds(5.4f);
		pieceMaker1Startup.Play();
		pieceMaker2Startup.Play();
		// A speed of zero lets Update ramp spinner 1 up from standstill once startSpinning is set
		// two lines below.
		pieceMakerSpinner1.GetComponent<Animation>()["piece_maker_spin_2"].speed = 0;
		pieceMakerSpinner1.GetComponent<Animation>().Play("piece_maker_spin_2");
		pieceMakerSpinner2.GetComponent<Animation>().Play("piece_maker_spin_2");
		startSpinning = true;
		yield return new WaitForSeconds(3);
		pieceMaker1Startup.Stop();
		pieceMaker2Startup.Stop();
		pieceMaker1Spin.Play();
		pieceMaker2Spin.Play();
		yield return new WaitForSeconds(1.5f);
		pieceMakerSlider1.GetComponent<Animation>().Play("piece_maker_initiate");
		pieceMakerSlider2.GetComponent<Animation>().Play("piece_maker_initiate");
		blackBars.GetComponent<Animation>().Play("bars_out");
		yield return new WaitForSeconds(.5f);
		linda.GetComponent<LindaControls1>().canControl = true;
		Camera.main.GetComponent<SimpleSmoothMouseLook>().enabled = true;
		linda.GetComponent<PauseMenuEXTENDED>().canPause = true;
		
		for(int i = 0; i < wheels.Length; i++)
		{
			wheels[i].GetComponent<LookAtWheel>().canTurn = true;
			wheels[i].GetComponent<SpinWheel>().canTurn = true;
		}
		
		yield return new WaitForSeconds(.5f);
		pieceMakerSlider1.GetComponent<Animation>().Play("piece_maker_move");
		pieceMakerSlider2.GetComponent<Animation>().Play("piece_maker_move");		
	}
	
	IEnumerator MusicDelay()
	{
		yield return new WaitForSeconds(10);
		pieceMakersMusic.Play();
	}
}
