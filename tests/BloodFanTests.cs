using UnityEngine;
using Xunit;

public class BloodFanTests : EngineTest
{
    /// <summary>The room with its "Lever 5 (Activation)" pulled.</summary>
    static FanRoom Activated()
    {
        var r = new FanRoom();
        Lever a = r.Lever("Lever 5 (Activation)");
        a.trapActivation = true;
        // Before the pull, the lever gets a door trigger, a kill box carrying a "killbox_open"
        // clip, and the room's own lever as its kill lever.
        a.doorCloseTrigger = Build.Obj("door trigger");
        a.doorCloseTrigger.AddComponent<MetalDoorCloseTrigger>();
        a.killBox = Build.Obj("kill box");
        Build.Anim(a.killBox, 1f, "killbox_open");
        a.killLever = r.lever.gameObject;
        r.Pull(a);
        return r;
    }

    [Fact]
    public void WithoutRescueTheFanSpeedsUpAndKillsAtSixtySeconds()
    {
        FanRoom r = Activated();
        BloodFan f = r.fan;
        Assert.True(f.bloodPumpMotorSound.isPlaying && f.victimTheme.isPlaying && r.lever.canFlip);
        Assert.True(f.theFan.GetComponent<Animation>().IsPlaying("blood_fan_turn"));
        Engine.Run(3.8f);
        Assert.False(r.h[0].canGrab);
        float t = 3.8f, speed = 0;
        // The sample times fall just after each step of the ramp, where the ammeter reads 5, 10 …
        // 30. The speed number caps at 5 from 41.1 s, though the clip's speed still rises.
        float[] at = { 4.1f, 10.1f, 21.1f, 30.1f, 41.1f, 50.1f };
        for (int i = 0; i < 6; i++)
        {
            Engine.Run(at[i] - t);
            t = at[i];
            Assert.Equal(5 * i + 5, r.amp.ma);
            Assert.Equal(System.Math.Min(i + 1, 5), f.speedNumber);
            Assert.Equal(i > 0, f.fanSpinIn);
            Assert.True(f.theFan.GetComponent<Animation>()["blood_fan_turn"].speed > speed);
            speed = f.theFan.GetComponent<Animation>()["blood_fan_turn"].speed;
        }
        Assert.All(r.h, h => Assert.True(h.canGrab));
        // The clock is now at 57.1 s. Handle 0 is held so the test can see the kill at 60.1 s
        // release it without marking it dead.
        Engine.Run(7f);
        LookAtHandle held = r.At(0);
        Input.SetMouseButton(0, true);
        Engine.Run(1f);
        Assert.True(held.grabbing);
        Engine.Run(2f);
        Assert.True(f.victimKilled && f.victimKillSound.isPlaying);
        Assert.Equal(6, f.speedNumber);
        Assert.False(held.grabbing || held.isDead);
        Assert.All(r.h, h => Assert.False(h.canGrab));
        Assert.Same(f.redLightMaterial, f.circuitLight3.GetComponent<Renderer>().material);
        Assert.False(r.lever.canFlip);
        // At 86.6 s, about 26.5 s after the kill, the victim is freed and the door opens.
        Engine.Run(26.5f);
        Assert.Equal(7, f.speedNumber);
        Assert.True(r.lever.victimFreed && f.screamingLoop.isPlaying);
        Assert.True(r.lever.theDoor.GetComponent<Animation>().IsPlaying("metal_door_open"));
    }

    [Fact]
    public void ThreeConnectionsSaveTheVictimAndLockOutTheKill()
    {
        FanRoom r = Activated();
        BloodFan f = r.fan;
        Engine.Run(12f);
        r.room.mute = true;
        r.amp.PlayConnect();
        r.amp.PlayConnect();
        Assert.True(r.amp.connectSound.isPlaying);
        Engine.Run(1.1f);
        r.amp.PlayConnect();
        Assert.False(r.amp.connectSound.isPlaying);
        Assert.True(f.victimSaveSound.isPlaying);
        Assert.False(r.room.mute || f.canKill || f.canSave);
        Assert.Equal(22000f, r.p.cam.GetComponent<AudioLowPassFilter>().cutoffFrequency);
        Assert.Equal(7, f.speedNumber);
        r.Pull(r.lever);
        Assert.False(f.victimKilled || f.victimKillSound.isPlaying);
        Engine.Run(1.5f);
        Assert.True(f.cauterizer.GetComponent<Animation>().IsPlaying("cauterize"));
        Engine.Run(1f);
        Assert.True(f.tableObject.GetComponent<Animation>().IsPlaying("blood_fan_table_freed"));
        Assert.True(f.fanSpinOut);
        Engine.Run(1f);
        Assert.True(r.lever.victimFreed && f.musicBoxLoop.isPlaying);
        Engine.Run(50f);
        // The ammeter stays at the 10 it read when the rescue came at 13.1 s, so the ramp stopped
        // there.
        Assert.Equal(10, r.amp.ma);
        Assert.False(f.victimKilled || f.bloodParticle.isPlaying);
    }

    [Fact]
    public void KillLeverStopsTheSequenceKillsAndLocksOutTheRescue()
    {
        FanRoom r = Activated();
        BloodFan f = r.fan;
        Engine.Run(5f);
        r.Pull(r.lever);
        Assert.True(f.victimKilled && f.victimKillSound.isPlaying && f.fanSpinSound.isPlaying);
        Assert.All(r.h, h => Assert.False(h.canGrab));
        Assert.Same(f.redLightMaterial, f.circuitLight1.GetComponent<Renderer>().material);
        Engine.Run(10f);
        // This is still the 5 the ammeter read before the kill at 5 s.
        Assert.Equal(5, r.amp.ma);
        for (int i = 0; i < 3; i++) r.amp.PlayConnect();
        Assert.False(f.victimSaveSound.isPlaying);
        // At 31.7 s, about 26.7 s after the kill, the same release as in the first test follows.
        Engine.Run(16.7f);
        Assert.True(r.lever.victimFreed && f.screamingLoop.isPlaying);
        Assert.True(r.lever.theDoor.GetComponent<Animation>().IsPlaying("metal_door_open"));
    }
}
