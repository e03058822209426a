/// <summary>
/// On a left click, casts a ray from the main camera through the mouse position with unlimited
/// reach, and sends Activate to a hit object tagged Interact.
/// </summary>
[System.Serializable]
public class ActivationScriptTop : UnityEngine.MonoBehaviour {
    public UnityEngine.RaycastHit hit;
    private float activationDistance;
    public ActivationScriptTop() => activationDistance = float.PositiveInfinity;
    public virtual void Update() {
        if (UnityEngine.Input.GetMouseButtonDown(0)) {
            UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
            if (UnityEngine.Physics.Raycast(ray, out hit, activationDistance) && hit.transform.tag == "Interact") hit.transform.gameObject.SendMessage("Activate");
        }
    }
}
