/*
 * A single menu-button script whose role is set by per-instance boolean flags. Hover and press
 * recolour the TextMesh, and a completed click runs the branch of every flag that is set. The
 * clicked latch locks the button after its first click until something clears it. Continue loads
 * the scene saved under PlayerPrefs "Level Name", and DeleteSaveData removes that key and greys
 * out the continue button.
 */
using UnityEngine;

[System.Serializable]
public class MenuButtons : MonoBehaviour
{
	/// <summary>
	/// Scene that the new-game branch loads.
	/// </summary>
	public string sceneToLoad;
	
	public GUITexture blackScreen;
	public AudioSource menuMusic;
	
	/// <summary>
	/// The role flags are not exclusive; one click runs every branch whose flag is true, in the
	/// order they appear in OnMouseUpAsButton.
	/// </summary>
	public bool continueButton;
	public bool newGameButton;
	public bool optionsButton;
	public bool creditsButton;
	public bool howToPlayButton;
	public bool backButton;
	public bool quitButton;
	public bool deleteDataButton;
	public bool areYouSureButton;
	
	public GameObject titleScreen;
	public GUITexture creditsScreen;
	public GUIText loadingText;
	
	public GameObject earlyAccessText;
	
	public GameObject[] buttonsToDisable;
	
	public GUIText backButtonText;
	public GameObject creditsButtonObject;
	
	public AudioSource creditsASource;
	
	public bool linkButton;
	public string linkToOpen;
	
	public GUITexture howToPlayScreen;
	public GameObject howToPlayText;
	
	/// <summary>
	/// Set on the first accepted click. Only the back, link and BackToMenu paths clear it again,
	/// and the back branch also clears it on the how-to-play and credits buttons.
	/// </summary>
	public bool clicked;
	/// <summary>
	/// Cleared by DeleteSaveData on the continue button, which stops its hover, click and Update
	/// logic.
	/// </summary>
	public bool buttonEnabled = true;
	
	public GameObject rightArrow;
	public GameObject leftArrow;
	
	public GameObject deleteData;
	public GameObject areYouSure;
	
	/// <summary>
	/// Colour given to the continue button's text once save data is deleted.
	/// </summary>
	public Color32 inactiveColor;
	
	public GameObject continueButtonObject;
	public GameObject areYouSureButtonObject;
	
	public virtual void  Start (){
		// The arrows show only on a how-to-play button whose instructions have never been opened;
		// the how-to-play click sets the key and hides them.
		if(howToPlayScreen && !PlayerPrefs.HasKey("Read Instructions")){
			rightArrow.SetActive(true);
			leftArrow.SetActive(true);
			print("DOES NOT HAVE KEY");
		}
	}
	public virtual void  Update (){
		
		// Keeps the delete-data object visible while an enabled continue button exists, and stops
		// once DeleteSaveData disables the continue button.
		if(continueButton == true && buttonEnabled == true && deleteData.activeInHierarchy == false){deleteData.SetActive(true);}
		
	}
	
	public virtual void  OnMouseEnter (){
		// Back buttons are skipped by all three colour handlers.
		if(clicked == false && backButton == false && buttonEnabled == true){
		GetComponent<TextMesh>().color = Color.yellow;
		}
	}
	
	public virtual void  OnMouseExit (){
		if(clicked == false && backButton == false && buttonEnabled == true){
		GetComponent<TextMesh>().color = Color.red;
		
		}
	}
	
	public virtual void  OnMouseDown (){
		if(clicked == false && backButton == false && buttonEnabled == true){
		GetComponent<TextMesh>().color = Color.white;
		}
	}
	
