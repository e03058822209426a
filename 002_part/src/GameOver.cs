/*
 * Runs the game over screen. Start frees the cursor and, after three seconds, shows the try-again
 * text and this object's label and allows clicks. A click then reloads the level named under
 * "Level Name" in PlayerPrefs when yesButton is set, or loads "main_menu" when noButton is set.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameOver : MonoBehaviour
{
	public bool yesButton = false;
	public bool noButton = false;
	public GUIText otherButton;
	public GUIText tryAgainText;
	public GUITexture blackScreen;
	public GUIText loadingText;
	public bool canLoad = false;

	public void Start () {
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
		StartCoroutine(Delay());
	}

	public void Update () {

	}

	/// <summary>
	/// Until this finishes, canLoad stays false and clicks are ignored.
	/// </summary>
	public IEnumerator Delay(){
		yield return new WaitForSeconds (3.0f);
		tryAgainText.enabled = true;
		GetComponent<GUIText>().enabled = true;
		canLoad = true;
	}

	public IEnumerator OnMouseUpAsButton(){
		if(canLoad == true){
		
			if(yesButton == true){
			// Clearing canLoad first makes any further click do nothing while the scene load is
			// pending.
			canLoad = false;
			GetComponent<AudioSource>().Play();
			GetComponent<GUIText>().enabled = false;
			otherButton.enabled = false;
			tryAgainText.enabled = false;
			blackScreen.enabled = true;
			
			Cursor.lockState = CursorLockMode.Locked;
			
			loadingText.enabled = true;
			
			
			// This short wait lets the black screen and loading text appear before the level load
			// starts.
			yield return new WaitForSeconds (0.1f);
			
			Application.LoadLevel (PlayerPrefs.GetString("Level Name"));
			}
		
			if(noButton == true){
				canLoad = false;
				GetComponent<AudioSource>().Play();
				GetComponent<GUIText>().enabled = false;
				otherButton.enabled = false;
				tryAgainText.enabled = false;
				blackScreen.enabled = true;
				
				yield return new WaitForSeconds (0.4f);
				
				Application.LoadLevel ("main_menu");
			}
		}

	}
}
