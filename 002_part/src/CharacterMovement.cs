/// <summary>
/// Drives a CharacterController from keyboard input: moveDirection carries jump and gravity
/// velocity applied every frame, grounded keys walk through SimpleMove, and airborne W drifts
/// forward more slowly.
/// </summary>
[System.Serializable]
public class CharacterMovement : UnityEngine.MonoBehaviour {
    public float speed;
    public float gravity;
    private UnityEngine.CharacterController controller;
    private UnityEngine.Vector3 moveDirection;
    public CharacterMovement() {
        speed = 7;
        gravity = 10;
        moveDirection = UnityEngine.Vector3.zero;
    }
    public virtual void Start() => controller = transform.GetComponent<UnityEngine.CharacterController>();
    public virtual void Update() {
        // Vertical speed drops by gravity each second but stops decreasing at or below -gravity,
        // capping fall speed near 10 by default.
        if (moveDirection.y > -gravity) moveDirection.y = moveDirection.y - gravity * UnityEngine.Time.deltaTime;
        controller.Move(moveDirection * UnityEngine.Time.deltaTime);
        UnityEngine.Vector3 left = transform.TransformDirection(UnityEngine.Vector3.left);
        if (controller.isGrounded) {
            // Checks run in priority order, so Space beats walking and only one walk key acts per
            // frame.
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Space)) moveDirection.y = speed; else if (UnityEngine.Input.GetKey("w")) controller.SimpleMove(transform.forward * speed); else if (UnityEngine.Input.GetKey("s")) controller.SimpleMove(transform.forward * -speed); else if (UnityEngine.Input.GetKey("a")) controller.SimpleMove(left * speed); else if (UnityEngine.Input.GetKey("d")) controller.SimpleMove(left * -speed);
        } else if (UnityEngine.Input.GetKey("w")) {
            UnityEngine.Vector3 forward = transform.TransformDirection(0, 0, 1);
            // With the default speed of 7, this drifts about 4.67 units per second.
            controller.Move(forward * UnityEngine.Time.deltaTime * speed / 1.5f);
        }
    }
    public virtual void OnControllerColliderHit(UnityEngine.ControllerColliderHit hit) {
        if (hit.transform.GetComponent<UnityEngine.Rigidbody>()) hit.transform.GetComponent<UnityEngine.Rigidbody>().AddForce(10 * transform.forward);
    }
}
