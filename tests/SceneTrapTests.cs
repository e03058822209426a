using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTrapTests : EngineTest
{
    Player p;
    BladeChopScene blade;
    LookIntoShaftTrigger shaft;
    Material[] numbers;

    static Animation Anim(string clip, float length = 1f) => Build.Anim(Build.Obj(clip), length, clip);

    /// <summary>The blade chop room: its door trigger, the countdown screen, the blade, the gate and the shaft.</summary>
    MetalDoorCloseTrigger BladeRoom()
    {
        p = new Player();
        Build.Anim(p.cam, 2f, "look_into_shaft");
        p.cam.AddComponent<CameraShake3>();
        blade = Build.Obj("blade chop").AddComponent<BladeChopScene>();
        blade.screen = Build.Obj("screen").AddComponent<MeshRenderer>();
        blade.materialBlank = new Material();
        numbers = Enumerable.Range(0, 8).Select(_ => new Material()).ToArray();
        blade.material0 = numbers[0]; blade.material1 = numbers[1]; blade.material2 = numbers[2]; blade.material3 = numbers[3];
        blade.material4 = numbers[4]; blade.material5 = numbers[5]; blade.material6 = numbers[6]; blade.material7 = numbers[7];
        blade.timerSound = Build.Audio(null, 20f); blade.timerStartAmbience = Build.Audio(null, 20f);
        blade.bladeChopAmbience = Build.Audio(null, 200f); blade.message = Build.Audio(null, 3f);
        blade.blade = Anim("blade_chop").gameObject; blade.gate = Anim("gate_open_4").gameObject;
        blade.nextDoor = Anim("metal_door_open").gameObject;
        blade.linda = p.linda;
        shaft = Build.Obj("shaft").AddComponent<LookIntoShaftTrigger>();
        blade.lookTrigger = shaft.gameObject;
        shaft.linda = p.linda; shaft.bladeChopSceneObject = blade.gameObject;
        shaft.crosshairs = Build.Obj("crosshairs").AddComponent<GUITexture>();
        shaft.playerPosition = Build.Obj("edge").transform;
        shaft.playerPosition.position = new Vector3(0, 0, 5);
        shaft.lindaBreatheSound = Build.Audio(); shaft.killSound = Build.Audio(null, 2f);
        shaft.blackScreen = Build.Obj("black").AddComponent<GUITexture>();
        shaft.blackScreen.enabled = false;
        shaft.audioToMute = new[] { blade.timerSound };
        var door = Build.Obj("door trigger").AddComponent<MetalDoorCloseTrigger>();
        door.doorCloseBarrier = Build.Obj("barrier");
        door.doorToClose = Anim("metal_door_close").gameObject;
        door.nextMessage = Build.Audio(null, 40f);
        door.playNextMessage = door.bladeChopRoom = true;
        door.bladeChopSceneObject = blade.gameObject;
        return door;
    }

    [Fact]
    public void BladeChopCountsDownThenChopsAndOpensTheNextDoor()
    {
        BladeRoom().SendMessage("OnTriggerEnter", p.linda.GetComponent<Collider>());
        Engine.Frame();
        Assert.Equal(blade.materialBlank, blade.screen.sharedMaterial);
        Vector3 rest = p.cam.transform.localPosition;
        Engine.Run(52.1f);
        Assert.True(blade.bladeChopAmbience.isPlaying);
        Engine.Run(52.4f);
        Assert.True(blade.gate.GetComponent<Animation>().IsPlaying("gate_open_4"));
        Engine.Run(0.8f);
        Assert.Equal(numbers[7], blade.screen.sharedMaterial);
        Assert.True(shaft.canLook && blade.timerSound.isPlaying && blade.timerStartAmbience.isPlaying);
        Engine.Run(6f);
        Assert.Equal(numbers[1], blade.screen.sharedMaterial);
        Assert.False(shaft.canLook);
        Engine.Run(1.1f);
        Assert.True(blade.blade.GetComponent<Animation>().IsPlaying("blade_chop"));
        Assert.NotEqual(rest, p.cam.transform.localPosition);
        Assert.False(p.controls.canControl || p.pause.canPause);
        Engine.Run(0.3f);
        Assert.Equal(rest, p.cam.transform.localPosition);
        Assert.True(p.controls.canControl);
        Engine.Run(2.2f);
        Assert.True(blade.message.isPlaying);
        Engine.Run(3f);
        Assert.True(blade.nextDoor.GetComponent<Animation>().IsPlaying("metal_door_open"));
    }

    [Fact]
    public void ClickingIntoTheShaftDuringTheCountdownKills()
    {
        BladeRoom().SendMessage("OnTriggerEnter", p.linda.GetComponent<Collider>());
        Engine.Run(106f);
        int loads = 0;
        Engine.RegisterScene("game_over", () => loads++);
        shaft.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Engine.Frame();
        Assert.True(shaft.crosshairs.enabled);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Assert.False(p.controls.canControl || p.controls.enabled || p.cam.GetComponent<SimpleSmoothMouseLook>().enabled);
        Engine.Run(1.75f);
        Assert.True(p.camAnim.IsPlaying("look_into_shaft") && shaft.lindaBreatheSound.isPlaying);
        Assert.True(p.linda.transform.position.z > 4);
        Engine.Run(0.3f);
        Assert.True(shaft.killSound.isPlaying && shaft.blackScreen.enabled && blade.timerSound.mute);
        Material shown = blade.screen.sharedMaterial;
        Engine.Run(1.9f);
        Assert.Equal(shown, blade.screen.sharedMaterial);
        Assert.Equal(0, loads);
        Engine.Run(0.1f);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void CameraShake3ShakesForItsDurationThenReturns()
    {
        var cam = Build.Obj("cam");
        cam.transform.localPosition = new Vector3(1, 2, 3);
        var shake = cam.AddComponent<CameraShake3>();
        shake.shakeDuration = 0.5f;
        Engine.Frame();
        Vector3 a = cam.transform.localPosition;
        Engine.Frame();
        Assert.NotEqual(a, cam.transform.localPosition);
        Assert.True(Vector3.Distance(new Vector3(1, 2, 3), a) < 0.18f);
        Engine.Run(0.45f);
        Assert.NotEqual(new Vector3(1, 2, 3), cam.transform.localPosition);
        Engine.Run(0.05f);
        Assert.Equal(new Vector3(1, 2, 3), cam.transform.localPosition);
        Assert.Equal(0f, shake.shakeDuration);
    }

    GameObject Wheel()
    {
        var w = Build.Obj("wheel");
        w.AddComponent<SpinWheel>();
        Build.Audio(w);
        var look = w.AddComponent<LookAtWheel>();
        look.linda = p.linda; look.pieceMakersRoom = look.pieceMakersScene = true;
        look.crosshairs = Build.Obj("crosshairs").AddComponent<GUITexture>();
        look.canTurn = false;
        return w;
    }

    [Fact]
    public void PieceMakersIntroHandsOverControlAndFourConnectionsOpenTheExit()
    {
        p = new Player();
        p.controls.canControl = p.pause.canPause = false;
        p.cam.GetComponent<SimpleSmoothMouseLook>().enabled = false;
        var s = Build.Obj("piece makers").AddComponent<PieceMakersScene>();
        s.linda = p.linda;
        s.lindaGetUpSound = Build.Audio(null, 5f); s.message = Build.Audio(null, 20f);
        s.pieceMakersIntroAudio = Build.Audio(null, 20f); s.pieceMakersMusic = Build.Audio(null, 60f);
        s.pieceMaker1Startup = Build.Audio(null, 5f); s.pieceMaker2Startup = Build.Audio(null, 5f);
        s.pieceMaker1Spin = Build.Audio(null, 9f); s.pieceMaker2Spin = Build.Audio(null, 9f);
        s.lightOnSounds = new[] { Build.Audio() };
        s.blackScreen = Build.Obj("black").AddComponent<GUITexture>();
        s.blackBars = Build.Obj("bars").AddComponent<GUITexture>();
        Build.Anim(s.blackBars.gameObject, 1f, "bars_out");
        s.pieceMakerSlider1 = Anim("piece_maker_move", 3f).gameObject; s.pieceMakerSlider2 = Anim("piece_maker_move", 3f).gameObject;
        Build.Anim(s.pieceMakerSlider1, 0.4f, "piece_maker_initiate"); Build.Anim(s.pieceMakerSlider2, 0.4f, "piece_maker_initiate");
        s.pieceMakerSpinner1 = Anim("piece_maker_spin_2", 60f).gameObject; s.pieceMakerSpinner2 = Anim("piece_maker_spin_2", 60f).gameObject;
        s.wheels = new[] { Wheel(), Wheel() };
        s.exitDoor = Anim("metal_door_open").gameObject;
        Engine.Frame();
        Assert.True(s.lindaGetUpSound.isPlaying);
        Engine.Run(4.3f);
        Assert.True(s.message.isPlaying);
        Engine.Run(20f);
        Assert.True(s.lightOnSounds[0].isPlaying && !s.blackScreen.enabled);
        Engine.Run(0.65f);
        Assert.True(s.pieceMakersIntroAudio.isPlaying);
        Engine.Run(5.45f);
        Animation spinner = s.pieceMakerSpinner1.GetComponent<Animation>();
        Assert.True(s.pieceMaker2Startup.isPlaying && spinner.IsPlaying("piece_maker_spin_2"));
        Assert.InRange(spinner["piece_maker_spin_2"].speed, 0.01f, 0.1f);
        Engine.Run(3f);
        Assert.True(s.pieceMaker1Spin.isPlaying && !s.pieceMaker1Startup.isPlaying);
        Assert.Equal(1f, spinner["piece_maker_spin_2"].speed, 1);
        Engine.Run(1.5f);
        Assert.True(s.pieceMakerSlider2.GetComponent<Animation>().IsPlaying("piece_maker_initiate"));
        Assert.True(s.blackBars.GetComponent<Animation>().IsPlaying("bars_out"));
        Assert.False(p.controls.canControl);
        Engine.Run(0.5f);
        Assert.True(p.controls.canControl && p.pause.canPause && p.cam.GetComponent<SimpleSmoothMouseLook>().enabled);
        Assert.True(s.wheels.All(w => w.GetComponent<SpinWheel>().canTurn && w.GetComponent<LookAtWheel>().canTurn));
        Assert.True(s.pieceMakersMusic.isPlaying);
        Engine.Run(0.5f);
        Assert.True(s.pieceMakerSlider1.GetComponent<Animation>().IsPlaying("piece_maker_move"));
        Animation exit = s.exitDoor.GetComponent<Animation>();
        s.connections = 3;
        Engine.Frame();
        Assert.False(exit.isPlaying);
        s.connections = 4;
        Engine.Frame();
        Assert.True(exit.IsPlaying("metal_door_open"));
        exit.Stop();
        Engine.Frame();
        Assert.False(exit.isPlaying);
    }

    [Fact]
    public void PieceMakerRunsFastUntilAWheelsPauseDelayResetsIt()
    {
        p = new Player();
        var pm = Build.Obj("piece maker").AddComponent<PieceMaker>();
        pm.slideObject = Anim("piece_maker_move").gameObject;
        GameObject wheel = Wheel();
        wheel.GetComponent<LookAtWheel>().pieceMaker1 = pm.slideObject;
        Engine.Frame();
        AnimationState move = pm.slideObject.GetComponent<Animation>()["piece_maker_move"];
        Assert.Equal(1.4f, move.speed);
        wheel.SendMessage("PieceMakerPauseDelay");
        Engine.Run(0.75f);
        Assert.Equal(1.4f, move.speed);
        Engine.Run(0.1f);
        Assert.Equal(1f, move.speed);
    }

    [Fact]
    public void PieceMakerKillZoneKillsThePlayerOnce()
    {
        p = new Player();
        Build.Anim(p.health.redScreen2, 1f, "red_screen_die");
        int loads = 0;
        Engine.RegisterScene("game_over", () => loads++);
        var zone = Build.Obj("kill zone").AddComponent<PieceMakerKillZone>();
        zone.linda = p.linda;
        zone.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Assert.False(p.health.dieSound.isPlaying);
        zone.SendMessage("OnTriggerEnter", p.linda.GetComponent<Collider>());
        Assert.True(p.health.dieSound.isPlaying && p.cam.GetComponent<CameraShake>().isDead);
        Assert.False(p.controls.canControl || p.pause.canPause);
        Engine.Frame();
        p.health.dieSound.Stop();
        zone.SendMessage("OnTriggerEnter", p.linda.GetComponent<Collider>());
        Assert.False(p.health.dieSound.isPlaying);
        Engine.Run(2f);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void EyesShootForwardUntilKinematic()
    {
        var eye = Build.Obj("eye");
        eye.transform.position = new Vector3(0, 1, 0);
        var rb = eye.AddComponent<Rigidbody>();
        eye.AddComponent<EyesShoot>();
        Engine.Run(1f);
        float z = eye.transform.position.z;
        Assert.True(z > 0.5f && !rb.isKinematic);
        Engine.Run(1.05f);
        Assert.True(rb.isKinematic);
        z = eye.transform.position.z;
        Engine.Run(0.5f);
        Assert.Equal(z, eye.transform.position.z);
    }

    [Fact]
    public void FuguRotateExampleTurnsTenDegreesASecond()
    {
        var go = Build.Obj("fugu");
        go.AddComponent<FuguRotateExample>();
        Engine.Run(1f);
        Assert.Equal(10f, go.transform.eulerAngles.y, 1);
    }
}
