using UnityEngine;

/// <summary>
/// Records the room the player is now in, as DamienAI.Disappear reports it through NowInRoom.
/// </summary>
[System.Serializable]
public class BeingChasedController : MonoBehaviour
{
	public int currentRoom;

	// Use this for initialization
	public void  Start ()
	{
		
	}
	
	// Update is called once per frame
	public void  Update ()
	{
		
	}

	public void  NowInRoom (int room)
	{
		currentRoom = room;
	}
}
