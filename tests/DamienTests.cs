/*
 * Checks Damien's hunting AI through the HuntTest fixture. Hunt takes a start position and an
 * optional chase flag, and the fixture exposes the player p and the bundle d with his AI, agent,
 * body animation, manager and cleaver. Tests move the player with held buttons or by setting
 * positions, advance the Engine clock, and read the AI flags (searching, listening, hearsPlayer,
 * chasing, attacking) together with agent speed, destination, music and animations. Some tests
 * call Engine.Reset and Hunt again to check a further case in a fresh scene.
 */
using UnityEngine;
using Xunit;

public class DamienTests : HuntTest
{

    /// <summary>
    /// Input stays set across frames, so every Hold(true, ...) needs a matching Hold(false, ...)
    /// before the next case.
    /// </summary>
    void Hold(bool held, params string[] buttons) { foreach (string b in buttons) Input.SetButton(b, held); }

    [Fact]
    public void SearchWalksToARoomPointStallsListeningThenWalksToAFullPoint()
    {
        Hunt(new Vector3(0, 0, 10));
        Assert.Same(d.damien, d.manager.GetComponent<DamienManager>().activeDamien);
        Assert.True(d.ai.searchMusic.isPlaying);
        // The search music starts at once and fades in through its own animation.
        Assert.True(d.ai.searchMusic.GetComponent<Animation>().IsPlaying("search_fade_in"));
        Engine.Run(0.9f);
        Assert.False(d.ai.searching);
        Engine.Run(0.2f);
        Assert.True(d.bodyAnim.IsPlaying("damien_walk"));
        // By 1.1 seconds he walks at walkSpeed toward the first room search point.
        Assert.Equal(d.ai.walkSpeed, d.agent.speed);
        Assert.Equal(d.ai.roomSearchPoints[0].position, d.agent.destination);
        Engine.Run(2.6f);
        Assert.True(d.ai.listening);
        // About 3.7 seconds in, he stops to listen, with speed 0 and the idle animation.
        Assert.Equal(0f, d.agent.speed);
        Assert.True(d.bodyAnim.IsPlaying("damien_idle"));
        Engine.Run(1.8f);
        Assert.True(d.ai.listening);
        Engine.Run(2.3f);
        Assert.False(d.ai.listening);
        // The stall is still on at 5.5 seconds and over by 7.8, when he heads for the first point
        // of the full list.
        Assert.Equal(d.ai.roomSearchPointsFull[0].position, d.agent.destination);
        Assert.True(d.bodyAnim.IsPlaying("damien_walk"));
    }

    [Fact]
    public void RunningPlayerIsHeardAndChasedAfterAnIdle()
    {
        Hunt(new Vector3(0, 0, -4));
        Engine.Run(1.1f);
        Hold(true, "Run", "Forward");
        Engine.Run(0.9f);
        // Running forward for 0.9 seconds is not enough to be heard, but by 1.05 seconds he hears
        // it.
        Assert.False(d.ai.hearsPlayer);
        Engine.Run(0.15f);
        Hold(false, "Run", "Forward");
        Assert.True(d.ai.hearsPlayer);
        Assert.False(d.ai.searchMusic.isPlaying);
        // Hearing the player stops the search music and holds him in idle; the chase follows about
        // a second later.
        Assert.True(d.bodyAnim.IsPlaying("damien_idle"));
        Engine.Run(0.9f);
        Assert.False(d.ai.chasing);
        Engine.Run(0.15f);
        Assert.True(d.ai.chasing);
        // The FOV chase flag is already set, but the chase music starts only within the next 0.6
        // seconds.
        Assert.True(p.cam.GetComponent<ChaseFOV>().beingChased);
        Assert.False(d.ai.chaseMusic.isPlaying);
        Engine.Run(0.6f);
        Assert.True(d.ai.chaseMusic.isPlaying);
    }

