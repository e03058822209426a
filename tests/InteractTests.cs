/*
 * Drives the game's interaction scripts in a simulated engine and asserts their effects on
 * animations, transforms, lights, GUI and player state. Each test builds objects with Build, feeds
 * input through Input or SendMessage, then advances time with Engine.Frame and Engine.Run. The
 * helpers at the top wrap a two-frame click, a hidden GUITexture, a point on the z axis, a mouse
 * position and a tagged trigger message. Timed checks come in pairs, one just before a delay and
 * one just after, so each delay is pinned to a narrow window.
 */
using UnityEngine;
using Xunit;

public class InteractTests : EngineTest
{
    /// <summary>
    /// The button is pressed for one frame and released for the next, so a script reading either
    /// the press or the release gets a frame in which to see it.
    /// </summary>
    static void Click() { Input.SetMouseButton(0, true); Engine.Frame(); Input.SetMouseButton(0, false); Engine.Frame(); }
    /// <summary>
    /// Starts disabled so a test can assert that the script under test turned it on.
    /// </summary>
    static GUITexture Hud() { var t = Build.Obj("hud").AddComponent<GUITexture>(); t.enabled = false; return t; }
    static Vector3 Z(float z) => new Vector3(0, 0, z);
    /// <summary>
    /// Only the horizontal position changes between calls; the vertical stays at 360.
    /// </summary>
    static void Mouse(float x) => Input.mousePosition = new Vector3(x, 360, 0);
    /// <summary>
    /// Builds a trigger collider with the given tag and sends it to the component. Tags such as
    /// Sight and Player decide whether the script reacts, and the message defaults to
    /// OnTriggerEnter.
    /// </summary>
    static void Send(Component c, string tag, string message = "OnTriggerEnter") => c.SendMessage(message, Build.Trigger(tag));
    static GameObject Cam() => Build.Obj("cam", "MainCamera").AddComponent<Camera>().gameObject;

    /// <summary>
    /// Builds a tagged object at depth z with a BoxCollider. Its AnimationSwitch cycles through
    /// open and close, and its Animation holds the clips pose, open and close.
    /// </summary>
    static Animation Switchable(string tag, float z)
    {
        var go = Build.Obj("switch", tag);
        go.transform.position = Z(z);
        go.AddComponent<BoxCollider>();
        go.AddComponent<AnimationSwitch>().animations = new[] { "open", "close" };
        return Build.Anim(go, 1f, "pose", "open", "close");
    }

    [Fact]
    public void ActivationScriptActivatesWithinFiveUnitsAhead()
    {
        // A click with the target at z 6 must leave it still, and the same target moved to z 4.5
        // must respond, so the reach under test lies between those two distances.
        Build.Obj("eye").AddComponent<ActivationScript>();
        Animation target = Switchable("Interact", 6f);
        Click(); Assert.False(target.isPlaying);
        Assert.Equal(1f, target["pose"].time);
        target.transform.position = Z(4.5f);
        // Three clicks expect open, close, open: the switch alternates its two clips and wraps
        // back to the first.
        foreach (string clip in new[] { "open", "close", "open" })
        {
            Click(); Assert.True(target.IsPlaying(clip));
        }
    }

    [Fact]
    public void ActivationScriptTopActivatesAlongTheMouseRay()
    {
        Cam().AddComponent<ActivationScriptTop>();
        // The tagged target sits far down the ray at z 500 and an untagged object blocks it at z
        // 3. The first click must play nothing on either; once the blocker is deactivated, the
        // same click reaches the target.
        Animation target = Switchable("Interact", 500f), other = Switchable("Untagged", 3f);
        Mouse(640);
        Click(); Assert.False(target.isPlaying || other.isPlaying);
        other.gameObject.SetActive(false);
        Click(); Assert.True(target.IsPlaying("open"));
    }

    [Fact]
    public void AddRandomForceFreesPushesAndUnparentsEachItem()
    {
        var shelf = Build.Obj("shelf");
        // The item is a child of shelf and starts fully frozen with gravity off, so freeing,
        // gravity and unparenting each show up as a change.
        var body = Build.Obj("item", "Untagged", shelf).AddComponent<Rigidbody>();
        (body.constraints, body.useGravity) = (RigidbodyConstraints.FreezeAll, false);
        shelf.AddComponent<AddRandomForce>().myObject = new[] { body.transform };
        shelf.SendMessage("Activate");
        // Only a nonzero speed is required, because the direction and size of the push are random.
        Assert.True(body.constraints == RigidbodyConstraints.None && body.useGravity && body.velocity.magnitude > 0);
        Assert.Null(body.transform.parent);
    }

