/*
 * Builds scripted trap rooms (the blade chop countdown with its shaft, the piece makers intro, a
 * kill zone) and a few small moving props, then checks each against a timeline. The tests share
 * the Player and component fields set by BladeRoom or Wheel, so those helpers must run before the
 * checks that read p, blade or shaft. Each assertion is placed at a cumulative time after the
 * start, so moving one step of a scene shifts every later check in that test. Game-over loads are
 * counted through a scene registered with the engine.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTrapTests : EngineTest
{
    Player p;
    BladeChopScene blade;
    LookIntoShaftTrigger shaft;
    /// <summary>
    /// Eight distinct countdown materials, so each screen state can be identified by reference.
    /// </summary>
    Material[] n = Enumerable.Range(0, 8).Select(_ => new Material()).ToArray();

    static GameObject Anim(string clip) => Build.Anim(Build.Obj(clip), 1f, clip).gameObject;
    /// <summary>
    /// The default length of 30 s outlasts most checks, while short lengths (2, 3, 5) let a sound
    /// finish on its own.
    /// </summary>
    static AudioSource A(float length = 30f) => Build.Audio(null, length);
    static bool Plays(GameObject go, string clip) => go.GetComponent<Animation>().IsPlaying(clip);
    static T Add<T>() where T : Component => Build.Obj(typeof(T).Name).AddComponent<T>();

    void BladeRoom()
    {
        p = new Player();
        Build.Anim(p.cam, 2f, "look_into_shaft");
        p.cam.AddComponent<CameraShake3>();
        blade = Add<BladeChopScene>();
        blade.screen = Add<MeshRenderer>();
        blade.materialBlank = new Material();
        // Fills fields material0 to material7 by name through reflection. Renaming any of them
        // makes GetField return null and the SetValue call throw.
        for (int i = 0; i < 8; i++) typeof(BladeChopScene).GetField("material" + i).SetValue(blade, n[i]);
        (blade.timerSound, blade.timerStartAmbience, blade.bladeChopAmbience, blade.message) = (A(), A(), A(200), A(3));
        (blade.blade, blade.gate, blade.nextDoor, blade.linda) = (Anim("blade_chop"), Anim("gate_open_4"), Anim("metal_door_open"), p.linda);
        shaft = Add<LookIntoShaftTrigger>();
        // The blade scene holds the shaft trigger so it can switch canLook on and off during the
        // countdown.
        blade.lookTrigger = shaft.gameObject;
        (shaft.linda, shaft.bladeChopSceneObject, shaft.lindaBreatheSound, shaft.killSound) = (p.linda, blade.gameObject, A(), A(2));
        shaft.crosshairs = Add<GUITexture>();
        (shaft.playerPosition = Build.Obj("edge").transform).position = new Vector3(0, 0, 5);
        (shaft.blackScreen = Add<GUITexture>()).enabled = false;
        // Only the timer sound is listed, so only it is muted on a death in the shaft.
        shaft.audioToMute = new[] { blade.timerSound };
        var door = Add<MetalDoorCloseTrigger>();
        (door.doorCloseBarrier, door.doorToClose, door.nextMessage) = (Build.Obj("barrier"), Anim("metal_door_close"), A(40));
        door.playNextMessage = door.bladeChopRoom = true;
        door.bladeChopSceneObject = blade.gameObject;
        // Entering the metal door trigger with Linda's own collider is what starts the blade room.
        // The bladeChopRoom flag links it to the scene object.
        door.SendMessage("OnTriggerEnter", p.linda.GetComponent<Collider>());
    }

    [Fact]
    public void BladeChopCountdown()
    {
        BladeRoom();
        Engine.Frame();
        // Until the countdown starts, the screen shows the blank material.
        Assert.Equal(blade.materialBlank, blade.screen.sharedMaterial);
        Vector3 rest = p.cam.transform.localPosition;
        // 104.5 s into the room the gate opens and the chop ambience starts.
        Engine.Run(104.5f);
        Assert.True(blade.bladeChopAmbience.isPlaying && Plays(blade.gate, "gate_open_4"));
        Engine.Run(0.8f);
        // Around 105.3 s the countdown shows its first material, n[7], and looking into the shaft
        // is allowed.
        Assert.Equal(n[7], blade.screen.sharedMaterial);
        Assert.True(shaft.canLook && blade.timerSound.isPlaying && blade.timerStartAmbience.isPlaying);
        Engine.Run(6f);
        // Six seconds later the screen reaches n[1] and looking is no longer allowed.
        Assert.True(blade.screen.sharedMaterial == n[1] && !shaft.canLook);
        Engine.Run(1.1f);
        // At the chop the camera leaves its resting position and both control and pausing are
        // taken away.
        Assert.True(Plays(blade.blade, "blade_chop") && rest != p.cam.transform.localPosition && !p.controls.canControl && !p.pause.canPause);
        Engine.Run(0.3f);
        // 0.3 s later the camera is back exactly at rest and control has returned.
        Assert.True(rest == p.cam.transform.localPosition && p.controls.canControl);
        Engine.Run(2.2f);
        Assert.True(blade.message.isPlaying);
        Engine.Run(3f);
        Assert.True(Plays(blade.nextDoor, "metal_door_open"));
    }

    [Fact]
    public void ClickIntoShaftKills()
    {
        BladeRoom();
        // 106 s is inside the window in which canLook is true.
        Engine.Run(106f);
        int loads = 0;
        Engine.RegisterScene("game_over", () => loads++);
        shaft.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Engine.Frame();
        Assert.True(shaft.crosshairs.enabled);
        // Escape opens the pause menu, and a click while paused must not count.
        MenuTests.Tap(KeyCode.Escape); Engine.Frame();
        Input.SetMouseButton(0, true); Engine.Frame(); Input.SetMouseButton(0, false);
        Assert.False(shaft.clicked);
        MenuTests.Tap(KeyCode.Escape); Engine.Frame();
        Input.SetMouseButton(0, true);
        Engine.Frame();
        // The click takes away movement, the control component and mouse look all at once.
        Assert.False(p.controls.canControl || p.controls.enabled || p.cam.GetComponent<SimpleSmoothMouseLook>().enabled);
        Engine.Run(1.75f);
        // She is moved toward the edge marker at z = 5, so z passes 4.
        Assert.True(p.camAnim.IsPlaying("look_into_shaft") && shaft.lindaBreatheSound.isPlaying && p.linda.transform.position.z > 4);
        Engine.Run(0.3f);
        Assert.True(shaft.killSound.isPlaying && shaft.blackScreen.enabled && blade.timerSound.mute);
        Material shown = blade.screen.sharedMaterial;
        Engine.Run(1.9f);
        // After death the countdown screen is frozen, and game_over waits about 2 s.
        Assert.True(shown == blade.screen.sharedMaterial && loads == 0);
        Engine.Run(0.1f);
        // The scene is loaded exactly once.
        Assert.Equal(1, loads);
    }

    [Fact]
    public void CameraShake3ShakesThenReturns()
    {
        var shake = Add<CameraShake3>();
        Transform cam = shake.transform;
        Vector3 at = cam.localPosition = new Vector3(1, 2, 3);
        shake.shakeDuration = 0.5f;
        Engine.Frame();
        Vector3 a = cam.localPosition;
        Engine.Frame();
        // Each frame the offset changes and stays within 0.18 of the starting position.
        Assert.True(a != cam.localPosition && Vector3.Distance(at, a) < 0.18f);
        Engine.Run(0.45f);
        Assert.NotEqual(at, cam.localPosition);
        Engine.Run(0.05f);
        // When the 0.5 s has run out, the exact starting position is restored and shakeDuration is
        // counted down to 0.
        Assert.True(at == cam.localPosition && shake.shakeDuration == 0);
    }

    GameObject Wheel()
    {
        var w = Build.Audio().gameObject;
        w.AddComponent<SpinWheel>();
        var look = w.AddComponent<LookAtWheel>();
        (look.linda, look.crosshairs) = (p.linda, Add<GUITexture>());
        look.pieceMakersRoom = look.pieceMakersScene = true;
        // Wheels start locked, so the scene has to unlock them itself.
        look.canTurn = false;
        return w;
    }

    [Fact]
    public void PieceMakersIntroThenExit()
    {
        p = new Player();
        // Control and pausing start off, so the asserts at the end of the intro show the scene
        // handing them back.
        p.controls.canControl = p.pause.canPause = false;
        var s = Add<PieceMakersScene>();
        s.linda = p.linda;
        (s.lindaGetUpSound, s.message, s.pieceMakersIntroAudio, s.pieceMakersMusic) = (A(5), A(20), A(), A());
        (s.pieceMaker1Startup, s.pieceMaker2Startup, s.pieceMaker1Spin, s.pieceMaker2Spin) = (A(5), A(5), A(), A());
        s.lightOnSounds = new[] { A() };
        s.blackScreen = Add<GUITexture>();
        s.blackBars = Anim("bars_out").AddComponent<GUITexture>();
        // The first two objects carry the spin clip and the last two the move clip, and all four
        // also have the initiate clip.
        GameObject[] m = Enumerable.Range(0, 4).Select(i => Build.Anim(Build.Obj("m"), 60f, i < 2 ? "piece_maker_spin_2" : "piece_maker_move", "piece_maker_initiate").gameObject).ToArray();
        (s.pieceMakerSpinner1, s.pieceMakerSpinner2, s.pieceMakerSlider1, s.pieceMakerSlider2) = (m[0], m[1], m[2], m[3]);
        s.wheels = new[] { Wheel(), Wheel() };
        s.exitDoor = Anim("metal_door_open");
        // At 4.3 s she gets up and the message starts.
        Engine.Run(4.3f);
        Assert.True(s.lindaGetUpSound.isPlaying && s.message.isPlaying);
        Engine.Run(20.65f);
        // At 24.95 s the lights come on, the black screen clears and the intro audio plays.
        Assert.True(s.lightOnSounds[0].isPlaying && !s.blackScreen.enabled && s.pieceMakersIntroAudio.isPlaying);
        Engine.Run(5.45f);
        AnimationState spin = m[0].GetComponent<Animation>()["piece_maker_spin_2"];
        Assert.True(s.pieceMaker2Startup.isPlaying && spin.enabled && Plays(m[1], "piece_maker_spin_2"));
        // At 30.4 s the first spinner is enabled at a slow speed of 0.01–0.1.
        Assert.InRange(spin.speed, 0.01f, 0.1f);
        Engine.Run(3f);
        // By 33.4 s it has reached full speed and its startup sound has given way to the spin
        // loop.
        Assert.True(s.pieceMaker1Spin.isPlaying && !s.pieceMaker1Startup.isPlaying && spin.speed >= 1);
        Engine.Run(1.5f);
        // At 34.9 s the sliders initiate and the bars roll out while control is still off.
        Assert.True(Plays(m[3], "piece_maker_initiate") && Plays(s.blackBars.gameObject, "bars_out") && !p.controls.canControl);
        Engine.Run(0.5f);
        // Half a second later control, pausing, music and both kinds of wheel turning are all on.
        Assert.True(p.controls.canControl && p.pause.canPause && s.pieceMakersMusic.isPlaying);
        Assert.True(s.wheels.All(w => w.GetComponent<SpinWheel>().canTurn && w.GetComponent<LookAtWheel>().canTurn));
        Engine.Run(0.5f);
        Assert.True(Plays(m[2], "piece_maker_move"));
        Animation exit = s.exitDoor.GetComponent<Animation>();
        s.connections = 3;
        Engine.Frame();
        Assert.False(exit.isPlaying);
        s.connections = 4;
        Engine.Frame();
        // Four connections open the exit door, and three are not enough.
        Assert.True(exit.isPlaying);
        exit.Stop();
        Engine.Frame();
        // Once stopped, the door is not replayed, so it opens only once.
        Assert.False(exit.isPlaying);
    }

    [Fact]
    public void PieceMakerSpeedAndPauseDelay()
    {
        p = new Player();
        var pm = Add<PieceMaker>();
        pm.slideObject = Anim("piece_maker_move");
        GameObject wheel = Wheel();
        wheel.GetComponent<LookAtWheel>().pieceMaker1 = pm.slideObject;
        Engine.Frame();
        AnimationState move = pm.slideObject.GetComponent<Animation>()["piece_maker_move"];
        // After one frame the piece maker drives its slide clip at 1.4.
        Assert.Equal(1.4f, move.speed);
        wheel.SendMessage("PieceMakerPauseDelay");
        Engine.Run(0.75f);
        Assert.Equal(1.4f, move.speed);
        Engine.Run(0.1f);
        // The pause message drops the speed to 1 only after 0.75–0.85 s.
        Assert.Equal(1f, move.speed);
    }

    [Fact]
    public void KillZoneKillsOnce()
    {
        p = new Player();
        Build.Anim(p.health.redScreen2, 1f, "red_screen_die");
        int loads = 0;
        Engine.RegisterScene("game_over", () => loads++);
        var zone = Add<PieceMakerKillZone>();
        zone.linda = p.linda;
        AudioSource die = p.health.dieSound;
        zone.SendMessage("OnTriggerEnter", p.linda.GetComponent<Collider>());
        Assert.True(die.isPlaying && p.cam.GetComponent<CameraShake>().isDead && !p.controls.canControl && !p.pause.canPause);
        Engine.Frame();
        die.Stop();
        zone.SendMessage("OnTriggerEnter", p.linda.GetComponent<Collider>());
        // Entering a second time does not replay the death.
        Assert.False(die.isPlaying);
        Engine.Run(2f);
        // Over 2 s game_over is loaded exactly once.
        Assert.Equal(1, loads);
    }

    [Fact]
    public void EyesShootUntilKinematic()
    {
        var rb = Add<Rigidbody>();
        GameObject eye = rb.gameObject;
        eye.AddComponent<EyesShoot>();
        Engine.Run(1f);
        // For the first second the eye moves along +z while its body is still dynamic.
        Assert.True(eye.transform.position.z > 0.5f && !rb.isKinematic);
        Engine.Run(1.05f);
        float z = eye.transform.position.z;
        Engine.Run(0.5f);
        // By about 2 s it becomes kinematic and stops moving.
        Assert.True(rb.isKinematic && z == eye.transform.position.z);
    }

    [Fact]
    public void FuguRotates()
    {
        var fugu = Add<FuguRotateExample>();
        Engine.Run(1f);
        // Turns at 10 degrees per second about y.
        Assert.Equal(10f, fugu.transform.eulerAngles.y, 1);
    }
}
