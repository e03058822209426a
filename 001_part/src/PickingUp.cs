using UnityEngine;

/// <summary>
/// On the main camera. A left click on a "Pickup" object straight ahead within reach picks it up,
/// and it is carried in front of the camera until the next left click drops it. DamienAI reads
/// objKeep and hit by name.
/// </summary>
[System.Serializable]
public class PickingUp : MonoBehaviour {

	public bool objKeep = false;
	public RaycastHit hit;

	private float reach = 2.5f;
	private float holdDistance = 1.2f;

	public virtual void  Update (){

		if(Input.GetMouseButtonDown(0))
		{
			if(objKeep == true)
			{
				objKeep = false;
				if(hit.transform.GetComponent<Rigidbody>() != null)
					hit.transform.GetComponent<Rigidbody>().isKinematic = false;
			}
			else if(Physics.Raycast(transform.position, transform.forward, out hit, reach) && hit.transform.CompareTag("Pickup"))
			{
				objKeep = true;
				if(hit.transform.GetComponent<Rigidbody>() != null)
					hit.transform.GetComponent<Rigidbody>().isKinematic = true;
			}
		}

		// The held object follows the camera every frame.
		if(objKeep == true)
			hit.transform.position = transform.position + transform.forward * holdDistance;

	}
}
