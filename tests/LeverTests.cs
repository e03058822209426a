using UnityEngine;
using Xunit;

/// <summary>Stands for a trap script (HeadCrusher, BloodFan) that levers call by name: records the calls.</summary>
public class TrapCalls : MonoBehaviour
{
    public string calls = "";
    public void StartSequenceDelay() => calls += "StartSequenceDelay ";
    public void MusicDelay() => calls += "MusicDelay ";
    public void Activate() => calls += "Activate ";
    public void VictimFate(int fate) => calls += "VictimFate" + fate + " ";
    public void KillVictimManual() => calls += "KillVictimManual ";
}

public class LeverTests : EngineTest
{
    Player p;
    Pursuer d;
    Material red = new Material(), green = new Material();
    public LeverTests() { p = new Player(); d = new Pursuer(p, new Vector3(1000, 0, 0)); }

    static GameObject Anim(params string[] clips) { var go = Build.Obj(clips[0]); Build.Anim(go, 1f, clips); return go; }
    static bool Plays(GameObject go, string clip) => go.GetComponent<Animation>().IsPlaying(clip);
    static void Click() { Input.SetMouseButton(0, true); Engine.Frame(); Input.SetMouseButton(0, false); }

    /// <summary>A lever whose "lever_up" clip calls OpenDoor(1) at 0.1 s and OpenDoor(2) at 0.4 s; the player looks at it.</summary>
    Lever Make(string name = "lever")
    {
        var go = Build.Obj(name);
        Build.Audio(go, 1f, "clunk");
        var clip = new AnimationClip { name = "lever_up", length = 0.5f };
        clip.AddEvent(new AnimationEvent { time = 0.1f, functionName = "OpenDoor", intParameter = 1 });
        clip.AddEvent(new AnimationEvent { time = 0.4f, functionName = "OpenDoor", intParameter = 2 });
        go.AddComponent<Animation>().AddClip(clip, "lever_up");
        var lever = go.AddComponent<Lever>();
        lever.linda = p.linda;
        lever.damien = d.damien;
        lever.theDoor = Anim("metal_door_open");
        lever.lightsToChangeMaterialOf = new[] { Build.Obj("lamp").AddComponent<MeshRenderer>().gameObject };
        lever.lightRedMaterial = red;
        lever.lightGreenMaterial = green;
        var wheel = Build.Obj("wheel");
        wheel.AddComponent<SpinWheel>().canTurn = false;
        var look = wheel.AddComponent<LookAtWheel>();
        look.enabled = look.canTurn = false;
        look.arrows = Build.Obj("arrows").AddComponent<GUITexture>();
        lever.theWheel = wheel;
        lever.wheelsToTurn = new[] { wheel };
        lever.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        return lever;
    }

    Material Light(Lever l) => l.lightsToChangeMaterialOf[0].GetComponent<Renderer>().sharedMaterial;
    static bool CanTurn(Lever l) => l.theWheel.GetComponent<LookAtWheel>().canTurn;

    [Fact]
    public void AClickPlaysLeverUpWhoseEventsSoundTheLeverAndOpenTheDoor()
    {
        Lever lever = Make();
        lever.isRegularLever = lever.notifyDamien = lever.activateObjectsAfter = true;
        lever.objectsToActivate = new[] { Build.Obj("on") };
        lever.objectsToActivate[0].SetActive(false);
        Engine.Run(1.1f);
        Click();
        Assert.True(Plays(lever.gameObject, "lever_up"));
        Engine.Run(0.1f);
        Assert.True(lever.GetComponent<AudioSource>().isPlaying && lever.objectsToActivate[0].activeSelf);
        Assert.False(Plays(lever.theDoor, "metal_door_open") || d.ai.hearsPlayer);
        Engine.Run(0.3f);
        Assert.True(Plays(lever.theDoor, "metal_door_open") && d.ai.hearsPlayer);
    }

    [Fact]
    public void ALeverFlipsOnceAndNotWhilePausedOrUnflippable()
    {
        Lever lever = Make();
        p.pause.paused = true;
        Click();
        p.pause.paused = false;
        lever.canFlip = false;
        Click();
        Assert.False(lever.GetComponent<Animation>().isPlaying);
        lever.canFlip = true;
        Click();
        Engine.Run(1f);
        Click();
        Assert.False(lever.GetComponent<Animation>().isPlaying);
    }

    [Fact]
    public void GateLeversOpenTheSmallGateAndAFloorLeverSwapsTheGatesAndSendsDamien()
    {
        Lever main = Make("Lever 3 (Main)"), regular = Make(), floor = Make();
        regular.regularSmallGateOpenLever = floor.floorLever = true;
        foreach (Lever l in new[] { main, regular, floor }) l.smallGate = Anim("gate_open", "gate_close");
        floor.bigGate = Anim("gate_open_2");
        floor.damienDoor = floor.theDoor;
        d.damien.SetActive(false);
        Click();
        Engine.Run(0.45f);
        Assert.True(Plays(regular.smallGate, "gate_open") && Plays(floor.smallGate, "gate_close") && Plays(floor.bigGate, "gate_open_2"));
        Assert.True(d.damien.activeSelf && Plays(floor.damienDoor, "metal_door_open"));
        Assert.False(Plays(main.smallGate, "gate_open") || Plays(regular.theDoor, "metal_door_open"));
        Engine.Run(0.1f);
        Assert.True(Plays(main.smallGate, "gate_open"));
    }

    [Fact]
    public void AWheelCoverLeverOpensItsCoverAndUnlocksTheWheel()
    {
        Lever lever = Make();
        lever.wheelCoverLever = true;
        lever.theDoor = Anim("gate_open_3");
        Click();
        Engine.Run(0.45f);
        Assert.True(Plays(lever.theDoor, "gate_open_3") && CanTurn(lever) && lever.theWheel.GetComponent<SpinWheel>().canTurn);
    }

