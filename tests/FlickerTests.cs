using System.Linq;
using UnityEngine;
using Xunit;

public class FlickerTests : EngineTest
{
    FluorescentFlicker f;
    Light[] lights;
    static readonly Color Black = new Color(0, 0, 0);

    /// <summary>The room's lights (1 to 4 with their AudioSources), materials and the scare's objects.</summary>
    FluorescentFlicker Flicker(bool sitUp)
    {
        f = Build.Obj("lights").AddComponent<FluorescentFlicker>();
        f.isBodySitUpScene = sitUp;
        lights = Enumerable.Range(0, 5).Select(i => Build.Obj("light").AddComponent<Light>()).ToArray();
        foreach (Light l in lights.Take(4)) l.gameObject.AddComponent<AudioSource>();
        (f.light1, f.light2, f.light3, f.light4, f.light5) = (lights[0], lights[1], lights[2], lights[3], lights[4]);
        f.lightOnSounds = new[] { Build.Clip("on 1"), Build.Clip("on 2") };
        f.lightOff = Build.Clip("off"); f.lightFlicker = Build.Clip("flicker");
        f.wheelMaterial = new Material(); f.fluorescentMaterial = new Material();
        f.overheadLightMaterial = new Material(); f.bulbMaterial = new Material();
        f.wheelNormal = new Color32(200, 0, 0, 255); f.fluorescentNormal = new Color32(0, 200, 0, 255);
        f.overheadLightNormal = new Color32(0, 0, 200, 255); f.bulbNormal = new Color32(9, 9, 9, 255);
        f.oldSheet = Build.Obj("old sheet");
        f.newDamien = Build.Obj("new damien"); f.newDamien.SetActive(false);
        f.newFallingSheet = Build.Obj("falling sheet"); f.newFallingSheet.SetActive(false);
        f.runningFigureColliders = new Collider[] { Build.Obj("figure").AddComponent<BoxCollider>() };
        f.nervousBass = Build.Audio(null, 60f);
        return f;
    }

    bool On => lights.All(l => l.enabled);
    bool Off => lights.All(l => !l.enabled);
    AudioClip Clip => lights[3].GetComponent<AudioSource>().clip;
    Color Emission(Material m) => m.GetColor("_EmissionColor");

    [Fact]
    public void LightsFlickerOnTheirTimingsAndTheScareSwapsTheSheetInTheDark()
    {
        Flicker(false);
        Engine.Frame();
        Assert.True(Off && Clip == f.lightOff);
        Assert.Equal((Color)f.wheelNormal, f.wheelMaterial.color);
        Assert.Equal(Black, Emission(f.fluorescentMaterial));
        Engine.Run(0.2f);
        Assert.True(On && f.lightOnSounds.Contains(Clip));
        Assert.Equal((Color)f.overheadLightNormal, Emission(f.overheadLightMaterial));
        for (int i = 0; i < 90 && On; i++) Engine.Frame();
        Assert.True(Off && Clip == f.lightFlicker);
        Assert.Equal(Black, f.wheelMaterial.color);

        var wheel5 = Build.Obj("wheel 5").AddComponent<SpinWheel>();
        var p = new Player();
        var run = Build.Obj("running figure").AddComponent<RunOnSpace>();
        Build.Audio(run.gameObject);
        Build.Anim(run.gameObject, 1f, "run_forward_lean");
        (run.lightsObject, run.wheel5, run.linda) = (f.gameObject, wheel5.gameObject, p.linda);
        run.horrorStrings = Build.Audio(); run.lindaScream = Build.Audio();
        wheel5.newRotationValue = -2001;
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Assert.True(On);
        Engine.Run(0.65f);
        Assert.True(Off && f.newDamien.activeSelf && f.newFallingSheet.activeSelf);
        Assert.False(f.oldSheet.activeSelf || f.runningFigureColliders[0].enabled);
        Assert.True(f.nervousBass.mute);
        Engine.Run(0.7f);
        Assert.True(On);
        Engine.Run(0.1f);
        Assert.True(Off && Clip == f.lightOff);
    }

    [Fact]
    public void BodySitsUpOnceWhileTheBulbFlickersForTenAndAHalfSeconds()
    {
        Flicker(true);
        var body = Build.Obj("bodybag");
        Animation anim = Build.Anim(body, 10f, "bodybag_sit_up");
        var sit = Build.Obj("sit up trigger").AddComponent<BodySitUp>();
        (sit.theBody, sit.fluorescentLightsFlickerObject) = (body, f.gameObject);
        sit.horrorSting = Build.Audio(null, 5f); sit.vomitSounds = Build.Audio(null, 5f);
        var tex = Enumerable.Range(0, 4).Select(_ => new Texture2D()).ToArray();
        (sit.firstTex, sit.secondTex, sit.thirdTex, sit.fourthTex) = (tex[0], tex[1], tex[2], tex[3]);
        sit.rend = body.AddComponent<SkinnedMeshRenderer>();
        Material m = sit.rend.material;
        Engine.Frame();
        Assert.True(Off);
        Assert.Equal(Black, Emission(f.bulbMaterial));
        Assert.Equal((Color)f.wheelNormal, f.wheelMaterial.color);
        Assert.Equal(tex[1], m.GetTexture("_Texture2"));

        sit.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        Assert.True(On && anim.IsPlaying("bodybag_sit_up") && sit.horrorSting.isPlaying && sit.vomitSounds.isPlaying);
        Assert.Equal((Color)f.bulbNormal, Emission(f.bulbMaterial));
        sit.horrorSting.Stop();
        sit.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        Assert.False(sit.horrorSting.isPlaying);
        Engine.Run(2.55f);
        Assert.InRange(m.GetFloat("_Blend"), 0.85f, 0.95f);
        Assert.Equal(tex[0], m.mainTexture);
        Assert.Equal(1f, anim["bodybag_sit_up"].speed);
        Engine.Run(0.5f);
        Assert.Equal(0.4f, anim["bodybag_sit_up"].speed);
        Assert.Equal(tex[2], m.GetTexture("_Texture2"));
        Engine.Run(3f);
        Assert.Equal(1f, anim["bodybag_sit_up"].speed);
        Assert.Equal(tex[2], m.mainTexture);
        Assert.Equal(tex[3], m.GetTexture("_Texture2"));
        Engine.Run(4.2f);
        Assert.True(On);
        Engine.Run(0.3f);
        Assert.True(Off && Clip == f.lightOff);
    }
}
