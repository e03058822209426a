// The start: plays the host's part that Unity plays for the game. It builds one scene from the
// game's own classes on the stand-in engine (Linda with her camera, a DamienManager and a Damien
// with his cleaver, and a "game_over" scene), then plays it with scripted input: Linda walks, then
// runs toward Damien. While the cleaver can hit and is within reach of Linda, the host sends its
// OnTriggerEnter, as Unity's physics would. Everything else (hearing, chasing, attacking, health,
// death and the load of game_over) is the game's own code. Once a second of game time it prints
// the time, Linda's position and health, and Damien's state and distance; it ends when game_over
// loads or after 60 s of game time.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.ImageEffects;

static class Program
{
    const float CleaverReach = 2.5f;

    static GameObject Obj(string name, string tag = "Untagged", GameObject parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    static AudioSource Audio(GameObject go, float length, string clip)
    {
        AudioSource source = (go ?? Obj(clip)).AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip, length = length };
        return source;
    }

    static Animation Anim(GameObject go, float length, params string[] clips)
    {
        var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        foreach (string c in clips) anim.AddClip(new AnimationClip { name = c, length = length }, c);
        return anim;
    }

    static Transform Point(string name, Vector3 at) { var t = Obj(name).transform; t.position = at; return t; }

    static AudioSource Music(string name)
    {
        AudioSource s = Audio(null, 30f, name);
        Anim(s.gameObject, 1f, "search_fade_in", "search_fade_out", "chase_fade_out");
        return s;
    }