    [Fact]
    public void ATimerRoomLeverRunsTheSixtySecondCountdown()
    {
        Lever lever = Make();
        lever.isTimerRoom = true;
        lever.circuitMale = Anim("circuit_male_up_slow");
        lever.secondDoor = Anim("metal_door_open");
        lever.timerSound = Build.Audio(null, 100f);
        lever.timerUpSound = Build.Audio();
        lever.nervousLoop = Build.Audio(null, 100f);
        Engine.Run(1.1f);
        d.ai.HearPlayer();
        Click();
        Engine.Run(0.45f);
        Assert.True(Plays(lever.circuitMale, "circuit_male_up_slow") && Plays(lever.secondDoor, "metal_door_open"));
        Assert.True(lever.timerSound.isPlaying && lever.nervousLoop.isPlaying && Light(lever) == red);
        Engine.Run(59.9f);
        Assert.True(lever.timerSound.isPlaying && d.ai.hearsPlayer);
        Engine.Run(0.1f);
        Assert.True(lever.timerUpSound.isPlaying && Light(lever) == green && Plays(lever.theDoor, "metal_door_open"));
        Assert.False(lever.timerSound.isPlaying || lever.nervousLoop.isPlaying || d.ai.hearsPlayer);
    }

    TrapCalls Trap(Lever l)
    {
        l.trapActivation = true;
        l.trapObject = Build.Obj("trap");
        l.trapScriptName = "TrapCalls";
        l.searchMusic = Build.Audio(); l.chaseMusic = Build.Audio();
        l.awaitingActivation = Build.Audio(); l.awaitingActivation.Play();
        l.radioStatic = Build.Audio();
        l.doorCloseTrigger = Build.Obj("door trigger");
        var trigger = l.doorCloseTrigger.AddComponent<MetalDoorCloseTrigger>();
        trigger.enabled = false;
        trigger.circuitBoxLight = Build.Audio().gameObject.AddComponent<Light>();
        trigger.circuitBoxLight.enabled = false;
        trigger.circuitBoxLightObject = Build.Obj("box");
        trigger.circuitBoxLightObject.AddComponent<MeshRenderer>().sharedMaterials = new Material[2];
        l.killBox = Anim("killbox_open");
        l.killLever = Make().gameObject;
        l.killLever.GetComponent<Lever>().enabled = false;
        return l.trapObject.AddComponent<TrapCalls>();
    }

    [Fact]
    public void TrapLeversStartTheTrapLightTheRoomRedAndOpenTheKillBox()
    {
        Lever lever = Make(), activation = Make("Lever 5 (Activation)");
        TrapCalls trap = Trap(lever), trap5 = Trap(activation);
        d.damien.SetActive(false);
        Click();
        Engine.Run(0.45f);
        Assert.Equal("StartSequenceDelay MusicDelay ", trap.calls);
        Assert.Equal("Activate ", trap5.calls);
        Assert.True(lever.searchMusic.mute && lever.chaseMusic.mute && d.damien.activeSelf && lever.radioStatic.isPlaying);
        Assert.False(lever.awaitingActivation.isPlaying || lever.doorCloseTrigger.GetComponent<MetalDoorCloseTrigger>().stillTalking);
        Assert.True(lever.doorCloseTrigger.GetComponent<MetalDoorCloseTrigger>().circuitBoxLight.enabled && CanTurn(lever));
        foreach (Lever l in new[] { lever, activation })
        {
            Assert.True(Light(l) == red && Plays(l.killBox, "killbox_open"));
            Assert.False(l.killLever.GetComponent<Lever>().enabled);
        }
        Engine.Run(1f);
        Assert.True(lever.killLever.GetComponent<Lever>().enabled && activation.killLever.GetComponent<Lever>().enabled);
    }

    [Fact]
    public void KillLeversKillThroughTheTrapOrOpenTheDoorOnceFlipsAreOff()
    {
        Lever kill = Make(), kill5 = Make("Lever 5 (Kill)");
        TrapCalls trap = Trap(kill), trap5 = Trap(kill5);
        kill.isKillLever = kill5.isKillLever = true;
        kill.trapActivation = kill5.trapActivation = false;
        kill.theWheel.GetComponent<LookAtWheel>().canTurn = true;
        Engine.Run(1.1f);
        d.ai.HearPlayer();
        Click();
        Engine.Run(0.45f);
        Assert.Equal("VictimFate2 ", trap.calls);
        Assert.Equal("KillVictimManual ", trap5.calls);
        Assert.True(Light(kill) == red && d.ai.hearOverride && !d.ai.canHear && !d.ai.hearsPlayer && !CanTurn(kill));
        Assert.False(Plays(kill.theDoor, "metal_door_open"));
        Engine.Run(0.1f);
        kill.canFlip = false;
        kill.AutoFlip();
        Engine.Run(0.45f);
        Assert.True(Plays(kill.theDoor, "metal_door_open"));
        Assert.Equal("VictimFate2 ", trap.calls);
    }

    [Fact]
    public void AnAutoFlipWithTheVictimFreedOpensTheDoorAndStopsFlips()
    {
        Lever lever = Make();
        lever.victimFreed = true;
        lever.AutoFlip();
        Engine.Run(0.45f);
        Assert.True(Plays(lever.theDoor, "metal_door_open"));
        Assert.False(lever.canFlip);
        Engine.Run(1f);
        Click();
        Assert.False(lever.GetComponent<Animation>().isPlaying);
    }
}
