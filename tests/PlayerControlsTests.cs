/*
 * Checks Linda's land and water movement, the wake-up hand-over, zoom, control switching and water
 * triggers, all through a Player fixture built from scratch for each test. Buttons are held with
 * Hold and stay held across Engine.Run calls until they are released. Each phase therefore changes
 * the held set first and then asserts on the cumulative position, the camera animation, the audio
 * or the control flags. Several tests depend on DisableControls and LindaControls1 sharing the
 * canControl flag, and the water test depends on the order of key edges.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class PlayerControlsTests : EngineTest
{
    /// <summary>
    /// Sets every named button to the same state, so one call can press or release a whole set of
    /// buttons.
    /// </summary>
    static void Hold(bool held, params string[] buttons) { foreach (string b in buttons) Input.SetButton(b, held); }

    [Fact]
    public void OnLandLindaWalksRunsStrafesAndIdles()
    {
        var p = new Player();
        Transform t = p.linda.transform;
        // Starting at y = 1 makes the first run also check that she falls to the ground.
        t.position = new Vector3(0, 1, 0);
        Hold(true, "Forward", "Backward");
        Engine.Run(0.5f);
        Assert.Equal(0f, t.position.y);
        // With Forward and Backward both held, she still moves +1 along z in 0.5 s, so Forward
        // wins.
        Assert.Equal(1f, t.position.z, 2);
        Assert.True(p.camAnim.IsPlaying("bob"));
        Assert.Equal(1f, p.camAnim["bob"].speed);
        Assert.Equal(0.3f, p.camAudio.volume);
        Assert.False(p.cam.GetComponent<ScreenSpaceAmbientOcclusion>().enabled);
        Hold(true, "Run");
        Engine.Run(0.5f);
        // Adding Run moves her a further 2.7 along z in 0.5 s. Bob speed rises to 1.6 and camera
        // audio volume to 1.
        Assert.Equal(3.7f, t.position.z, 2);
        Assert.Equal(1.6f, p.camAnim["bob"].speed);
        Assert.Equal(1f, p.camAudio.volume);
        Hold(false, "Forward");
        Hold(true, "Right");
        Engine.Run(0.5f);
        // With Backward, Right and Run held for 0.5 s she moves +1 along x and -1 along z from (0,
        // 0, 3.7).
        Assert.True(Vector3.Distance(new Vector3(1, 0, 2.7f), t.position) < 0.01f);
        Hold(false, "Run", "Right");
        Hold(true, "Left");
        Engine.Run(0.5f);
        // Dropping Run and switching to Left moves her only -0.5 along x, while Backward still
        // takes 1 off z.
        Assert.True(Vector3.Distance(new Vector3(0.5f, 0, 1.7f), t.position) < 0.01f);
        Hold(false, "Backward", "Left");
        Engine.Frame();
        Assert.True(p.camAnim.IsPlaying("idle_2"));
        Hold(true, "Forward");
        p.controls.canControl = false;
        p.controls.lowerGravity = true;
        t.position = new Vector3(0, 1, 0);
        Engine.Run(0.5f);
        // Without control the held Forward does nothing. With lowerGravity she falls only to 0.5
        // in the 0.5 s that took her to 0 at the start.
        Assert.Equal(new Vector3(0, 0.5f, 0), t.position);
        Assert.True(p.camAnim.IsPlaying("idle_2"));
    }

    [Fact]
    public void WakeUpHandsOverControlAfterTheClip()
    {
        var p = new Player();
        // The 3 s wake_up clip sets the hand-over time: the checks at 2.9 s and 3.1 s bracket its
        // end.
        Build.Anim(p.cam, 3f, "wake_up");
        var look = p.cam.GetComponent<SimpleSmoothMouseLook>();
        look.enabled = false;
        p.controls.delayControlsAtStart = true;
        p.controls.canControl = false;
        p.pause.canPause = false;
        // Quality level 3 is chosen so that the ambient occlusion and motion effects are switched
        // on during the wake-up.
        QualitySettings.SetQualityLevel(3);
        Hold(true, "Forward");
        Engine.Run(2.9f);
        Assert.True(p.cam.GetComponent<ScreenSpaceAmbientOcclusion>().enabled);
        Assert.True(p.cam.GetComponent<AmplifyMotionEffect>().enabled);
        Assert.False(p.controls.canControl);
        Assert.True(p.cam.GetComponent<MotionBlur>().enabled);
        // Forward is held throughout, but she cannot move until the clip ends.
        Assert.Equal(0f, p.linda.transform.position.z);
        Engine.Run(0.2f);
        Assert.True(p.controls.canControl);
        Assert.True(p.controls.blackBars.GetComponent<Animation>().IsPlaying("bars_out"));
        Assert.False(p.cam.GetComponent<MotionBlur>().enabled);
        Assert.True(look.enabled);
        Assert.True(p.pause.canPause);
        // Control, the bars_out animation, mouse look and pausing are all restored together, and
        // the held Forward then moves her.
        Assert.True(p.linda.transform.position.z > 0);
    }

    [Fact]
    public void MiddleButtonZoomsInAndBack()
    {
        var p = new Player();
        var cam = p.cam.GetComponent<Camera>();
        var vignette = p.cam.GetComponent<VignetteAndChromaticAberration>();
        // 0.2 is the resting blur that the zoom must restore afterwards.
        vignette.blur = 0.2f;
        Input.SetMouseButton(2, true);
        Engine.Run(1f);
        // One second of middle button narrows the field of view to between 24.1 and 25 and raises
        // the blur to 0.6.
        Assert.InRange(cam.fieldOfView, 24.1f, 25f);
        Assert.Equal(0.6f, vignette.blur);
        Input.SetMouseButton(2, false);
        Engine.Run(1f);
        // One second after release the field of view is back between 57 and 57.9.
        Assert.InRange(cam.fieldOfView, 57f, 57.9f);
        Assert.Equal(0.2f, vignette.blur);
        // A zoom cut short by a loss of control leaves no blur behind.
        Input.SetMouseButton(2, true);
        Engine.Frame();
        // AllControls(0) lands one frame into the zoom, while the button is still held.
        p.linda.GetComponent<DisableControls>().AllControls(0);
        Engine.Frame();
        Assert.Equal(0.2f, vignette.blur);
    }

    [Fact]
    public void InWaterLindaWadesDivesSwimsAndResurfaces()
    {
        var p = new Player();
        Build.Anim(p.cam, 1f, "idle_underwater");
        LindaControls1 c = p.controls;
        var water = Build.Obj("water").AddComponent<InWaterTrigger>();
        water.linda = p.linda;
        water.isWaterTrigger2 = true;
        water.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        Hold(true, "Forward");
        Engine.Run(0.5f);
        // Wading covers 0.65 units in 0.5 s.
        Assert.Equal(0.65f, p.linda.transform.position.z, 2);
        Hold(true, "Run");
        Engine.Run(0.5f);
        // Running in water adds 2.4 units in 0.5 s.
        Assert.Equal(3.05f, p.linda.transform.position.z, 2);
        Hold(false, "Forward", "Run");
        // Ctrl releases and then presses left ctrl across two frames, so each call produces a
        // fresh key-down edge however the key was left.
        void Ctrl() { Input.SetKey("left ctrl", false); Engine.Frame(); Input.SetKey("left ctrl", true); Engine.Frame(); }
        Ctrl();
        Assert.False(c.canControl);
        // The first dive takes control away and shows a prompt before anything else happens.
        Assert.Equal("Damnit... I'm really doing this, aren't I?", c.promptText.text);
        Engine.Run(2.9f);
        Assert.False(c.takeBreathSound.isPlaying);
        Engine.Run(0.15f);
        Assert.Equal("", c.promptText.text);
        // The breath starts between 2.9 s and 3.05 s after the dive key, and the prompt clears at
        // the same time.
        Assert.True(c.takeBreathSound.isPlaying);
        Engine.Run(0.2f);
        Assert.True(c.isSubmerging);
        Engine.Run(1f);
        // About 1.25 s after the breath she is fully under, control is back and the water lapping
        // is muted.
        Assert.True(c.isUnder && c.canControl && c.waterLapping.mute);
        Assert.False(c.isSubmerging);
        Hold(true, "Forward");
        Engine.Run(1f);
        // One second of Forward underwater brings swimSpeed to 1.2–1.3.
        Assert.InRange(c.swimSpeed, 1.2f, 1.3f);
        Ctrl();
        Assert.False(c.isUnder);
        Assert.True(c.isResurfacing && c.waterLapping.mute);
        Ctrl();
        // Pressing ctrl again while she is resurfacing starts no dive and does not give control
        // back.
        Assert.False(c.isSubmerging || c.canControl);
        Engine.Run(1.1f);
        // Resurfacing ends within 1.1 s and unmutes the lapping.
        Assert.False(c.isResurfacing || c.waterLapping.mute);
        Assert.True(c.canControl);
        Ctrl();
        Assert.True(c.isSubmerging);
        // Later dives start at once, with no prompt.
        Assert.Equal("", c.promptText.text);
        water.SendMessage("OnTriggerExit", Build.Trigger("Player"));
        Assert.False(c.isInWater);
    }

    [Fact]
    public void WaterTriggerSoundsOnlyForThePlayer()
    {
        var p = new Player();
        var water = Build.Obj("water").AddComponent<InWaterTrigger>();
        water.linda = p.linda;
        water.isWaterTrigger1 = true;
        water.getInWaterSound = Build.Audio();
        water.getOutOfWaterSound = Build.Audio();
        // A collider tagged Sight must not set off the water sounds, and only the Player tag does.
        water.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Assert.False(water.getInWaterSound.isPlaying);
        water.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        Assert.True(water.getInWaterSound.isPlaying);
        // The first water trigger plays its sounds but leaves isInWater unset. The second trigger
        // in the previous test is the one that sets it.
        Assert.False(p.controls.isInWater);
        water.SendMessage("OnTriggerExit", Build.Trigger("Player"));
        Assert.True(water.getOutOfWaterSound.isPlaying);
    }

    [Fact]
    public void CheckStatusGivesControlBackOnce()
    {
        var p = new Player();
        LindaControls1 c = p.controls;
        // One frame first lets the controls run a frame before the status check.
        Engine.Frame();
        c.enabled = false;
        p.linda.SendMessage("CheckStatus");
        Assert.True(c.enabled);
        // CheckStatus re-enables the disabled component but does not give control back.
        Assert.False(c.canControl);
        Engine.Run(0.15f);
        Assert.True(c.enabled);
        Engine.Run(0.1f);
        // The component switches off again between 0.15 s and 0.25 s later and records
        // changedStatus.
        Assert.False(c.enabled);
        Assert.True(c.changedStatus);
        p.linda.SendMessage("CheckStatus");
        // While changedStatus is set, a second CheckStatus does nothing.
        Assert.False(c.enabled);
        c.enabled = true;
        Engine.Frame();
        Assert.True(c.canControl);
        // Re-enabling by hand gives control back on the next frame and clears changedStatus.
        Assert.False(c.changedStatus);
        c.canControl = false;
        Engine.Frame();
        // After that, control is not given back again, which is the "once" in the test name.
        Assert.False(c.canControl);
    }

    [Fact]
    public void AllControlsSwitchesMovementAndLook()
    {
        var p = new Player();
        var off = p.linda.GetComponent<DisableControls>();
        var look = p.cam.GetComponent<SimpleSmoothMouseLook>();
        off.AllControls(0);
        Assert.False(p.controls.canControl || look.enabled);
        off.AllControls(1);
        // Mode 0 turns movement and look off, and mode 1 turns both on.
        Assert.True(p.controls.canControl && look.enabled);
        off.AllControls(2);
        Hold(true, "Forward");
        Engine.Run(0.5f);
        Assert.False(p.controls.canControl);
        Assert.True(look.enabled);
        // Mode 2 keeps look and blocks movement, so the held Forward leaves z at 0.
        Assert.Equal(0f, p.linda.transform.position.z);
        off.AllControls(3);
        Engine.Run(0.5f);
        Assert.True(p.linda.transform.position.z > 0);
        off.AllControls(0);
        off.AllControls(3);
        Assert.True(p.controls.canControl);
        // Mode 3 turns look off outright rather than leaving it as it was, as the call straight
        // after mode 0 shows.
        Assert.False(look.enabled);
    }
}
