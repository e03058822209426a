using UnityEngine;
using Xunit;

public class InteractTests : EngineTest
{
    static void Click() { Input.SetMouseButton(0, true); Engine.Frame(); Input.SetMouseButton(0, false); Engine.Frame(); }
    static GUITexture Hud(string name) { var t = Build.Obj(name).AddComponent<GUITexture>(); t.enabled = false; return t; }

    /// <summary>A box collider at z with an AnimationSwitch cycling "open" and "close" (its first clip "pose").</summary>
    static Animation Switchable(string tag, float z)
    {
        var go = Build.Obj("switch", tag);
        go.transform.position = new Vector3(0, 0, z);
        go.AddComponent<BoxCollider>();
        Animation anim = Build.Anim(go, 1f, "pose", "open", "close");
        go.AddComponent<AnimationSwitch>().animations = new[] { "open", "close" };
        return anim;
    }

    [Fact]
    public void ActivationScriptActivatesAnInteractObjectWithinFiveUnitsAhead()
    {
        Build.Obj("eye").AddComponent<ActivationScript>();
        Animation target = Switchable("Interact", 4.5f);
        Click();
        Assert.True(target.IsPlaying("open"));
    }

    [Fact]
    public void ActivationScriptsIgnoreOtherTagsAndTheShortOneFarObjects()
    {
        var eye = Build.Obj("eye");
        eye.AddComponent<ActivationScript>();
        Animation far = Switchable("Interact", 6f);
        Click();
        Assert.False(far.isPlaying);
        Switchable("Untagged", 3f);
        eye.GetComponent<ActivationScript>().enabled = false;
        Build.Obj("cam", "MainCamera").AddComponent<Camera>();
        eye.AddComponent<ActivationScriptTop>();
        Input.mousePosition = new Vector3(640, 360, 0);
        Click();
        Assert.False(far.isPlaying);
    }