    [Fact]
    public void LightSwitchFadesEveryLightOffThenOn()
    {
        Light a = Build.Obj("a").AddComponent<Light>(), b = Build.Obj("b").AddComponent<Light>();
        var sw = Build.Obj("switch").AddComponent<LightSwitch>();
        sw.myObject = new[] { a.transform, b.transform };
        Engine.Frame();
        sw.SendMessage("Activate");
        // One frame after Activate, intensity is 1 - 2 * frameTime, so lights fade at two units
        // per second. Going from 1 to 0 takes 0.5 s, so 0.6 s is enough for either direction.
        Engine.Frame(); Assert.Equal(1 - 2 * Engine.frameTime, b.intensity, 4);
        Engine.Run(0.6f); Assert.True(a.intensity <= 0 && b.intensity <= 0);
        sw.SendMessage("Activate");
        Engine.Run(0.6f); Assert.True(a.intensity >= 1 && b.intensity >= 1);
    }

    [Fact]
    public void MoveTowardsMovesToNewPosAndBack()
    {
        var mover = Build.Obj("mover").AddComponent<MoveTowards>();
        (mover.myObject, mover.newPos) = (Build.Obj("block").transform, Z(4));
        // The block starts at z 1 and newPos is z 4. Each Activate is given 0.8 s to arrive, the
        // first going out and the second coming back.
        mover.myObject.position = Z(1);
        Engine.Frame();
        mover.SendMessage("Activate");
        Engine.Run(0.8f); Assert.Equal(Z(4), mover.myObject.position);
        mover.SendMessage("Activate");
        Engine.Run(0.8f); Assert.Equal(Z(1), mover.myObject.position);
    }

    [Fact]
    public void SpawnObjectPutsAColouredCopyAtEachSpawnPoint()
    {
        var spawner = Build.Obj("spawner").AddComponent<SpawnObject>();
        (spawner.myObject, spawner.randomColors) = (Build.Obj("ball").AddComponent<MeshRenderer>().transform, new[] { Color.red });
        spawner.spawnPos = new[] { Build.Obj("p1").transform, Build.Obj("p2").transform };
        // The two points differ, one by position and one by rotation, so each copy's placement can
        // be matched to its own point.
        spawner.spawnPos[0].position = Z(1);
        spawner.spawnPos[1].rotation = Quaternion.Euler(0, 90, 0);
        spawner.SendMessage("Activate");
        foreach (Transform point in spawner.spawnPos)
        {
            // Each copy found is renamed so the next Find returns a different clone. The loop
            // therefore expects clones to be found in spawnPos order.
            GameObject copy = GameObject.Find("ball(Clone)");
            copy.name = "seen";
            Assert.True(point.position == copy.transform.position && point.rotation.eulerAngles == copy.transform.eulerAngles);
            // randomColors holds only red, so any random pick must give red.
            Assert.Equal(Color.red, copy.GetComponent<Renderer>().material.color);
        }
    }

    [Fact]
    public void ScriptTurnsTheDiscByThePointersChange()
    {
        var script = Cam().AddComponent<Script>();
        // A 40 by 40 box named MyHitArea at z 10 gives the pointer something to hit in front of
        // the camera.
        var area = Build.Obj("MyHitArea").AddComponent<BoxCollider>();
        (area.transform.position, area.size) = (Z(10), new Vector3(40, 40, 1));
        (script.dummyPointer, script.disc) = (Build.Obj("pointer").transform, Build.Obj("disc").transform);
        script.disc.eulerAngles = new Vector3(0, 100, 0);
        Mouse(640);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        // Dragging from x 640 to 1000 with the button held must turn dummyPointer by more than 10
        // degrees. The disc must turn by the same amount on top of its starting 100.
        Mouse(1000);
        Engine.Frame();
        float turned = script.dummyPointer.eulerAngles.y;
        Assert.True(turned > 10);
        Assert.Equal(100 + turned, script.disc.eulerAngles.y, 3);
        // With the area renamed, moving the pointer back must leave the disc where it was.
        area.name = "elsewhere";
        Mouse(640);
        Engine.Frame(); Assert.Equal(100 + turned, script.disc.eulerAngles.y, 3);
    }

