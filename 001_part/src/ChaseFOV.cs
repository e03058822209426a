/*
 * When dead is set, the attached camera's field of view eases toward 90 degrees every frame;
 * beingChased is checked but drives no change.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class ChaseFOV : MonoBehaviour
{
    public bool beingChased;
    public bool dead;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        var yes = true;
        if (beingChased == yes)
        {
        }

        // Lerp with deltaTime times 10 closes about a tenth of the remaining gap per frame at 100
        // fps, so the view widens quickly but smoothly.
        if (dead == yes)
        {
            ((Camera)((Component)this).GetComponent(typeof(Camera))).fieldOfView = Mathf.Lerp(
                ((Camera)((Component)this).GetComponent(typeof(Camera))).fieldOfView, 90, Time.deltaTime * 10);
        }
    }

    public virtual void Main()
    {
    }
}
