using UnityEngine;

/// <summary>
/// On the main camera. While shakeDuration is above 0 the camera's local position is offset at
/// random every frame; when it runs out the camera goes back to where it was.
/// </summary>
[System.Serializable]
public class CameraShake3 : MonoBehaviour {

	public float shakeDuration = 0;

	private float shakeAmount = 0.1f;
	private bool shaking = false;
	private Vector3 originalPosition;

	public virtual void  Update (){

		if(shakeDuration > 0)
		{
			if(shaking == false)
			{
				shaking = true;
				originalPosition = transform.localPosition;
			}
			transform.localPosition = originalPosition + new Vector3(UnityEngine.Random.Range(-shakeAmount, shakeAmount), UnityEngine.Random.Range(-shakeAmount, shakeAmount), UnityEngine.Random.Range(-shakeAmount, shakeAmount));
			shakeDuration -= Time.deltaTime;
		}

		if(shakeDuration <= 0 && shaking == true)
		{
			shaking = false;
			shakeDuration = 0;
			transform.localPosition = originalPosition;
		}

	}
}
