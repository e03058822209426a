/*
 * Exercises the Lever script in its regular, main, floor, wheel-cover, timer, trap and kill modes,
 * with a Player and a Pursuer placed far away. Make builds a lever already seen through Sight,
 * with a door, a lamp and a wheel that cannot turn yet. Its lever_up clip fires two OpenDoor
 * events. Trap adds the trap wiring, a MetalDoorCloseTrigger and a paired kill lever. TrapCalls is
 * the script named by trapScriptName, and it appends each call to a string so that the order and
 * choice of calls can be asserted.
 */
using UnityEngine;
using Xunit;

/// <summary>A trap script (as HeadCrusher, BloodFan) recording the calls levers make by name.</summary>
public class TrapCalls : MonoBehaviour
{
    /// <summary>
    /// Calls build up in order, so a value such as Start Music Fate2 shows every call made and its
    /// sequence.
    /// </summary>
    public string calls = "";
    public void StartSequenceDelay() => calls += "Start ";
    public void MusicDelay() => calls += "Music ";
    public void Activate() => calls += "Activate ";
    public void VictimFate(int fate) => calls += "Fate" + fate;
    public void KillVictimManual() => calls += "Manual";
}

public class LeverTests : EngineTest
{
    Player p;
    Pursuer d;
    Material red = new Material(), green = new Material();
    public LeverTests() { p = new Player(); d = new Pursuer(p, new Vector3(1000, 0, 0)); }

    static GameObject Anim(params string[] clips) => Build.Anim(Build.Obj(clips[0]), 1f, clips).gameObject;
    static bool Plays(GameObject go, string clip) => go.GetComponent<Animation>().IsPlaying(clip);
    static bool Opens(GameObject door) => Plays(door, "metal_door_open");
    /// <summary>
    /// Releases the button, then runs then seconds. The default 0.45 s passes both OpenDoor events
    /// (0.1 and 0.4 s) but stays under the clip's 0.5 s length.
    /// </summary>
    static void Click(float then = 0.45f) { Input.SetMouseButton(0, true); Engine.Frame(); Input.SetMouseButton(0, false); Engine.Run(then); }
    Material Light(Lever l) => l.lightsToChangeMaterialOf[0].GetComponent<Renderer>().sharedMaterial;
    static bool CanTurn(Lever l) => l.theWheel.GetComponent<LookAtWheel>().canTurn;

    /// <summary>A lever looked at; its "lever_up" calls OpenDoor(1) at 0.1 s and OpenDoor(2) at 0.4 s.</summary>
    Lever Make(string name = "lever")
    {
        var clip = new AnimationClip { name = "lever_up", length = 0.5f };
        foreach (int i in new[] { 1, 2 }) clip.AddEvent(new AnimationEvent { time = 0.3f * i - 0.2f, functionName = "OpenDoor", intParameter = i });
        var lever = Build.Audio(Build.Obj(name)).gameObject.AddComponent<Lever>();
        lever.gameObject.AddComponent<Animation>().AddClip(clip, "lever_up");
        (lever.linda, lever.damien, lever.theDoor) = (p.linda, d.damien, Anim("metal_door_open"));
        lever.lightsToChangeMaterialOf = new[] { Build.Obj("lamp").AddComponent<MeshRenderer>().gameObject };
        (lever.lightRedMaterial, lever.lightGreenMaterial) = (red, green);
        lever.theWheel = Build.Obj("wheel");
        // Both SpinWheel and LookAtWheel start unable to turn, so a lever that enables the wheel
        // shows up as a change.
        lever.theWheel.AddComponent<SpinWheel>().canTurn = false;
        var look = lever.theWheel.AddComponent<LookAtWheel>();
        look.enabled = look.canTurn = false;
        look.arrows = Build.Obj("arrows").AddComponent<GUITexture>();
        lever.wheelsToTurn = new[] { lever.theWheel };
        // Sends the Sight trigger so each built lever counts as looked at.
        lever.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        return lever;
    }

