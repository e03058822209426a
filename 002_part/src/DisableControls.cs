using UnityEngine;

/// <summary>
/// On Linda. AllControls(0) turns movement and mouse look off and AllControls(1) turns both on.
/// AllControls(2) (a handle grabbed) turns only movement off and AllControls(3) (the handle let
/// go) turns it back on; both leave the look as it is.
/// </summary>
[System.Serializable]
public class DisableControls : MonoBehaviour {

	public virtual void  AllControls ( int state  ){

		if(state == 0)
		{
			GetComponent<LindaControls1>().canControl = false;
			Camera.main.GetComponent<SimpleSmoothMouseLook>().enabled = false;
		}

		if(state == 1)
		{
			GetComponent<LindaControls1>().canControl = true;
			Camera.main.GetComponent<SimpleSmoothMouseLook>().enabled = true;
		}

		if(state == 2)
			GetComponent<LindaControls1>().canControl = false;

		if(state == 3)
			GetComponent<LindaControls1>().canControl = true;

	}
}
