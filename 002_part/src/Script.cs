/*
 * Turns a disc around its y axis by mouse drag. While button 0 is held over MyHitArea, the disc
 * turns by the yaw the aimed pointer has gained since the drag began.
 */
using UnityEngine;

public class Script : MonoBehaviour {
	public Transform dummyPointer;
	public Transform disc;
	float dummyOffset;
	float discOffset;
	bool mouseIsUp = true;

    public RaycastHit hit;

	void  Update ()
	{
		if (Input.GetMouseButton(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit) && hit.transform.name == "MyHitArea")
            {
                dummyPointer.LookAt(hit.point);
                if (mouseIsUp)
                {
                    // The first hit of a drag records both starting yaws.
                    dummyOffset = dummyPointer.eulerAngles.y;
                    discOffset = disc.eulerAngles.y;
                    mouseIsUp = false;
                }
                else
                {
                    // Example: pointer yaw 30 at start and 50 now, with the disc starting at 10,
                    // puts the disc at 30.
                    float temp = discOffset + (dummyPointer.eulerAngles.y - dummyOffset);
                    Vector3 temp1 = disc.eulerAngles;
                    temp1.y = temp;
                    disc.eulerAngles = temp1;
                }
            }
		}
        else if (!mouseIsUp)
            mouseIsUp = true;

	}

}
