/*
 * Checks timed scripted sequences: delayed messages, start-up audio gated on an animation, the
 * metal door trigger in its several room modes, and sound calls fired by animation events. Door
 * and Room build a fully wired MetalDoorCloseTrigger, and Enter delivers the collision, so each
 * test only switches on the flags it exercises. Timings are asserted at cumulative times, so every
 * check depends on the ones before it. PlayerPrefs keys, Camera.main and objects found by name are
 * engine-wide state that some of the tests read.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuTests;
using Trigger = MetalDoorCloseTrigger;

public class SequenceTests : EngineTest
{
    /// <summary>
    /// 99 s is long enough that no sound ends on its own during a test, so isPlaying only drops
    /// when a script stops it.
    /// </summary>
    static AudioSource A() => Build.Audio(null, 99f);

    [Fact]
    public void MessagesTimings()
    {
        var m = Build.Obj("messages").AddComponent<Messages>();
        m.message1 = A(); m.ambience1 = A();
        Engine.Run(29.9f); Assert.False(m.message1.isPlaying);
        Engine.Run(0.2f); Assert.True(m.message1.isPlaying && !m.ambience1.isPlaying);
        // message1 starts at 30 s, ambience1 about a second later.
        Engine.Run(1f); Assert.True(m.ambience1.isPlaying);
    }

    static InitiateOnStart Initiate(GameObject animated, out Animation anim)
    {
        var i = Build.Obj("initiate").AddComponent<InitiateOnStart>();
        i.audioToPlay = new[] { A(), A() };
        // The target is assigned inside the argument, so a null object leaves
        // checkIfAnimationIsPLayingOn unset and anim null.
        anim = animated ? Build.Anim(i.checkIfAnimationIsPLayingOn = animated, 5f, "intro") : null;
        return i;
    }

    [Fact]
    public void InitiateOnStartPlays()
    {
        InitiateOnStart now = Initiate(null, out _), later = Initiate(Build.Obj("animated"), out Animation anim);
        // With no animation to wait for, every sound plays on the first frame.
        Engine.Frame(); Assert.True(now.audioToPlay.All(s => s.isPlaying));
        anim.Play("intro"); Engine.Run(0.15f); Assert.DoesNotContain(later.audioToPlay, s => s.isPlaying);
        // With the intro clip playing, the sounds start between 0.15 s and 0.25 s.
        Engine.Run(0.1f); Assert.True(later.audioToPlay.All(s => s.isPlaying));
    }

    [Fact]
    public void InitiateOnceWithoutDemoNote()
    {
        GameObject note = Build.Obj("Demo Note");
        AudioSource s = Initiate(Build.Obj("animated"), out Animation anim).audioToPlay[0];
        // While an object named Demo Note exists, nothing plays.
        anim.Play("intro"); Engine.Run(0.5f); Assert.False(s.isPlaying);
        // Once it is destroyed, the sound starts within 0.3 s.
        Object.Destroy(note); Engine.Run(0.3f); Assert.True(s.isPlaying);
        s.Stop(); anim.Stop(); anim.Play("intro"); Engine.Run(0.5f);
        // Replaying the clip does not trigger the sound again.
        Assert.False(s.isPlaying);
    }

    static Trigger Door(Player p)
    {
        var t = Build.Obj("trigger").AddComponent<MetalDoorCloseTrigger>();
        t.linda = p.linda;
        Build.Anim(t.doorToClose = Build.Obj("door"), 2f, "metal_door_close");
        (t.doorCloseBarrier = Build.Obj("barrier")).SetActive(false);
        t.playNextMessage = true; t.nextMessage = A();
        t.blackScreen = Tex(); t.loadingText = Text();
        return t;
    }

    /// <summary>
    /// A frame runs before every entry, so the trigger has already been through a frame when the
    /// message arrives.
    /// </summary>
    static void Enter(Trigger t, string tag = "Player") { Engine.Frame(); t.SendMessage("OnTriggerEnter", Build.Trigger(tag)); }
    static bool Closing(Trigger t) => t.doorCloseBarrier.activeSelf && t.doorToClose.GetComponent<Animation>().IsPlaying("metal_door_close");

    [Fact]
    public void DoorClosesBehindPlayer()
    {
        var p = new Player();
        var d = new Pursuer(p, new Vector3(20, 0, 20));
        Trigger t = Door(p);
        t.previousDamien = d.damien;
        t.muteAudio = t.stopAudio = t.disablePreviousRoom = t.triggerAudio = true;
        t.audioToMute = new[] { A() };
        t.audioToStop = new[] { A() }; t.audioToStop[0].Play();
        // The null entry checks that a missing room part is skipped.
        t.previousRoomParts = new[] { Build.Obj("room"), null };
        t.audioToTrigger = A();
        Enter(t);
        // Entering closes the door, mutes and stops the listed audio and sets the pursuer's agent
        // speed to 0.
        Assert.True(Closing(t) && t.audioToMute[0].mute && !t.audioToStop[0].isPlaying && d.agent.speed == 0);
        // By 1.05 s the previous Damien has been deactivated, and the next message has not
        // started.
        Engine.Run(1.05f); Assert.False(d.damien.activeSelf || t.nextMessage.isPlaying);
        // At 1.65 s the message starts while the old room is still active.
        Engine.Run(0.6f); Assert.True(t.nextMessage.isPlaying && t.previousRoomParts[0].activeSelf);
        // By 2.05 s the triggered audio plays and the room part has been switched off.
        Engine.Run(0.4f); Assert.True(t.audioToTrigger.isPlaying && !t.previousRoomParts[0].activeSelf);
    }

    [Fact]
    public void DamienTrigger()
    {
        Trigger t = Door(new Player());
        t.isDamienTrigger = true;
        Enter(t);
        // With isDamienTrigger set, the player's entry is ignored.
        Assert.False(t.doorCloseBarrier.activeSelf);
        Enter(t, "Damien");
        Assert.True(Closing(t));
        // A Damien entry closes the door, and the message still follows at about 1.7 s.
        Engine.Run(1.7f); Assert.True(t.nextMessage.isPlaying);
    }

    [Fact]
    public void DoorLoadsSceneOrDemoEnd()
    {
        var p = new Player();
        Trigger t = Door(p);
        t.loadSceneAfterClose = true; t.sceneToLoad = "level_3";
        Enter(t);
        Assert.True(t.blackScreen.enabled && t.loadingText.enabled);
        // An ordinary scene load saves the level name and current health before loading.
        Assert.Equal(("level_3", p.health.health), (PlayerPrefs.GetString("Level Name"), PlayerPrefs.GetInt("Health")));
        Loads("level_3", 0.6f);
        t = Door(p = new Player());
        t.loadSceneAfterClose = true; t.sceneToLoad = "thanks_for_playing_demo";
        Enter(t);
        // Loading the demo's end scene deletes both keys and takes control away instead.
        Assert.False(PlayerPrefs.HasKey("Level Name") || PlayerPrefs.HasKey("Health") || p.controls.canControl);
        Loads("thanks_for_playing_demo", 3f);
    }

    static GameObject Anim(string clip) => Build.Anim(Build.Obj(clip), 2f, clip).gameObject;
    /// <summary>
    /// Each lamp carries its own audio source. Lit uses it to check that the box light's sound is
    /// playing.
    /// </summary>
    static Light Lamp() { var l = A().gameObject.AddComponent<Light>(); l.enabled = false; return l; }

    static Trigger Room(bool bloodFan)
    {
        Trigger t = Door(new Player());
        // The two flags are set as opposites, so each room mode is tested on its own.
        t.headCrusherRoom = !bloodFan; t.bloodFanRoom = bloodFan;
        t.wheelMaterial = new Material(); t.bulbMaterial = new Material(); t.bulbColorOn = Color.green;
        (t.circuitBoxLightObject = Build.Obj("box")).AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
        t.circuitBoxLightOnMaterial = new Material();
        t.circuitBoxLight = Lamp(); t.lightsToTurnOn = new[] { Lamp() };
        t.headCrusherSceneAudio = A(); t.awaitingActivation = A(); t.victimIdle = A();
        (t.trapLever = Build.Obj("lever")).AddComponent<Lever>().enabled = false;
        (t.bloodFanLever = Build.Obj("lever")).AddComponent<Lever>().canFlip = false;
        t.bloodFanTable = Anim("blood_fan_table_raise"); t.bloodFanFunnelObject = Anim("funnel_raise"); t.bloodFanBowlObject = Anim("bowl_raise");
        t.doorMesh = Build.Obj("door mesh").AddComponent<MeshRenderer>(); t.bloodyDoorMaterial = new Material();
        return t;
    }

    /// <summary>
    /// The box counts as lit when its second material slot holds the on material.
    /// </summary>
    static bool BoxLit(Trigger t) => t.circuitBoxLightObject.GetComponent<Renderer>().sharedMaterials[1] == t.circuitBoxLightOnMaterial;
    static bool Lit(Trigger t) => BoxLit(t) && t.circuitBoxLight.enabled && t.circuitBoxLight.GetComponent<AudioSource>().isPlaying;

    [Fact]
    public void HeadCrusherRoomTimings()
    {
        Trigger t = Room(false);
        Enter(t);
        // At 46.1 s the screen is black and the bulb is black.
        Engine.Run(46.1f); Assert.True(t.blackScreen.enabled && t.bulbMaterial.color == Color.black);
        Engine.Run(0.2f); Assert.Equal((Color.green, Color.white), (t.bulbMaterial.color, t.wheelMaterial.color));
        // At 46.3 s the bulb turns green, the wheel white and the lights come on, while the scene
        // audio still waits.
        Assert.True(t.lightsToTurnOn[0].enabled && BoxLit(t) && !t.blackScreen.enabled && !t.headCrusherSceneAudio.isPlaying);
        // At about 47 s the scene audio starts and the trap lever is enabled.
        Engine.Run(0.75f); Assert.True(t.headCrusherSceneAudio.isPlaying && t.trapLever.GetComponent<Lever>().enabled);
        // At about 54.35 s the awaiting sound plays and the box light goes off.
        Engine.Run(7.3f); Assert.True(t.awaitingActivation.isPlaying && !t.circuitBoxLight.enabled);
        // By about 106 s the box is lit again.
        Engine.Run(51.6f); Assert.True(Lit(t));
    }

    [Fact]
    public void BloodFanRoomTimings()
    {
        Trigger t = Room(true);
        Enter(t);
        // At 2.1 s the screen is black and the door has its bloody material.
        Engine.Run(2.1f); Assert.True(t.blackScreen.enabled && t.doorMesh.sharedMaterial == t.bloodyDoorMaterial);
        // At 6.25 s the shake flag is set, the box and lights are on and the screen clears. The
        // victim's sound still waits.
        Engine.Run(4.15f); Assert.True(Camera.main.GetComponent<CameraShake>().inBloodFanRoom && Lit(t) && t.lightsToTurnOn[0].enabled && !t.blackScreen.enabled && !t.victimIdle.isPlaying);
        Engine.Run(0.5f); Assert.True(t.headCrusherSceneAudio.isPlaying && t.victimIdle.isPlaying);
        Engine.Run(7.15f); Assert.True(t.awaitingActivation.isPlaying && t.bloodFanTable.GetComponent<Animation>().isPlaying);
        // The funnel and bowl raise at about 19.9 s, and the lever stays locked.
        Engine.Run(6f); Assert.True(t.bloodFanFunnelObject.GetComponent<Animation>().isPlaying && t.bloodFanBowlObject.GetComponent<Animation>().isPlaying && !t.bloodFanLever.GetComponent<Lever>().canFlip);
        // Two seconds later the lever can be flipped.
        Engine.Run(2f); Assert.True(t.bloodFanLever.GetComponent<Lever>().canFlip);
    }

    [Fact]
    public void CircuitBoxLightDelay()
    {
        Trigger t = Room(false);
        Engine.Frame();
        t.CircuitBoxLightDelay();
        // Called directly, the delay method lights the box at once.
        Assert.True(Lit(t));
    }

    static void PlaySoundEvents(GameObject go, params float[] times)
    {
        Animation anim = Build.Anim(go, 3f, "clip");
        // Event i carries intParameter i + 1, so the handlers receive 1-based sound numbers.
        for (int i = 0; i < times.Length; i++) anim["clip"].clip.AddEvent(new AnimationEvent { time = times[i], functionName = "PlaySound", intParameter = i + 1 });
        anim.Play("clip");
    }

    [Fact]
    public void MetalDoorOpenSounds()
    {
        var m = A().gameObject.AddComponent<MetalDoorOpen>();
        var shots = m.GetComponent<AudioSource>().oneShots;
        m.openSound = Build.Clip("open"); m.closeSound = Build.Clip("close"); m.sting = A();
        PlaySoundEvents(m.gameObject, 0.5f, 1.5f);
        // The event at 0.5 s plays the open clip as a one-shot, and the sting has not started.
        Engine.Run(0.6f); Assert.True(shots.SequenceEqual(new[] { m.openSound }) && !m.sting.isPlaying);
        // The sting starts between 0.6 s and 1.0 s.
        Engine.Run(0.4f); Assert.True(m.sting.isPlaying);
        // The second event adds the close clip after the open clip.
        Engine.Run(0.6f); Assert.Equal(new[] { m.openSound, m.closeSound }, shots);
    }

    [Fact]
    public void AnimationFunctionsSounds()
    {
        var f = Build.Obj("animated").AddComponent<AnimationFunctions>();
        AudioSource[] sounds = { f.sound1 = A(), f.sound2 = A(), f.sound3 = A(), f.sound4 = A() };
        PlaySoundEvents(f.gameObject, 0.05f, 0.15f, 0.25f, 0.35f);
        for (int i = 0; i < 4; i++)
        {
            Engine.Run(0.1f);
            // Each 0.1 s step passes exactly one event, so the playing count growing by one shows
            // that each number plays only its own sound.
            Assert.True(sounds[i].isPlaying && sounds.Count(s => s.isPlaying) == i + 1);
        }
    }

    [Fact]
    public void MusicOutStopMusic()
    {
        AudioSource music = A();
        music.gameObject.AddComponent<MusicOut>();
        music.volume = 0.2f; music.Play();
        music.SendMessage("StopMusic", 0.8f);
        // Within 0.25 s the music stops with its volume untouched.
        Engine.Run(0.25f); Assert.True(!music.isPlaying && music.volume == 0.2f);
        // By 0.35 s the volume is set to the value passed with the message.
        Engine.Run(0.1f); Assert.Equal(0.8f, music.volume);
    }

    [Fact]
    public void BleedMovie()
    {
        var r = Build.Obj("blood").AddComponent<MeshRenderer>();
        var movie = r.gameObject.AddComponent<Bleed>().movTexture = new MovieTexture();
        // On its first frame the movie becomes the renderer's main texture and starts playing.
        Engine.Frame(); Assert.True(r.sharedMaterial.mainTexture == movie && movie.isPlaying);
    }
}