    static void Main()
    {
        Engine.Reset();
        Engine.RegisterScene("game_over", () => Obj("game over screen"));

        // Linda, tagged "Player", and the main camera as her child.
        GameObject linda = Obj("Linda", "Player");
        var lindaCollider = linda.AddComponent<CharacterController>();
        GameObject cam = Obj("Main Camera", "MainCamera", linda);
        cam.transform.localPosition = new Vector3(0, 1.6f, 0);
        cam.AddComponent<Camera>();
        Anim(cam, 1f, "bob", "idle_2", "wake_up", "go_underwater", "resurface");
        cam.GetComponent<Animation>()["bob"].wrapMode = WrapMode.Loop;
        cam.GetComponent<Animation>()["idle_2"].wrapMode = WrapMode.Loop;
        Audio(cam, 1f, "steps").loop = true;
        cam.AddComponent<SimpleSmoothMouseLook>();
        cam.AddComponent<VignetteAndChromaticAberration>();
        cam.AddComponent<MotionBlur>();
        cam.AddComponent<ColorCorrectionCurves>().enabled = false;
        cam.AddComponent<BlurOptimized>().enabled = false;
        cam.AddComponent<ScreenSpaceAmbientOcclusion>().enabled = false;
        cam.AddComponent<AmplifyMotionEffect>().enabled = false;
        var shake = cam.AddComponent<CameraShake>();
        shake.cam = cam.GetComponent<Camera>();
        shake.linda = linda;
        cam.AddComponent<ChaseFOV>();
        cam.AddComponent<PickingUp>();

        var controls = linda.AddComponent<LindaControls1>();
        controls.canControl = true;
        controls.blackBars = Obj("black bars");
        Anim(controls.blackBars, 1f, "bars_out");
        controls.flashlight = Obj("flashlight", "Untagged", cam);
        controls.waterLapping = Audio(null, 5f, "water lapping");
        controls.takeBreathSound = Audio(null, 1f, "take breath");
        controls.promptText = Obj("prompt").AddComponent<GUIText>();
        var health = linda.AddComponent<PlayerHealth>();
        health.linda = linda;
        health.firstScene = true;
        health.redScreen = Obj("red screen");
        Anim(health.redScreen, 0.5f, "red_screen");
        health.redScreen2 = Obj("red screen 2");
        Anim(health.redScreen2, 6f, "red_screen_die");
        health.dieSound = Audio(null, 2f, "die");
        health.audioSourcesToMute = new[] { cam.GetComponent<AudioSource>() };
        health.objectsToMuteWhenDead = new AudioSource[0];
        health.arrows = Obj("arrows").AddComponent<GUITexture>();
        var pause = linda.AddComponent<PauseMenuEXTENDED>();
        pause.player = linda;
        pause.mainCam = cam;
        pause.pausedGUI = Obj("paused gui").AddComponent<GUITexture>();
        pause.backgroundScreen = Obj("background").AddComponent<GUITexture>();
        pause.howToPlayScreen = Obj("how to play").AddComponent<GUITexture>();
        pause.pausedText = Obj("paused text").AddComponent<GUIText>();
        pause.gameSavedText = Obj("saved text").AddComponent<GUIText>();
        pause.cloths = new Cloth[0];
        linda.AddComponent<DisableControls>();

        // The DamienManager, and Damien 24 units ahead of Linda (search points on her line) with his
        // body, feet and cleaver.
        var at = new Vector3(0, 0, 24);
        GameObject manager = Obj("DamienManager");
        manager.AddComponent<DamienManager>();
        GameObject beingChased = Obj("BeingChasedController");
        beingChased.AddComponent<BeingChasedController>();
        GameObject damien = Obj("Damien", "Damien");
        damien.AddComponent<NavMeshAgent>();
        Audio(damien, 5f, "panting").loop = true;
        GameObject body = Obj("body", "Untagged", damien);
        body.AddComponent<SkinnedMeshRenderer>();
        Anim(body, 1.2f, "damien_idle", "damien_walk", "damien_run", "damien_hit_front", "damien_hit_back", "attack_1", "attack_2");
        GameObject cleaverObj = Obj("cleaver", "Untagged", body);
        var cleaver = cleaverObj.AddComponent<Cleaver>();
        cleaver.player = linda;
        cleaver.hitSound = new AudioClip { name = "hit", length = 1f };
        cleaver.smashSound = Audio(cleaverObj, 1f, "smash");
        var ai = damien.AddComponent<DamienAI>();
        ai.player = linda;
        ai.damienManager = manager;
        ai.beingChasedControllerObj = beingChased;
        ai.damienBody = body;
        ai.cleaverObject = cleaverObj;
        ai.killZone = cleaverObj;
        ai.attackAnimations = new[] { "attack_1", "attack_2" };
        ai.rightFoot = Obj("right foot", "Untagged", body); ai.rightFoot.AddComponent<BoxCollider>();
        ai.leftFoot = Obj("left foot", "Untagged", body); ai.leftFoot.AddComponent<BoxCollider>();
        ai.roomSearchPoints = new[] { Point("search 1", at + new Vector3(0, 0, 4)) };
        ai.roomSearchPointsFull = new[] { Point("search full 1", at + new Vector3(0, 0, -4)), Point("search full 2", at + new Vector3(0, 0, 4)) };
        ai.currentSearchPoint = Point("current search point", at);
        ai.distractionPoint = Point("distraction point", at);
        ai.distantPoint = Point("distant point", new Vector3(500, 0, 500));
        ai.searchMusic = Music("search music");
        ai.searchMusic2 = Music("search music 2");
        ai.chaseMusic = Music("chase music");
        ai.chaseMusic2 = Music("chase music 2");
        ai.nearSound = Audio(null, 5f, "near");
        ai.nervousLoop = Audio(null, 5f, "nervous");
        ai.swingSound = Audio(null, 0.5f, "swing");
        ai.objectsToActivate = new GameObject[0];
        health.damienManager = manager;
        damien.transform.position = at; // placed once built, so that his body and cleaver go with him
        cam.GetComponent<AudioSource>().Play();

        // Play: Linda walks for 4 s, then runs toward Damien until she is 5 units from him, and stands.
        int nextPrint = 0;
        bool wasTouching = false;
        while (Application.loadedLevelName != "game_over" && Time.time < 60)
        {
            bool near = Vector3.Distance(damien.transform.position, linda.transform.position) < 5f;
            Input.SetButton("Forward", !near);
            Input.SetButton("Run", !near && Time.time >= 4f);

            // Unity's physics: the swinging cleaver's trigger meets Linda while it can hit and she is
            // within reach, and OnTriggerEnter is sent on the frame that contact begins.
            bool touching = cleaver.canHit && Vector3.Distance(cleaverObj.transform.position, linda.transform.position) < CleaverReach;
            if (touching && !wasTouching) cleaverObj.SendMessage("OnTriggerEnter", lindaCollider);
            wasTouching = touching;

            Engine.Frame();

            if (Time.time >= nextPrint - 0.001f)
            {
                string state = ai.attacking ? "attacking" : ai.chasing ? "chasing" : ai.searching ? "searching" : "idle";
                Vector3 p = linda.transform.position;
                Console.WriteLine($"{Time.time,5:0.0} s  Linda ({p.x,6:0.00}, {p.z,6:0.00}) health {health.health}  Damien {state,-9} {ai.distanceToPlayer,6:0.00} away");
                nextPrint++;
            }
        }
        Console.WriteLine(Application.loadedLevelName == "game_over"
            ? $"{Time.time,5:0.0} s  game_over loaded"
            : $"{Time.time,5:0.0} s  60 s passed without game_over");
    }
}
