// Stand-ins for the third-party scripts the game uses by name: SimpleSmoothMouseLook (mouse look),
// CharacterMotor (moves a CharacterController), AmplifyMotionEffect (a renderer effect that only
// holds its enabled flag) and FuguPause (the pause package's query).
using UnityEngine;

/// <summary>Turns its transform by the mouse axes times sensitivity (Y flipped by invertY); locks the cursor while lockCursor.</summary>
public class SimpleSmoothMouseLook : MonoBehaviour
{
    public Vector2 sensitivity = new Vector2(2, 2);
    public bool lockCursor, invertY;

    void Update()
    {
        if (lockCursor) Cursor.lockState = CursorLockMode.Locked;
        float yaw = Input.GetAxis("Mouse X") * sensitivity.x;
        float pitch = Input.GetAxis("Mouse Y") * sensitivity.y * (invertY ? -1 : 1);
        transform.localRotation = Quaternion.AngleAxis(yaw, Vector3.up) * transform.localRotation * Quaternion.AngleAxis(-pitch, Vector3.right);
    }
}

/// <summary>Moves its object's CharacterController along inputMoveDirection, with gravity.</summary>
public class CharacterMotor : MonoBehaviour
{
    const float Speed = 6;
    public Vector3 inputMoveDirection;
    public bool inputJump;

    void Update()
    {
        GetComponent<CharacterController>()?.SimpleMove(inputMoveDirection * Speed);
    }
}

public class AmplifyMotionEffect : MonoBehaviour { }

public static class FuguPause
{
    /// <summary>True while the game is paused (Time.timeScale is 0).</summary>
    public static bool IsGamePaused() => Time.timeScale == 0;
}