    [Fact]
    public void ExaminePromptShowsItsTextOnAClick()
    {
        var p = new Player();
        var ex = Build.Obj("box").AddComponent<ExaminePrompt>();
        GUIText text = ex.textObject = Build.Obj("text").AddComponent<GUIText>();
        (ex.promptText, ex.linda) = ("A box.", p.linda.transform);
        Send(ex, "Sight");
        // The first click comes 1.1 s after Sight, and later steps wait 1.1 s before clicking as
        // well.
        Engine.Run(1.1f);
        p.controls.canControl = false;
        // While controls are locked, a click must not show the prompt.
        Click(); Assert.Equal("", text.text);
        p.controls.canControl = true;
        Click(); Assert.Equal("A box.", text.text);
        // The text must still show at 3.9 s after the click and be gone by 4.1 s.
        Engine.Run(3.9f); Assert.Equal("A box.", text.text);
        Engine.Run(0.2f); Assert.Equal("", text.text);
        Click();
        // After a click with the player object moved to z 10, the text must stay empty.
        p.linda.transform.position = Z(10);
        Engine.Run(1.1f); Assert.Equal("", text.text);
        text.text = "Other";
        // Text written by something else must stay untouched over the next 1.1 s.
        Engine.Run(1.1f); Assert.Equal("Other", text.text);
        p.linda.transform.position = Z(0);
        (ex.requirePosition, ex.isTinyBoxTim) = (true, true);
        var spot = (ex.requiredPositionTrigger = Build.Obj("spot")).AddComponent<InTriggerZone>();
        Engine.Run(1.1f);
        // With requirePosition set, a click outside the required trigger zone shows nothing. Once
        // the zone receives a Player trigger, a click shows a message beginning with For some
        // reason.
        Click(); Assert.Equal("Other", text.text);
        Send(spot, "Player");
        Click(); Assert.StartsWith("For some reason", text.text);
    }

    [Fact]
    public void ItemPickupHealsOneOrShowsFullHealth()
    {
        var p = new Player();
        var kit = Build.Audio().gameObject.AddComponent<ItemPickup>();
        (kit.linda, kit.firstAidKit, kit.secondsTakenToUse) = (p.linda, true, 2);
        (kit.crosshairs, kit.itemInfoScreen, kit.alreadyAtFullHealthScreen) = (Hud(), Hud(), Hud());
        kit.itemMesh = new Renderer[] { kit.gameObject.AddComponent<MeshRenderer>() };
        Send(kit, "Sight");
        // Sight alone shows the crosshairs and the item info screen within one frame.
        Engine.Frame(); Assert.True(kit.crosshairs.enabled && kit.itemInfoScreen.enabled);
        // At full health a click shows the full-health screen instead of healing. That screen
        // stays at 1.9 s and is replaced by the crosshairs at 2.0 s, matching secondsTakenToUse of
        // 2.
        Click(); Assert.True(kit.alreadyAtFullHealthScreen.enabled && !kit.crosshairs.enabled);
        Engine.Run(1.9f); Assert.True(kit.alreadyAtFullHealthScreen.enabled);
        Engine.Run(0.1f); Assert.True(!kit.alreadyAtFullHealthScreen.enabled && kit.crosshairs.enabled);
        p.health.health = 2;
        // At health 2, a click locks controls and pausing, hides the crosshairs and plays the
        // item's audio.
        Click(); Assert.False(p.controls.canControl || p.pause.canPause || kit.crosshairs.enabled || !kit.GetComponent<AudioSource>().isPlaying);
        // Healing lands between 1.95 and 2.0 s and adds one point, taking health from 2 to 3.
        // Control and pausing return at the same moment, and the item's mesh and script are then
        // disabled.
        Engine.Run(1.95f); Assert.Equal(2, p.health.health);
        Engine.Run(0.05f); Assert.True(p.health.health == 3 && p.controls.canControl && p.pause.canPause);
        Assert.False(kit.itemMesh[0].enabled || kit.enabled);
    }

