/*
 * xUnit tests for the wheel puzzle, run against the simulated engine with scripted mouse input.
 * Wheel builds a SpinWheel together with a LookAtWheel-style component and all of its linked
 * objects, then reports the player as being in its trigger zone. Press, Release and DragTo advance
 * frames while mouse state is held. Tests then check rotation values, the depth at which each
 * layout connects, and the side effects of connecting. Because Wheel reassigns spin and device, a
 * test that calls it twice works against the newest wheel.
 */
using System;
using UnityEngine;
using Xunit;

public class WheelTests : EngineTest
{
    Player p;
    Pursuer d;
    SpinWheel spin;
    HeadCrusher device;
    /// <summary>
    /// Each test gets a new Player and a Pursuer placed 60 units along x.
    /// </summary>
    public WheelTests() { p = new Player(); d = new Pursuer(p, new Vector3(60, 0, 0)); }

    /// <summary>
    /// HUD textures start disabled, so an enabled texture can only come from the wheel.
    /// </summary>
    static GUITexture Hud() { var t = Build.Obj("hud").AddComponent<GUITexture>(); t.enabled = false; return t; }
    /// <summary>
    /// Sets the mouse axis and holds the left button for one frame. The axis value stays set for
    /// later frames.
    /// </summary>
    void Press(float mouseX) { Input.SetAxis("Mouse X", mouseX); Input.SetMouseButton(0, true); Engine.Frame(); }
    static void Release() { Input.SetMouseButton(0, false); Engine.Frame(); }
    /// <summary>
    /// Steps frames until oldRotationValue is at or below the target. The 2000-frame cap stops a
    /// wheel that never gets there from hanging the test.
    /// </summary>
    void DragTo(float value) { for (int i = 0; i < 2000 && spin.oldRotationValue > value; i++) Engine.Frame(); }

    /// <summary>
    /// Returned as dynamic so both wheel types share one wiring path, whichever field set they
    /// declare.
    /// </summary>
    dynamic Wheel(Type kind)
    {
        spin = Build.Audio().gameObject.AddComponent<SpinWheel>();
        dynamic w = spin.gameObject.AddComponent(kind);
        (w.linda, w.damien, w.crosshairs, w.arrows, w.hand) = (p.linda, d.damien, Hud(), Hud(), new Texture2D());
        (w.theCircuit, w.circuitLight) = (Build.Obj("circuit"), Build.Obj("light").AddComponent<MeshRenderer>().gameObject);
        (w.greenLightMaterial, w.connectedSound) = (new Material(), Build.Audio());
        (device = Build.Obj("crusher").AddComponent<HeadCrusher>()).enabled = false;
        (w.killDevice, w.killDeviceScriptName) = (device.gameObject, "HeadCrusher");
        Animation radio = Build.Anim(Build.Audio().gameObject, 1f, "radio_in_out");
        radio.gameObject.AddComponent<RadioStatic>().damienManagerObj = d.manager;
        (w.radioStatic, w.activateObjects, w.objectsToActivate) = (radio.GetComponent<AudioSource>(), true, new[] { Build.Obj("on") });
        // Starts inactive so a test can detect activation when the wheel connects.
        w.objectsToActivate[0].SetActive(false);
        // Entering both the Player and Sight triggers, then stepping a frame, makes a press count.
        // Leaving the Player trigger stops presses from registering.
        spin.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        spin.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Engine.Frame();
        return w;
    }

    [Fact]
    public void SpinWheelTurnedRightConnectsAtMinus6000()
    {
        LookAtWheel w = Wheel(typeof(LookAtWheel));
        Press(-1);
        // With Mouse X at -1 held for 0.1s, the rotation settles at -200 and the wheel reports no
        // click.
        Engine.Run(0.1f); Assert.True(spin.oldRotationValue == -200 && !spin.clickedDown);
        Release();
        Press(2);
        // One more frame at Mouse X 2 moves newRotationValue from -200 to -220, shown as a z angle
        // of 10 degrees.
        Engine.Frame(); Assert.Equal(-220, spin.newRotationValue);
        Assert.Equal(10, spin.transform.eulerAngles.z, 2);
        DragTo(-2900);
        // The circuit rises as the wheel turns: between 0.01 and 0.4 at -2900, and no lower by
        // -5900.
        float low = w.theCircuit.transform.localPosition.y;
        Assert.InRange(low, 0.01f, 0.4f);
        DragTo(-5900); Assert.InRange(w.theCircuit.transform.localPosition.y, low, 0.6f);
        d.ai.HearPlayer();
        Assert.True(d.ai.hearsPlayer && !spin.connected);
        // Reaching -6000 connects the wheel, triggers the crusher once, and clears the Pursuer's
        // hearing.
        DragTo(-6000); Assert.True(spin.connected && w.connected && device.connections == 1 && !d.ai.hearsPlayer);
        Engine.Run(0.1f); Assert.Same(w.greenLightMaterial, w.circuitLight.GetComponent<Renderer>().sharedMaterial);
    }