    [Fact]
    public void WalkingIsHeardWithin1_4OrWithin2DuringAStall()
    {
        // Walking beside him as he walks: heard within 1.4, not at 1.6.
        foreach (float z in new[] { 0.6f, -0.6f })
        {
            // Each distance case gets a fresh engine and hunt.
            Engine.Reset();
            Hunt(new Vector3(0, 0, 1));
            p.linda.transform.position = new Vector3(0, 0, z);
            Engine.Run(1f);
            Hold(true, "Right");
            Engine.Run(1.2f);
            Assert.Equal(z > 0, d.ai.hearsPlayer);
        }
        // Listening during a stall: heard at 1.8.
        Engine.Reset();
        Hunt(new Vector3(0, 0, 1));
        // Placing the first room point on his own position makes him stall at once, so he is
        // listening by 1.1 seconds.
        d.ai.roomSearchPoints[0].position = d.damien.transform.position;
        p.linda.transform.position = new Vector3(-0.5f, 0, -0.8f);
        Engine.Run(1.1f);
        Assert.True(d.ai.listening);
        Hold(true, "Right");
        Engine.Run(1.1f);
        Assert.True(d.ai.hearsPlayer);
        // Heard mid-stall, chased, then lost: he stalls and listens again at his next point.
        Hold(false, "Right");
        p.linda.transform.position = new Vector3(0, 0, -20);
        Engine.Run(1.2f);
        Assert.True(d.ai.chasing);
        d.ai.StartCoroutine(d.ai.LosePlayer());
        // Up to 600 frames are allowed, so a failure ends as a false assert rather than an endless
        // loop.
        for (int i = 0; i < 600 && !d.ai.listening; i++) Engine.Frame();
        Assert.True(d.ai.listening);
    }

    [Fact]
    public void RadioStaticStopsHearingUntilItEnds()
    {
        Hunt(new Vector3(0, 0, -4));
        var radio = Build.Audio(null, 9f, "static").gameObject.AddComponent<RadioStatic>();
        radio.damienManagerObj = d.manager;
        // At volume 1 the static blocks hearing, and even a direct HearPlayer call while the
        // player runs is ignored.
        radio.RadioVolume(1);
        Engine.Run(1.1f);
        Assert.False(d.ai.canHear);
        d.ai.HearPlayer();
        Hold(true, "Run", "Forward");
        Engine.Run(1.2f);
        Assert.False(d.ai.hearsPlayer);
        radio.RadioVolume(0);
        Engine.Frame();
        // At volume 0 hearing returns within one frame, and HearPlayer works again.
        Assert.True(d.ai.canHear);
        Hold(false, "Run", "Forward");
        d.ai.HearPlayer();
        Assert.True(d.ai.hearsPlayer);
    }

    [Fact]
    public void ChaseAtStartRunsAtThePlayerThenAttacksWithinTwo()
    {
        Hunt(new Vector3(0, 0, 6), chase: true);
        Assert.True(p.cam.GetComponent<ChaseFOV>().beingChased);
        Engine.Run(1.3f);
        // A chase from the start still begins with an idle of about 1.3 to 1.45 seconds.
        Assert.False(d.ai.chasing);
        Assert.True(d.bodyAnim.IsPlaying("damien_idle"));
        Engine.Run(0.15f);
        Assert.True(d.ai.chasing);
        Assert.True(d.bodyAnim.IsPlaying("damien_run"));
        Assert.Equal(d.ai.runSpeed, d.agent.speed);
        // The chase sends him at runSpeed to the player's current position.
        Assert.Equal(p.linda.transform.position, d.agent.destination);
        for (int i = 0; i < 200 && !d.ai.attacking; i++) Engine.Frame();
        // An attack starts within 200 frames, below 2 units from the player, and stops the agent.
        Assert.True(d.ai.distanceToPlayer < 2);
        Assert.Equal(0f, d.agent.speed);
        Assert.Contains(d.ai.chosenAttack, d.ai.attackAnimations);
        Assert.True(d.bodyAnim.IsPlaying(d.ai.chosenAttack));
        Cleaver cleaver = d.cleaver.GetComponent<Cleaver>();
        Vector3 side = d.damien.transform.position + new Vector3(1.5f, 0, 0);
        p.linda.transform.position = side;
        Engine.Run(0.1f);
        Assert.False(cleaver.canHit);
        Engine.Run(0.05f);
        // The cleaver's hit window opens between 0.1 and 0.15 seconds into the swing, the swing
        // sound starts by 0.3, and the window closes by 0.45.
        Assert.True(cleaver.canHit);
        Assert.False(d.ai.swingSound.isPlaying);
        Engine.Run(0.15f);
        Assert.True(d.ai.swingSound.isPlaying);
        Engine.Run(0.15f);
        Assert.False(cleaver.canHit);
        // A dot product above 0.99 means he has turned to within about 8 degrees of the player
        // standing to his side.
        Assert.True(Vector3.Dot(d.damien.transform.forward, (side - d.damien.transform.position).normalized) > 0.99f);
        p.linda.transform.position = new Vector3(0, 0, -20);
        Engine.Run(0.5f);
        Assert.True(d.ai.attacking);
        Engine.Run(0.15f);
        Assert.False(d.ai.attacking);
        // The attack ends between 0.95 and 1.1 seconds after the player moved away, and he returns
        // to running.
        Assert.True(d.bodyAnim.IsPlaying("damien_run"));
    }

