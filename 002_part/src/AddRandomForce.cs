/// <summary>
/// When activated, frees each listed rigidbody to fall and fly off in a random direction, detaching
/// it from its parent.
/// </summary>
[System.Serializable]
public class AddRandomForce : UnityEngine.MonoBehaviour {
    public UnityEngine.Transform[] myObject;
    public AddRandomForce() {
    }
    public virtual void Activate() {
        foreach (UnityEngine.Transform item in myObject) {
            item.GetComponent<UnityEngine.Rigidbody>().constraints = UnityEngine.RigidbodyConstraints.None;
            item.GetComponent<UnityEngine.Rigidbody>().useGravity = true;
            // Each component is an integer from 0 to 359, so the push always points into the
            // positive octant.
            UnityEngine.Vector3 force = new UnityEngine.Vector3(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360));
            item.GetComponent<UnityEngine.Rigidbody>().AddForce(2 * force);
            item.parent = null;
        }
    }
}
