using System;
using UnityEngine;
using Xunit;

public class WheelTests : EngineTest
{
    Player p;
    Pursuer d;
    SpinWheel spin;
    HeadCrusher device;
    public WheelTests() { p = new Player(); d = new Pursuer(p, new Vector3(60, 0, 0)); }

    static GUITexture Hud() { var t = Build.Obj("hud").AddComponent<GUITexture>(); t.enabled = false; return t; }

    /// <summary>A wheel (SpinWheel and a LookAtWheel or LookAtWheel2) counting for a HeadCrusher, the player in its zone and looking.</summary>
    dynamic Wheel(Type kind)
    {
        var go = Build.Obj("wheel");
        Build.Audio(go).volume = 0;
        spin = go.AddComponent<SpinWheel>();
        dynamic w = go.AddComponent(kind);
        w.linda = p.linda; w.damien = d.damien;
        w.crosshairs = Hud(); w.arrows = Hud(); w.hand = new Texture2D();
        w.theCircuit = Build.Obj("circuit");
        w.circuitLight = Build.Obj("light").AddComponent<MeshRenderer>().gameObject;
        w.greenLightMaterial = new Material();
        w.connectedSound = Build.Audio();
        device = Build.Obj("crusher").AddComponent<HeadCrusher>();
        device.enabled = false;
        w.killDevice = device.gameObject; w.killDeviceScriptName = "HeadCrusher";
        AudioSource radio = Build.Audio(null, 1f, "static");
        radio.gameObject.AddComponent<RadioStatic>().damienManagerObj = d.manager;
        Build.Anim(radio.gameObject, 1f, "radio_in_out");
        w.radioStatic = radio;
        w.activateObjects = true;
        w.objectsToActivate = new[] { Build.Obj("on") };
        w.objectsToActivate[0].SetActive(false);
        go.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        go.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Engine.Frame();
        return w;
    }

    void Press(float mouseX) { Input.SetAxis("Mouse X", mouseX); Input.SetMouseButton(0, true); Engine.Frame(); }
    void DragTo(float value) { for (int i = 0; i < 2000 && spin.oldRotationValue > value; i++) Engine.Frame(); }

    [Fact]
    public void SpinWheelTurnedRightRaisesTheCircuitAndConnectsAtMinus6000()
    {
        LookAtWheel w = Wheel(typeof(LookAtWheel));
        Press(-1);
        Engine.Run(0.1f);
        Assert.Equal(-200, spin.oldRotationValue);
        Assert.False(spin.clickedDown);
        Input.SetMouseButton(0, false);
        Engine.Frame();
        Press(2);
        Engine.Frame();
        Assert.Equal(-220, spin.newRotationValue);
        Assert.Equal(10, spin.transform.eulerAngles.z, 2);
        DragTo(-2900);
        float low = w.theCircuit.transform.localPosition.y;
        Assert.InRange(low, 0.01f, 0.4f);
        DragTo(-5900);
        Assert.InRange(w.theCircuit.transform.localPosition.y, low, 0.6f);
        Assert.False(spin.connected);
        d.ai.HearPlayer();
        Assert.True(d.ai.hearsPlayer);
        DragTo(-6000);
        Assert.True(spin.connected && w.connected);
        Assert.Equal(1, device.connections);
        Assert.False(d.ai.hearsPlayer);
        Engine.Run(0.1f);
        Assert.Same(w.greenLightMaterial, w.circuitLight.GetComponent<Renderer>().sharedMaterial);
        Engine.Run(1f);
        Assert.True(w.theCircuit.transform.localPosition.y > 0.7f);
    }

    [Theory, InlineData(typeof(LookAtWheel)), InlineData(typeof(LookAtWheel2))]
    public void PressHandsTheMouseToTheWheelInItsZoneAndReleaseGivesItBack(Type kind)
    {
        dynamic w = Wheel(kind);
        var look = p.cam.GetComponent<SimpleSmoothMouseLook>();
        Assert.True(w.crosshairs.enabled);
        Press(0);
        Assert.Same(w.hand, Cursor.texture);
        Assert.True(Cursor.visible && Cursor.lockState == CursorLockMode.None && w.arrows.enabled && spin.clickedDown);
        Assert.False(look.enabled || p.controls.canControl || w.crosshairs.enabled);
        Input.SetMouseButton(0, false);
        Engine.Frame();
        Assert.True(look.enabled && p.controls.canControl && w.crosshairs.enabled && Cursor.lockState == CursorLockMode.Locked);
        Assert.False(Cursor.visible || w.arrows.enabled || spin.clickedDown);
        Assert.Null(Cursor.texture);
        w.SendMessage("OnTriggerExit", Build.Trigger("Player"));
        Assert.False(w.inZone || spin.inZone);
        Press(0);
        Assert.True(p.controls.canControl);
        Assert.False(w.crosshairs.enabled || spin.clickedDown);
    }

