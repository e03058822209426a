/*
 * Builds the blood fan room by wiring game scripts by hand and by reflection, then drives mouse
 * input and time to check two things: what grabbing a handle does (shock, circuit rise, hand or
 * lung paralysis, death), and what each AmperageManager `ma` band sets. FanRoom's constructor must
 * finish before any step. It links the handles, their zones, the AmperageManager, MouseShake,
 * BloodFan and the kill lever to each other, and then Fill gives every public field still null its
 * own object. Each test calls At(i) to place Linda in handle i's zone and sight, sets `ma` and
 * canGrab, and steps with Engine.Frame and Engine.Run, asserting state between steps.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The blood fan room: Linda, three handles (LookAtHandle) in their HandleZones, the AmperageManager,
/// the MouseShake, the BloodFan and its escape lever "Lever 5 (Kill)", wired as the scene wires them.</summary>
public class FanRoom
{
    public Player p = new Player();
    public AmperageManager amp;
    public LookAtHandle[] h = new LookAtHandle[3];
    public GameObject[] zone = new GameObject[3];
    public BloodFan fan;
    public Lever lever;
    /// <summary>
    /// The ambient source is shared: Fill hands it out as the single element of every AudioSource[]
    /// field, which is why the heart-danger test can expect it muted.
    /// </summary>
    public AudioSource room = Build.Audio(null, 99f, "room");
    public MouseShake shake;
    public CameraShake camShake;
    /// <summary>
    /// Every object Fill creates gets an Animation holding each of these names, 1 second long. The
    /// string is split on single spaces, so a doubled space would add an empty clip name.
    /// </summary>
    public static readonly string[] Clips = ("alert_flash lungs_hud_in blood_fan_turn blood_stop blood_decrease blood_increase_1 blood_increase_2 blood_increase_3 blood_increase_4 blood_plane_fade_in "
        + "blood_pump_motor_in blood_pump_motor_out blood_pumping_out blood_rain_1_in blood_rain_1_out blood_rain_2_in blood_rain_2_out blood_run_1_in blood_run_1_out bowl_raise_2 cauterize "
        + "blood_fan_table_freed blood_fan_syringe_inject funnel_blood_decrease funnel_blood_increase_1 funnel_blood_increase_2 funnel_blood_increase_3 funnel_blood_stop "
        + "funnel_inject_2 funnel_inject_3 funnel_inject_4 funnel_inject_5 funnel_withdraw victim_skin_fade").Split(' ');

    /// <summary>Gives each unset object field of a script its own object (with the room's clips), as the scene's references.</summary>
    void Fill(MonoBehaviour b)
    {
        // GetFields with no binding flags returns only public fields, instance and static, so
        // non-public references are left untouched.
        foreach (var f in b.GetType().GetFields())
        {
            System.Type t = f.FieldType;
            // Fields wired by hand before Fill runs (linda, amperageObject, mouseShakeObject and
            // the handle links) keep their values, which is why each Fill call comes after that
            // wiring.
            if (f.GetValue(b) != null) continue;
            GameObject go = Build.Obj(f.Name);
            Build.Anim(go, 1f, Clips);
            // Only GameObject fields get a renderer, so a lookup such as
            // circuitLight.GetComponent<Renderer>() in the first handle test finds one.
            if (t == typeof(GameObject)) go.AddComponent<MeshRenderer>();
            // The type chain picks the value in this order: GameObject, Transform, a new Material,
            // a Texture2D named after the field, the shared room source for AudioSource[], any
            // other Component type added to the new object, else null. Example: an AudioSource
            // field takes the Component branch and then gets a clip on the next line.
            object v = t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : t == typeof(Material) ? new Material()
                : t == typeof(Texture2D) ? new Texture2D { name = f.Name } : t == typeof(AudioSource[]) ? new[] { room }
                : typeof(Component).IsAssignableFrom(t) ? go.AddComponent(t) : null;
            // Each filled AudioSource gets a 1-second clip named after its field, so the script
            // has something to play.
            if (v is AudioSource s) s.clip = Build.Clip(f.Name, 1f);
            // Filled GUITextures start disabled, so the tests can see the handle scripts enable
            // handsHUD, heartHUD or lungsHUD.
            if (v is GUITexture g) g.enabled = false;
            f.SetValue(b, v);
        }
    }

    public FanRoom()
    {
        // Player adds no low-pass filter, and the band test reads cutoffFrequency from the camera,
        // so one is added here.
        p.cam.AddComponent<AudioLowPassFilter>();
        // Blur starts off so the first handle test can see grabbing switch it on and releasing
        // switch it off.
        p.cam.GetComponent<MotionBlur>().enabled = false;
        camShake = p.cam.GetComponent<CameraShake>();
        camShake.inBloodFanRoom = true;
        shake = Build.Obj("mouse shake").AddComponent<MouseShake>();
        amp = Build.Obj("amperage").AddComponent<AmperageManager>();
        fan = Build.Obj("blood fan").AddComponent<BloodFan>();
        // This must follow the BloodFan's creation, because Lever() reads fan.gameObject as the
        // lever's trapObject.
        lever = Lever("Lever 5 (Kill)");
        lever.isKillLever = true;
        lever.enabled = lever.canFlip = false;
        lever.theDoor = Build.Obj("exit door");
        Build.Anim(lever.theDoor, 1f, "metal_door_open");
        // Handle i and zone i share an index; At(i) relies on that pairing.
        for (int i = 0; i < 3; i++)
        {
            h[i] = Build.Obj("handle " + i).AddComponent<LookAtHandle>();
            // Handles start ungrabbable; each test enables only the handle it uses.
            h[i].canGrab = false;
            h[i].linda = p.linda;
            h[i].amperageObject = amp.gameObject;
            h[i].mouseShakeObject = shake.gameObject;
            Fill(h[i]);
            zone[i] = Build.Obj("zone " + i);
            // Zone i is linked to handle i's object.
            zone[i].AddComponent<HandleZone>().handlesObject = h[i].gameObject;
        }
        // The chained assignment gives the AmperageManager and the BloodFan the same handle object
        // for each slot.
        amp.handleLookat1 = fan.handle1LookAt = h[0].gameObject;
        amp.handleLookat2 = fan.handle2LookAt = h[1].gameObject;
        amp.handleLookat3 = fan.handle3LookAt = h[2].gameObject;
        amp.mouseShakeObject = shake.gameObject;
        amp.bloodFanObject = fan.gameObject;
        // Fill(amp) runs only after amp's handle, shake and fan links are set, so those links are
        // kept rather than replaced.
        Fill(amp);
        fan.amperageObject = amp.gameObject;
        fan.escapeLever = lever.gameObject;
        Fill(fan);
        // The room source starts playing so a later mute can be observed.
        room.Play();
    }

    /// <summary>A BloodFan lever whose "lever_up" clip calls OpenDoor(2) at its end.</summary>
    public Lever Lever(string name)
    {
        var l = Build.Obj(name).AddComponent<Lever>();
        // The 0.5 s clip fires OpenDoor(2) at its very end. Pull runs 0.6 s, so the event falls
        // inside the run.
        var up = new AnimationClip { name = "lever_up", length = 0.5f };
        up.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OpenDoor", intParameter = 2 });
        l.gameObject.AddComponent<Animation>().AddClip(up, "lever_up");
        l.linda = p.linda;
        l.trapObject = fan.gameObject;
        l.trapScriptName = "BloodFan";
        // An empty array rather than null for the light list.
        l.lightsToChangeMaterialOf = new GameObject[0];
        return l;
    }

    /// <summary>Linda looks at the lever and clicks it; its clip plays out.</summary>
    public void Pull(Lever l)
    {
        // A Sight-tagged trigger marks the lever as looked at before the click arrives.
        l.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Input.SetMouseButton(0, true);
        // 0.6 s covers the whole 0.5 s lever_up clip and its end event.
        Engine.Run(0.6f);
        Input.SetMouseButton(0, false);
    }

    /// <summary>Linda walks into handle i's zone and looks at it.</summary>
    public LookAtHandle At(int i)
    {
        // The Player trigger enters the zone first, and then a Sight trigger reaches the handle
        // itself.
        zone[i].SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        h[i].SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        return h[i];
    }
}

public class HandleTests : EngineTest
{
    [Fact]
    public void HoldingTheHandleShocksAndRaisesTheCircuitUntilItConnects()
    {
        var r = new FanRoom();
        // ma 5 is the lowest band, which the band test shows paralyses no handle, so holding here
        // is a plain shock.
        r.amp.ma = 5;
        LookAtHandle h = r.At(0);
        h.canGrab = true;
        // Starting at y 0.75, one second held is expected to leave it between 0.759 and 0.761.
        // That is a rise of about 0.01 per second, the circuitConnectSpeed the band test expects
        // at ma 5.
        h.circuitMale.transform.localPosition = new Vector3(0, 0.75f, 0);
        // With shockPosition at x 2, Linda is expected at x 1.9 to 2 after the hold, drawn toward
        // it.
        h.shockPosition.position = new Vector3(2, 0, 0);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Assert.True(h.grabbing);
        Assert.False(r.p.controls.canControl);
        Assert.True(r.camShake.shockTime);
        Assert.True(r.p.cam.GetComponent<MotionBlur>().enabled);
        Engine.Run(1f);
        Assert.InRange(h.circuitMale.transform.localPosition.y, 0.759f, 0.761f);
        Assert.InRange(r.p.linda.transform.position.x, 1.9f, 2f);
        Assert.NotEqual(0f, r.p.cam.transform.localPosition.x);
        Input.SetMouseButton(0, false);
        Engine.Frame();
        Assert.False(h.grabbing);
        Assert.True(r.p.controls.canControl);
        Assert.False(r.camShake.shockTime);
        Assert.Equal(0f, r.p.cam.transform.localPosition.x);
        Assert.False(r.p.cam.GetComponent<MotionBlur>().enabled);
        // A second with the button up shows the camera stays at rest once the shock ends.
        Engine.Run(1f);
        Assert.Equal(0f, r.p.cam.transform.localPosition.x);
        Input.SetMouseButton(0, true);
        // Holding again for 1.1 s is expected to complete the connection, lock the handle and give
        // back control.
        Engine.Run(1.1f);
        Assert.True(h.isConnected);
        Assert.False(h.grabbing);
        Assert.False(h.canGrab);
        Assert.Same(h.greenLightMaterial, h.circuitLight.GetComponent<Renderer>().material);
        Assert.Equal(1, r.amp.connections);
        Assert.True(r.amp.connectSound.isPlaying);
        Assert.True(r.p.controls.canControl);
        Assert.Equal(0f, r.p.cam.transform.localPosition.x);
        Assert.False(r.amp.isGrabbing);
    }

    [Fact]
    public void ParalysedHandsStruggleUntilTheMouseIsShaken()
    {
        var r = new FanRoom();
        // ma 10 is the band that paralyses hands, so one click leaves the grip held.
        r.amp.ma = 10;
        LookAtHandle h = r.At(0);
        h.canGrab = true;
        Input.SetMouseButton(0, true);
        Engine.Frame();
        // The button is released, yet the grip is expected to stay, now in struggle mode with the
        // cursor unlocked.
        Input.SetMouseButton(0, false);
        Engine.Frame();
        Assert.True(h.struggleTime && h.grabbing && h.handsHUD.enabled && h.handsSound.isPlaying);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.False(r.p.controls.canControl);
        // Thirty frames alternate the mouse x between 700 and 600, swings of 100 px. At frame 8
        // the grip still holds; by the end the shake has freed the hands. The band test expects
        // requiredShake to be 5 in this band.
        for (int i = 0; i < 30; i++)
        {
            if (i == 8) Assert.True(h.grabbing);
            Input.mousePosition = new Vector3(i % 2 == 0 ? 700 : 600, 0, 0);
            Engine.Frame();
        }
        Assert.False(h.grabbing || h.struggleTime || h.handsHUD.enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(r.p.controls.canControl);
    }

    [Fact]
    public void HeartDangerKillsAfterSixSecondsHeld()
    {
        var r = new FanRoom();
        // ma 25 is the band the band test marks as heartDanger.
        r.amp.ma = 25;
        LookAtHandle h = r.At(0);
        h.canGrab = true;
        h.audioSourcesInRoom2 = new AudioSource[0];
        Input.SetMouseButton(0, true);
        // The alert starts at once, within 0.05 s of grabbing.
        Engine.Run(0.05f);
        Assert.True(h.heartHUD.enabled && h.heartSound.isPlaying && h.heartHUD.GetComponent<Animation>().IsPlaying("alert_flash"));
        Assert.True(r.room.mute);
        // After 0.05 + 5.8 = 5.85 s held she is still alive, and after 0.3 s more (6.15 s) she
        // must be dead, so the limit lies between.
        Engine.Run(5.8f);
        Assert.False(h.isDead);
        Engine.Run(0.3f);
        Assert.True(h.isDead && r.amp.isDead && r.camShake.isDead && h.shockedDead.isPlaying);
        Assert.False(h.heartHUD.gameObject.activeSelf);
        Assert.False(r.p.pause.canPause);
        // game_over is expected as the loaded level within 6 s of death.
        Engine.Run(6f);
        Assert.Equal("game_over", Application.loadedLevelName);
    }

    [Fact]
    public void ParalysedLungsKillAfterTenSecondsHeld()
    {
        var r = new FanRoom();
        r.amp.ma = 5;
        LookAtHandle h = r.At(0);
        // Lungs are paralysed by hand at the lowest band, so no heart danger interferes.
        h.canGrab = h.lungsParalyzed = true;
        h.audioSourcesInRoom2 = new AudioSource[0];
        Input.SetMouseButton(0, true);
        Engine.Run(0.05f);
        Assert.True(h.lungsHUD.enabled && h.lungsSound.isPlaying && h.lungsHUD.GetComponent<Animation>().IsPlaying("lungs_hud_in"));
        // After 0.05 + 9.8 = 9.85 s held she is alive, and dead at 10.15 s, which puts the limit
        // near 10 s.
        Engine.Run(9.8f);
        Assert.False(h.isDead);
        Engine.Run(0.3f);
        Assert.True(h.isDead);
        Engine.Run(6f);
        Assert.Equal("game_over", Application.loadedLevelName);
    }
}

public class AmperageManagerTests : EngineTest
{
    [Fact]
    public void EachBandSetsTheMeterLoopsSpeedShakeBlurAndMuffling()
    {
        var r = new FanRoom();
        AmperageManager a = r.amp;
        // The loops run from light to extreme, the same column order as each row of vol.
        AudioSource[] loops = { a.shockLightLoop, a.shockMediumLoop, a.shockHeavyLoop, a.shockIntenseLoop, a.shockExtremeLoop };
        Texture2D[] tex = { a.ma5, a.ma10, a.ma15, a.ma20, a.ma25, a.ma30 };
        // Index b is the band for ma = 5b + 5. Example: b 2 (ma 15) expects speed 0.03, shake
        // 0.02, blur 0.5, cutoff 3000 and loops 2 and 3 unmuted.
        float[] speed = { .01f, .02f, .03f, .04f, .05f, .07f }, shake = { .01f, .01f, .02f, .02f, .03f, .04f };
        float[] blur = { 0, .2f, .5f, .6f, .7f, .8f }, cutoff = { 22000, 4000, 3000, 2000, 1000, 600 };
        int[][] loud = { new[] { 0, 1 }, new[] { 1, 2 }, new[] { 2, 3 }, new[] { 2, 3 }, new[] { 3, 4 }, new[] { 4 } };
        float[][] vol = { new[] { .8f, 1, 1, 1, 1 }, new[] { 0, .9f, 1, 1, 1 }, new[] { 0, .9f, .2f, .6f, 1 },
            new[] { 0, .9f, .1f, .9f, 1 }, new[] { 0, .9f, .1f, .2f, .7f }, new[] { 0, .9f, .1f, 0, .8f } };
        // shockTime is on but isGrabbing is not, so one frame should show the ma0 texture.
        r.camShake.shockTime = true;
        Engine.Frame();
        Assert.Same(a.ma0, a.amperageMaterial.mainTexture);
        for (int b = 0; b < 6; b++)
        {
            a.ma = 5 * b + 5;
            a.isGrabbing = true;
            Engine.Frame();
            Assert.Same(tex[b], a.amperageMaterial.mainTexture);
            Assert.Equal(speed[b], a.circuitConnectSpeed);
            Assert.Equal(shake[b], r.camShake.shockAmount);
            Assert.Equal(blur[b], r.p.cam.GetComponent<MotionBlur>().blurAmount);
            Assert.Equal(cutoff[b], r.p.cam.GetComponent<AudioLowPassFilter>().cutoffFrequency);
            // The volumes are compared as exact floats, in loop order.
            Assert.Equal(vol[b], System.Array.ConvertAll(loops, l => l.volume));
            // While grabbing, the band's loud loops are unmuted.
            foreach (int i in loud[b]) Assert.False(loops[i].mute);
            Engine.Run(0.5f);
            Assert.NotEqual(0f, r.p.cam.transform.localPosition.x);
            a.isGrabbing = false;
            Engine.Frame();
            // One frame after release they are muted again, while the cutoff keeps its band value.
            foreach (int i in loud[b]) Assert.True(loops[i].mute);
            Assert.Equal(cutoff[b], r.p.cam.GetComponent<AudioLowPassFilter>().cutoffFrequency);
            // Within 1.5 s after release the camera's local x is back to 0.
            Engine.Run(1.5f);
            Assert.Equal(0f, r.p.cam.transform.localPosition.x);
        }
    }

    [Fact]
    public void BandsParalyseTheHandlesAndGripAndElectrocutionTakeTime()
    {
        var r = new FanRoom();
        AmperageManager a = r.amp;
        a.ma = 5;
        Engine.Frame();
        // At ma 5 no handle is paralysed.
        Assert.DoesNotContain(r.h, h => h.handsParalyzed);
        a.ma = 10;
        a.isGrabbing = true;
        // At ma 10 while grabbing, the handles are paralysed by 3.9 s. The manager's own flag only
        // turns on between 3.9 and 4.1 s.
        Engine.Run(3.9f);
        Assert.All(r.h, h => Assert.True(h.handsParalyzed && !h.heartDanger));
        Assert.Equal(5, r.shake.requiredShake);
        Assert.False(a.handsParalyzed);
        Engine.Run(0.2f);
        Assert.True(a.handsParalyzed);
        a.ma = 25;
        Engine.Frame();
        Assert.All(r.h, h => Assert.True(h.heartDanger));
        // requiredShake goes from 5 at ma 10 to 10 at ma 25.
        Assert.Equal(10, r.shake.requiredShake);
        // The coroutine sets camShake.isDead before its first yield, and after the flag is cleared
        // it sets it again by 1.05 s, so the step repeats about every second.
        a.StartCoroutine("Electrocute", 1f);
        Assert.True(r.camShake.isDead);
        r.camShake.isDead = false;
        Engine.Run(1.05f);
        Assert.True(r.camShake.isDead);
        // Stopping it by the same string name ends the repeats: the flag stays clear for 1.1 s.
        a.StopCoroutine("Electrocute");
        r.camShake.isDead = false;
        Engine.Run(1.1f);
        Assert.False(r.camShake.isDead);
    }
}