    [Fact]
    public void AClickFlipsTheLeverOnceToOpenTheDoor()
    {
        Lever lever = Make();
        lever.isRegularLever = lever.notifyDamien = lever.activateObjectsAfter = true;
        (lever.objectsToActivate = new[] { Build.Obj("on") })[0].SetActive(false);
        // The lever is given 1.1 s before the first click.
        Engine.Run(1.1f);
        p.pause.paused = true;
        // While the game is paused, a click must not flip the lever.
        Click(0);
        p.pause.paused = false;
        Assert.False(lever.GetComponent<Animation>().isPlaying);
        // Just after the click, the lever animates, its sound plays and the hidden object is
        // activated. The door and the pursuer's hearing only change between 0.1 and 0.4 s after
        // release.
        Click(0.1f); Assert.True(Plays(lever.gameObject, "lever_up") && lever.GetComponent<AudioSource>().isPlaying && lever.objectsToActivate[0].activeSelf);
        Assert.False(Opens(lever.theDoor) || d.ai.hearsPlayer);
        Engine.Run(0.3f); Assert.True(Opens(lever.theDoor) && d.ai.hearsPlayer);
        Click(1f);
        // A later click plays nothing, so the lever flips once.
        Click(0); Assert.False(lever.GetComponent<Animation>().isPlaying);
    }

    [Fact]
    public void EachLeverKindOpensItsGatesAndDoors()
    {
        Lever main = Make("Lever 3 (Main)"), regular = Make(), floor = Make(), cover = Make(), timer = Make();
        // One lever is given each mode. Main is not given a mode flag, so only its name marks it
        // out.
        regular.regularSmallGateOpenLever = floor.floorLever = cover.wheelCoverLever = timer.isTimerRoom = true;
        foreach (Lever l in new[] { main, regular, floor }) l.smallGate = Anim("gate_open", "gate_close");
        (floor.bigGate, floor.damienDoor, cover.theDoor) = (Anim("gate_open_2"), floor.theDoor, Anim("gate_open_3"));
        (timer.circuitMale, timer.secondDoor) = (Anim("circuit_male_up_slow"), Anim("metal_door_open"));
        (timer.timerSound, timer.timerUpSound, timer.nervousLoop) = (Build.Audio(null, 99f), Build.Audio(), Build.Audio(null, 99f));
        d.damien.SetActive(false);
        // These checks come 0.45 s after release. The regular lever opens its small gate. The
        // floor lever closes its small gate, opens the big gate and reactivates the pursuer, whose
        // door opens.
        Click(); Assert.True(Plays(regular.smallGate, "gate_open") && Plays(floor.smallGate, "gate_close") && Plays(floor.bigGate, "gate_open_2"));
        Assert.True(d.damien.activeSelf && Opens(floor.damienDoor) && !Plays(main.smallGate, "gate_open") && !Opens(main.theDoor));
        // The cover lever opens its gate and lets its wheel turn; the main lever's wheel stays
        // locked.
        Assert.True(Plays(cover.theDoor, "gate_open_3") && CanTurn(cover) && cover.theWheel.GetComponent<SpinWheel>().canTurn && !CanTurn(main));
        Assert.True(Plays(timer.circuitMale, "circuit_male_up_slow") && Opens(timer.secondDoor) && timer.timerSound.isPlaying);
        // The main lever's small gate opens only between 0.45 and 0.55 s, and its own door stays
        // shut.
        Engine.Run(0.1f); Assert.True(Plays(main.smallGate, "gate_open"));
        d.ai.HearPlayer();
        // The timer runs from the click. At 60.3 s (0.45 + 0.1 + 59.75) the lamp is still red, the
        // nervous loop plays, the pursuer hears and the first door is shut. By 60.45 s the
        // timer-up sound plays, the lamp is green, the door opens and the pursuer stops hearing.
        Engine.Run(59.75f); Assert.True(Light(timer) == red && timer.nervousLoop.isPlaying && d.ai.hearsPlayer && !Opens(timer.theDoor));
        Engine.Run(0.15f); Assert.True(timer.timerUpSound.isPlaying && Light(timer) == green && Opens(timer.theDoor) && !d.ai.hearsPlayer);
    }

