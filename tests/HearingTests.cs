/*
 * Checks what Damien hears and attacks: breakable items in his detection zone, cleaver hits on the
 * player, being looked at, search-music pitch, radio static, hearing given back by CanHearTrue,
 * kicked items and rattled locked doors. Each test begins with HuntTest.Hunt, which places the
 * player at the origin and a Pursuer at a given point and runs one frame. Helpers add Pickup items
 * with or without a destruction script, a DamienDetectDestructible zone, or a LockedDoor wired to
 * the same DamienManager. Contacts are sent with SendMessage, and time moves with Engine.Frame and
 * Engine.Run.
 */
using UnityEngine;
using Xunit;

public class HearingTests : HuntTest
{

    /// <summary>A "Pickup" item, breakable (with destruction wired to the DamienManager) or not.</summary>
    GameObject Item(Vector3 at, bool breakable = true)
    {
        // Every item is tagged Pickup; only breakable ones get a destruction script, which is what
        // the zone and the cleaver react to.
        GameObject item = Build.Obj("bottle", "Pickup");
        item.transform.position = at;
        item.AddComponent<BoxCollider>();
        item.AddComponent<MeshRenderer>();
        // destruction is linked to the same DamienManager object the pursuer uses.
        if (breakable) item.AddComponent<destruction>().damienManager = d.manager;
        return item;
    }

    DamienDetectDestructible Zone()
    {
        var zone = Build.Obj("destructible zone").AddComponent<DamienDetectDestructible>();
        zone.damien = d.damien;
        zone.theCleaver = d.cleaver;
        return zone;
    }

    /// <summary>
    /// Press and release fall on separate frames, so scripts see the button down on one frame and
    /// up on the next.
    /// </summary>
    static void Click() { Input.SetMouseButton(0, true); Engine.Frame(); Input.SetMouseButton(0, false); Engine.Frame(); }

    [Fact]
    public void ABreakableItemInTheZoneIsAttackedUntilTheCleaverBreaksIt()
    {
        Hunt(new Vector3(0, 0, 10));
        DamienDetectDestructible zone = Zone();
        GameObject item = Item(new Vector3(0, 0, 9));
        Cleaver cleaver = d.cleaver.GetComponent<Cleaver>();
        // 1.1 s lets Damien settle into searching before the item enters the zone.
        Engine.Run(1.1f);
        zone.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
        Engine.Frame();
        Assert.True(d.ai.attacking);
        Engine.Run(0.2f);
        // 0.2 s into the attack, the randomly chosen attack clip is playing.
        Assert.True(d.bodyAnim.IsPlaying(d.ai.chosenAttack));
        d.cleaver.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
        Assert.Same(item, cleaver.destructible);
        // Within 0.05 s of the cleaver touching the item, the smash plays, destruction is removed
        // and the renderer is hidden.
        Engine.Run(0.05f);
        Assert.True(cleaver.smashSound.isPlaying);
        Assert.Null(item.GetComponent<destruction>());
        Assert.False(item.GetComponent<MeshRenderer>().enabled);
        // One more frame is expected to clear the zone's and the cleaver's reference to the item.
        Engine.Frame();
        Assert.False(zone.destructibleInZone);
        Assert.Null(zone.theDestructible);
        Assert.Null(cleaver.destructible);
        // The attack is over by 0.8 s, and by 1.3 s Damien is searching again rather than
        // attacking.
        Engine.Run(0.8f);
        Assert.False(d.ai.attacking);
        Engine.Run(0.5f);
        Assert.False(d.ai.attacking);
        Assert.True(d.ai.searching);
    }

    [Fact]
    public void TheZoneIgnoresPlainPickupsAndClearsWhenItsItemLeavesOrIsDestroyed()
    {
        Hunt(new Vector3(0, 0, 10));
        DamienDetectDestructible zone = Zone();
        // A plain Pickup with no destruction script is ignored by the zone.
        zone.SendMessage("OnTriggerEnter", Item(Vector3.zero, false).GetComponent<Collider>());
        Engine.Frame();
        Assert.False(zone.destructibleInZone);
        Assert.Null(zone.theDestructible);
        Assert.False(d.ai.attacking);
        GameObject item = Item(Vector3.zero);
        zone.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
        Assert.Same(item, zone.theDestructible);
        // The exit of another Pickup-tagged collider leaves the recorded item, so only the item's
        // own exit clears it.
        zone.SendMessage("OnTriggerExit", Build.Trigger("Pickup"));
        Assert.Same(item, zone.theDestructible);
        zone.SendMessage("OnTriggerExit", item.GetComponent<Collider>());
        Assert.False(zone.destructibleInZone);
        Assert.Null(zone.theDestructible);
        zone.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
        // The item is destroyed while both the zone and the cleaver hold it; within 0.1 s both let
        // go.
        d.cleaver.GetComponent<Cleaver>().destructible = item;
        Object.Destroy(item);
        Engine.Run(0.1f);
        Assert.False(zone.destructibleInZone);
        Assert.Null(d.cleaver.GetComponent<Cleaver>().destructible);
    }

