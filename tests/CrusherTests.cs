/*
 * Tests the head-crusher trap by building a full scene: audio sources, particle systems, stage
 * textures, eyes that can drop, a kill lever that opens a door, and a pursuing Damien. The engine
 * clock is then stepped to check the slow crush, freeing the victim through connections, the
 * faster kill through the lever, and the simpler HeadCrush stage script. Crusher must run first in
 * every HeadCrusher test because it assigns hc, anim, door and lever. The AnimationSequence events
 * on the down clips chain each step into the next, so the sequence carries on by itself once
 * started.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrusherTests : EngineTest
{
    HeadCrusher hc;
    Animation anim, door;
    Lever lever;
    /// <summary>
    /// Separate texture instances let the asserts tell by reference which crush stage a material
    /// shows.
    /// </summary>
    Texture2D normal = new Texture2D(), crush1 = new Texture2D(), crush2 = new Texture2D();

    static AudioSource A() => Build.Audio(null, 30f);
    static ParticleSystem Fx() => Build.Obj("fx").AddComponent<ParticleSystem>();
    static AudioClip C() => Build.Clip("c");
    static GameObject Eye()
    {
        var rb = Build.Obj("eye").AddComponent<Rigidbody>();
        rb.isKinematic = true;
        // Each eye starts kinematic and carries both eye animations; the tests later read
        // isKinematic turning false as the eye dropping.
        return Build.Anim(rb.gameObject, 2f, "victim_1_eyes_move", "victim_1_eyes_forward").gameObject;
    }

    // The crusher's clips crusher_down_10..16 call AnimationSequence(2..14) at their end.
    void Crusher()
    {
        var p = new Player();
        var go = Build.Obj("crusher");
        Build.Audio(go, 30f, "crusher");
        // This creates seventeen one-second down clips plus crusher_up_full; only clips 10 through
        // 16 get chaining events.
        anim = Build.Anim(go, 1f, Enumerable.Range(1, 17).Select(i => "crusher_down_" + i).Append("crusher_up_full").ToArray());
        for (int i = 10; i <= 16; i++)
            anim["crusher_down_" + i].clip.AddEvent(new AnimationEvent { time = 1f, functionName = "AnimationSequence", intParameter = 2 * (i - 9) });
        hc = go.AddComponent<HeadCrusher>();
        hc.victim = Build.Obj("victim");
        Build.Anim(hc.victim, 1f, "victim_1_crush_1", "victim_1_crush_2", "victim_1_crush_3", "victim_1_open_mouth");
        (hc.idleSounds, hc.painSounds, hc.nearDeathSounds, hc.lowerSound, hc.victimTheme, hc.awaitingActivationTheme) = (A(), A(), A(), A(), A(), A());
        (hc.freedSound, hc.deathSound, hc.horrorSting, hc.speaker, hc.liftSound, hc.radioStatic) = (A(), A(), A(), A(), A(), A());
        // The radio source gets a RadioStatic component so the kill test can read radioIn.
        hc.radioStatic.gameObject.AddComponent<RadioStatic>();
        (hc.dieSound, hc.teethClose, hc.teethTighten, hc.distortedMusic, hc.screamingLoop) = (C(), C(), C(), C(), C());
        (hc.normalTexture, hc.crushTexture1, hc.crushTexture2, hc.eyesMaterial) = (normal, crush1, crush2, new Material());
        hc.skinMesh = Build.Obj("skin");
        hc.skinMesh.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material(), new Material(), new Material() };
        (hc.eyeRight, hc.eyeLeft) = (Eye(), Eye());
        (hc.rightBloodSquirt, hc.leftBloodSquirt, hc.teeth1, hc.teeth2, hc.teeth3) = (Fx(), Fx(), Fx(), Fx(), Fx());
        hc.damien = new Pursuer(p, new Vector3(20, 0, 0)).damien;
        // Hearing is switched on first so the tests can check that the trap turns it off.
        Ai.hearsPlayer = true;
        hc.rack = Build.Anim(Build.Audio(null, 10f).gameObject, 1f, "rack_withdraw").gameObject;
        hc.killLever = Build.Obj("Lever 4 (Kill)");
        // When the lever_up clip finishes it sends OpenDoor with 2, which is how flipping the
        // lever reaches the door.
        Build.Anim(hc.killLever, 0.5f, "lever_up")["lever_up"].clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OpenDoor", intParameter = 2 });
        lever = hc.killLever.AddComponent<Lever>();
        (lever.isKillLever, lever.trapObject, lever.trapScriptName, lever.damien, lever.linda) = (true, go, "HeadCrusher", hc.damien, p.linda);
        lever.wheelsToTurn = lever.lightsToChangeMaterialOf = new GameObject[0];
        lever.theDoor = Build.Obj("door");
        door = Build.Anim(lever.theDoor, 2f, "metal_door_open");
        // One frame starts all the new components before a test acts.
        Engine.Frame();
    }

    /// <summary>
    /// Reads the texture of the i-th shared material on the victim's skin mesh.
    /// </summary>
    Texture Skin(int i) => hc.skinMesh.GetComponent<Renderer>().sharedMaterials[i].mainTexture;
    DamienAI Ai => hc.damien.GetComponent<DamienAI>();
    bool Rb(GameObject eye) => eye.GetComponent<Rigidbody>().isKinematic;

    [Fact]
    public void CrusherLowersThenKills()
    {
        Crusher();
        Assert.True(hc.eyeRight.GetComponent<Animation>().IsPlaying("victim_1_eyes_move") && Skin(2) == normal);
        hc.StartSequenceDelay();
        Assert.True(anim.IsPlaying("crusher_down_10") && hc.lowerSound.isPlaying);
        // The first step lasts about 8 seconds before crusher_down_11 takes over.
        Engine.Run(8.05f);
        Assert.True(anim.IsPlaying("crusher_down_11"));
        Engine.Run(24.5f);
        Assert.Equal(new[] { hc.teethClose }, hc.GetComponent<AudioSource>().oneShots);
        Engine.Run(16f);
        Assert.True(Skin(0) == crush1 && lever.canFlip);
        Engine.Run(12.5f);
        // Once the victim dies, the lever can no longer be flipped, saving is closed, and Damien's
        // hearing is switched off.
        Assert.False(lever.canFlip || hc.canSave || Ai.canHear || Ai.hearsPlayer);
        Assert.True(hc.deathSound.isPlaying && hc.GetComponent<AudioSource>().oneShots.Last() == hc.dieSound);
        Engine.Run(2.4f);
        Assert.True(!Rb(hc.eyeLeft) && hc.eyesMaterial.mainTexture == crush2);
        Engine.Run(0.2f);
        Assert.True(hc.rightBloodSquirt.isPlaying && hc.horrorSting.isPlaying);
        Engine.Run(1.45f);
        Assert.True(lever.autoFlip && hc.radioStatic.GetComponent<RadioStatic>().radioIn);
        Engine.Run(0.5f);
        // The kill ends with the door opening and the speaker looping the screaming clip.
        Assert.True(door.isPlaying && hc.speaker.isPlaying && hc.speaker.loop && hc.speaker.clip == hc.screamingLoop);
        Engine.Run(2f);
        // Two seconds later the crusher has removed its own Animation component.
        Assert.Null(hc.GetComponent<Animation>());
    }

    [Fact]
    public void ThreeConnectionsFree()
    {
        Crusher();
        hc.StartSequenceDelay();
        // Three connections free the victim: on the next frame the current down clip runs
        // backwards at speed -1 and hearing is cleared.
        hc.connections = 3;
        Engine.Frame();
        Assert.True(hc.victimFreed && hc.freedSound.isPlaying && anim["crusher_down_10"].speed == -1);
        Assert.False(Ai.canHear || Ai.hearsPlayer);
        Engine.Frame();
        Assert.True(anim.IsPlaying("crusher_up_full"));
        Engine.Run(1.05f);
        Assert.True(hc.speaker.isPlaying && hc.speaker.clip == hc.distortedMusic && hc.rack.GetComponent<Animation>().isPlaying
            && hc.eyeRight.GetComponent<Animation>().IsPlaying("victim_1_eyes_forward"));
        Engine.Run(1.5f);
        Assert.True(lever.victimFreed && door.isPlaying && hc.enabled);
        Engine.Run(2f);
        // The trap stays enabled while the door opens, then disables itself about two seconds
        // later.
        Assert.False(hc.enabled);
    }

    [Fact]
    public void KillLeverKillsFastFromLastStep()
    {
        Crusher();
        hc.StartSequenceDelay();
        Engine.Run(1.05f);
        // About one second in, the first chaining event has set the step value to 2.
        Assert.Equal(2, hc.theAnimValue);
        // The lever takes a Sight trigger plus a left click to flip.
        lever.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Input.SetMouseButton(0, true);
        Engine.Run(0.6f);
        // The kill resumes from the current step, crusher_down_11, at double speed.
        Assert.True(hc.victimKilled && anim.IsPlaying("crusher_down_11") && anim["crusher_down_11"].speed == 2);
        Engine.Run(1.5f);
        // At speed 2 each one-second clip takes 0.5 seconds, so 1.5 seconds covers three steps,
        // from 11 to 14, and another 1.5 reaches 17.
        Assert.True(anim.IsPlaying("crusher_down_14") && Skin(1) == crush1);
        Engine.Run(1.5f);
        Assert.True(anim.IsPlaying("crusher_down_17") && !Rb(hc.eyeRight));
        hc.connections = 3;
        Engine.Run(2.9f);
        // Connections made after the kill do not free the victim.
        Assert.True(!hc.victimFreed && hc.leftBloodSquirt.isPlaying && door.isPlaying && hc.speaker.clip == hc.screamingLoop);
    }

    [Fact]
    public void CrushStepsSoundsThenLocksSaving()
    {
        Crusher();
        hc.idleSounds.Play();
        hc.SendMessage("Crush", 1);
        Engine.Run(1.05f);
        // Each Crush step stops the previous loop and starts the next one: idle, then pain, then
        // near death.
        Assert.True(hc.painSounds.isPlaying && !hc.idleSounds.isPlaying);
        hc.SendMessage("Crush", 2);
        Engine.Run(1.05f);
        Assert.True(hc.nearDeathSounds.isPlaying && !hc.painSounds.isPlaying);
        hc.SendMessage("Crush", 3);
        hc.connections = 3;
        Engine.Frame();
        // After Crush 3, three connections no longer free the victim.
        Assert.False(hc.victimFreed);
    }

    [Fact]
    public void HeadCrushStages()
    {
        var audio = Build.Audio();
        var h = audio.gameObject.AddComponent<HeadCrush>();
        (h.crushSound1, h.crushSound2, h.crushSound3) = (C(), C(), C());
        (h.normalTexture, h.crushTexture1, h.crushTexture2, h.painSounds, h.dieSound) = (normal, crush1, crush2, A(), A());
        (h.skinMaterial, h.gumsMaterial, h.eyesMaterial) = (new Material(), new Material(), new Material());
        Engine.Frame();
        Assert.Equal(normal, h.gumsMaterial.mainTexture);
        h.SendMessage("Crushes", 1);
        h.SendMessage("Crushes", 2);
        // Stage 2 switches the eyes to the first crush texture and starts the pain sounds.
        Assert.True(h.eyesMaterial.mainTexture == crush1 && h.painSounds.isPlaying);
        h.SendMessage("Crushes", 3);
        Engine.Run(1.05f);
        Assert.True(h.skinMaterial.mainTexture == crush2 && h.dieSound.isPlaying);
        // Each stage plays its own one-shot, in stage order.
        Assert.Equal(new[] { h.crushSound1, h.crushSound2, h.crushSound3 }, audio.oneShots);
    }
}