    [Fact]
    public void DistractionSendsHimToThePointThenSearchingAgain()
    {
        Hunt(new Vector3(0, 0, 10));
        Engine.Run(1.1f);
        d.ai.distractionPoint.position = new Vector3(6, 0, 10);
        d.ai.HearDistraction();
        // A distraction cancels the search at once; about a second later he runs to the
        // distraction point.
        Assert.False(d.ai.searching);
        Engine.Run(1.05f);
        Assert.True(d.ai.distracted);
        Assert.True(d.bodyAnim.IsPlaying("damien_run"));
        Assert.Equal(d.ai.distractionPoint.position, d.agent.destination);
        Engine.Run(1.4f);
        Assert.Equal(0f, d.agent.speed);
        Assert.True(d.bodyAnim.IsPlaying("damien_idle"));
        Engine.Run(1f);
        // He arrives and idles within about 2.45 seconds, and by 3.45 he is searching again and no
        // longer distracted.
        Assert.True(d.ai.searching);
        Assert.False(d.ai.distracted);
        // A chase is broken off only beyond 5 units.
        Engine.Reset();
        Hunt(new Vector3(0, 0, 4), chase: true);
        Engine.Run(1.5f);
        d.ai.HearDistraction();
        // At 4 units from the player, the distraction does not break the chase.
        Assert.True(d.ai.chasing);
        p.linda.transform.position = new Vector3(0, 0, -20);
        Engine.Frame();
        d.ai.HearDistraction();
        Assert.False(d.ai.chasing);
        // At 20 units it does, and the chase music fades out through its animation.
        Assert.True(d.ai.chaseMusic.GetComponent<Animation>().IsPlaying("chase_fade_out"));
        // Broken off mid-swing, he is not left attacking.
        Engine.Reset();
        Hunt(new Vector3(0, 0, 4), chase: true);
        for (int i = 0; i < 300 && !d.ai.attacking; i++) Engine.Frame();
        p.linda.transform.position = new Vector3(0, 0, -20);
        Engine.Frame();
        d.ai.HearDistraction();
        Engine.Run(1.5f);
        // A chase broken off while he swings must not leave the attacking flag set.
        Assert.False(d.ai.attacking);
    }

    [Fact]
    public void LosePlayerAndStopChasingEndTheChaseWithPantingFading()
    {
        Hunt(new Vector3(0, 0, 10), chase: true);
        Engine.Run(1.5f);
        AudioSource panting = d.damien.GetComponent<AudioSource>();
        d.ai.StartCoroutine(d.ai.LosePlayer());
        Engine.Frame();
        Assert.False(d.ai.chasing);
        Assert.True(d.bodyAnim.IsPlaying("damien_idle"));
        Engine.Run(0.9f);
        // The panting fades below 0.2 within 0.9 seconds and stops by 1.05. Its volume is then
        // reset to 0.8, and searching resumes.
        Assert.True(panting.volume < 0.2f);
        Engine.Run(0.15f);
        Assert.False(panting.isPlaying);
        Assert.Equal(0.8f, panting.volume);
        Assert.True(d.ai.searching);
        d.ai.HearPlayer();
        Engine.Run(1.1f);
        Assert.True(d.ai.chasing);
        d.ai.StartCoroutine(d.ai.StopChasing());
        // StopChasing clears chasing and searching in the same call and fades the search music.
        Assert.False(d.ai.chasing || d.ai.searching);
        Assert.True(d.ai.searchMusic.GetComponent<Animation>().IsPlaying("search_fade_out"));
        Engine.Run(1.05f);
        Assert.False(panting.isPlaying);
    }

