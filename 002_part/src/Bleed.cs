/*
 * On Start, puts the movie texture on this object's material and plays it.
 */
using UnityEngine;

[System.Serializable]
public class Bleed : MonoBehaviour {


	public MovieTexture movTexture;


	public virtual void  Start (){
	GetComponent<Renderer>().material.mainTexture = movTexture;
	movTexture.Play();
	}
	
	public virtual void  Main (){
		
		
	}
}