    [Fact]
    public void TheSwingingCleaverHitsThePlayerOnce()
    {
        // Damien starts 1.5 m away and chasing, so an attack begins within a few frames.
        Hunt(new Vector3(0, 0, 1.5f), chase: true);
        Cleaver cleaver = d.cleaver.GetComponent<Cleaver>();
        Collider player = Build.Trigger("Player");
        // Before any swing a touch does nothing: health stays 3.
        cleaver.SendMessage("OnTriggerEnter", player);
        Assert.Equal(3, p.health.health);
        // Wait up to 200 frames for the attack, then 0.15 s into the swing.
        for (int i = 0; i < 200 && !d.ai.attacking; i++) Engine.Frame();
        Engine.Run(0.15f);
        cleaver.SendMessage("OnTriggerEnter", player);
        Assert.Equal(2, p.health.health);
        Assert.False(p.camAnim.enabled);
        Assert.False(p.controls.canControl);
        // Exactly one one-shot is played: the hit sound.
        Assert.Equal(new[] { cleaver.hitSound }, cleaver.GetComponent<AudioSource>().oneShots);
        // A second touch in the same swing is not counted.
        cleaver.SendMessage("OnTriggerEnter", player);
        Assert.Equal(2, p.health.health);
    }

    [Fact]
    public void TheCleaverHitsAgainAfter0_8sIsSilentOnTheKillingHitAndSmashes0_04sLater()
    {
        Hunt(new Vector3(0, 0, 10));
        Cleaver cleaver = d.cleaver.GetComponent<Cleaver>();
        // canHit is set by hand, so no attack is needed for a touch to count.
        cleaver.canHit = true;
        Collider player = Build.Trigger("Player");
        p.health.health = 2;
        // The first hit takes health from 2 to 1. The touch 0.75 s later is ignored, and the one
        // at 0.85 s kills.
        cleaver.SendMessage("OnTriggerEnter", player);
        Engine.Run(0.75f);
        cleaver.SendMessage("OnTriggerEnter", player);
        Assert.Equal(1, p.health.health);
        Engine.Run(0.1f);
        cleaver.SendMessage("OnTriggerEnter", player);
        Assert.Equal(0, p.health.health);
        // Only the first hit's sound is played, since the killing hit is silent.
        Assert.Single(cleaver.GetComponent<AudioSource>().oneShots);
        Engine.Run(0.85f);
        GameObject item = Item(Vector3.zero);
        // 0.85 s after the kill the cleaver meets a breakable item. The smash is not yet playing
        // at 0.03 s and has happened by 0.05 s.
        cleaver.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
        Engine.Run(0.03f);
        Assert.False(cleaver.smashSound.isPlaying);
        Assert.NotNull(item.GetComponent<destruction>());
        Engine.Run(0.02f);
        Assert.True(cleaver.smashSound.isPlaying);
        Assert.Null(item.GetComponent<destruction>());
    }

    [Fact]
    public void LookingAtDamienFlagsTheActiveDamienAndSearchMusicPitchFollowsDistance()
    {
        Hunt(new Vector3(0, 0, 2));
        var look = Build.Obj("look zone").AddComponent<LookingAtDamien>();
        look.damienManager = d.manager;
        Collider damien = Build.Trigger("Damien");
        // A Player trigger does not count as looking at Damien; only a Damien-tagged one does.
        look.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        Assert.False(d.ai.playerLooking);
        look.SendMessage("OnTriggerEnter", damien);
        Assert.True(d.ai.playerLooking);
        look.SendMessage("OnTriggerExit", damien);
        Assert.False(d.ai.playerLooking);
        AudioSource source = Build.Audio(null, 30f, "search");
        var music = source.gameObject.AddComponent<SearchMusic>();
        music.linda = p.linda.transform;
        music.damien = d.damien.transform;
        Engine.Frame();
        // With Damien 2 m away, the pitch stays 1.
        Assert.Equal(1f, source.pitch);
        d.damien.transform.position = new Vector3(0, 0, 3.2f);
        Engine.Frame();
        // The expected values fit pitch = 3 / distance, held to between 0.9 and 1. At 3.2 m that
        // gives 0.9375; at 3.4 m, 3 / 3.4 ≈ 0.882 is raised to 0.9.
        Assert.Equal(3 / 3.2f, source.pitch, 3);
        d.damien.transform.position = new Vector3(0, 0, 3.4f);
        Engine.Frame();
        Assert.Equal(0.9f, source.pitch, 3);
    }

