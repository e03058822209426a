using UnityEngine;

[System.Serializable]
public class AnimationFunctions : MonoBehaviour
{
	public AudioSource sound1;
	public AudioSource sound2;
	public AudioSource sound3;
	public AudioSource sound4;

	// Use this for initialization
	public void  Start (){}
	
	// Update is called once per frame
	public void  Update (){}
	
	/// <summary>
	/// Numbers other than 1 to 4 play nothing.
	/// </summary>
	public void  PlaySound (int soundNumber)
	{
		if(soundNumber == 1){sound1.Play();}
		if(soundNumber == 2){sound2.Play();}
		if(soundNumber == 3){sound3.Play();}
		if(soundNumber == 4){sound4.Play();}
	}
}
