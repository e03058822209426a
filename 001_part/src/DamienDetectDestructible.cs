using System;
using UnityEngine;
using UnityEngine.AI;

[Serializable]
public class DamienDetectDestructible : MonoBehaviour
{
	public GameObject damien;
	public bool destructibleInZone;
	public GameObject theDestructible;
	public GameObject theCleaver;
	NavMeshAgent agent;

	public DamienDetectDestructible()
	{
	}

	/// <summary>
	/// damien must be assigned before Start runs.
	/// </summary>
	public void Start()
	{
		// Get the NavMeshAgent component in Damien, if it exists
		agent = (NavMeshAgent)(damien.GetComponent(typeof(NavMeshAgent)));
	}

	public void Update()
	{
		bool ohYesThereIs = true;

		// If Damien is in a collider with a destructible item in its zone
		if (destructibleInZone == ohYesThereIs)      {

			// If Damien is not already targeting the destructible and is not already attacking
			if (((DamienAI)damien.GetComponent(typeof(DamienAI))).targetIsDestructible != true
				&& ((DamienAI)damien.GetComponent(typeof(DamienAI))).attacking != true) {

				((DamienAI)damien.GetComponent(typeof(DamienAI))).attacking = true;
				// attacking is set before the coroutine starts, so later frames fail the check
				// above and never start a second attack while this one runs.
				StartCoroutine(((DamienAI)damien.GetComponent(typeof(DamienAI))).AttackDestructible());
				print("ACTIVATING AttackDistructible 1");
			}
		}

		// If the destructible has been destroyed or removed from the zone, 
		// then set destructibleInZone to false and proceed accordingly
		if (destructibleInZone == ohYesThereIs    &&   (theDestructible == null || theDestructible.GetComponent("destruction") == null))  {
			
				// The zone and the Cleaver both forget the item as soon as it or its "destruction"
				// component is gone.
				destructibleInZone = false;
				theDestructible = null;
				((Cleaver)theCleaver.GetComponent(typeof(Cleaver))).destructible = null;
				print("ACTIVATING AttackDistructible 2");
			
		}

	}

	// If a destructible has fallen into the zone, detect it and check to see if
	// it has the "destruction" script attached
	public void OnTriggerEnter(Collider other)
	{
		// Only the first qualifying pickup is tracked; other pickups entering while one is held
		// are ignored.
		if (other.CompareTag("Pickup")  &&  destructibleInZone != true)        {
			theDestructible = other.gameObject;        
			// Pickups without the "destruction" component are dropped at once, so the zone never
			// holds a non-breakable item.
			if (theDestructible.GetComponent("destruction") != null) 
				destructibleInZone = true;
			else theDestructible = null;
		}
	}

	// If the tracked pickup leaves the zone while destructibleInZone is true,
	// then the zone is cleared and Damien can stop attacking
	public void OnTriggerExit(Collider other)
	{
		bool ohYesThereIs = true;

		// Only the tracked pickup leaving clears the zone; other pickups pass through.
		if (other.gameObject == theDestructible  &&  destructibleInZone == ohYesThereIs)        {
			destructibleInZone = false;
			theDestructible = null;
		}
	}

}
