/*
 * Shared test scaffolding. EngineTest resets the engine world before each test, and Build makes
 * named and tagged objects, sources, clips, animations and trigger colliders. Player wires Linda
 * with her child camera, image effects and scripts; Pursuer wires Damien, his manager and his
 * assets to a given Player. HuntTest builds both and runs one frame. Because every test acts on
 * the one static Engine world, the assembly attribute turns off parallel test runs.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a new empty world of the stand-in engine.</summary>
public abstract class EngineTest
{
    /// <summary>
    /// xUnit creates a new test class instance for each test, so this reset runs before every test.
    /// </summary>
    protected EngineTest() => Engine.Reset();
}

/// <summary>Scene-building shared by the tests: objects wired as a scene would be.</summary>
public static class Build
{
    public static GameObject Obj(string name, string tag = "Untagged", GameObject parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>An AudioSource with a clip of the given length.</summary>
    public static AudioSource Audio(GameObject go = null, float length = 1f, string clip = "clip")
    {
        // With no object given, each call builds its own new object named "sound".
        AudioSource source = (go ?? Obj("sound")).AddComponent<AudioSource>();
        source.clip = Clip(clip, length);
        return source;
    }

    public static AudioClip Clip(string name, float length = 1f) => new AudioClip { name = name, length = length };

    /// <summary>An Animation holding clips of the given names, each `length` long.</summary>
    public static Animation Anim(GameObject go, float length, params string[] clips)
    {
        // An Animation already on the object is reused, so repeated calls add clips to the same
        // component.
        var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        foreach (string c in clips) anim.AddClip(new AnimationClip { name = c, length = length }, c);
        return anim;
    }

    /// <summary>A trigger collider of the given tag, as the host sends with OnTriggerEnter.</summary>
    public static Collider Trigger(string tag) => Obj(tag, tag).AddComponent<BoxCollider>();
}

/// <summary>Linda (tagged "Player") with her scripts, and the main camera as her child, wired as the game's scenes wire them.</summary>
public class Player
{
    public GameObject linda, cam;
    public LindaControls1 controls;
    public PlayerHealth health;
    public PauseMenuEXTENDED pause;
    public Animation camAnim;
    public AudioSource camAudio;

    public static readonly string[] CameraClips = { "bob", "idle_2", "wake_up", "go_underwater", "resurface", "red_screen", "shake" };

    public Player()
    {
        linda = Build.Obj("Linda", "Player");
        linda.AddComponent<CharacterController>();
        // The camera is a child of Linda at local y 1.6; the tests read its local x to tell
        // whether it is shaking.
        cam = Build.Obj("Main Camera", "MainCamera", linda);
        cam.transform.localPosition = new Vector3(0, 1.6f, 0);
        cam.AddComponent<Camera>();
        camAnim = Build.Anim(cam, 1f, CameraClips);
        camAudio = Build.Audio(cam, 1f, "steps");
        cam.AddComponent<SimpleSmoothMouseLook>();
        cam.AddComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
        cam.AddComponent<UnityStandardAssets.ImageEffects.MotionBlur>();
        // These effects start disabled so the death tests can see them switched on.
        cam.AddComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>().enabled = false;
        cam.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = false;
        cam.AddComponent<UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion>().enabled = false;
        cam.AddComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches>();
        cam.AddComponent<AmplifyMotionEffect>().enabled = false;
        // CameraShake is linked to this camera and to Linda.
        var shake = cam.AddComponent<CameraShake>();
        shake.cam = cam.GetComponent<Camera>();
        shake.linda = linda;
        cam.AddComponent<ChaseFOV>();
        cam.AddComponent<PickingUp>();

        controls = linda.AddComponent<LindaControls1>();
        // Control starts on so tests can see shocks and deaths take it away.
        controls.canControl = true;
        controls.blackBars = Build.Obj("black bars");
        Build.Anim(controls.blackBars, 1f, "bars_out");
        controls.flashlight = Build.Obj("flashlight", "Untagged", cam);
        controls.waterLapping = Build.Audio();
        controls.takeBreathSound = Build.Audio();
        controls.promptText = Build.Obj("prompt").AddComponent<GUIText>();
        health = linda.AddComponent<PlayerHealth>();
        health.linda = linda;
        // firstScene true makes health start at 3 whatever is saved, as the start test shows.
        health.firstScene = true;
        health.redScreen = Build.Obj("red screen");
        Build.Anim(health.redScreen, 0.5f, "red_screen");
        health.redScreen2 = Build.Obj("red screen 2");
        Build.Anim(health.redScreen2, 1f, "red_screen_die");
        health.dieSound = Build.Audio(null, 2f, "die");
        // Empty arrays rather than null; Dying and some tests replace them.
        health.audioSourcesToMute = new AudioSource[0];
        health.objectsToMuteWhenDead = new AudioSource[0];
        health.arrows = Build.Obj("arrows").AddComponent<GUITexture>();
        pause = linda.AddComponent<PauseMenuEXTENDED>();
        pause.player = linda;
        pause.mainCam = cam;
        pause.pausedGUI = Build.Obj("paused gui").AddComponent<GUITexture>();
        pause.backgroundScreen = Build.Obj("background").AddComponent<GUITexture>();
        pause.howToPlayScreen = Build.Obj("how to play").AddComponent<GUITexture>();
        pause.pausedText = Build.Obj("paused text").AddComponent<GUIText>();
        pause.gameSavedText = Build.Obj("saved text").AddComponent<GUIText>();
        pause.cloths = new Cloth[0];
        linda.AddComponent<DisableControls>();
        // The step source starts playing.
        camAudio.Play();
    }
}

/// <summary>A DamienManager and a Damien (DamienAI, NavMeshAgent, body clips, feet, cleaver, search points, music) hunting the player.</summary>
public class Pursuer
{
    public GameObject damien, body, manager, cleaver, beingChased;
    public DamienAI ai;
    public Animation bodyAnim;
    public UnityEngine.AI.NavMeshAgent agent;

    public static readonly string[] BodyClips = { "damien_idle", "damien_walk", "damien_run", "damien_hit_front", "damien_hit_back", "attack_1", "attack_2" };

    static Transform Point(string name, Vector3 at) { var t = Build.Obj(name).transform; t.position = at; return t; }
    static AudioSource Music(string name) { AudioSource s = Build.Audio(null, 30f, name); Build.Anim(s.gameObject, 1f, "search_fade_in", "search_fade_out", "chase_fade_out"); return s; }

    public Pursuer(Player player, Vector3 at)
    {
        manager = Build.Obj("DamienManager");
        manager.AddComponent<DamienManager>();
        beingChased = Build.Obj("BeingChasedController");
        beingChased.AddComponent<BeingChasedController>();
        damien = Build.Obj("Damien", "Damien");
        agent = damien.AddComponent<UnityEngine.AI.NavMeshAgent>();
        Build.Audio(damien, 5f, "panting").loop = true;
        body = Build.Obj("body", "Untagged", damien);
        body.AddComponent<SkinnedMeshRenderer>();
        bodyAnim = Build.Anim(body, 1f, BodyClips);
        cleaver = Build.Obj("cleaver", "Untagged", body);
        var cl = cleaver.AddComponent<Cleaver>();
        cl.player = player.linda;
        cl.hitSound = Build.Clip("hit");
        cl.smashSound = Build.Audio(cleaver, 1f, "smash");
        // The cleaver serves as both cleaverObject and killZone.
        ai = damien.AddComponent<DamienAI>();
        ai.player = player.linda;
        ai.damienManager = manager;
        ai.beingChasedControllerObj = beingChased;
        ai.damienBody = body;
        ai.cleaverObject = cleaver;
        ai.killZone = cleaver;
        ai.attackAnimations = new[] { "attack_1", "attack_2" };
        ai.rightFoot = Build.Obj("right foot", "Untagged", body); ai.rightFoot.AddComponent<BoxCollider>();
        ai.leftFoot = Build.Obj("left foot", "Untagged", body); ai.leftFoot.AddComponent<BoxCollider>();
        // Search points sit 4 m either side of the start in x, and the distant point far off at
        // (500, 0, 500).
        ai.roomSearchPoints = new[] { Point("search 1", at + new Vector3(4, 0, 0)) };
        ai.roomSearchPointsFull = new[] { Point("search full 1", at + new Vector3(-4, 0, 0)) };
        ai.currentSearchPoint = Point("current search point", at);
        ai.distractionPoint = Point("distraction point", at);
        ai.distantPoint = Point("distant point", new Vector3(500, 0, 500));
        ai.searchMusic = Music("search music");
        ai.searchMusic2 = Music("search music 2");
        ai.chaseMusic = Music("chase music");
        ai.chaseMusic2 = Music("chase music 2");
        ai.nearSound = Build.Audio(null, 5f, "near");
        ai.nervousLoop = Build.Audio(null, 5f, "nervous");
        ai.swingSound = Build.Audio(null, 0.5f, "swing");
        ai.objectsToActivate = new GameObject[0];
        // The player's health is linked to this manager.
        player.health.damienManager = manager;
        // Damien is placed only after all his wiring is done.
        damien.transform.position = at;
    }
}

/// <summary>Tests of the player hunted by Damien.</summary>
public abstract class HuntTest : EngineTest
{
    protected Player p;
    protected Pursuer d;

    /// <summary>The player at the origin and Damien at `at`, entering by roomSearchPoints as a scene sets him.</summary>
    protected void Hunt(Vector3 at, bool chase = false)
    {
        p = new Player();
        d = new Pursuer(p, at);
        // enterFirst is set for every hunt, and chaseAtStart only when asked.
        d.ai.enterFirst = true;
        d.ai.chaseAtStart = chase;
        // One frame runs before the test's own steps.
        Engine.Frame();
    }
}