    [Theory, InlineData(typeof(LookAtWheel)), InlineData(typeof(LookAtWheel2))]
    public void PressTakesTheMouseInTheZoneAndConnectCounts(Type kind)
    {
        dynamic w = Wheel(kind);
        var look = p.cam.GetComponent<SimpleSmoothMouseLook>();
        Press(0); Assert.Same(w.hand, Cursor.texture);
        Assert.True(Cursor.visible && w.arrows.enabled && spin.clickedDown && !look.enabled && !p.controls.canControl && !w.crosshairs.enabled);
        Release(); Assert.True(look.enabled && p.controls.canControl && w.crosshairs.enabled && !Cursor.texture);
        Assert.False(Cursor.visible || w.arrows.enabled || spin.clickedDown);
        spin.SendMessage("OnTriggerExit", Build.Trigger("Player"));
        // Outside the zone a press neither takes control from the player nor registers a click.
        Press(0); Assert.True(p.controls.canControl && !w.inZone && !spin.inZone && !spin.clickedDown);
        Release();
        spin.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        Press(100);
        DragTo(-6000); Assert.True(w.objectsToActivate[0].activeSelf && device.connections == 1);
        Engine.Run(0.1f); Assert.True(w.connectedSound.isPlaying && p.controls.canControl && look.enabled);
        // LookAtWheel signals through RadioStatic.radioIn, while LookAtWheel2 plays the radio
        // animation directly.
        Assert.True(kind == typeof(LookAtWheel) ? w.radioStatic.GetComponent<RadioStatic>().radioIn : w.radioStatic.GetComponent<Animation>().IsPlaying("radio_in_out"));
    }

    [Fact]
    public void LayoutsConnectAtTheirOwnDepths()
    {
        LookAtWheel w = Wheel(typeof(LookAtWheel));
        w.firstButtonPuzzle = w.headCrusherScene = true;
        Animation door = Build.Anim(w.doorToOpen = Build.Obj("door"), 1f, "metal_door_open");
        Press(100);
        // This layout connects at -4500 without touching the crusher. The door starts between
        // 0.65s and 0.75s later.
        DragTo(-4500); Assert.True(spin.connected && device.connections == 0);
        Engine.Run(0.65f); Assert.False(door.isPlaying);
        Engine.Run(0.1f); Assert.True(door.isPlaying);
        Release();
        w = Wheel(typeof(LookAtWheel));
        w.pieceMakersScene = w.pieceMakersRoom = true;
        var scene = Build.Obj("scene").AddComponent<PieceMakersScene>();
        (scene.enabled, w.pieceMakersSceneObject) = (false, scene.gameObject);
        Press(50);
        // The piece-makers layout connects between -8500 and -9000 and reaches the scene instead
        // of the crusher.
        DragTo(-8500); Assert.False(spin.connected);
        DragTo(-9000); Assert.True(scene.connections == 1 && device.connections == 0);
    }

    [Fact]
    public void NoisyTurningMakesDamienHearAndAHitOrDeathReleases()
    {
        LookAtWheel w = Wheel(typeof(LookAtWheel));
        w.firstButtonPuzzle = true;
        Press(0.5f);
        // While firstButtonPuzzle is set, 3s of turning stays silent. Clearing it lets the Pursuer
        // hear within one frame.
        Engine.Run(3f); Assert.False(d.ai.hearsPlayer);
        w.firstButtonPuzzle = false;
        Engine.Frame(); Assert.True(d.ai.hearsPlayer && w.arrows.enabled);
        p.health.gotHitNotifier = true;
        // A hit hides the arrows and cursor but the wheel can still turn. Death in the next step
        // disables turning.
        Engine.Frame(); Assert.True(!w.arrows.enabled && !Cursor.visible && w.canTurn);
        p.cam.GetComponent<CameraShake>().isDead = true;
        Engine.Frame(); Assert.False(w.canTurn);
    }

    [Fact]
    public void RunOnSpaceScaresPastMinus2000()
    {
        Wheel(typeof(LookAtWheel));
        var lights = Build.Obj("lights").AddComponent<FluorescentFlicker>();
        lights.enabled = false;
        var l = new Light[5];
        for (int i = 0; i < 5; i++) (l[i] = Build.Audio().gameObject.AddComponent<Light>()).enabled = false;
        (lights.light1, lights.light2, lights.light3, lights.light4, lights.light5) = (l[0], l[1], l[2], l[3], l[4]);
        lights.lightOnSounds = new[] { lights.lightOff = Build.Clip("on") };
        lights.wheelMaterial = lights.fluorescentMaterial = lights.overheadLightMaterial = new Material();
        lights.oldSheet = lights.newDamien = lights.newFallingSheet = Build.Obj("sheet");
        (lights.runningFigureColliders, lights.nervousBass) = (new Collider[0], Build.Audio());
        AudioSource steps = Build.Audio(p.linda);
        Animation anim = Build.Anim(p.linda, 1f, "run_forward_lean");
        var run = p.linda.AddComponent<RunOnSpace>();
        (run.wheel5, run.linda, run.lightsObject, run.horrorStrings, run.lindaScream) = (spin.gameObject, p.linda, lights.gameObject, Build.Audio(), Build.Audio());
        Press(10);
        // At -2000 nothing has fired yet. The following frame triggers the scare, the fifth light
        // and the first light's sound.
        DragTo(-2000); Assert.False(spin.triggeredDamien || l[4].enabled);
        Engine.Frame(); Assert.True(spin.triggeredDamien && l[4].enabled && l[0].GetComponent<AudioSource>().isPlaying && !p.pause.canPause);
        Engine.Run(0.3f); Assert.True(anim.IsPlaying("run_forward_lean") && run.moveForward && p.linda.transform.position.z > 0);
        Assert.True(steps.isPlaying && run.horrorStrings.isPlaying && run.enabled);
        // By 0.8s the scream plays and RunOnSpace has disabled itself.
        Engine.Run(0.5f); Assert.True(run.lindaScream.isPlaying && !run.enabled);
    }
}
