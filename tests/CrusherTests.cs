using System.Linq;
using UnityEngine;
using Xunit;

public class CrusherTests : EngineTest
{
    Player p;
    HeadCrusher hc;
    Animation anim, door;
    Lever lever;
    Texture2D normal = new Texture2D(), crush1 = new Texture2D(), crush2 = new Texture2D();

    static AudioSource Sound() => Build.Audio(null, 30f);
    static GameObject Eye(string n)
    {
        var eye = Build.Obj(n);
        Build.Anim(eye, 2f, "victim_1_eyes_move", "victim_1_eyes_forward");
        eye.AddComponent<Rigidbody>().isKinematic = true;
        return eye;
    }
    static ParticleSystem Fx() => Build.Obj("fx").AddComponent<ParticleSystem>();

    /// <summary>The head crusher room: the crusher (each clip crusher_down_10..16 calling AnimationSequence(2..14) at its end), its victim and the kill lever.</summary>
    HeadCrusher Crusher()
    {
        p = new Player();
        var go = Build.Obj("crusher");
        Build.Audio(go, 30f, "crusher").loop = true;
        anim = Build.Anim(go, 1f, Enumerable.Range(1, 17).Select(i => "crusher_down_" + i).Append("crusher_up_full").ToArray());
        for (int i = 10; i <= 16; i++)
            anim["crusher_down_" + i].clip.AddEvent(new AnimationEvent { time = 1f, functionName = "AnimationSequence", intParameter = 2 * (i - 9) });
        hc = go.AddComponent<HeadCrusher>();
        hc.victim = Build.Obj("victim");
        Build.Anim(hc.victim, 1f, "victim_1_crush_1", "victim_1_crush_2", "victim_1_crush_3", "victim_1_open_mouth");
        hc.idleSounds = Sound(); hc.painSounds = Sound(); hc.nearDeathSounds = Sound(); hc.lowerSound = Sound();
        hc.victimTheme = Sound(); hc.awaitingActivationTheme = Sound(); hc.freedSound = Sound(); hc.deathSound = Sound();
        hc.horrorSting = Sound(); hc.speaker = Sound(); hc.liftSound = Sound();
        hc.radioStatic = Sound(); hc.radioStatic.gameObject.AddComponent<RadioStatic>();
        hc.dieSound = Build.Clip("die"); hc.teethClose = Build.Clip("close"); hc.teethTighten = Build.Clip("tighten");
        hc.distortedMusic = Build.Clip("music"); hc.screamingLoop = Build.Clip("screams");
        hc.normalTexture = normal; hc.crushTexture1 = crush1; hc.crushTexture2 = crush2;
        hc.eyesMaterial = new Material();
        hc.skinMesh = Build.Obj("skin");
        hc.skinMesh.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material(), new Material(), new Material() };
        hc.eyeRight = Eye("eye R"); hc.eyeLeft = Eye("eye L");
        hc.rightBloodSquirt = Fx(); hc.leftBloodSquirt = Fx(); hc.teeth1 = Fx(); hc.teeth2 = Fx(); hc.teeth3 = Fx();
        hc.damien = new Pursuer(p, new Vector3(20, 0, 0)).damien;
        hc.damien.GetComponent<DamienAI>().hearsPlayer = true;
        hc.rack = Build.Obj("rack");
        Build.Audio(hc.rack, 10f, "rack");
        Build.Anim(hc.rack, 1f, "rack_withdraw");
        hc.killLever = Build.Obj("Lever 4 (Kill)");
        Build.Anim(hc.killLever, 0.5f, "lever_up")["lever_up"].clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OpenDoor", intParameter = 2 });
        lever = hc.killLever.AddComponent<Lever>();
        lever.isKillLever = true; lever.trapObject = go; lever.trapScriptName = "HeadCrusher";
        lever.damien = hc.damien; lever.linda = p.linda;
        lever.wheelsToTurn = new GameObject[0]; lever.lightsToChangeMaterialOf = new GameObject[0];
        lever.theDoor = Build.Obj("door");
        door = Build.Anim(lever.theDoor, 2f, "metal_door_open");
        return hc;
    }

    Texture Skin(int i) => hc.skinMesh.GetComponent<Renderer>().sharedMaterials[i].mainTexture;
    DamienAI Ai => hc.damien.GetComponent<DamienAI>();

    [Fact]
    public void CrusherLowersStepByStepThenKillsTheVictim()
    {
        Crusher();
        Engine.Frame();
        Assert.True(hc.eyeRight.GetComponent<Animation>().IsPlaying("victim_1_eyes_move"));
        Assert.Equal(normal, Skin(2));
        hc.StartSequenceDelay();
        Assert.True(anim.IsPlaying("crusher_down_10") && hc.lowerSound.isPlaying);
        Engine.Run(8.05f);
        Assert.True(anim.IsPlaying("crusher_down_11"));
        Engine.Run(24.5f);
        Assert.Equal(new[] { hc.teethClose }, hc.GetComponent<AudioSource>().oneShots);
        Engine.Run(16f);
        Assert.Equal(crush1, Skin(0));
        Assert.True(lever.canFlip);
        Engine.Run(12.5f);
        Assert.False(lever.canFlip || hc.canSave);
        Assert.True(hc.deathSound.isPlaying);
        Assert.False(Ai.canHear || Ai.hearsPlayer);
        Assert.Equal(hc.dieSound, hc.GetComponent<AudioSource>().oneShots.Last());
        Engine.Run(2.4f);
        Assert.False(hc.eyeLeft.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(crush2, hc.eyesMaterial.mainTexture);
        Engine.Run(0.2f);
        Assert.True(hc.rightBloodSquirt.isPlaying && hc.horrorSting.isPlaying);
        Engine.Run(1.45f);
        Assert.True(lever.autoFlip && hc.radioStatic.GetComponent<RadioStatic>().radioIn);
        Engine.Run(0.5f);
        Assert.True(door.IsPlaying("metal_door_open"));
        Assert.Equal(hc.screamingLoop, hc.speaker.clip);
        Assert.True(hc.speaker.isPlaying && hc.speaker.loop);
        Engine.Run(2f);
        Assert.Null(hc.GetComponent<Animation>());
    }

    [Fact]
    public void ThreeConnectionsFreeTheVictim()
    {
        Crusher();
        Engine.Frame();
        hc.StartSequenceDelay();
        hc.connections = 3;
        Engine.Frame();
        Assert.True(hc.victimFreed && hc.freedSound.isPlaying);
        Engine.Frame();
        Assert.True(anim.IsPlaying("crusher_up_full"));
        Assert.Equal(-1f, anim["crusher_down_10"].speed);
        Assert.False(Ai.canHear || Ai.hearsPlayer);
        Engine.Run(1.05f);
        Assert.Equal(hc.distortedMusic, hc.speaker.clip);
        Assert.True(hc.speaker.isPlaying && hc.rack.GetComponent<Animation>().IsPlaying("rack_withdraw"));
        Assert.True(hc.eyeRight.GetComponent<Animation>().IsPlaying("victim_1_eyes_forward"));
        Engine.Run(1.5f);
        Assert.True(lever.victimFreed && door.IsPlaying("metal_door_open"));
        Assert.True(hc.enabled);
        Engine.Run(2f);
        Assert.False(hc.enabled);
    }

    [Fact]
    public void KillLeverKillsAtDoubleSpeedFromTheRecordedStep()
    {
        Crusher();
        Engine.Frame();
        hc.StartSequenceDelay();
        Engine.Run(1.05f);
        Assert.Equal(2, hc.theAnimValue);
        lever.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Input.SetMouseButton(0, true);
        Engine.Run(0.6f);
        Assert.True(hc.victimKilled && anim.IsPlaying("crusher_down_11"));
        Assert.Equal(2f, anim["crusher_down_11"].speed);
        Engine.Run(1.5f);
        Assert.True(anim.IsPlaying("crusher_down_14"));
        Assert.Equal(crush1, Skin(1));
        Engine.Run(1.5f);
        Assert.True(anim.IsPlaying("crusher_down_17"));
        Assert.False(hc.eyeRight.GetComponent<Rigidbody>().isKinematic);
        hc.connections = 3;
        Engine.Run(2.9f);
        Assert.False(hc.victimFreed);
        Assert.True(hc.leftBloodSquirt.isPlaying && door.IsPlaying("metal_door_open"));
        Assert.Equal(hc.screamingLoop, hc.speaker.clip);
    }

    [Fact]
    public void CrushStepsTheVictimsSoundsAndTheLastLocksOutSaving()
    {
        Crusher();
        hc.idleSounds.Play();
        hc.SendMessage("Crush", 1);
        Engine.Run(1.05f);
        Assert.True(hc.painSounds.isPlaying && !hc.idleSounds.isPlaying);
        hc.SendMessage("Crush", 2);
        Engine.Run(1.05f);
        Assert.True(hc.nearDeathSounds.isPlaying && !hc.painSounds.isPlaying);
        hc.SendMessage("Crush", 3);
        Assert.True(hc.victim.GetComponent<Animation>().IsPlaying("victim_1_crush_3"));
        hc.connections = 3;
        Engine.Frame();
        Assert.False(hc.victimFreed);
    }

    [Fact]
    public void HeadCrushSwapsTexturesAndSoundsByStage()
    {
        var go = Build.Obj("head");
        var audio = Build.Audio(go);
        var h = go.AddComponent<HeadCrush>();
        h.crushSound1 = Build.Clip("1"); h.crushSound2 = Build.Clip("2"); h.crushSound3 = Build.Clip("3");
        h.normalTexture = normal; h.crushTexture1 = crush1; h.crushTexture2 = crush2;
        h.painSounds = Sound(); h.dieSound = Sound();
        h.skinMaterial = new Material(); h.gumsMaterial = new Material(); h.eyesMaterial = new Material();
        Engine.Frame();
        Assert.Equal(normal, h.gumsMaterial.mainTexture);
        go.SendMessage("Crushes", 1);
        go.SendMessage("Crushes", 2);
        Assert.Equal(crush1, h.eyesMaterial.mainTexture);
        Assert.True(h.painSounds.isPlaying);
        go.SendMessage("Crushes", 3);
        Assert.True(h.dieSound.isPlaying);
        Engine.Run(1.05f);
        Assert.Equal(crush2, h.skinMaterial.mainTexture);
        Assert.Equal(new[] { h.crushSound1, h.crushSound2, h.crushSound3 }, audio.oneShots);
    }
}
