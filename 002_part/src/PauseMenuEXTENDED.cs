/*
 * Runs the pause menu and its settings, how-to-play and quit-confirm panels with Unity's
 * immediate-mode GUI, and stores look sensitivity, volume, invert-Y and fullscreen in PlayerPrefs.
 * Update watches Escape: while unpaused it starts PauseDelay, which after a short wait sets
 * paused, frees the cursor, pauses audio, disables controls and freezes time. While paused, Escape
 * clears any open sub-screen flag and then resumes through Unpause. OnGUI picks the panel to draw
 * from the settings, howToPlay and areYouSure flags. With isMainMenu set, Escape handling and the
 * main pause panel are skipped, and Back on the settings panel calls MenuButtons.BackToMenu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PauseMenuEXTENDED : MonoBehaviour
{
	public bool paused;

	public GUITexture pausedGUI;

	public string gameName="Your Game";

	public bool beingChased;

	public bool areYouSure;

	public bool settings;

	public GameObject player;

	public GUISkin mainSkin;

	public bool canPause=true;

	public GameObject myrtle;

	public GameObject exitZone;

	public AudioClip clickSound;

	public GameObject kongObj;

	public bool fullscreenEnabled;

	public bool invertY;

	public int sensitivityValue=50;

	public bool changedScreen;

	public bool howToPlay;

	public GUIStyle titleStyle3;

	public GUIStyle titleStyle4;

	public GUIStyle titleStyle5;

	public GUITexture backgroundScreen;

	public Cloth[] cloths;

	public GUIText pausedText;

	public float widthValue2=100;

	public float heightValue2=100;

	public float displayVolume;

	public int displayVolume2;

	public bool isFinalScene;

	public string lowButton="Low";

	public string mediumButton="Medium";

	public string highButton="High";

	public float hSliderValue=1;

	public float widthValue=100;

	public float heightValue=100;

	public GameObject mainCam;

	public GameObject cheatObject;

	public GameObject settingsHolder;

	public bool vibrationOn;

	public bool changedVibration;

	public GameObject flashlight;

	public GameObject secondFlashlight;

	public GUIText gameSavedText;

	public GUITexture howToPlayScreen;

	public bool hasExited;

	private bool changedInvertY;

	private float prevRight1;

	private float prevLeft1;

	private float prevRight2;

	private float prevLeft2;

	public List<Transform> myList;

	public int xValue;

	public bool isMainMenu;

	public PauseMenuEXTENDED()
	{
		myList=new List<Transform>();
	}

	public new void Start()
	{
		// If the key is missing, sensitivityValue keeps its inspector value (50 by default) while
		// the stored pref becomes 10. A stored 0 is also replaced by 10.
		if ((PlayerPrefs.HasKey("Look Sensitivity"))==true)
		{
			sensitivityValue=(int) PlayerPrefs.GetFloat("Look Sensitivity");
		}
		if ((PlayerPrefs.GetFloat("Look Sensitivity"))==0 || !PlayerPrefs.HasKey("Look Sensitivity"))
		{
			PlayerPrefs.SetFloat("Look Sensitivity", 10f);
		}
		// hSliderValue defaults to 1, so with no saved volume the global listener plays at full
		// volume.
		if ((PlayerPrefs.HasKey("Game Volume"))==true)
		{
			hSliderValue=PlayerPrefs.GetFloat("Game Volume");
		}
		AudioListener.volume=hSliderValue;
		if (!isMainMenu)
		{
			// GetInt returns 0 for a missing key, so the non-inverted branch runs on a first
			// launch. The look script is found by its type name and its property is set by name.
			if (PlayerPrefs.GetInt("Invert Y")==1)
			{
				invertY=true;
				RuntimeServices.SetProperty(((Component) Camera.main).GetComponent("SimpleSmoothMouseLook"), "invertY", true);
			}
			if (PlayerPrefs.GetInt("Invert Y")==0)
			{
				invertY=false;
				RuntimeServices.SetProperty(((Component) Camera.main).GetComponent("SimpleSmoothMouseLook"), "invertY", false);
			}
		}
	}

	public new void Update()
	{
		if (paused==true)
		{
			// Follows fullscreen changes made outside the settings panel. changedScreen is updated
			// as well, so the settings panel does not call SetResolution again for this change.
			if ((Screen.fullScreen)==true && !fullscreenEnabled)
			{
				fullscreenEnabled=true;
				changedScreen=true;
				PlayerPrefs.SetInt("Fullscreen", 1);
			}
			if (!Screen.fullScreen && fullscreenEnabled==true)
			{
				fullscreenEnabled=false;
				changedScreen=false;
				PlayerPrefs.SetInt("Fullscreen", 0);
			}
			if (Input.GetKeyDown(KeyCode.Escape) && areYouSure==true && !isMainMenu)
			{
				areYouSure=false;
			}
			if (Input.GetKeyDown(KeyCode.Escape) && settings==true && !isMainMenu)
			{
				settings=false;
			}
			if (Input.GetKeyDown(KeyCode.Escape) && howToPlay==true && !isMainMenu)
			{
				howToPlay=false;
				howToPlayScreen.enabled=false;
			}
			// Checks that ran earlier in this frame may already have cleared an open sub-screen
			// flag. So one Escape press on any sub-screen also reaches this branch and resumes
			// play.
			if (Input.GetKeyDown(KeyCode.Escape) && !howToPlay && !settings && !howToPlay && paused==true && !isMainMenu)
			{
				// Time must run again before Unpause starts, because its WaitForSeconds uses
				// scaled time and would never finish at timeScale 0.
				Time.timeScale=1f;
				StartCoroutine(Unpause());
				if ((bool) pausedGUI)
				{
					pausedGUI.enabled=false;
				}
			}
		}
		// Unpause only clears paused after its wait. So the Escape press that resumes play cannot
		// also start a new pause in the same frame.
		if (Input.GetKeyDown(KeyCode.Escape) && !areYouSure && canPause==true && !paused && !isMainMenu)
		{
			StartCoroutine(PauseDelay());
		}
	}

	public new void OnGUI()
	{
		GUI.skin=mainSkin;
		GUIStyle boxStyle = (GUIStyle) "box";
		// These blocks only copy invertY and vibrationOn into their changed* flags on each GUI
		// pass.
		if (invertY==true && !changedInvertY)
		{
			changedInvertY=true;
		}
		if (!invertY && changedInvertY==true)
		{
			changedInvertY=false;
		}
		if (vibrationOn==true && !changedVibration)
		{
			changedVibration=true;
		}
		if (!vibrationOn && changedVibration==true)
		{
			changedVibration=false;
		}
		if (!paused)
		{
			// While unpaused, only a blank centred label is drawn in a 400×20 strip near the top
			// of the screen.
			GUILayout.BeginArea(new Rect(200, 10, 400, 20));
			GUILayout.BeginVertical(new GUILayoutOption[0]);
			GUILayout.BeginHorizontal(new GUILayoutOption[0]);
			GUILayout.FlexibleSpace();
			GUILayout.Label(" ", new GUILayoutOption[0]);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
		else
		{
			if (!areYouSure && !settings && !howToPlay && !isMainMenu)
			{
				// The panel is placed relative to the screen centre. For example, at 1920×1080 it
				// starts at x=760, y=240 and is 430×600 in size.
				GUILayout.BeginArea(new Rect((UnityEngine.Screen.width / 2 - 200), (UnityEngine.Screen.height / 2 - 300), 430, 600), boxStyle);
				GUILayout.BeginVertical(new GUILayoutOption[0]);
				GUILayout.FlexibleSpace();
				GUILayout.Space(60);
				// The paused caption shows only on this main panel, and each sub-panel turns it
				// off.
				if (!pausedText.enabled)
				{
					pausedText.enabled=true;
				}
				if (GUILayout.Button("Continue", new GUILayoutOption[0]))
				{
					Time.timeScale=1f;
					StartCoroutine(Unpause());
					if ((bool) pausedGUI)
					{
						pausedGUI.enabled=false;
					}
				}
				if (GUILayout.Button("Settings", new GUILayoutOption[0]))
				{
					settings=true;
				}
				if (GUILayout.Button("How to Play", new GUILayoutOption[0]))
				{
					howToPlay=true;
					howToPlayScreen.enabled=true;
				}
				if (GUILayout.Button("Quit", new GUILayoutOption[0]))
				{
					areYouSure=true;
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.EndArea();
			}
			if (settings==true)
			{
				GUILayout.BeginArea(new Rect((UnityEngine.Screen.width / 2 - 200), (UnityEngine.Screen.height / 2 - 280), 430, 600), boxStyle);
				GUILayout.BeginVertical(new GUILayoutOption[0]);
				GUILayout.FlexibleSpace();
				if (!isMainMenu && pausedText.enabled==true)
				{
					pausedText.enabled=false;
				}
				// changedScreen makes each fullscreen change apply once rather than every GUI
				// pass. Turning fullscreen on keeps the current size, and turning it off switches
				// to a 960×540 window.
				if (fullscreenEnabled==true && !changedScreen)
				{
					changedScreen=true;
					Screen.SetResolution(Screen.width, Screen.height, true);
					PlayerPrefs.SetInt("Fullscreen", 1);
				}
				if (!fullscreenEnabled && changedScreen==true)
				{
					changedScreen=false;
					Screen.SetResolution(960, 540, false);
					PlayerPrefs.SetInt("Fullscreen", 0);
				}
				// The runtime addition joins the text and the int into one label string.
				GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Look Sensitivity: ", sensitivityValue), "\n\n"), new GUILayoutOption[0]);
				// These controls use absolute Rects rather than layout, so widthValue and xValue
				// set their horizontal position. The sensitivity range is 2 to 10, and the cast
				// truncates, so a slider value of 7.8 becomes 7.
				sensitivityValue=(int) GUI.HorizontalSlider(new Rect(widthValue, 150, 400, 60), sensitivityValue, 2, 10);
				// Converts the 0–1 volume into a whole percentage: 0.456 becomes 45.6, which
				// rounds to 46.
				displayVolume=Mathf.Clamp((hSliderValue / 1 * 100), 0f, 100f);
				displayVolume2=Mathf.RoundToInt(displayVolume);
				GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Game Volume: ", displayVolume2), "\n\n\n\n\n"), new GUILayoutOption[0]);
				hSliderValue=GUI.HorizontalSlider(new Rect(widthValue, 256, 400, 60), hSliderValue, 0, 1);
				// Volume takes effect live while the slider is dragged, but it is only saved when
				// Back is pressed.
				AudioListener.volume=hSliderValue;
				invertY=GUI.Toggle(new Rect(xValue, 348, 132, 16), invertY, "Invert Y-Axis");
				GUILayout.Label("\n", new GUILayoutOption[0]);
				// Back writes only the prefs that differ from what is stored. In game scenes it
				// also pushes sensitivity to both look axes and pushes invert-Y to the camera's
				// look script.
				if (GUILayout.Button("Back", new GUILayoutOption[0]))
				{
					if (!isMainMenu)
					{
						settings=false;
					}
					if ((float) sensitivityValue!=PlayerPrefs.GetFloat("Look Sensitivity"))
					{
						PlayerPrefs.SetFloat("Look Sensitivity", (float) sensitivityValue);
						if (!isMainMenu)
						{
							((SimpleSmoothMouseLook) ((Component) Camera.main).GetComponent(typeof(SimpleSmoothMouseLook))).sensitivity.x=sensitivityValue;
							((SimpleSmoothMouseLook) ((Component) Camera.main).GetComponent(typeof(SimpleSmoothMouseLook))).sensitivity.y=sensitivityValue;
						}
					}
					if (hSliderValue!=PlayerPrefs.GetFloat("Game Volume"))
					{
						PlayerPrefs.SetFloat("Game Volume", hSliderValue);
					}
					if (!invertY && PlayerPrefs.GetInt("Invert Y")==1)
					{
						PlayerPrefs.SetInt("Invert Y", 0);
						if (!isMainMenu)
						{
							RuntimeServices.SetProperty(((Component) Camera.main).GetComponent("SimpleSmoothMouseLook"), "invertY", false);
						}
					}
					if (invertY==true && PlayerPrefs.GetInt("Invert Y")==0)
					{
						PlayerPrefs.SetInt("Invert Y", 1);
						if (!isMainMenu)
						{
							RuntimeServices.SetProperty(((Component) Camera.main).GetComponent("SimpleSmoothMouseLook"), "invertY", true);
						}
					}
					// On the main menu, settings is not cleared here, and leaving the panel is
					// handed to MenuButtons.BackToMenu.
					if (isMainMenu==true)
					{
						((MenuButtons) ((Component) this).GetComponent(typeof(MenuButtons))).BackToMenu();
					}
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.EndArea();
			}
			if (howToPlay==true)
			{
				// This panel starts 20 px above the screen centre and is as tall as the screen,
				// with howToPlayScreen shown alongside it.
				GUILayout.BeginArea(new Rect((UnityEngine.Screen.width / 2 - 200), (UnityEngine.Screen.height / 2 - 20), 430, UnityEngine.Screen.height), boxStyle);
				GUILayout.BeginVertical(new GUILayoutOption[0]);
				GUILayout.FlexibleSpace();
				if (pausedText.enabled==true)
				{
					pausedText.enabled=false;
				}
				if (GUILayout.Button("Back", new GUILayoutOption[0]))
				{
					howToPlay=false;
					howToPlayScreen.enabled=false;
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.EndArea();
			}
			if (areYouSure==true)
			{
				if (pausedText.enabled==true)
				{
					pausedText.enabled=false;
				}
				// Once Yes is clicked, hasExited hides the prompt, so it is not drawn again while
				// the menu scene loads.
				if (!hasExited)
				{
					GUILayout.BeginArea(new Rect((UnityEngine.Screen.width / 2 - 200), (UnityEngine.Screen.height / 2 - 300), 400, 600), boxStyle);
					GUILayout.BeginVertical(new GUILayoutOption[0]);
					GUILayout.FlexibleSpace();
					GUILayout.Label("Are you sure you want to quit?", new GUILayoutOption[0]);
					if (GUILayout.Button("Yes", new GUILayoutOption[0]))
					{
						hasExited=true;
						ExitDelay();
					}
					if (GUILayout.Button("No", new GUILayoutOption[0]))
					{
						areYouSure=false;
					}
					GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
					GUILayout.EndArea();
				}
			}
		}
	}

	/// <summary>
	/// Runs at once with no wait: it unpauses audio and restores the time scale so the menu scene
	/// is not frozen, then loads main_menu.
	/// </summary>
	public virtual void ExitDelay()
	{
		AudioListener.pause=false;
		Time.timeScale=1;
		Application.LoadLevel("main_menu");
	}

	/// <summary>
	/// The wait uses scaled time, so callers set timeScale to 1 first. Afterwards it hides the
	/// overlay, locks the cursor, and turns camera shake, audio and controls back on
	/// (AllControls(1)).
	/// </summary>
	public IEnumerator Unpause()
	{
		yield return new WaitForSeconds(0.01f);
		paused=false;
		if (!isMainMenu)
		{
			backgroundScreen.enabled=false;
			pausedText.enabled=false;
			Cursor.visible=false;
			Cursor.lockState=UnityEngine.CursorLockMode.Locked;
			((CameraShake) ((Component) Camera.main).GetComponent(typeof(CameraShake))).enabled=true;
			AudioListener.pause=false;
			((DisableControls) ((Component) this).GetComponent(typeof(DisableControls))).AllControls(1);
		}
	}

	/// <summary>
	/// Time is frozen only after the wait, since a WaitForSeconds started at timeScale 0 would
	/// never finish. gameSavedText may be unassigned and is null-checked, unlike backgroundScreen.
	/// </summary>
	public IEnumerator PauseDelay()
	{
		yield return new WaitForSeconds(0.01f);
		paused=true;
		if (!isMainMenu)
		{
			((CameraShake) ((Component) Camera.main).GetComponent(typeof(CameraShake))).enabled=false;
			if (gameSavedText!=null)
			{
				gameSavedText.enabled=false;
			}
			backgroundScreen.enabled=true;
			if (paused==true)
			{
				Cursor.visible=true;
				Cursor.lockState=UnityEngine.CursorLockMode.None;
				AudioListener.pause=true;
				((DisableControls) ((Component) this).GetComponent(typeof(DisableControls))).AllControls(0);
				Time.timeScale=0f;
				// Unity's object-to-bool conversion skips a pausedGUI that is unassigned or
				// destroyed.
				if ((bool) pausedGUI)
				{
					pausedGUI.enabled=true;
				}
			}
		}
	}
}
