/*
 * Tests the fluorescent-light flicker and the body sit-up scare that switches it on. Flicker
 * builds five lights, four of them with audio sources, materials that share one normal colour, the
 * scene objects the scare swaps and a bass source, then runs one frame. On and Off require all
 * five lights to agree, and Clip reads the fourth light's source, so each assert checks the whole
 * bank and the last clip chosen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlickerTests : EngineTest
{
    FluorescentFlicker f;
    Light[] lights;
    static readonly Color Black = new Color(0, 0, 0);

    static AudioClip C() => Build.Clip("c");

    void Flicker(bool sitUp)
    {
        f = Build.Obj("lights").AddComponent<FluorescentFlicker>();
        f.isBodySitUpScene = sitUp;
        lights = Enumerable.Range(0, 5).Select(i => Build.Obj("light").AddComponent<Light>()).ToArray();
        foreach (Light l in lights.Take(4)) l.gameObject.AddComponent<AudioSource>();
        (f.light1, f.light2, f.light3, f.light4, f.light5) = (lights[0], lights[1], lights[2], lights[3], lights[4]);
        (f.lightOnSounds, f.lightOff, f.lightFlicker) = (new[] { C(), C() }, C(), C());
        (f.wheelMaterial, f.fluorescentMaterial, f.overheadLightMaterial, f.bulbMaterial) = (new Material(), new Material(), new Material(), new Material());
        // One shared, non-black normal colour lets asserts tell the normal state apart from the
        // black off state.
        f.wheelNormal = f.fluorescentNormal = f.overheadLightNormal = f.bulbNormal = new Color32(9, 9, 9, 255);
        f.oldSheet = Build.Obj("old sheet");
        (f.newDamien = Build.Obj("damien")).SetActive(false);
        (f.newFallingSheet = Build.Obj("sheet")).SetActive(false);
        f.runningFigureColliders = new Collider[] { Build.Obj("figure").AddComponent<BoxCollider>() };
        f.nervousBass = Build.Audio(null, 60f);
        Engine.Frame();
    }

    bool On => lights.All(l => l.enabled);
    bool Off => lights.All(l => !l.enabled);
    AudioClip Clip => lights[3].GetComponent<AudioSource>().clip;
    Color Emission(Material m) => m.GetColor("_EmissionColor");

    [Fact]
    public void FlickerLoopAndScare()
    {
        Flicker(false);
        // Outside the sit-up scene the lights begin off with the off clip, and the fluorescent
        // emission is black.
        Assert.True(Off && Clip == f.lightOff && f.wheelMaterial.color == f.wheelNormal && Emission(f.fluorescentMaterial) == Black);
        Engine.Run(0.2f);
        Assert.True(On && f.lightOnSounds.Contains(Clip) && Emission(f.overheadLightMaterial) == f.overheadLightNormal);
        // Up to 90 frames are allowed for the first flicker-out, which plays the flicker clip and
        // turns the wheel material black.
        for (int i = 0; i < 90 && On; i++) Engine.Frame();
        Assert.True(Off && Clip == f.lightFlicker && f.wheelMaterial.color == Black);
        f.StartCoroutine(f.ScareFlickerSequence());
        Assert.True(On);
        Engine.Run(0.65f);
        // The scare turns the lights on at once. By 0.65 seconds they are off, the new Damien and
        // falling sheet are active, the bass is muted, the old sheet is hidden and the figure
        // colliders are off.
        Assert.True(Off && f.newDamien.activeSelf && f.newFallingSheet.activeSelf);
        Assert.True(f.nervousBass.mute && !f.oldSheet.activeSelf && !f.runningFigureColliders[0].enabled);
        Engine.Run(0.7f);
        Assert.True(On);
        Engine.Run(0.1f);
        // The lights come back on by 1.35 seconds and are off again with the off clip by 1.45.
        Assert.True(Off && Clip == f.lightOff);
    }

    [Fact]
    public void BodySitsUpOnce()
    {
        Flicker(true);
        var body = Build.Obj("bodybag");
        Animation anim = Build.Anim(body, 10f, "bodybag_sit_up");
        var sit = Build.Obj("sit up").AddComponent<BodySitUp>();
        (sit.theBody, sit.fluorescentLightsFlickerObject, sit.horrorSting, sit.vomitSounds) = (body, f.gameObject, Build.Audio(null, 5f), Build.Audio(null, 5f));
        var tex = Enumerable.Range(0, 4).Select(_ => new Texture2D()).ToArray();
        (sit.firstTex, sit.secondTex, sit.thirdTex, sit.fourthTex) = (tex[0], tex[1], tex[2], tex[3]);
        sit.rend = body.AddComponent<SkinnedMeshRenderer>();
        Material m = sit.rend.material;
        Engine.Frame();
        // In the sit-up scene the lights stay off before the trigger, and the blend material's
        // second texture starts as tex[1].
        Assert.True(Off && Emission(f.bulbMaterial) == Black && f.wheelMaterial.color == f.wheelNormal && m.GetTexture("_Texture2") == tex[1]);

        sit.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        Assert.True(On && anim.IsPlaying("bodybag_sit_up") && sit.horrorSting.isPlaying && sit.vomitSounds.isPlaying);
        Assert.True(Emission(f.bulbMaterial) == f.bulbNormal);
        sit.horrorSting.Stop();
        sit.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        // A second Player trigger does not restart the sting, so the scare plays only once.
        Assert.False(sit.horrorSting.isPlaying);
        Engine.Run(2.55f);
        // About 2.55 seconds in, the blend has reached 0.85 to 0.95 toward the next texture.
        Assert.InRange(m.GetFloat("_Blend"), 0.85f, 0.95f);
        Assert.True(m.mainTexture == tex[0] && anim["bodybag_sit_up"].speed == 1);
        Engine.Run(0.5f);
        // Half a second later the animation slows to 0.4, and the texture pair moves up one step.
        Assert.True(anim["bodybag_sit_up"].speed == 0.4f && m.GetTexture("_Texture2") == tex[2]);
        Engine.Run(3f);
        Assert.True(anim["bodybag_sit_up"].speed == 1 && m.mainTexture == tex[2] && m.GetTexture("_Texture2") == tex[3]);
        Engine.Run(4.2f);
        Assert.True(On);
        Engine.Run(0.3f);
        // The lights stay on until about 10.25 seconds and are off with the off clip by 10.55.
        Assert.True(Off && Clip == f.lightOff);
    }
}