    [Fact]
    public void RadioWaveRaisesStaticForFiveSecondsAndCanHearTrueRestoresHearingOnce()
    {
        Hunt(new Vector3(0, 0, 10));
        AudioSource source = Build.Audio(null, 30f, "static");
        source.volume = 0;
        var radio = source.gameObject.AddComponent<RadioStatic>();
        radio.damienManagerObj = d.manager;
        radio.SendMessage("RadioWave");
        // At 0.45 s the static's volume is halfway up and radioStaticUp is not set. By 0.55 s it
        // is set and Damien cannot hear.
        Engine.Run(0.45f);
        Assert.False(d.ai.radioStaticUp);
        Assert.InRange(source.volume, 0.4f, 0.6f);
        Engine.Run(0.1f);
        Assert.True(d.ai.radioStaticUp);
        Assert.False(d.ai.canHear);
        // The flag stays up at 4.95 s, with radioIn already false, and is down with hearing
        // restored by 5.05 s.
        Engine.Run(4.4f);
        Assert.True(d.ai.radioStaticUp);
        Assert.False(radio.radioIn);
        Engine.Run(0.1f);
        Assert.False(d.ai.radioStaticUp);
        Assert.True(d.ai.canHear);
        // With hearOverride (as the head crusher sets it) hearing comes back only through CanHearTrue.
        d.ai.hearOverride = true;
        d.ai.canHear = false;
        var zone = Build.Obj("hear zone").AddComponent<CanHearTrue>();
        zone.theDamien = d.damien;
        // Hearing returns between 0.55 and 0.65 s after Damien enters the zone.
        zone.SendMessage("OnTriggerEnter", Build.Trigger("Damien"));
        Engine.Run(0.55f);
        Assert.False(d.ai.canHear);
        Engine.Run(0.1f);
        Assert.True(d.ai.canHear);
        d.ai.canHear = false;
        // A second entry does nothing within 0.7 s: the zone acts only once.
        zone.SendMessage("OnTriggerEnter", Build.Trigger("Damien"));
        Engine.Run(0.7f);
        Assert.False(d.ai.canHear);
    }

    [Fact]
    public void KickingABreakableItemDrawsDamienToIt()
    {
        Hunt(new Vector3(0, 0, 10));
        var foot = Build.Obj("foot").AddComponent<KickObject>();
        GameObject item = Item(new Vector3(5, 0, 10));
        Engine.Run(1.1f);
        // Kicking an unbreakable item leaves Damien searching; a breakable one moves
        // distractionPoint onto the item.
        foot.SendMessage("OnCollisionEnter", new Collision(Item(new Vector3(-5, 0, 10), false)));
        Assert.True(d.ai.searching);
        foot.SendMessage("OnCollisionEnter", new Collision(item));
        Assert.Equal(item.transform.position, d.ai.distractionPoint.position);
        Assert.False(d.ai.searching);
        // 1.05 s later Damien is distracted, heading for the item at a run.
        Engine.Run(1.05f);
        Assert.True(d.ai.distracted);
        Assert.Equal(item.transform.position, d.agent.destination);
        Assert.True(d.bodyAnim.IsPlaying("damien_run"));
    }

    /// <summary>Damien hunting, and a locked door wired to his manager.</summary>
    LockedDoor Door(out AudioSource source)
    {
        Hunt(new Vector3(0, 0, 10));
        source = Build.Audio(null, 1f, "door");
        // The door's source holds the locked sound as one-shots, so the tests count them.
        var door = source.gameObject.AddComponent<LockedDoor>();
        door.lockedSound = Build.Clip("locked");
        door.damienManager = d.manager;
        return door;
    }

    [Fact]
    public void RattlingALockedDoorMakesAnActiveDamienHearAtMostOnceASecond()
    {
        LockedDoor door = Door(out AudioSource source);
        // Only a door looked at through a Sight trigger rattles on a click.
        door.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Click();
        Assert.Equal(new[] { door.lockedSound }, source.oneShots);
        Assert.True(d.ai.hearsPlayer);
        // A click 0.9 s after the first, plus the first Click's frames, is ignored. One at 1.0 s
        // plays again, so rattles are at least about a second apart.
        Engine.Run(0.9f);
        Click();
        Assert.Single(source.oneShots);
        Engine.Run(0.1f);
        Click();
        Assert.Equal(2, source.oneShots.Count);
    }

    [Fact]
    public void ALockedDoorRattlesOnlyWhenLookedAtAndNeitherItNorANoiseTellsAnInactiveDamien()
    {
        LockedDoor door = Door(out AudioSource source);
        // Without sight a click plays nothing.
        Click();
        Assert.Empty(source.oneShots);
        // With Damien inactive, the door still rattles, but he is not told.
        d.damien.SetActive(false);
        door.SendMessage("OnTriggerEnter", Build.Trigger("Sight"));
        Click();
        Assert.Single(source.oneShots);
        Assert.False(d.ai.hearsPlayer);
        // A noise from an item 3 m away leaves distractionPoint at Damien's starting point.
        Item(new Vector3(3, 0, 3)).SendMessage("MakeNoise");
        Assert.Equal(new Vector3(0, 0, 10), d.ai.distractionPoint.position);
    }
}