    [Theory, InlineData(typeof(LookAtWheel)), InlineData(typeof(LookAtWheel2))]
    public void ConnectTurnsObjectsOnCountsPlaysTheRadioAndGivesControlBack(Type kind)
    {
        dynamic w = Wheel(kind);
        Press(100);
        DragTo(-6000);
        Assert.True(w.objectsToActivate[0].activeSelf);
        Assert.Equal(1, device.connections);
        Engine.Run(0.1f);
        Assert.True(w.connectedSound.isPlaying && p.controls.canControl && p.cam.GetComponent<SimpleSmoothMouseLook>().enabled);
        Assert.True(kind == typeof(LookAtWheel) ? w.radioStatic.GetComponent<RadioStatic>().radioIn : w.radioStatic.GetComponent<Animation>().IsPlaying("radio_in_out"));
    }

    [Fact]
    public void PuzzleAndSceneLayoutsConnectAtTheirOwnDepths()
    {
        LookAtWheel w = Wheel(typeof(LookAtWheel));
        w.firstButtonPuzzle = true;
        w.doorToOpen = Build.Obj("door");
        Animation door = Build.Anim(w.doorToOpen, 1f, "metal_door_open");
        w.headCrusherScene = true;
        Press(100);
        DragTo(-4500);
        Assert.True(spin.connected);
        Assert.Equal(0, device.connections);
        Engine.Run(0.65f);
        Assert.False(door.isPlaying);
        Engine.Run(0.1f);
        Assert.True(door.isPlaying);

        Input.SetMouseButton(0, false);
        Engine.Frame();
        w = Wheel(typeof(LookAtWheel));
        w.pieceMakersScene = w.pieceMakersRoom = true;
        var scene = Build.Obj("scene").AddComponent<PieceMakersScene>();
        scene.enabled = false;
        w.pieceMakersSceneObject = scene.gameObject;
        Press(50);
        DragTo(-8500);
        Assert.False(spin.connected);
        DragTo(-9000);
        Assert.Equal(1, scene.connections);
        Assert.Equal(0, device.connections);
    }

    [Fact]
    public void NoisyTurningOutsidePuzzleRoomsMakesDamienHearThePlayer()
    {
        LookAtWheel w = Wheel(typeof(LookAtWheel));
        w.firstButtonPuzzle = true;
        Press(0.5f);
        Engine.Run(3f);
        Assert.False(d.ai.hearsPlayer);
        w.firstButtonPuzzle = false;
        Engine.Frame();
        Assert.True(d.ai.hearsPlayer);
    }

    [Fact]
    public void AHitOrDeathReleasesTheWheel()
    {
        LookAtWheel w = Wheel(typeof(LookAtWheel));
        Press(0);
        p.health.gotHitNotifier = true;
        Engine.Frame();
        Assert.False(w.arrows.enabled || Cursor.visible);
        Assert.True(w.canTurn);
        p.health.gotHitNotifier = false;
        p.cam.GetComponent<CameraShake>().isDead = true;
        Engine.Frame();
        Assert.False(w.canTurn);
    }

    [Fact]
    public void RunOnSpaceStartsTheScareOncePastMinus2000()
    {
        LookAtWheel w = Wheel(typeof(LookAtWheel));
        var lights = Build.Obj("lights").AddComponent<FluorescentFlicker>();
        lights.enabled = false;
        Light[] l = new Light[5];
        for (int i = 0; i < 5; i++) { l[i] = Build.Audio(null, 1f, "hum").gameObject.AddComponent<Light>(); l[i].enabled = false; }
        (lights.light1, lights.light2, lights.light3, lights.light4, lights.light5) = (l[0], l[1], l[2], l[3], l[4]);
        lights.lightOnSounds = new[] { lights.lightOff = Build.Clip("on") };
        lights.wheelMaterial = lights.fluorescentMaterial = lights.overheadLightMaterial = new Material();
        lights.oldSheet = lights.newDamien = lights.newFallingSheet = Build.Obj("sheet");
        lights.runningFigureColliders = new Collider[0];
        lights.nervousBass = Build.Audio();
        AudioSource steps = Build.Audio(p.linda);
        var run = p.linda.AddComponent<RunOnSpace>();
        run.wheel5 = spin.gameObject; run.linda = p.linda; run.lightsObject = lights.gameObject;
        run.horrorStrings = Build.Audio(); run.lindaScream = Build.Audio();
        Build.Anim(p.linda, 1f, "run_forward_lean");
        Press(10);
        DragTo(-2000);
        Assert.False(spin.triggeredDamien || l[4].enabled);
        Engine.Frame();
        Assert.True(spin.triggeredDamien && l[4].enabled && l[0].GetComponent<AudioSource>().isPlaying);
        Assert.False(p.pause.canPause);
        Engine.Run(0.3f);
        Assert.True(p.linda.GetComponent<Animation>().IsPlaying("run_forward_lean") && run.moveForward);
        Assert.True(steps.isPlaying && run.horrorStrings.isPlaying && run.enabled);
        Engine.Run(0.5f);
        Assert.True(run.lindaScream.isPlaying);
        Assert.False(run.enabled);
    }
}
