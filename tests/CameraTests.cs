/*
 * Drives camera and audio components through the shared Engine clock and checks their timing. The
 * tests cover footstep clips chosen by floor flags, field-of-view easing on death, a
 * cleaver-triggered camera shake with its control lockout, repeated and constant shakes,
 * mouse-shake counting and the frame-rate readout. Each test builds objects with Build, advances
 * time with Engine.Run or Engine.Frame, then asserts on component state. Shaken and MaxSwing are
 * shared by the shake tests: one wires up an armed shake and a cleaver, the other measures how far
 * the camera swings.
 */
using System;
using UnityEngine;
using Xunit;

public class CameraTests : EngineTest
{
    [Fact]
    public void StepEventsPlayAClipOfTheFloorsSet()
    {
        var go = Build.Obj("Linda");
        var source = go.AddComponent<AudioSource>();
        var steps = go.AddComponent<Footsteps3>();
        AudioClip hard = Build.Clip("hard"), carpet = Build.Clip("carpet"), cement = Build.Clip("cement");
        steps.footstepSounds1 = new[] { hard };
        steps.footstepSounds2 = new[] { carpet };
        steps.footstepSounds3 = new[] { cement };
        var walk = new AnimationClip { name = "walk", length = 1f, wrapMode = WrapMode.Loop };
        // The looping clip is 1 second long with one event at 0.5, so each later full second of
        // running crosses exactly one more event.
        walk.AddEvent(new AnimationEvent { time = 0.5f, functionName = "PlayStep", intParameter = 1 });
        var anim = go.AddComponent<Animation>();
        anim.AddClip(walk, "walk");
        anim.Play("walk");
        // At 0.6 seconds the event at 0.5 has fired once, with only the default hard-floor flag
        // set.
        Engine.Run(0.6f);
        Assert.Equal(new[] { hard }, source.oneShots);
        steps.onHardFloor = false;
        steps.onCarpet = true;
        Engine.Run(1f);
        Assert.Equal(new[] { hard, carpet }, source.oneShots);
        steps.onCement = true;
        // The next event, at 2.5, fires with both onCarpet and onCement set, and the test expects
        // it to play both clips, carpet then cement.
        Engine.Run(1f);
        Assert.Equal(new[] { hard, carpet, carpet, cement }, source.oneShots);
    }

    [Fact]
    public void DeadEasesTheFieldOfViewTo90()
    {
        var cam = Build.Obj("cam").AddComponent<Camera>();
        var fov = cam.gameObject.AddComponent<ChaseFOV>();
        // Half a second without the dead flag leaves the default 60 untouched.
        Engine.Run(0.5f);
        Assert.Equal(60f, cam.fieldOfView);
        fov.dead = true;
        // A single frame moves the view only part of the way, to about 64–66, so the change eases
        // rather than jumps; a further second brings it to 90 from below.
        Engine.Frame();
        Assert.InRange(cam.fieldOfView, 64f, 66f);
        Engine.Run(1f);
        Assert.InRange(cam.fieldOfView, 89.9f, 90f);
    }

    /// <summary>
    /// Builds a Player whose camera shake has shockTime set, plus a cleaver aimed at Linda that can
    /// hit and has an audio source. One frame then runs before the tuple is returned, so tests
    /// start from a running scene.
    /// </summary>
    static (Player, CameraShake, Cleaver) Shaken()
    {
        var p = new Player();
        var shake = p.cam.GetComponent<CameraShake>();
        shake.shockTime = true;
        var cleaver = Build.Obj("cleaver").AddComponent<Cleaver>();
        cleaver.player = p.linda;
        cleaver.canHit = true;
        Build.Audio(cleaver.gameObject);
        Engine.Frame();
        return (p, shake, cleaver);
    }

    static float MaxSwing(Transform cam, float seconds)
    {
        float max = 0;
        // Whole frames are stepped until the elapsed time reaches seconds, so the span rounds up
        // to a multiple of Engine.frameTime; only the absolute sideways x offset is tracked.
        for (float t = 0; t < seconds; t += Engine.frameTime) { Engine.Frame(); max = Math.Max(max, Math.Abs(cam.localPosition.x)); }
        return max;
    }

    [Fact]
    public void CleaverHitShakesTheCameraAndTakesControlFor04Seconds()
    {
        var (p, shake, cleaver) = Shaken();
        var look = p.cam.GetComponent<SimpleSmoothMouseLook>();
        // A Player-tagged trigger entering the armed cleaver must turn off movement, mouse look
        // and the camera animation in the same call.
        cleaver.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        Assert.Equal((false, false, false), (p.controls.canControl, look.enabled, p.camAnim.enabled));
        float first = MaxSwing(p.cam.transform, 0.13f);
        Assert.InRange(first, 0.7f, 0.8f);
        // The swing shrinks over the next 0.2 seconds, and control is still off about 0.33 seconds
        // in.
        Assert.InRange(MaxSwing(p.cam.transform, 0.2f), 0.1f, 0.45f);
        Assert.False(p.controls.canControl);
        Engine.Run(0.1f);
        // After another 0.1 seconds, past the 0.4 second lockout, all three are restored together.
        Assert.Equal((true, true, true), (p.controls.canControl, look.enabled, p.camAnim.enabled));
        Assert.InRange(MaxSwing(p.cam.transform, 0.3f), 0.001f, 0.11f);
        Engine.Run(0.8f);
        // Once the shake has died out, the camera is back exactly at its rest offset of 1.6 above
        // the player.
        Assert.Equal(new Vector3(0, 1.6f, 0), p.cam.transform.localPosition);
    }

