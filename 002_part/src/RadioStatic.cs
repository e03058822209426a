/*
 * Eases an AudioSource's volume toward 0.8 or 0 each frame, depending on radioIn. RadioWave runs a
 * timed burst: it fades the static in, sets radioStaticUp on the active DamienAI, holds for four
 * seconds, then fades out and clears the flag.
 */
using UnityEngine;
using System.Collections;

public class RadioStatic : MonoBehaviour {
	public GameObject damienManagerObj;
	public bool radioIn;

	void Start () {
	
	}
	
	void Update () {
		if (radioIn == true)
			GetComponent <AudioSource> ().volume = Mathf.Lerp (GetComponent <AudioSource> ().volume, (float)0.8, (2 * Time.deltaTime));
		else
			GetComponent <AudioSource> ().volume = Mathf.Lerp (GetComponent <AudioSource> ().volume, 0, (2 * Time.deltaTime));
	}
	
	/// <summary>
	/// Values other than 0 or 1 leave the flag as it is.
	/// </summary>
	public void RadioVolume (int theInt) {
		if (theInt == 0)
			damienManagerObj.GetComponent <DamienManager> ().activeDamien.GetComponent <DamienAI> ().radioStaticUp = false;
		if (theInt == 1)
			damienManagerObj.GetComponent <DamienManager> ().activeDamien.GetComponent <DamienAI> ().radioStaticUp = true;
	}
	
	public IEnumerator RadioWave ()
	{
		radioIn = true;
		yield return new WaitForSeconds (0.5f);
		RadioVolume (1);
		yield return new WaitForSeconds (4);
		radioIn = false;
		yield return new WaitForSeconds (0.5f);
		RadioVolume (0);
	}
}
