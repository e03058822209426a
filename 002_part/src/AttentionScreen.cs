/*
 * Shows a screen that loads sceneToLoad when the player presses space, or after six seconds plus
 * the screen_out animation, whichever comes first; canLoad guards against loading twice.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AttentionScreen : MonoBehaviour
{
	public string sceneToLoad;
	public bool canLoad = true;
	
	public IEnumerator Start ()
	{
		StartCoroutine(ScreenDelay());
		yield return new WaitForSeconds(0.4f);
		canLoad = true;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(canLoad == true && Input.GetKeyDown("space")){LoadScene(1);}
	}
	
	public void LoadScene(int theInt)
	{
		if(canLoad == true)
		{
			canLoad = false;
			GetComponent<GUITexture>().enabled = false;
			Application.LoadLevel(sceneToLoad);
		}
	}
	
	public IEnumerator ScreenDelay()
	{
		yield return new WaitForSeconds(6);
		GetComponent<Animation>().Play("screen_out");
		yield return new WaitForSeconds(GetComponent<Animation>()["screen_out"].length);
		// Skipped if a space press has already started the load, so the level loads only once.
		if(canLoad == true)
		{
			canLoad = false;
			Application.LoadLevel(sceneToLoad);
		}
	}
}
