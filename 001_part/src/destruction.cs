using UnityEngine;

/// <summary>
/// On breakable "Pickup" objects. Crushing breaks the item, and MakeNoise draws the active Damien
/// to where the item is.
/// </summary>
[System.Serializable]
public class destruction : MonoBehaviour {

	public GameObject damienManager;

	/// <summary>
	/// Hides the item and removes this component, so the item is no longer a destructible.
	/// </summary>
	public virtual void  Crushing (){

		foreach (Renderer itemRenderer in GetComponentsInChildren<Renderer>())
			itemRenderer.enabled = false;
		Destroy(this);

	}

	public virtual void  MakeNoise (){

		GameObject activeDamien = damienManager.GetComponent<DamienManager>().activeDamien;
		if(activeDamien != null && activeDamien.activeInHierarchy == true)
		{
			activeDamien.GetComponent<DamienAI>().distractionPoint.position = transform.position;
			activeDamien.GetComponent<DamienAI>().HearDistraction();
		}

	}
}