	public virtual void  OnMouseUpAsButton (){
		// Unlike the colour handlers, this test lets back buttons through.
		if(clicked == false && buttonEnabled == true){
			clicked = true;
		
		if(backButton == false){
		GetComponent<TextMesh>().color = Color.red;
		}
		
		//Check delete Data
		if(deleteDataButton == true){
			DeleteSaveData();
		}
		
		// With no saved level there is nothing to continue, so the click does nothing.
		if(continueButton == true && PlayerPrefs.HasKey("Level Name")){
			foreach(GameObject objectB in buttonsToDisable){
			objectB.SetActive(false);}
			
			blackScreen.enabled = true;
			menuMusic.mute = true;
			
			loadingText.enabled = true;
			
			// The cursor is locked before loading, so the next scene starts with it captured.
			Cursor.lockState = CursorLockMode.Locked;
			
			Application.LoadLevel(PlayerPrefs.GetString("Level Name"));
		}
		
		if(newGameButton == true){
			
			GetComponent<AudioSource>().Play();
			
			foreach(GameObject obj in buttonsToDisable){
			obj.SetActive(false);}
			
			blackScreen.enabled = true;
			menuMusic.mute = true;
			
			loadingText.enabled = true;
			
			Cursor.lockState = CursorLockMode.Locked;
			
			Application.LoadLevel(sceneToLoad);
		}
		
		if(optionsButton == true){
			
			foreach(GameObject obj in buttonsToDisable){
			obj.SetActive(false);}
			
			// A character size of 0 hides the text and the disabled collider blocks clicks, while
			// the object stays active; 0.08 restores both.
			GetComponent<TextMesh>().characterSize = 0;
			GetComponent<Collider>().enabled = false;
			
			// Options hands control to the pause menu; BackToMenu reverses every step of this
			// branch.
			GetComponent<PauseMenuEXTENDED>().paused = true;
			
			GetComponent<AudioSource>().Play();
			blackScreen.enabled = true;
		
		}
		
		if(howToPlayButton == true){
			if(PlayerPrefs.HasKey("Read Instructions") == false){
				PlayerPrefs.SetString("Read Instructions", "Yes");
				rightArrow.SetActive(false);
				leftArrow.SetActive(false);
			}
			
			foreach(GameObject obj in buttonsToDisable){
			obj.SetActive(false);}
			
			GetComponent<TextMesh>().characterSize = 0;
			GetComponent<Collider>().enabled = false;
			
			howToPlayScreen.enabled = true;
			backButtonText.enabled = true;
			
			GetComponent<AudioSource>().Play();
		
		}
		
		if(creditsButton == true){
		
		
		foreach(GameObject obj in buttonsToDisable){
			obj.SetActive(false);}
		
		((Behaviour)Camera.main.GetComponent("NoiseAndScratches")).enabled = false;
		
		earlyAccessText.SetActive(false);
		
		titleScreen.SetActive(false);
		
		GetComponent<TextMesh>().characterSize = 0;
		GetComponent<Collider>().enabled = false;
		
		creditsScreen.enabled = true;
		backButtonText.enabled = true;
		
		creditsASource.Play();
		
		}
		
		// Restores the title menu and re-arms the how-to-play and credits buttons by resetting
		// their size, collider and clicked latch.
		if(backButton == true){
			
			foreach(GameObject obj in buttonsToDisable){
			obj.SetActive(true);}
			
			backButtonText.enabled = false;
			
			creditsScreen.enabled = false;
			
			earlyAccessText.SetActive(true);
			
			titleScreen.SetActive(true);
			
			howToPlayText.GetComponent<TextMesh>().characterSize = 0.08f;
			howToPlayText.GetComponent<Collider>().enabled = true;
			
			howToPlayText.GetComponent<MenuButtons>().clicked = false;
			
			// Hides the back button's own text along with the screens it closed.
			GetComponent<GUIText>().enabled = false;
			
			howToPlayScreen.enabled = false;
			
			creditsButtonObject.GetComponent<TextMesh>().characterSize = 0.08f;
			creditsButtonObject.GetComponent<Collider>().enabled = true;
			creditsButtonObject.GetComponent<MenuButtons>().clicked = false;
			
			((Behaviour)Camera.main.GetComponent("NoiseAndScratches")).enabled = true;
			
			GetComponent<AudioSource>().Play();
			
			// Back and link clear their own latch so they can be clicked again.
			clicked = false;
		}
		
		if(linkButton == true){
			Application.OpenURL(linkToOpen);
			
			clicked = false;
		}
		
		if(quitButton == true){
			menuMusic.mute = true;
			Application.Quit();
		}
		
		}
	}
	
	public virtual void  BackToMenu (){
		
			foreach(GameObject obj in buttonsToDisable){
			obj.SetActive(true);}
			
			GetComponent<TextMesh>().characterSize = 0.08f;
			GetComponent<Collider>().enabled = true;
			
			GetComponent<PauseMenuEXTENDED>().paused = false;
			GetComponent<AudioSource>().Play();
			blackScreen.enabled = false;
			
			clicked = false;
	}
	
	/// <summary>
	/// Only the level and health keys are removed, so "Read Instructions" survives. The continue
	/// button is then disabled and greyed, and the delete button deactivates its own object.
	/// </summary>
	public virtual void  DeleteSaveData (){
			PlayerPrefs.DeleteKey("Level Name");
			PlayerPrefs.DeleteKey("Health");
			
			continueButtonObject.GetComponent<MenuButtons>().buttonEnabled = false;
			continueButtonObject.GetComponent<MenuButtons>().enabled = false;
			continueButtonObject.GetComponent<TextMesh>().color = inactiveColor;
			
			gameObject.SetActive(false);
	}
}
