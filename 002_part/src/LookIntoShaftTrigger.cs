/*
 * Runs a fatal look into a shaft: while the player's sight trigger overlaps this object and
 * canLook is set, a click takes away all control, glides the player to playerPosition and plays
 * the camera animation. KillDelay then plays breathing, mutes the listed sources, plays the kill
 * sound behind a black screen, stops the blade chop countdown, and loads the game over level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LookIntoShaftTrigger : MonoBehaviour {

	public GameObject linda;
    public GameObject bladeChopSceneObject;
	
	public bool looking = false;
	
	public GUITexture crosshairs;

	public bool clicked = false;
	public bool canLook = false;
	public Transform playerPosition;
	
	public AudioSource lindaBreatheSound;
	public AudioSource killSound;
	public GUITexture blackScreen;
	
	public AudioSource[] audioToMute;

    /// <summary>
    /// Once set, it stays true, so the glide and camera crossfade continue every frame until the
    /// level changes.
    /// </summary>
    bool lookTime = false;
	
	// Use this for initialization
	public virtual void  Start (){
	
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
		if(lookTime == true)
		{
			// Each frame closes six times deltaTime of the remaining distance and yaw, which is
			// about 10% per frame at 60 fps.
			linda.transform.position = Vector3.Lerp(linda.transform.position, playerPosition.position , 6 * Time.deltaTime);
			Vector3 lindaAngles = linda.transform.eulerAngles;
			lindaAngles.y = Mathf.LerpAngle(linda.transform.eulerAngles.y, playerPosition.eulerAngles.y , 6 * Time.deltaTime);
			linda.transform.eulerAngles = lindaAngles;

			Camera.main.GetComponent<Animation>().CrossFade("look_into_shaft" , 0.3f);
		}
		
		if(canLook == true && looking == true)
		{
			if(!crosshairs.enabled)
				crosshairs.enabled = true;
			
			// clicked and canLook both stop KillDelay from starting twice; a click in the pause
			// menu does not count.
			if(Input.GetMouseButtonDown(0) && !clicked && !linda.GetComponent<PauseMenuEXTENDED>().paused)
			{
				
				clicked = true;
				canLook = false;
				
				// Pausing is blocked, because the kill sequence cannot be cancelled once it
				// starts.
				linda.GetComponent<PauseMenuEXTENDED>().canPause = false;
				
				linda.GetComponent<LindaControls1>().canControl = false;
				linda.GetComponent<LindaControls1>().enabled = false;
				
				Camera.main.GetComponent<SimpleSmoothMouseLook>().enabled = false;

                lookTime = true;			
				
				StartCoroutine(KillDelay());
				
			}
		}
		
		if(canLook == false || looking == false)
		{
			if(crosshairs.enabled == true)
				crosshairs.enabled = false;
			
		}
		
	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		
		if(other.CompareTag("Sight"))
		{
			if(!looking)
				looking = true;
		}
	}
	
	public virtual void  OnTriggerExit ( Collider other  ){
		
		if(other.CompareTag("Sight"))
		{
			if(looking == true)
				looking = false;
		}
	}

    //kill sequence
	public virtual IEnumerator  KillDelay (){
		//wait until camera pan down is done
		yield return new WaitForSeconds (Camera.main.GetComponent<Animation>()["look_into_shaft"].length -0.3f);

        //linda breathe
        lindaBreatheSound.Play();

        // The first wait ends 0.3 seconds before the camera clip does, so with a 2 second clip the
        // breath starts at 1.7 seconds and death follows at 2.0.
        yield return new WaitForSeconds(0.3f);

		//Mute all other audiosources, linda dies
		foreach (AudioSource aS in audioToMute){
			aS.mute = true;
		}


		killSound.Play();

		//Fade out
		blackScreen.enabled = true;
		
		// The blade chop countdown is stopped by name, so its outcome cannot overlap this death.
		bladeChopSceneObject.GetComponent<BladeChopScene>().StopCoroutine("CountDownSequence");

		yield return new WaitForSeconds (killSound.clip.length);

        // The level loads only after the whole kill sound has played.
        Application.LoadLevel("game_over");
		
	}
	
	// Main function
	public virtual void  Main (){}
}