    [Fact]
    public void ActivationScriptTopActivatesAlongTheMouseRayAtAnyDistance()
    {
        var cam = Build.Obj("cam", "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<ActivationScriptTop>();
        Animation target = Switchable("Interact", 500f);
        Input.mousePosition = new Vector3(640, 360, 0);
        Click();
        Assert.True(target.IsPlaying("open"));
    }

    [Fact]
    public void AnimationSwitchStartsInItsEndPoseAndCyclesItsAnimations()
    {
        Animation anim = Switchable("Interact", 0);
        Engine.Frame();
        Assert.Equal(1f, anim["pose"].time);
        foreach (string clip in new[] { "open", "close", "open" })
        {
            anim.SendMessage("Activate");
            Assert.True(anim.IsPlaying(clip));
        }
    }

    [Fact]
    public void AddRandomForceFreesPushesAndUnparentsEachItem()
    {
        var shelf = Build.Obj("shelf");
        var item = Build.Obj("item", "Untagged", shelf);
        var body = item.AddComponent<Rigidbody>();
        body.constraints = RigidbodyConstraints.FreezeAll;
        body.useGravity = false;
        shelf.AddComponent<AddRandomForce>().myObject = new[] { item.transform };
        shelf.SendMessage("Activate");
        Assert.Equal(RigidbodyConstraints.None, body.constraints);
        Assert.True(body.useGravity);
        Assert.True(body.velocity.magnitude > 0 && body.velocity.x >= 0 && body.velocity.y >= 0 && body.velocity.z >= 0);
        Assert.Null(item.transform.parent);
    }

    [Fact]
    public void LightSwitchFadesEveryLightOffThenOn()
    {
        Light a = Build.Obj("a").AddComponent<Light>(), b = Build.Obj("b").AddComponent<Light>();
        var sw = Build.Obj("switch").AddComponent<LightSwitch>();
        sw.myObject = new[] { a.transform, b.transform };
        Engine.Frame();
        sw.SendMessage("Activate");
        Engine.Frame();
        Assert.Equal(1 - 2 * Engine.frameTime, b.intensity, 4);
        Engine.Run(0.6f);
        Assert.True(a.intensity <= 0 && b.intensity <= 0);
        sw.SendMessage("Activate");
        Engine.Run(0.6f);
        Assert.True(a.intensity >= 1 && b.intensity >= 1);
    }

    [Fact]
    public void MoveTowardsMovesToNewPosAndBack()
    {
        var block = Build.Obj("block");
        block.transform.position = new Vector3(1, 0, 0);
        var mover = Build.Obj("mover").AddComponent<MoveTowards>();
        mover.myObject = block.transform;
        mover.newPos = new Vector3(1, 0, 3);
        Engine.Frame();
        mover.SendMessage("Activate");
        Engine.Run(0.3f);
        Assert.True(block.transform.position.z > 1 && block.transform.position.z < 2);
        Engine.Run(0.5f);
        Assert.Equal(mover.newPos, block.transform.position);
        mover.SendMessage("Activate");
        Engine.Run(0.8f);
        Assert.Equal(new Vector3(1, 0, 0), block.transform.position);
    }

    [Fact]
    public void SpawnObjectPutsAColouredCopyAtEachSpawnPoint()
    {
        var ball = Build.Obj("ball");
        ball.AddComponent<MeshRenderer>();
        var spawner = Build.Obj("spawner").AddComponent<SpawnObject>();
        spawner.myObject = ball.transform;
        spawner.randomColors = new[] { Color.red };
        spawner.spawnPos = new[] { Build.Obj("p1").transform, Build.Obj("p2").transform };
        spawner.spawnPos[0].position = new Vector3(1, 0, 0);
        spawner.spawnPos[1].position = new Vector3(2, 0, 0);
        spawner.spawnPos[1].rotation = Quaternion.Euler(0, 90, 0);
        spawner.SendMessage("Activate");
        foreach (Transform point in spawner.spawnPos)
        {
            GameObject copy = GameObject.Find("ball(Clone)");
            copy.name = "seen";
            Assert.Equal(point.position, copy.transform.position);
            Assert.Equal(point.eulerAngles, copy.transform.eulerAngles);
            Assert.Equal(Color.red, copy.GetComponent<Renderer>().material.color);
        }
        Assert.Null(GameObject.Find("ball(Clone)"));
    }

    [Fact]
    public void ScriptTurnsTheDiscByThePointersChangeWhileHeldOverTheHitArea()
    {
        Build.Obj("cam", "MainCamera").AddComponent<Camera>();
        var area = Build.Obj("MyHitArea").AddComponent<BoxCollider>();
        area.transform.position = new Vector3(0, 0, 10);
        area.size = new Vector3(40, 40, 1);
        var script = Build.Obj("wheel").AddComponent<Script>();
        script.dummyPointer = Build.Obj("pointer").transform;
        script.disc = Build.Obj("disc").transform;
        script.disc.eulerAngles = new Vector3(0, 100, 0);
        Input.mousePosition = new Vector3(640, 360, 0);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Assert.Equal(100, script.disc.eulerAngles.y, 3);
        Input.mousePosition = new Vector3(1000, 360, 0);
        Engine.Frame();
        float turned = script.dummyPointer.eulerAngles.y;
        Assert.True(turned > 10);
        Assert.Equal(100 + turned, script.disc.eulerAngles.y, 3);
        area.gameObject.name = "elsewhere";
        Input.mousePosition = new Vector3(640, 360, 0);
        Engine.Frame();
        Assert.Equal(100 + turned, script.disc.eulerAngles.y, 3);
    }

    static ExaminePrompt Prompt(Player p, out GUIText text)
    {
        var box = Build.Obj("box");
        box.transform.position = new Vector3(0, 0, 2);
        var ex = box.AddComponent<ExaminePrompt>();
        ex.textObject = text = Build.Obj("text").AddComponent<GUIText>();
        ex.promptText = "Just a box.";
        ex.linda = p.linda.transform;
        box.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Engine.Run(1.1f);
        return ex;
    }

    [Fact]
    public void ExaminePromptShowsItsTextOnAClickAndClearsItAfterWalkingAway()
    {
        var p = new Player();
        Prompt(p, out GUIText text);
        Click();
        Assert.Equal("Just a box.", text.text);
        p.linda.transform.position = new Vector3(0, 0, 10);
        Engine.Run(0.9f);
        Assert.Equal("Just a box.", text.text);
        Engine.Run(0.2f);
        Assert.Equal("", text.text);
    }

    [Fact]
    public void ExaminePromptNeedsControlAndItsZoneAndLeavesOtherTexts()
    {
        var p = new Player();
        ExaminePrompt ex = Prompt(p, out GUIText text);
        p.controls.canControl = false;
        Click();
        Assert.Equal("", text.text);
        p.controls.canControl = true;
        ex.requirePosition = true;
        ex.requiredPositionTrigger = Build.Obj("spot");
        ex.requiredPositionTrigger.AddComponent<InTriggerZone>();
        Click();
        Assert.Equal("", text.text);
        ex.requiredPositionTrigger.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        ex.isTinyBoxTim = true;
        Click();
        Assert.StartsWith("For some reason", text.text);
        p.linda.transform.position = new Vector3(0, 0, 10);
        Engine.Run(1.1f);
        Assert.Equal("", text.text);
        text.text = "Another's words.";
        Engine.Run(1.1f);
        Assert.Equal("Another's words.", text.text);
    }

    static ItemPickup Kit(Player p)
    {
        var kit = Build.Obj("kit");
        Build.Audio(kit);
        var item = kit.AddComponent<ItemPickup>();
        item.linda = p.linda;
        item.firstAidKit = true;
        item.secondsTakenToUse = 2;
        item.crosshairs = Hud("crosshairs");
        item.itemInfoScreen = Hud("info");
        item.alreadyAtFullHealthScreen = Hud("full");
        item.itemMesh = new Renderer[] { kit.AddComponent<MeshRenderer>() };
        kit.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Engine.Frame();
        Assert.True(item.crosshairs.enabled && item.itemInfoScreen.enabled);
        return item;
    }

    [Fact]
    public void ItemPickupHealsOneAfterUseAndGoesAway()
    {
        var p = new Player();
        p.health.health = 2;
        ItemPickup kit = Kit(p);
        Click();
        Assert.False(p.controls.canControl || p.pause.canPause || kit.crosshairs.enabled);
        Assert.True(kit.GetComponent<AudioSource>().isPlaying);
        Engine.Run(1.9f);
        Assert.Equal(2, p.health.health);
        Engine.Run(0.1f);
        Assert.Equal(3, p.health.health);
        Assert.True(p.controls.canControl && p.pause.canPause);
        Assert.False(kit.itemMesh[0].enabled || kit.enabled);
    }

    [Fact]
    public void ItemPickupAtFullHealthShowsTheFullScreenForTwoSeconds()
    {
        var p = new Player();
        ItemPickup kit = Kit(p);
        Click();
        Assert.True(kit.alreadyAtFullHealthScreen.enabled);
        Assert.False(kit.crosshairs.enabled || kit.used);
        Engine.Run(1.9f);
        Assert.True(kit.alreadyAtFullHealthScreen.enabled);
        Engine.Run(0.1f);
        Assert.False(kit.alreadyAtFullHealthScreen.enabled);
        Assert.True(kit.crosshairs.enabled && kit.itemInfoScreen.enabled);
        Assert.Equal(3, p.health.health);
    }

    [Fact]
    public void FridgeZoneRunsTheScareOnceOnAClickInTheZoneLookingAtTheFridge()
    {
        var p = new Player();
        var fridge = Build.Obj("fridge");
        Animation anim = Build.Anim(fridge, 1f, "open_fridge", "slam_fridge");
        var f = fridge.AddComponent<FridgeZone>();
        f.isFridge = true;
        f.linda = p.linda;
        var zone = Build.Obj("zone").AddComponent<FridgeZone>();
        zone.isFridgeZone = true;
        zone.fridge = fridge;
        zone.linda = p.linda;
        zone.crosshairs = Hud("crosshairs");
        zone.fridgeOpenSound = Build.Audio();
        zone.fridgeScareSound = Build.Audio();
        zone.lindaGaspSound = Build.Audio();
        zone.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        Engine.Frame();
        Assert.False(zone.crosshairs.enabled);
        fridge.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Engine.Frame();
        Assert.True(zone.crosshairs.enabled);
        Click();
        var look = p.cam.GetComponent<SimpleSmoothMouseLook>();
        Assert.False(p.controls.canControl || look.enabled || p.pause.canPause || zone.crosshairs.enabled);
        Assert.True(anim.IsPlaying("open_fridge") && zone.fridgeOpenSound.isPlaying);
        Engine.Run(0.55f);
        Assert.False(zone.fridgeScareSound.isPlaying);
        Engine.Run(0.1f);
        Assert.True(zone.fridgeScareSound.isPlaying);
        Engine.Run(0.65f);
        Assert.True(zone.lindaGaspSound.isPlaying);
        Engine.Run(1.1f);
        Assert.True(anim.IsPlaying("slam_fridge"));
        Assert.False(p.controls.canControl);
        Engine.Run(1.2f);
        Assert.True(p.controls.canControl && look.enabled && p.pause.canPause);
        Click();
        Assert.False(anim.IsPlaying("open_fridge") || zone.crosshairs.enabled);
    }

    [Fact]
    public void ZonesTrackOnlyThePlayerTag()
    {
        var zone = Build.Obj("zone").AddComponent<InTriggerZone>();
        var handles = Build.Obj("handles").AddComponent<LookAtHandle>();
        handles.enabled = false;
        var handleZone = Build.Obj("handle zone").AddComponent<HandleZone>();
        handleZone.handlesObject = handles.gameObject;
        foreach (string tag in new[] { "Sight", "Player" })
        {
            zone.SendMessage("OnTriggerEnter", Build.Trigger(tag));
            handleZone.SendMessage("OnTriggerEnter", Build.Trigger(tag));
            Assert.Equal(tag == "Player", zone.inZone);
            Assert.Equal(tag == "Player", handles.inZone);
        }
        zone.SendMessage("OnTriggerExit", Build.Trigger("Player"));
        handleZone.SendMessage("OnTriggerExit", Build.Trigger("Player"));
        Assert.False(zone.inZone || handles.inZone);
    }

    [Fact]
    public void PuzzleButtonPressesAndAddsItsLetterWhenTheClipEnds()
    {
        var puzzle = Build.Obj("puzzle").AddComponent<ButtonPuzzle>();
        puzzle.puzzleNumber = 1;
        puzzle.correctString = "WBS";
        puzzle.enteredString = "";
        var button = Build.Obj("button");
        AudioSource source = Build.Audio(button);
        Animation anim = Build.Anim(button, 0.5f, "button_press");
        var pb = button.AddComponent<PuzzleButton>();
        pb.theButton = button;
        pb.pressSound = Build.Clip("press");
        pb.buttonPuzzleManagerObject = puzzle.gameObject;
        pb.letterToAdd = "W";
        button.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Click();
        Assert.True(anim.IsPlaying("button_press"));
        Assert.Equal(new[] { pb.pressSound }, source.oneShots);
        Click();
        Engine.Run(0.4f);
        Assert.Equal("", puzzle.enteredString);
        Engine.Run(0.1f);
        Assert.Equal("W", puzzle.enteredString);
        foreach (bool solved in new[] { true, false })
        {
            puzzle.solved = solved;
            puzzle.incorrectEntered = !solved;
            Click();
            Assert.False(anim.isPlaying);
        }
        Assert.Single(source.oneShots);
    }
}
