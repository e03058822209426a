/*
 * Runs a timed scare: when the left mouse button is held while the wheel5 SpinWheel has turned
 * past -2000 and has not yet fired, it blocks pausing, marks the wheel as triggered and starts
 * MoveDelay. MoveDelay chains the light flicker, run animation, footsteps, forward motion and
 * sound sting, and StingDelay finally disables the component.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RunOnSpace : MonoBehaviour
{
    public System.Boolean animateTime = false;
    public System.Boolean moveForward = false;
    public GameObject lightsObject;
    public AudioSource horrorStrings;
    public AudioSource lindaScream;
    public GameObject wheel5;
    public Cloth theCloth;
    public GUITexture blackScreen;
    public AudioSource[] audioToMute;
    public GameObject linda;
    public System.Boolean disableGUI = false;
    public GUITexture arrows;
    public GUITexture hand;
    public GUITexture crosshairs;

    // Use this for initialization
    public virtual void Start()
    {
    }

    // Update is called once per frame
    public virtual void Update()
    {
        var x = true;
        if (animateTime == x)
        {
            ((Animation) GetComponent(typeof(Animation))).CrossFade("run_forward_lean", 0.5F);
        }
        if (moveForward == x)
        {
            // Moves 5.5 units per second along local forward, scaled by frame time so the speed
            // does not depend on frame rate.
            transform.Translate(Vector3.forward * 5.5f*Time.deltaTime);
        }
        // Setting triggeredDamien before starting MoveDelay stops later frames from restarting the
        // sequence while the button stays held.
        if ((wheel5 != null) && Input.GetMouseButton(0) && ((SpinWheel) wheel5.GetComponent("SpinWheel")).newRotationValue < -2000 && ((SpinWheel) wheel5.GetComponent("SpinWheel")).triggeredDamien == false)
        {
            ((PauseMenuEXTENDED) linda.GetComponent("PauseMenuEXTENDED")).canPause = false;
            ((SpinWheel) wheel5.GetComponent("SpinWheel")).triggeredDamien = true;
            StartCoroutine(MoveDelay());
        }
    }

    /// <summary>
    /// Timings stack: the animation starts at 0.06 s, footsteps at 0.18 s, movement at 0.16 s and
    /// the sting at 0.26 s, with the scream at about 0.78 s.
    /// </summary>
    public virtual IEnumerator MoveDelay()
    {
        StartCoroutine(((FluorescentFlicker) lightsObject.GetComponent(typeof(FluorescentFlicker))).ScareFlickerSequence());
        yield return new WaitForSeconds(0.06F);
        animateTime = true;
        StartCoroutine(StepsDelay());
        yield return new WaitForSeconds(0.1F);
        moveForward = true;
        yield return new WaitForSeconds(0.1F);
        StartCoroutine(StingDelay());
    }

    public virtual IEnumerator StepsDelay()
    {
        yield return new WaitForSeconds(0.12F);
        ((AudioSource) GetComponent(typeof(AudioSource))).Play();
    }

    public virtual IEnumerator StingDelay()
    {
        horrorStrings.Play();
        yield return new WaitForSeconds(0.516F);
        lindaScream.Play();
        // Turning the component off stops Update, so the forward movement stops.
        enabled = false;
    }

    public virtual void Main()
    {
        ((Animation) GetComponent(typeof(Animation)))["run_forward_lean"].speed = 1.4F;
    }
}