    [Fact]
    public void ShakeLeavesControlOffWhenDeadOrInTheBloodFanRoom()
    {
        var (p, shake, cleaver) = Shaken();
        var look = p.cam.GetComponent<SimpleSmoothMouseLook>();
        shake.isDead = true;
        shake.shockTime = false;
        // With isDead set and shockTime cleared, Shake must still leave all three controls off.
        shake.StartCoroutine(shake.Shake());
        Engine.Run(0.5f);
        Assert.Equal((false, false, false), (p.controls.canControl, look.enabled, p.camAnim.enabled));

        shake.isDead = false;
        p.controls.canControl = look.enabled = p.camAnim.enabled = true;
        // In the blood fan room with shockAmount 0.1, the peak swing over two seconds is expected
        // between 0.09 and 0.1. Movement and the camera animation stay off, but mouse look stays
        // on.
        shake.shockTime = shake.inBloodFanRoom = true;
        shake.shockAmount = 0.1f;
        shake.StartCoroutine(shake.Shake());
        Assert.InRange(MaxSwing(p.cam.transform, 2f), 0.09f, 0.1f);
        Assert.Equal((false, true, false), (p.controls.canControl, look.enabled, p.camAnim.enabled));
    }

    [Fact]
    public void ShakeContinuousShakesAgainEvery14Seconds()
    {
        var (p, shake, _) = Shaken();
        shake.StartCoroutine("ShakeContinuous");
        Assert.True(MaxSwing(p.cam.transform, 0.2f) > 0.7f);
        Engine.Run(1f);
        // About 1.2 to 1.35 seconds after the start the camera is still, and by about 1.55 it
        // swings hard again, which matches a 1.4 second period.
        Assert.True(MaxSwing(p.cam.transform, 0.15f) < 0.01f);
        Assert.True(MaxSwing(p.cam.transform, 0.2f) > 0.7f);
        shake.StopCoroutine("ShakeContinuous");
        Engine.Run(1.4f);
        // After the coroutine is stopped and a full period has passed, not even a trace of motion
        // remains.
        Assert.True(MaxSwing(p.cam.transform, 0.2f) == 0f);
    }

    [Fact]
    public void Shake2JittersThenStopsAndShakeConstantKeepsOn()
    {
        var cam = Build.Obj("cam", "MainCamera");
        cam.AddComponent<Camera>();
        var anim = Build.Anim(cam, 1f, "bob");
        var shake = cam.AddComponent<CameraShake2>();
        // The first frame lets CameraShake2 find the object tagged MainCamera.
        Engine.Frame();
        Assert.Same(cam, shake.mainCam);
        shake.Shake();
        Assert.False(anim.enabled);
        Engine.Frame();
        Quaternion a = cam.transform.localRotation;
        Engine.Frame();
        // During the shake the bob animation is off and the x rotation changes from frame to
        // frame.
        Assert.NotEqual(a.x, cam.transform.localRotation.x);
        Engine.Run(0.3f);
        Assert.True(anim.enabled);
        Assert.Equal(0f, shake.shake_intensity);
        a = cam.transform.localRotation;
        Engine.Run(0.2f);
        // After the jitter ends, the x, z and w rotation components are compared and must hold
        // still.
        Assert.Equal((a.x, a.z, a.w), (cam.transform.localRotation.x, cam.transform.localRotation.z, cam.transform.localRotation.w));

        shake.ShakeConstant();
        Engine.Run(1f);
        Assert.False(anim.enabled);
        // ShakeConstant keeps the intensity at 0.04 after a full second, and the bob stays off.
        Assert.Equal(.04f, shake.shake_intensity);
        a = cam.transform.localRotation;
        Engine.Frame();
        Assert.NotEqual(a.x, cam.transform.localRotation.x);
        shake.canDecay = true;
        Engine.Run(0.1f);
        // With canDecay set, the intensity drains to zero or below within 0.1 seconds.
        Assert.True(shake.shake_intensity <= 0);
    }

    [Fact]
    public void MouseShakeCountsFastLeftReversalsAndDrains()
    {
        var shake = Build.Obj("mouse shake").AddComponent<MouseShake>();
        // Sets the horizontal mouse position once per frame, one frame per value, at a fixed
        // height of 300.
        void Mouse(params float[] xs) { foreach (float x in xs) { Input.mousePosition = new Vector3(x, 300); Engine.Frame(); } }
        Mouse(600, 700, 680);
        // Without shakeTime, back-and-forth motion is not counted at all.
        Assert.Equal(0f, shake.shakeCounter);
        shake.shakeTime = true;
        Mouse(600, 700, 690, 700, 670);
        // The test expects this run of moves to count as about one.
        Assert.InRange(shake.shakeCounter, 0.9f, 1f);
        Mouse(700, 600);
        Assert.InRange(shake.shakeCounter, 1.9f, 2f);
        Engine.Run(1f);
        // The counter drains at roughly one per second, and after two more seconds it sits at zero
        // or a hair below.
        Assert.InRange(shake.shakeCounter, 0.9f, 1f);
        Engine.Run(1.1f);
        Assert.InRange(shake.shakeCounter, -0.02f, 0f);
    }

    [Fact]
    public void FpsShowsTheFrameRateEveryHalfSecondOrTurnsOff()
    {
        var text = Build.Obj("fps").AddComponent<GUIText>();
        text.gameObject.AddComponent<FPS>();
        Engine.Run(0.45f);
        Assert.True(string.IsNullOrEmpty(text.text));
        Engine.Run(0.07f);
        // The first update lands just past half a second and shows the engine's fixed frame rate
        // with two decimals.
        Assert.Equal("60.00", text.text);

        var bare = Build.Obj("no text").AddComponent<FPS>();
        Engine.Frame();
        // An FPS component without a GUIText disables itself on its first frame.
        Assert.False(bare.enabled);
    }
}
