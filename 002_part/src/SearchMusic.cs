/*
 * Pitch is 3 over the linda–damien distance, clamped to 0.9–1. For example, a distance of 6 gives
 * 0.5, which is raised to 0.9.
 */
using UnityEngine;

public class SearchMusic : MonoBehaviour {
	public Transform linda;
	public Transform damien;
	
	void Start () {
	
	}
	
	void Update () {
		float temp = Vector3.Distance (linda.position, damien.position);
		GetComponent <AudioSource> ().pitch = Mathf.Clamp (3 / temp, 0.9f, 1);
	}
}
