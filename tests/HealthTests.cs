/*
 * Checks PlayerHealth on the Player rig. The cases are cleaver hits stepping health from 3 down to
 * 0 with stronger vignette at each step, healing back to full, health read from PlayerPrefs at
 * start, the shocked and kill-zone deaths, and HealthHolder carrying health across scene loads.
 * Dying gives the player one source to mute and one to silence on death and registers an empty
 * game_over scene. DeathEffectsOn gathers the camera, control and screen state every death path is
 * expected to share, and each death test then times when game_over becomes the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class HealthTests : EngineTest
{
    /// <summary>The player with a sound to mute, and a game_over scene.</summary>
    static Player Dying(out VignetteAndChromaticAberration vig)
    {
        var p = new Player();
        p.health.audioSourcesToMute = new[] { Build.Audio() };
        p.health.objectsToMuteWhenDead = new[] { Build.Audio() };
        // game_over is registered so the death paths have a scene to load.
        Engine.RegisterScene("game_over", () => { });
        vig = p.cam.GetComponent<VignetteAndChromaticAberration>();
        return p;
    }

    static void DeathEffectsOn(Player p, VignetteAndChromaticAberration vig)
    {
        Assert.True(p.cam.GetComponent<CameraShake>().isDead);
        Assert.False(p.cam.GetComponent<SimpleSmoothMouseLook>().enabled);
        Assert.False(p.controls.canControl);
        // The death values are blur 1, intensity 0.4 and aberration 20, stronger than the 1-health
        // values of 0.8, 0.3 and 7.
        Assert.Equal((1f, .4f, 20f), (vig.blur, vig.intensity, vig.chromaticAberration));
        Assert.True(p.health.redScreen2.GetComponent<Animation>().IsPlaying("red_screen_die"));
        Assert.True(p.cam.GetComponent<ColorCorrectionCurves>().enabled);
        Assert.True(p.cam.GetComponent<BlurOptimized>().enabled);
        Assert.True(p.health.gotHitNotifier);
    }

    [Fact]
    public void CleaverHitsTakeHealthDownToDeathThenGameOver()
    {
        Player p = Dying(out var vig);
        var d = new Pursuer(p, new Vector3(0, 0, 20));
        var cleaver = d.cleaver.GetComponent<Cleaver>();
        cleaver.canHit = true;
        // A null entry is put first so the death path meets a null source; only index 1 is then
        // checked as muted.
        p.health.audioSourcesToMute = new[] { null, p.health.audioSourcesToMute[0] };
        var redScreen = p.health.redScreen.GetComponent<Animation>();
        // 1.1 s lets Damien begin searching before the hits.
        Engine.Run(1.1f);
        Assert.True(d.ai.searching);
        Collider player = Build.Trigger("Player");

        d.cleaver.SendMessage("OnTriggerEnter", player);
        // Health starts at 3, and each counted hit takes one.
        Assert.Equal(2, p.health.health);
        Assert.Equal((.2f, .4f, .8f, 4f), (vig.intensity, vig.blur, vig.blurSpread, vig.chromaticAberration));
        Assert.True(redScreen.IsPlaying("red_screen"));
        Assert.True(p.health.gotHitNotifier);
        // The hit notifier is still up 0.25 s after the hit and down by 0.35 s.
        Engine.Run(0.25f);
        Assert.True(p.health.gotHitNotifier);
        Engine.Run(0.1f);
        Assert.False(p.health.gotHitNotifier);

        Engine.Run(0.5f);
        // This hit comes 0.25 + 0.1 + 0.5 = 0.85 s after the first, past the 0.8 s gap the cleaver
        // needs between hits.
        d.cleaver.SendMessage("OnTriggerEnter", player);
        Assert.Equal(1, p.health.health);
        Assert.Equal((.3f, .8f, 1f, 7f), (vig.intensity, vig.blur, vig.blurSpread, vig.chromaticAberration));
        Assert.True(p.health.gotHitNotifier);
        Engine.Run(0.9f);
        Assert.False(p.health.gotHitNotifier);

        // The killing hit comes 0.9 s after the second.
        d.cleaver.SendMessage("OnTriggerEnter", player);
        Assert.Equal(0, p.health.health);
        Assert.False(p.pause.canPause);
        Assert.True(p.health.dieSound.isPlaying);
        Assert.True(p.health.audioSourcesToMute[1].mute);
        Assert.False(d.ai.searching);
        // Two one-shots are counted: the first two hits. The killing hit adds none.
        Assert.Equal(2, d.cleaver.GetComponent<AudioSource>().oneShots.Count);
        DeathEffectsOn(p, vig);
        // game_over becomes active between 5.9 and 6.1 s after death, and the vignette keeps its
        // death blur meanwhile.
        Engine.Run(5.9f);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Assert.False(d.ai.searching);
        Assert.Equal(1f, vig.blur);
        Engine.Run(0.2f);
        Assert.Equal("game_over", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HealingBackToFullClearsTheEffects()
    {
        var p = new Player();
        var vig = p.cam.GetComponent<VignetteAndChromaticAberration>();
        // One frame runs first so PlayerHealth has started before the hits.
        Engine.Frame();
        p.linda.SendMessage("GotHit");
        p.linda.SendMessage("GotHit");
        // Two hits take health 3 to 1. Healing one gives the same 2-health values a cleaver hit
        // sets.
        p.health.Heal(1);
        Assert.Equal((2, .2f, .4f, 4f), (p.health.health, vig.intensity, vig.blur, vig.chromaticAberration));
        p.health.Heal(1);
        // At full health intensity, blur and aberration return to 0, and blurSpread to 0.75.
        Assert.Equal((3, 0f, 0f, .75f, 0f), (p.health.health, vig.intensity, vig.blur, vig.blurSpread, vig.chromaticAberration));
    }

    [Fact]
    public void StartTakesTheSavedHealthExceptInTheFirstScene()
    {
        PlayerPrefs.SetInt("Health", 1);
        var p = new Player();
        // With firstScene false, the saved Health 1 is taken at start along with its effects. Note
        // blur 0.74 here against the 0.8 a hit sets.
        p.health.firstScene = false;
        Engine.Frame();
        var vig = p.cam.GetComponent<VignetteAndChromaticAberration>();
        Assert.Equal((1, .3f, .74f, 1f, 8f), (p.health.health, vig.intensity, vig.blur, vig.blurSpread, vig.chromaticAberration));

        Engine.Reset();
        // Health is saved again after the reset, so the 3 that follows comes from firstScene being
        // true (Player's default), not from a missing key.
        PlayerPrefs.SetInt("Health", 1);
        p = new Player();
        Engine.Frame();
        Assert.Equal(3, p.health.health);
    }

    [Fact]
    public void ShockedDeadRunsTheDeathEffectsThenGameOver()
    {
        Player p = Dying(out var vig);
        Engine.Frame();
        // The coroutine's first step has already applied the death effects, with no frame run yet.
        p.health.StartCoroutine(p.health.ShockedDead());
        DeathEffectsOn(p, vig);
        Assert.False(p.health.objectsToMuteWhenDead[0].gameObject.activeSelf);
        // Unlike the cleaver death, this path leaves dieSound silent and deactivates the
        // objectsToMuteWhenDead source's object.
        Assert.False(p.health.dieSound.isPlaying);
        Engine.Run(5.9f);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("game_over", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PieceMakerKillZoneDeathLoadsGameOverAfterTheDieClip()
    {
        Player p = Dying(out var vig);
        var zone = Build.Obj("kill zone").AddComponent<PieceMakerKillZone>();
        zone.linda = p.linda;
        p.health.audioSourcesToMute = new[] { null, p.health.audioSourcesToMute[0] };
        Engine.Frame();
        zone.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        DeathEffectsOn(p, vig);
        Assert.False(p.health.objectsToMuteWhenDead[0].gameObject.activeSelf);
        Assert.False(p.health.arrows.enabled);
        Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));
        Assert.False(p.pause.canPause);
        Assert.True(p.health.dieSound.isPlaying);
        Assert.True(p.health.audioSourcesToMute[1].mute);
        // game_over becomes active between 1.9 and 2.1 s after death, near the 2 s die clip Player
        // gives dieSound.
        Engine.Run(1.9f);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("game_over", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HealthHolderCarriesHealthAcrossLevelsAndGameOver()
    {
        // The holder exists before any load; the asserts below show it outlives each scene change
        // until main_menu.
        var holder = Build.Obj("HealthHolder").AddComponent<HealthHolder>();
        holder.healthValue = 2;
        Engine.RegisterScene("scene_2", () => new Player());
        Engine.RegisterScene("game_over", () => { });
        Engine.Frame();
        // Loading scene_2 builds a new Player, and the holder's 2 is applied to the new Linda,
        // with blur 0.6.
        Application.LoadLevel("scene_2");
        Engine.Frame();
        Assert.Equal(2, holder.hadHealth);
        Assert.Equal("scene_2", holder.wasOnScene);
        Assert.Equal(2, holder.linda.GetComponent<PlayerHealth>().health);
        Assert.Equal(.6f, Camera.main.GetComponent<VignetteAndChromaticAberration>().blur);

        holder.healthValue = 1;
        // healthValue is set to 1 and a game_over load follows; returning to scene_2 shows
        // healthValue and Linda back at 2.
        Application.LoadLevel("game_over");
        Engine.Frame();
        Application.LoadLevel("scene_2");
        Engine.Frame();
        Assert.Equal(2, holder.healthValue);
        Assert.Equal(2, GameObject.Find("Linda").GetComponent<PlayerHealth>().health);
        // A value set directly is applied on the next scene_2 load: 3 here.
        holder.healthValue = 3;
        Application.LoadLevel("scene_2");
        Engine.Frame();
        Assert.Equal(3, holder.hadHealth);
        Assert.Equal(3, GameObject.Find("Linda").GetComponent<PlayerHealth>().health);

        // scene_1_demo is never registered in this test, and the holder's record stays at 3 and
        // scene_2.
        Application.LoadLevel("scene_1_demo");
        Engine.Frame();
        Assert.Equal((3, "scene_2"), (holder.hadHealth, holder.wasOnScene));
        Application.LoadLevel("main_menu");
        Engine.Run(0.05f);
        // Unity's overloaded == reports a destroyed object as null, so this checks the holder is
        // destroyed after main_menu.
        Assert.True(holder == null);
    }
}
