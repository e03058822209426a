/// <summary>
/// Each frame, a left click casts a ray forward from this object and sends Activate to a hit object
/// tagged Interact.
/// </summary>
[System.Serializable]
public class ActivationScript : UnityEngine.MonoBehaviour {
    public UnityEngine.RaycastHit hit;
    private int activationDistance;
    /// <summary>
    /// Five units is the ray's reach.
    /// </summary>
    public ActivationScript() => activationDistance = 5;
    public virtual void Update() {
        if (UnityEngine.Input.GetMouseButtonDown(0) && UnityEngine.Physics.Raycast(transform.position, transform.forward, out hit, activationDistance) && hit.transform.tag == "Interact") hit.transform.gameObject.SendMessage("Activate");
    }
}
