/// <summary>
/// Starts the default clip at its end, then each Activate cross-fades to the next named animation,
/// cycling back to the first.
/// </summary>
[System.Serializable]
public class AnimationSwitch : UnityEngine.MonoBehaviour {
    public string[] animations;
    private int interval;
    public AnimationSwitch() {
    }
    public virtual void Start() {
        string clipName = GetComponent<UnityEngine.Animation>().clip.name;
        GetComponent<UnityEngine.Animation>()[clipName].time = GetComponent<UnityEngine.Animation>()[clipName].length;
    }
    public virtual void Activate() {
        GetComponent<UnityEngine.Animation>().CrossFade(animations[interval]);
        interval++;
        // With three names, interval goes 0, 1, 2, then wraps to 0.
        if (interval >= animations.Length) interval = 0;
    }
}