    [Fact]
    public void ZonesTrackThePlayerAndTheFridgeScaresOnce()
    {
        var p = new Player();
        var handles = Build.Obj("handles").AddComponent<LookAtHandle>();
        var handleZone = Build.Obj("handle zone").AddComponent<HandleZone>();
        (handleZone.handlesObject, handles.enabled) = (handles.gameObject, false);
        // Entering and leaving the handle zone sets and clears inZone on the handles object, even
        // with that component disabled.
        Send(handleZone, "Player");
        Assert.True(handles.inZone);
        Send(handleZone, "Player", "OnTriggerExit");
        Assert.False(handles.inZone);
        var fridge = Build.Obj("fridge");
        Animation anim = Build.Anim(fridge, 1f, "open_fridge", "slam_fridge");
        fridge.AddComponent<FridgeZone>().isFridge = true;
        var zone = Build.Obj("zone").AddComponent<FridgeZone>();
        (zone.isFridgeZone, zone.fridge, zone.linda, zone.crosshairs) = (true, fridge, p.linda, Hud());
        (zone.fridgeOpenSound, zone.fridgeScareSound, zone.lindaGaspSound) = (Build.Audio(), Build.Audio(), Build.Audio());
        Send(zone, "Player");
        // The player is in the fridge zone and the fridge is seen, so the crosshairs appear and a
        // click starts the scare.
        Send(fridge.transform, "Sight");
        Engine.Frame(); Assert.True(zone.crosshairs.enabled);
        Click();
        var look = p.cam.GetComponent<SimpleSmoothMouseLook>();
        Assert.True(anim.IsPlaying("open_fridge") && zone.fridgeOpenSound.isPlaying && !zone.fridgeScareSound.isPlaying);
        Assert.False(p.controls.canControl || look.enabled || p.pause.canPause || zone.crosshairs.enabled);
        // The timeline after the click runs as follows. The scare sound plays by 0.6 s and the
        // gasp by 1.3 s. By 2.4 s the slam clip plays with control still locked, and by 3.6 s
        // control, mouse look and pausing are back.
        Engine.Run(0.6f); Assert.True(zone.fridgeScareSound.isPlaying);
        Engine.Run(0.7f); Assert.True(zone.lindaGaspSound.isPlaying);
        Engine.Run(1.1f); Assert.True(anim.IsPlaying("slam_fridge") && !p.controls.canControl);
        Engine.Run(1.2f); Assert.True(p.controls.canControl && look.enabled && p.pause.canPause);
        // A second click after the sequence plays nothing, so the scare runs only once.
        Click(); Assert.False(anim.isPlaying || zone.crosshairs.enabled);
    }

    [Fact]
    public void PuzzleButtonAddsItsLetterWhenPressed()
    {
        var puzzle = Build.Obj("puzzle").AddComponent<ButtonPuzzle>();
        (puzzle.puzzleNumber, puzzle.correctString, puzzle.enteredString) = (1, "WBS", "");
        AudioSource source = Build.Audio();
        Animation anim = Build.Anim(source.gameObject, 0.5f, "button_press");
        var button = source.gameObject.AddComponent<PuzzleButton>();
        (button.theButton, button.pressSound, button.buttonPuzzleManagerObject, button.letterToAdd) = (source.gameObject, Build.Clip("press"), puzzle.gameObject, "W");
        Send(button, "Sight");
        // A press plays button_press and sends the press clip as a one-shot.
        Click(); Assert.True(anim.IsPlaying("button_press") && source.oneShots[0] == button.pressSound);
        // The second click lands while the animation is still playing. The single one-shot checked
        // at the end shows it did not press again.
        Click();
        // The letter is added between 0.4 and 0.5 s after the press, and added only once.
        Engine.Run(0.4f); Assert.Equal("", puzzle.enteredString);
        Engine.Run(0.1f); Assert.Equal("W", puzzle.enteredString);
        // A solved puzzle, or one with a wrong entry flagged, must ignore further presses.
        foreach (bool solved in new[] { true, false })
        {
            (puzzle.solved, puzzle.incorrectEntered) = (solved, !solved);
            Click(); Assert.False(anim.isPlaying);
        }
        Assert.Single(source.oneShots);
    }
}