    /// <summary>A trap lever, disabled until its head crusher room's door trigger enables it (about 46.9 s after entry), and its kill lever.</summary>
    Lever Trap(Lever l, string killLever)
    {
        (l.trapActivation, l.enabled) = (true, false);
        (l.trapObject, l.trapScriptName) = (Build.Obj("trap"), "TrapCalls");
        l.trapObject.AddComponent<TrapCalls>();
        (l.searchMusic, l.chaseMusic, l.awaitingActivation, l.radioStatic) = (Build.Audio(), Build.Audio(), Build.Audio(null, 99f), Build.Audio());
        var trigger = (l.doorCloseTrigger = Build.Obj("door trigger")).AddComponent<MetalDoorCloseTrigger>();
        (trigger.headCrusherRoom, trigger.playNextMessage, trigger.trapLever, trigger.awaitingActivation) = (true, true, l.gameObject, l.awaitingActivation);
        (trigger.doorToClose, trigger.doorCloseBarrier, trigger.nextMessage, trigger.headCrusherSceneAudio) = (Anim("metal_door_close"), Build.Obj("barrier"), Build.Audio(), Build.Audio());
        (trigger.wheelMaterial, trigger.bulbMaterial, trigger.lightsToTurnOn) = (new Material(), new Material(), new Light[0]);
        trigger.blackScreen = Build.Obj("black screen").AddComponent<GUITexture>();
        (trigger.circuitBoxLight = Build.Audio().gameObject.AddComponent<Light>()).enabled = false;
        (trigger.circuitBoxLightObject = Build.Obj("box")).AddComponent<MeshRenderer>().sharedMaterials = new Material[2];
        Lever kill = Make(killLever);
        (kill.enabled, kill.isKillLever, kill.trapObject, kill.trapScriptName, kill.wheelsToTurn) = (false, true, l.trapObject, "TrapCalls", l.wheelsToTurn);
        (l.killBox, l.killLever) = (Anim("killbox_open"), kill.gameObject);
        return kill;
    }

    [Fact]
    public void TrapLeversStartTheTrapAndKillLeversKill()
    {
        Lever lever = Make(), lever5 = Make("Lever 5 (Activation)");
        Lever kill = Trap(lever, "lever"), kill5 = Trap(lever5, "Lever 5 (Kill)");
        TrapCalls trap = lever.trapObject.GetComponent<TrapCalls>(), trap5 = lever5.trapObject.GetComponent<TrapCalls>();
        d.damien.SetActive(false);
        // The player enters each head crusher door trigger. After 47 s both trap levers have been
        // enabled, just past the 46.9 s in the summary.
        foreach (Lever l in new[] { lever, lever5 }) l.doorCloseTrigger.SendMessage("OnTriggerEnter", p.linda.GetComponent<Collider>());
        Engine.Run(47f);
        lever.awaitingActivation.Play();
        // The same click reaches both trap levers. The default-named lever calls
        // StartSequenceDelay then MusicDelay, while Lever 5 (Activation) calls Activate, so the
        // lever's name chooses the calls.
        Click(); Assert.Equal("Start Music ", trap.calls);
        Assert.Equal("Activate ", trap5.calls);
        var trigger = lever.doorCloseTrigger.GetComponent<MetalDoorCloseTrigger>();
        // Triggering a trap mutes both music tracks and brings the pursuer back. It also starts
        // radio static, stops the awaiting sound and the trigger's talking, lights the circuit
        // box, turns lamps red and opens the kill boxes.
        Assert.True(lever.searchMusic.mute && lever.chaseMusic.mute && d.damien.activeSelf && lever.radioStatic.isPlaying && CanTurn(lever));
        Assert.True(!lever.awaitingActivation.isPlaying && !trigger.stillTalking && trigger.circuitBoxLight.enabled);
        Assert.True(Light(lever) == red && Light(lever5) == red && Plays(lever.killBox, "killbox_open") && Plays(lever5.killBox, "killbox_open"));
        Assert.False(kill.enabled || kill5.enabled);
        // Kill levers become usable within 1 s of the trap starting.
        Engine.Run(1f); Assert.True(kill.enabled && kill5.enabled);
        d.ai.HearPlayer();
        // The default-named kill lever calls VictimFate(2), and Lever 5 (Kill) calls
        // KillVictimManual.
        Click(0.55f); Assert.Equal("Start Music Fate2", trap.calls);
        Assert.Equal("Activate Manual", trap5.calls);
        // After the kill click, the pursuer's hearing is forced off and the wheel locks again.
        // Neither kill lever opens its door within 0.55 s.
        Assert.True(Light(kill) == red && d.ai.hearOverride && !d.ai.canHear && !d.ai.hearsPlayer && !CanTurn(lever));
        Assert.False(Opens(kill.theDoor) || Opens(kill5.theDoor));
        (kill.canFlip, kill5.victimFreed) = (false, true);
        // AutoFlip opens both doors within 0.45 s. It does so even with canFlip off, and it leaves
        // canFlip off on the freed-victim lever.
        kill.AutoFlip();
        kill5.AutoFlip();
        Engine.Run(0.45f); Assert.True(Opens(kill.theDoor) && Opens(kill5.theDoor) && !kill5.canFlip);
        Engine.Run(5f); Assert.False(lever.awaitingActivation.isPlaying || lever5.awaitingActivation.isPlaying);
    }
}
