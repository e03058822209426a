/*
 * Plays an intro movie, then loads sceneToLoad after the attached AudioSource's clip length. If
 * space is pressed while canSkip is set, playback stops, the black screen shows and the scene
 * loads early.
 */
using UnityEngine;
using System.Collections;

public class SBPIntro : MonoBehaviour {
	public MovieTexture movTexture;
	public GUITexture blackScreen;
	public string sceneToLoad;
	public bool canSkip;

	void Start () {
		StartCoroutine (PlayIntro ());
	}
	
	void Update () {
		if (canSkip == true) {
			if (Input.GetKeyDown ("space")) {
				// Cleared first so that repeated presses start only one Skip.
				canSkip = false;
				StartCoroutine (Skip ());
			}
		}
	}
	
	public IEnumerator PlayIntro () {
		movTexture.Play ();
		yield return new WaitForSeconds (0.4f);
		canSkip = true;
		yield return new WaitForSeconds (GetComponent <AudioSource> ().clip.length);
		canSkip = false;
		Application.LoadLevel (sceneToLoad);
	}
	
	public IEnumerator Skip ()
	{
		movTexture.Stop ();
		GetComponent <AudioSource> ().Stop ();
		blackScreen.enabled = true;
		yield return new WaitForSeconds (0.1f);
		Application.LoadLevel (sceneToLoad);
	}
}