    [Fact]
    public void DisappearReportsTheRoomAndHidesHim()
    {
        Hunt(new Vector3(0, 0, 10), chase: true);
        GameObject next = Build.Obj("next");
        next.SetActive(false);
        d.ai.objectsToActivate = new[] { next };
        d.ai.activateObjectsAfter = true;
        Engine.Run(1.5f);
        d.ai.StartCoroutine(d.ai.Disappear());
        // Disappear reports room 2 to the chase controller, turns the cleaver off, moves him to
        // distantPoint, hides his mesh, activates the listed objects and clears the FOV chase
        // flag, all at once.
        Assert.Equal(2, d.beingChased.GetComponent<BeingChasedController>().currentRoom);
        Assert.False(d.cleaver.GetComponent<Cleaver>().enabled);
        Assert.Equal(d.ai.distantPoint.position, d.damien.transform.position);
        Assert.False(d.body.GetComponent<SkinnedMeshRenderer>().enabled);
        Assert.True(next.activeSelf);
        Assert.False(p.cam.GetComponent<ChaseFOV>().beingChased);
        Engine.Run(0.05f);
        Assert.True(d.damien.activeSelf);
        Engine.Run(0.07f);
        // He stays active for between 0.05 and 0.12 seconds before being deactivated.
        Assert.False(d.damien.activeSelf);
    }

    [Fact]
    public void GotHitHoldsHimStillForTheClipThenChases()
    {
        Hunt(new Vector3(0, 0, 10));
        Engine.Run(1.1f);
        d.ai.objectAtFront = true;
        d.ai.StartCoroutine(d.ai.GotHit());
        Engine.Frame();
        Assert.True(d.bodyAnim.IsPlaying("damien_hit_front"));
        Assert.False(d.ai.searchMusic.isPlaying);
        Vector3 at = d.damien.transform.position;
        Engine.Run(0.9f);
        // A front hit plays the front hit clip, stops the search music and holds him in place for
        // at least 0.9 seconds.
        Assert.Equal(at, d.damien.transform.position);
        Assert.False(d.ai.chasing);
        Engine.Run(0.15f);
        // By 1.05 seconds he is chasing with the chase music on.
        Assert.True(d.ai.chasing);
        Assert.True(d.ai.chaseMusic.isPlaying);
        Assert.True(d.bodyAnim.IsPlaying("damien_run"));
    }

    [Fact]
    public void TouchedWhileSearchingHeChasesAtOnceOrWithHearOverrideSwingsOnce()
    {
        Hunt(new Vector3(0, 0, 10));
        Engine.Run(1.1f);
        d.damien.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        // Touching him while he searches starts the chase at once.
        Assert.True(d.ai.chasing);
        Assert.True(d.ai.chaseMusic.isPlaying);
        Engine.Reset();
        Hunt(new Vector3(0, 0, 10));
        d.ai.hearOverride = true;
        Engine.Run(1.1f);
        d.damien.SendMessage("OnTriggerEnter", Build.Trigger("Player"));
        // With hearOverride set, a touch causes one swing instead. About 1.1 seconds later he is
        // searching again and not chasing.
        Assert.True(d.ai.attacking);
        Assert.False(d.ai.searching);
        Engine.Run(0.3f);
        Assert.True(d.ai.swingSound.isPlaying);
        Engine.Run(0.8f);
        Assert.False(d.ai.attacking);
        Assert.True(d.ai.searching);
        Assert.False(d.ai.chasing);
    }

    [Fact]
    public void ChasingWhileLookedAtHeGoesForTheHeldItem()
    {
        Hunt(new Vector3(0, 0, 10), chase: true);
        var look = Build.Obj("look zone").AddComponent<LookingAtDamien>();
        look.damienManager = d.manager;
        look.SendMessage("OnTriggerEnter", Build.Trigger("Damien"));
        // A Damien trigger in the look zone sets playerLooking.
        Assert.True(d.ai.playerLooking);
        GameObject item = Build.Obj("bottle", "Pickup");
        // The bottle is 1.5 units ahead at the camera's 1.6 height, so a click picks it up.
        item.transform.position = new Vector3(0, 1.6f, 1.5f);
        item.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        Engine.Run(1.5f);
        Assert.Equal(p.linda.transform.position, d.agent.destination);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Assert.True(p.cam.GetComponent<PickingUp>().objKeep);
        // While the item is held, he targets it as destructible instead of the player.
        Assert.Equal(item.transform.position, d.agent.destination);
        Assert.True(d.ai.targetIsDestructible);
        Input.SetMouseButton(0, false);
        Engine.Frame();
        Input.SetMouseButton(0, true);
        Engine.Frame();
        // A second click after the release drops the item, and his target returns to the player.
        Assert.False(p.cam.GetComponent<PickingUp>().objKeep);
        Assert.Equal(p.linda.transform.position, d.agent.destination);
    }
}
