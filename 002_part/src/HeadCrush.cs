/*
 * Plays crush sounds and swaps the skin, gums and eyes materials between a normal texture and two
 * crush textures. Start puts all three back on normalTexture. In Crushes, stage 1 only plays a
 * sound. Stage 2 switches to the first crush texture and adds pain sounds. Stage 3 plays the die
 * sound, waits a second, then switches to the second crush texture.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class HeadCrush : MonoBehaviour
{
     public AudioClip crushSound1;
     public AudioClip crushSound2;
     public AudioClip crushSound3;
     public Texture2D normalTexture;
     public Texture2D crushTexture1;
     public Texture2D crushTexture2;
     public AudioSource painSounds;
     public AudioSource dieSound;
     public Material skinMaterial;
     public Material gumsMaterial;
     public Material eyesMaterial;
 
     public void Start () {
         skinMaterial.mainTexture = normalTexture;
         gumsMaterial.mainTexture = normalTexture;
         eyesMaterial.mainTexture = normalTexture;   
     }
     
     public void Update () {
     }
     
     /// <summary>
     /// Start this with StartCoroutine, or stage 3 stops at its wait; values other than 1, 2 or 3
     /// change nothing.
     /// </summary>
     public IEnumerator Crushes (int theInt) {
         if(theInt == 1) GetComponent<AudioSource>().PlayOneShot (crushSound1);
         
         if(theInt == 2){
             skinMaterial.mainTexture = crushTexture1;
             gumsMaterial.mainTexture = crushTexture1;
             eyesMaterial.mainTexture = crushTexture1;
             GetComponent<AudioSource>().PlayOneShot (crushSound2); 
             painSounds.Play();
         }
         
         if(theInt == 3){
             dieSound.Play();
             // The pause lets the die sound play before the final texture and crush sound.
             yield return new WaitForSeconds (1.0f);
             skinMaterial.mainTexture = crushTexture2;
             gumsMaterial.mainTexture = crushTexture2;
             eyesMaterial.mainTexture = crushTexture2;
             GetComponent<AudioSource>().PlayOneShot (crushSound3);
         }
     }
 }
