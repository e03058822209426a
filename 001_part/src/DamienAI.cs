/*
 * Drives one enemy on a NavMeshAgent through searching, listening, chasing, distraction and
 * attack, with each state held in public bool flags. Update reads those flags every frame and
 * coroutines change them after timed waits. Start registers the enemy with the manager and then
 * either begins searching or goes straight into a chase. Each frame Update measures distances to
 * the search point, the player and the distraction point, and fills noise meters from the camera's
 * bob animation and the player's input. From these it picks the destination, speed and animation,
 * and it starts Stall, ChaseDelay or Attack when a threshold is crossed. Outside calls such as
 * HearPlayer, HearDistraction, GotHit, LosePlayer, StopChasing and Disappear change the flags and
 * often call StopAllCoroutines first, which cancels any timers already running.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.AI;
using UnityScript.Lang;

[Serializable]
public class DamienAI : MonoBehaviour
{
    public GameObject beingChasedControllerObj;
    /// <summary>
    /// Set back to zero by Disappear, LosePlayer, StopChasing and HearDistraction.
    /// </summary>
    public float activeTimer;
    public float timeActive = 400;
    public float maxTime = 90;
    public float chargeTimer;
    public float chargeInterval;
    public GameObject player;
    public GameObject damienBody;
    public bool runTimer;
    public Transform distantPoint;
    public GameObject killZone;
    public AudioSource searchMusic;
    public AudioSource searchMusic2;
    public AudioSource chaseMusic;
    public AudioSource chaseMusic2;
    public bool activateObjectsAfter;
    public GameObject[] objectsToActivate;
    public string idleAnimation;
    public string walkAnimation;
    public string runAnimation;
    public string[] attackAnimations;
    public float walkSpeed = 1;
    public float runSpeed = 3;
    /// <summary>
    /// Set once a noise or a touch has given the player away. It stops the walk to the search point
    /// and every noise check in Update.
    /// </summary>
    public bool hearsPlayer;
    /// <summary>
    /// Search picks from this set only on its first call while enterFirst is true. After that it
    /// picks from roomSearchPointsFull.
    /// </summary>
    public Transform[] roomSearchPoints;
    public Transform[] roomSearchPointsFull;
    /// <summary>
    /// Search overwrites this transform's position and never reassigns the reference, so it must be
    /// its own object: pointing it at an entry of the search point arrays would move that entry.
    /// </summary>
    public Transform currentSearchPoint;
    /// <summary>
    /// Passed to NowInRoom on the BeingChasedController when Disappear runs.
    /// </summary>
    public int nextRoom = 2;
    public bool attacking;
    /// <summary>
    /// Clip name picked by the attack coroutines. While attacking is set and briefIdle is not,
    /// Update crossfades to it and turns the enemy toward the player.
    /// </summary>
    public string chosenAttack;
    /// <summary>
    /// While true, Update forces the idle crossfade and skips the attack facing step.
    /// </summary>
    public bool briefIdle;
    public GameObject rightFoot;
    public GameObject leftFoot;
    public GameObject cleaverObject;
    public AudioSource swingSound;
    public bool searching;
    public bool chasing;
    public bool distracted;
    public bool listening;
    /// <summary>
    /// Seconds of steady walking the enemy has heard. It grows by Time.deltaTime while the bob
    /// animation plays without Run held, stops growing once it reaches 1, and drops to 0 as soon as
    /// the bob stops. At 60 fps it takes about 60 frames to fill.
    /// </summary>
    public float holdingMove;
    /// <summary>
    /// Same meter for running, filled only while Run is held together with Forward, Right or Left.
    /// </summary>
    public float holdingRun;
    /// <summary>
    /// Guard that lets Update start only one Stall per arrival at a search point.
    /// </summary>
    public bool stalling;
    public bool enterFirst;
    public GameObject damienManager;
    public Transform distractionPoint;
    /// <summary>
    /// The four direction flags choose which hit animation plays. Update keeps just one of them set
    /// while gotHit is true.
    /// </summary>
    public bool objectAtFront;
    public bool objectAtRight;
    public bool objectAtLeft;
    public bool objectAtBack;
    public bool gotHit;
    public AudioSource nearSound;
    /// <summary>
    /// nearSound volume is nearVariable divided by the distance to the player, clamped to 0..1.
    /// With 1 the volume is full within 1 unit and 0.25 at 4 units.
    /// </summary>
    public float nearVariable = 1;
    /// <summary>
    /// While set, canHear is turned off (unless hearOverride is on), and Update sends the enemy
    /// back to searching.
    /// </summary>
    public bool radioStaticUp;
    public bool canHear = true;
    /// <summary>
    /// When true and the player's PickingUp component reports objKeep, a chasing enemy goes for the
    /// picked-up object and not for the player.
    /// </summary>
    public bool playerLooking;
    public GameObject heldDestructible;
    public bool targetIsDestructible;
    /// <summary>
    /// When set, Update ends any chase through LosePlayer, the hearing checks are off, and touching
    /// the player while searching gives one swing through AttackOnce.
    /// </summary>
    public bool hearOverride;
    public bool chaseAtStart;
    public float distanceToPlayer;
    /// <summary>
    /// True only during the first second of ChaseDelay. HearDistraction checks it to cancel a chase
    /// that has not started yet.
    /// </summary>
    public bool pauseBeforeChase;
    public AudioSource nervousLoop;
    /// <summary>
    /// While true, Update fades this object's own AudioSource toward silence.
    /// </summary>
    public bool pantingDown;
    /// <summary>
    /// Holds the idle crossfade after an escape and keeps the radio-static branch in Update from
    /// restarting the search.
    /// </summary>
    private bool playEscapedIdle;
    private NavMeshAgent agent;
    /// <summary>
    /// Collected once in Start. Disappear needs it to hide every skinned mesh.
    /// </summary>
    private Component[] renderers;

    /// <summary>
    /// Runs as a coroutine. It caches the agent and renderers before the first yield, so they are
    /// set before any later Update or Disappear uses them.
    /// </summary>
    public virtual IEnumerator Start()
    {
        damienManager.GetComponent<DamienManager>().activeDamien = gameObject;
        renderers = GetComponentsInChildren(typeof(SkinnedMeshRenderer));
        agent = GetComponent<NavMeshAgent>();
        if (!chaseAtStart)
        {
            // Normal start: the search music fades in, then the first search point is picked after
            // a one-second delay.
            searchMusic.GetComponent<Animation>().Play("search_fade_in");
            searchMusic.Play();
            nearSound.Play();
            yield return new WaitForSeconds(1);
            searching = true;
            _ = StartCoroutine("Search");
        }
        else
        {
            // Chase start: briefIdle holds the idle pose for 1.4 s in total, 1 s and then 0.4 s,
            // before chasing is set and the chase sound plays.
            distracted = false;
            briefIdle = true;
            Camera.main.GetComponent<ChaseFOV>().beingChased = true;
            yield return new WaitForSeconds(1);
            if (chaseMusic2 != null)
            {
                chaseMusic2.Play();
            }

            yield return new WaitForSeconds(0.4f);
            briefIdle = false;
            chasing = true;
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// The steps below depend on their order. Distances are measured first, then the hearing and
    /// hit flags are updated, then movement and animation are chosen. Later crossfades in the same
    /// frame override earlier ones.
    /// </summary>
    public virtual void Update()
    {
        // num2 is the distance to the current search point and num3 the distance to the
        // distraction point.
        var num2 = Vector3.Distance(currentSearchPoint.position, transform.position);
        distanceToPlayer = Vector3.Distance(player.transform.position, transform.position);
        var num3 = Vector3.Distance(distractionPoint.position, transform.position);
        nearSound.volume = Mathf.Clamp(nearVariable / distanceToPlayer, 0f, 1f);
        if (pantingDown)
        {
            // Each frame closes 2 × deltaTime of the remaining gap. At 60 fps that is about 3.3%
            // per frame, so the sound is mostly gone within the one second that PantingDownDelay
            // keeps the flag set.
            GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume, 0f, 2 * Time.deltaTime);
        }

        // chasing is cleared at once, so LosePlayer is started only once per chase.
        if (chasing && hearOverride)
        {
            chasing = false;
            _ = StartCoroutine(LosePlayer());
        }

        // num4 stays null unless the player is looking at a kept object. It then holds the
        // distance to that object, which the destructible attack check further down uses.
        var num4 = (float?)null;
        // PickingUp is read through late-bound property lookups. objKeep must be true, and its hit
        // transform gives the spot the enemy runs to.
        if (playerLooking && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(Camera.main.GetComponent("PickingUp"), "objKeep"), true) && chasing && !attacking && !distracted)
        {
            agent.SetDestination((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(Camera.main.GetComponent("PickingUp"), "hit"), "transform"), "position"));
            num4 = Vector3.Distance((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(Camera.main.GetComponent("PickingUp"), "hit"), "transform"), "transform"), "position"), transform.position);
            if (!targetIsDestructible)
            {
                targetIsDestructible = true;
            }
        }

        // While hearOverride is off, canHear follows radioStaticUp: off while the static is up,
        // back on when it drops. With hearOverride on, canHear is left as it is.
        if (radioStaticUp && canHear && !hearOverride)
        {
            canHear = false;
        }

        if (!radioStaticUp && !canHear && !hearOverride)
        {
            canHear = true;
        }

        // Radio static pulls a non-searching enemy back into searching and picks a new point. The
        // escaped idle suppresses this.
        if (!playEscapedIdle && radioStaticUp && !searching && !hearOverride)
        {
            searching = true;
            _ = StartCoroutine("Search");
        }

        // Each block clears the other three flags, so only the first set flag in the order front,
        // right, left, back survives. Right and left reuse the front hit clip. The speed is pinned
        // to 0 every frame while gotHit is set.
        if (gotHit && objectAtFront)
        {
            objectAtRight = false;
            objectAtLeft = false;
            objectAtBack = false;
            damienBody.GetComponent<Animation>().CrossFade("damien_hit_front");
            agent.speed = 0f;
        }

        if (gotHit && objectAtRight)
        {
            objectAtFront = false;
            objectAtLeft = false;
            objectAtBack = false;
            damienBody.GetComponent<Animation>().CrossFade("damien_hit_front");
            agent.speed = 0f;
        }

        if (gotHit && objectAtLeft)
        {
            objectAtRight = false;
            objectAtFront = false;
            objectAtBack = false;
            damienBody.GetComponent<Animation>().CrossFade("damien_hit_front");
            agent.speed = 0f;
        }

        if (gotHit && objectAtBack)
        {
            objectAtRight = false;
            objectAtLeft = false;
            objectAtFront = false;
            damienBody.GetComponent<Animation>().CrossFade("damien_hit_back");
            agent.speed = 0f;
        }

        // Walking meter. It fills only while the bob animation plays, Run is not held, the enemy
        // can hear and it is not distracted.
        if (Camera.main.GetComponent<Animation>().IsPlaying("bob") && !Input.GetButton("Run") && !(holdingMove >= 1) && canHear && !distracted)
        {
            holdingMove += 1 * Time.deltaTime;
        }

        // Running meter. Run must be held together with Forward, Right or Left, so running with
        // only backward input adds nothing. Both meters stop growing once they reach 1, so they
        // can end just past 1 by one frame's delta.
        if (((Camera.main.GetComponent<Animation>().IsPlaying("bob")) && Input.GetButton("Run") && Input.GetButton("Forward") && !(holdingRun >= 1) && canHear && !distracted) || ((Camera.main.GetComponent<Animation>().IsPlaying("bob")) && Input.GetButton("Run") && Input.GetButton("Right") && !(holdingRun >= 1) && canHear && !distracted) || ((Camera.main.GetComponent<Animation>().IsPlaying("bob")) && Input.GetButton("Run") && Input.GetButton("Left") && !(holdingRun >= 1) && canHear && !distracted))
        {
            holdingRun += 1 * Time.deltaTime;
        }

        // Any pause in the bob animation resets both meters, so a second of sound has to be
        // unbroken.
        if (!Camera.main.GetComponent<Animation>().IsPlaying("bob"))
        {
            if (holdingMove != 0)
            {
                holdingMove = 0;
            }

            if (holdingRun != 0)
            {
                holdingRun = 0;
            }
        }

        // The foot box colliders are 0.8 wide while searching and 1.2 while chasing or distracted.
        // Each size is written only when it differs, and only the x component changes.
        if (searching)
        {
            if (rightFoot.GetComponent<BoxCollider>().size.x != 0.8f)
            {
                var num5 = 0.8f;
                var size = rightFoot.GetComponent<BoxCollider>().size;
                var num6 = num5;
                size.x = num6;
                rightFoot.GetComponent<BoxCollider>().size = size;
            }

            if (leftFoot.GetComponent<BoxCollider>().size.x != 0.8f)
            {
                var num7 = 0.8f;
                var size2 = leftFoot.GetComponent<BoxCollider>().size;
                var num8 = num7;
                size2.x = num8;
                leftFoot.GetComponent<BoxCollider>().size = size2;
            }
        }

        if (chasing || distracted)
        {
            if (rightFoot.GetComponent<BoxCollider>().size.x != 1.2f)
            {
                var num9 = 1.2f;
                Vector3 size3 = rightFoot.GetComponent<BoxCollider>().size;
                var num10 = num9;
                size3.x = num10;
                rightFoot.GetComponent<BoxCollider>().size = size3;
            }

            if (leftFoot.GetComponent<BoxCollider>().size.x != 1.2f)
            {
                var num11 = 1.2f;
                Vector3 size4 = leftFoot.GetComponent<BoxCollider>().size;
                var num12 = num11;
                size4.x = num12;
                leftFoot.GetComponent<BoxCollider>().size = size4;
            }
        }

        if (briefIdle || playEscapedIdle)
        {
            damienBody.GetComponent<Animation>().CrossFade("damien_idle", 0.3f);
        }

        // Search walk: the enemy heads for the point at walkSpeed until it is within 1.4 units, or
        // 1 unit for the object named "Damien Clyde 5".
        if (gameObject.name != "Damien Clyde 5")
        {
            if (searching && !hearsPlayer && !(num2 <= 1.4f) && !gotHit)
            {
                agent.SetDestination(currentSearchPoint.position);
                damienBody.GetComponent<Animation>().CrossFade("damien_walk");
                if (agent.speed != walkSpeed)
                {
                    agent.speed = walkSpeed;
                }
            }
        }
        else if (searching && !hearsPlayer && !(num2 <= 1) && !gotHit)
        {
            agent.SetDestination(currentSearchPoint.position);
            damienBody.GetComponent<Animation>().CrossFade("damien_walk");
            if (agent.speed != walkSpeed)
            {
                agent.speed = walkSpeed;
            }
        }

        // Arrival: the agent stops and Stall starts once, with stalling as the guard. The idle
        // crossfade here overrides the walk crossfade from the step above.
        if (gameObject.name != "Damien Clyde 5")
        {
            if (searching && !(num2 > 1.4f))
            {
                if (agent.speed != 0)
                {
                    agent.speed = 0f;
                }

                if (!stalling)
                {
                    stalling = true;
                    _ = StartCoroutine("Stall");
                }

                damienBody.GetComponent<Animation>().CrossFade("damien_idle");
            }
        }
        else if (searching && !(num2 > 1))
        {
            if (agent.speed != 0)
            {
                agent.speed = 0f;
            }

            if (!stalling)
            {
                stalling = true;
                _ = StartCoroutine("Stall");
            }

            damienBody.GetComponent<Animation>().CrossFade("damien_idle");
        }

        // The listening window runs while Stall waits. A player within 2 units (1.6 for "Damien
        // Clyde 5") with either meter full is heard. StopAllCoroutines cancels the Stall before
        // ChaseDelay starts.
        if (searching && !hearsPlayer && listening && !hearOverride)
        {
            if (gameObject.name != "Damien Clyde 5")
            {
                if (!(distanceToPlayer > 2))
                {
                    if (holdingMove >= 1 || !(holdingRun < 1))
                    {
                        hearsPlayer = true;
                        searching = false;
                        listening = false;
                        StopAllCoroutines();
                        _ = StartCoroutine(ChaseDelay());
                        // Heard while the radio static had hearing off. OneHitDelay puts searching
                        // back on after 3 s.
                        if (!canHear)
                        {
                            _ = StartCoroutine("OneHitDelay");
                        }
                    }
                }
            }
            else if (!(distanceToPlayer > 1.6f))
            {
                if (holdingMove >= 1 || !(holdingRun < 1))
                {
                    hearsPlayer = true;
                    searching = false;
                    listening = false;
                    StopAllCoroutines();
                    _ = StartCoroutine(ChaseDelay());
                    if (!canHear)
                    {
                        _ = StartCoroutine("OneHitDelay");
                    }
                }
            }
        }

        // General hearing. A full run meter is heard from 1.4 up to just under 14 units. A full
        // walk meter is heard only under 1.4 units (1.6 for "Damien Clyde 5"). Example: running
        // for a full second 10 units away triggers ChaseDelay, but walking at 3 units does not.
        if (searching && !hearsPlayer)
        {
            if (gameObject.name != "Damien Clyde 5")
            {
                if (!(distanceToPlayer >= 14) && !(distanceToPlayer < 1.4f) && !(holdingRun < 1) && canHear && !hearOverride)
                {
                    hearsPlayer = true;
                    searching = false;
                    StopAllCoroutines();
                    _ = StartCoroutine(ChaseDelay());
                }

                if (!(distanceToPlayer >= 1.4f) && !(holdingMove < 1) && canHear && !hearOverride)
                {
                    hearsPlayer = true;
                    searching = false;
                    StopAllCoroutines();
                    _ = StartCoroutine(ChaseDelay());
                }
            }
            else
            {
                if (!(distanceToPlayer >= 14) && !(distanceToPlayer < 1.4f) && !(holdingRun < 1) && canHear && !hearOverride)
                {
                    hearsPlayer = true;
                    searching = false;
                    StopAllCoroutines();
                    _ = StartCoroutine(ChaseDelay());
                }

                if (!(distanceToPlayer >= 1.6f) && !(holdingMove < 1) && canHear && !hearOverride)
                {
                    hearsPlayer = true;
                    searching = false;
                    StopAllCoroutines();
                    _ = StartCoroutine(ChaseDelay());
                }
            }
        }

        // Chase step: the enemy runs to the player while 2 or more units away and not attacking or
        // hit, as long as the player is not looking at a kept object. Reaching this branch drops
        // any destructible target. The chase sound is set to 0.7 only when the speed actually
        // changes.
        if (chasing && !(distanceToPlayer < 2) && !attacking && !gotHit && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(Camera.main.GetComponent("PickingUp"), "objKeep"), false) || chasing && !(distanceToPlayer < 2) && !attacking && !gotHit && !playerLooking)
        {
            agent.SetDestination(player.transform.position);
            damienBody.GetComponent<Animation>().CrossFade("damien_run");
            if (targetIsDestructible)
            {
                targetIsDestructible = false;
            }

            if (agent.speed != runSpeed)
            {
                agent.speed = runSpeed;
                GetComponent<AudioSource>().volume = 0.7f;
            }
        }

        // Within 2 units of the player the agent stops and one Attack starts. The attacking flag
        // blocks another until Attack clears it.
        if (!targetIsDestructible && chasing && !(distanceToPlayer >= 2) && !attacking && !gotHit)
        {
            attacking = true;
            if (agent.speed != 0)
            {
                agent.speed = 0f;
            }

            _ = StartCoroutine(Attack());
        }

        // Destructible target: the attack starts once the kept object is within 2.4 units.
        if (targetIsDestructible && chasing && !(num4 >= 2.4f) && !attacking && !gotHit)
        {
            attacking = true;
            if (agent.speed != 0)
            {
                agent.speed = 0f;
            }

            _ = StartCoroutine(Attack());
        }

        // The distraction point's own y is set to the enemy's height before it is used as a
        // destination. Between 2 and 2.4 units neither branch runs, so the agent keeps its last
        // destination and speed until it gets under 2.
        if (distracted && !(num3 < 2.4f))
        {
            var y = transform.position.y;
            Vector3 position = distractionPoint.position;
            var num13 = y;
            position.y = num13;
            distractionPoint.position = position;
            agent.SetDestination(distractionPoint.position);
            damienBody.GetComponent<Animation>().CrossFade("damien_run");
            if (agent.speed != runSpeed)
            {
                agent.speed = runSpeed;
                GetComponent<AudioSource>().volume = 0.7f;
            }
        }

        // The speed check makes sure ReachedDistraction starts only once, because the speed is 0
        // from then on.
        if (distracted && !(num3 >= 2) && agent.speed != 0)
        {
            agent.speed = 0f;
            _ = StartCoroutine(ReachedDistraction());
        }

        if (attacking && !briefIdle && chosenAttack != string.Empty)
        {
            damienBody.GetComponent<Animation>().CrossFade(chosenAttack);
            var from = player.transform.position - transform.position;
            // Turns at most 3.6 radians per second toward the player, about 206 degrees a second,
            // or about 0.06 rad per frame at 60 fps.
            var num14 = 3.6f * Time.deltaTime;
            var vector = Vector3.RotateTowards(transform.forward, from, num14, 0f);
            transform.rotation = Quaternion.LookRotation(vector);
        }
    }

    /// <summary>
    /// Moves currentSearchPoint onto a random entry of a point array. Random.Range with int bounds
    /// excludes the maximum, so any index can be picked, but an empty array makes the lookup throw.
    /// </summary>
    public virtual void Search()
    {
        const bool num = true;
        // Cleared here as well, since a Stall cut short by StopAllCoroutines never clears it, so
        // each new search point is stalled at.
        stalling = false;
        if (enterFirst == num)
        {
            enterFirst = false;
            Transform position = currentSearchPoint;
            var roomSearchPoints = this.roomSearchPoints;
            position.position = roomSearchPoints[UnityEngine.Random.Range(0, roomSearchPoints.Length)].position;
        }
        else
        {
            Transform position2 = currentSearchPoint;
            var roomSearchPointsFull = this.roomSearchPointsFull;
            position2.position = roomSearchPointsFull[UnityEngine.Random.Range(0, roomSearchPointsFull.Length)].position;
        }
    }

    /// <summary>
    /// The listening window at a search point. Integer Random.Range(2, 5) waits 2, 3 or 4 seconds.
    /// "Damien Clyde 5" waits a float time from 0.6 to 2 seconds. Afterwards a new point is picked
    /// and listening is turned off.
    /// </summary>
    public virtual IEnumerator Stall()
    {
        StopCoroutine("Search");
        listening = true;
        if (gameObject.name != "Damien Clyde 5")
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(2, 5));
        }
        else
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 2));
        }

        stalling = false;
        _ = StartCoroutine("Search");
        listening = false;
        print("Finished Stall() function...");
    }

    /// <summary>
    /// Turns being heard into a chase after a one-second idle pause. The chase sound, the chase
    /// flag and the camera FOV state start at 1 s, and the chase music starts at 1.6 s.
    /// </summary>
    public virtual IEnumerator ChaseDelay()
    {
        // StopCoroutine by name only stops coroutines started by name, as DistractedDelay is in
        // HearDistraction.
        StopCoroutine("DistractedDelay");
        pauseBeforeChase = true;
        distracted = false;
        agent.speed = 0f;
        if (gameObject.name == "Damien Clyde 5")
        {
            nervousLoop.Stop();
        }

        searchMusic.Stop();
        searchMusic2.Stop();
        damienBody.GetComponent<Animation>().CrossFade("damien_idle");
        yield return new WaitForSeconds(1);
        pauseBeforeChase = false;
        GetComponent<AudioSource>().Play();
        chasing = true;
        Camera.main.GetComponent<ChaseFOV>().beingChased = true;
        yield return new WaitForSeconds(0.6f);
        if (chaseMusic != null)
        {
            chaseMusic.Play();
        }

        if (chaseMusic2 != null)
        {
            chaseMusic2.Play();
        }
    }

    /// <summary>
    /// Update sets attacking before starting this. The swing sound and the hit window run next to
    /// the clip wait. Over clip length − 0.36 s plus 0.4 s of idle, attacking clears 0.04 s after
    /// the clip ends. Example: for a 1.2 s clip, the idle starts at 0.84 s and attacking clears at
    /// 1.24 s.
    /// </summary>
    public virtual IEnumerator Attack()
    {
        print("Only triggered Attack()...");

        if (gameObject.activeInHierarchy)
        {
            _ = StartCoroutine(PantingDownDelay());
        }

        chosenAttack = attackAnimations[UnityEngine.Random.Range(0, attackAnimations.Length)];
        _ = StartCoroutine(SwingDelay());
        _ = StartCoroutine(HitDelay());
        yield return new WaitForSeconds(damienBody.GetComponent<Animation>()[chosenAttack].length - 0.36f);
        briefIdle = true;
        yield return new WaitForSeconds(0.4f);
        briefIdle = false;
        attacking = false;
    }

    /// <summary>
    /// Same timing as Attack, but it stops the agent itself and afterwards clears distracted. It
    /// turns searching back on only if the enemy is not chasing.
    /// </summary>
    public virtual IEnumerator AttackDestructible()
    {
        agent.speed = 0f;

        if (gameObject.activeInHierarchy)
        {
            _ = StartCoroutine(PantingDownDelay());
        }

        chosenAttack = attackAnimations[UnityEngine.Random.Range(0, attackAnimations.Length)];
        _ = StartCoroutine(SwingDelay());
        _ = StartCoroutine(HitDelay());
        yield return new WaitForSeconds(damienBody.GetComponent<Animation>()[chosenAttack].length - 0.36f);
        briefIdle = true;
        yield return new WaitForSeconds(0.4f);
        briefIdle = false;
        attacking = false;
        distracted = false;
        if (!chasing)
        {
            searching = true;
        }
    }

    /// <summary>
    /// Single swing used when the player touches the enemy while hearOverride is on. It sets
    /// attacking itself, and afterwards clears the escaped idle and goes back to searching at a new
    /// point.
    /// </summary>
    public virtual IEnumerator AttackOnce()
    {
        print("Triggered AttackOnce()...");

        if (gameObject.activeInHierarchy)
        {
            _ = StartCoroutine(PantingDownDelay());
        }

        chosenAttack = attackAnimations[UnityEngine.Random.Range(0, attackAnimations.Length)];
        attacking = true;
        _ = StartCoroutine(SwingDelay());
        _ = StartCoroutine(HitDelay());
        yield return new WaitForSeconds(damienBody.GetComponent<Animation>()[chosenAttack].length - 0.36f);
        briefIdle = true;
        yield return new WaitForSeconds(0.4f);
        briefIdle = false;
        playEscapedIdle = false;
        attacking = false;
        searching = true;
        _ = StartCoroutine("Search");
    }

    public virtual IEnumerator SwingDelay()
    {
        yield return new WaitForSeconds(0.28f);
        swingSound.Play();
    }

    /// <summary>
    /// The cleaver can damage only from 0.11 s to 0.43 s after the swing starts.
    /// </summary>
    public virtual IEnumerator HitDelay()
    {
        yield return new WaitForSeconds(0.11f);
        cleaverObject.GetComponent<Cleaver>().canHit = true;
        yield return new WaitForSeconds(0.32f);
        cleaverObject.GetComponent<Cleaver>().canHit = false;
    }

    /// <summary>
    /// Ends the encounter. All chase and search flags are cleared, the BeingChasedController is
    /// told the room number, the music fades, and the enemy is moved to distantPoint with its
    /// skinned meshes hidden. Deactivating the object after 0.1 s also stops any coroutine still
    /// running on it.
    /// </summary>
    public virtual IEnumerator Disappear()
    {
        const bool num = true;
        chasing = false;
        searching = false;
        Camera.main.GetComponent<ChaseFOV>().beingChased = false;
        runTimer = false;
        // Disables the kill zone's Cleaver component through a late-bound property set.
        RuntimeServices.SetProperty(killZone.GetComponent("Cleaver"), "enabled", false);
        activeTimer = 0;
        agent.speed = 0f;
        UnityRuntimeServices.Invoke(
            beingChasedControllerObj.GetComponent("BeingChasedController"), 
            "NowInRoom", 
            new object[1] { nextRoom }, 
            typeof(MonoBehaviour));

        searchMusic.GetComponent<Animation>().Play("chase_fade_out");
        if (chaseMusic != null)
        {
            chaseMusic.GetComponent<Animation>().Play("chase_fade_out");
        }

        transform.position = distantPoint.position;
        Camera.main.GetComponent<ChaseFOV>().beingChased = false;
        var num2 = 0;
        var array = renderers;
        var length = array.Length;
        while (num2 < length)
        {
            ((SkinnedMeshRenderer)array[num2]).enabled = false;
            num2++;
        }

        // When activateObjectsAfter is set, every entry of objectsToActivate is switched on, so
        // none of them may be null.
        if (activateObjectsAfter == num)
        {
            var num3 = 0;
            var array2 = objectsToActivate;
            var length2 = array2.Length;
            while (num3 < length2)
            {
                array2[num3].SetActive(true);
                num3++;
            }
        }

        yield return new WaitForSeconds(0.1f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Touching the player counts only while searching. Without hearOverride it starts an instant
    /// chase with no pause. With it, the enemy gives one swing.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        const bool num = true;
        if (other.CompareTag("Player") && searching == num && !hearOverride)
        {
            searching = false;
            hearsPlayer = true;
            listening = false;
            StopAllCoroutines();
            ChaseDelay2();
        }

        if (other.CompareTag("Player") && searching == num && hearOverride == num)
        {
            searching = false;
            listening = false;
            StopAllCoroutines();
            _ = StartCoroutine(AttackOnce());
        }
    }

    /// <summary>
    /// Instant form of ChaseDelay: no idle pause, and both chase tracks start at once.
    /// </summary>
    public virtual void ChaseDelay2()
    {
        print("Triggered ChaseDelay2()...");
        StopCoroutine("DistractedDelay");
        distracted = false;
        // The agent is fetched here when Start has not yet run. Only in that case is its speed
        // zeroed.
        if (agent == null)
        {
            agent = GetComponent<NavMeshAgent>();
            agent.speed = 0f;
        }

        if (gameObject.name == "Damien Clyde 5")
        {
            nervousLoop.Stop();
        }

        searchMusic.Stop();
        searchMusic2.Stop();
        if (chaseMusic != null)
        {
            chaseMusic.Play();
        }

        if (chaseMusic2 != null)
        {
            chaseMusic2.Play();
        }

        chasing = true;
        Camera.main.GetComponent<ChaseFOV>().beingChased = true;
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Not chasing: the enemy stops and idles for a second, then sets distracted, and Update runs
    /// it to the distraction point. Chasing: the chase drops at once with no wait, and the chase
    /// music fades out.
    /// </summary>
    public virtual IEnumerator DistractedDelay()
    {
        if (!chasing)
        {
            agent.speed = 0f;
            StopCoroutine("Search");
            searching = false;
            damienBody.GetComponent<Animation>().CrossFade("damien_idle");
            yield return new WaitForSeconds(1);
            GetComponent<AudioSource>().Play();
            distracted = true;
            yield break;
        }

        stalling = false;
        chasing = false;
        searching = false;
        distracted = true;

        // The object named "Damien Clyde 3" skips the second search track.
        if (gameObject.name != "Damien Clyde 3")
        {
            searchMusic2.Play();
        }

        if (chaseMusic != null)
        {
            chaseMusic.GetComponent<Animation>().Play("chase_fade_out");
        }

        if (chaseMusic2 != null)
        {
            chaseMusic2.GetComponent<Animation>().Play("chase_fade_out");
        }
    }

    /// <summary>
    /// Outside noise report. It is ignored while chasing, already alerted, under radio static,
    /// unable to hear, or overridden.
    /// </summary>
    public virtual void HearPlayer()
    {
        const bool num = true;
        if (!chasing && !hearsPlayer && !radioStaticUp && canHear == num && !hearOverride)
        {
            distracted = false;
            hearsPlayer = true;
            searching = false;
            listening = false;
            StopAllCoroutines();
            _ = StartCoroutine(ChaseDelay());
        }
    }

    /// <summary>
    /// Ignored while already distracted.
    /// </summary>
    public virtual void HearDistraction()
    {
        const bool num = true;
        if (distracted)
        {
            return;
        }

        // A chase is broken off only when the player is more than 5 units away. DistractedDelay
        // takes its chasing path and clears chasing before it returns, so the !chasing block below
        // also runs. That block restarts DistractedDelay on its non-chasing path, with a
        // one-second idle.
        if (chasing == num && !(distanceToPlayer <= 5))
        {
            StopCoroutine("Attack");
            StopCoroutine("HearPlayer");
            StopCoroutine("ChaseDelay");
            hearsPlayer = false;
            activeTimer = 0;
            _ = StartCoroutine("DistractedDelay");
        }

        // During ChaseDelay's pause chasing is still false, so the !chasing block below also runs,
        // and its StopAllCoroutines cancels the pending chase.
        if (pauseBeforeChase == num)
        {
            StopCoroutine("ChaseDelay");
            searchMusic.Play();
            hearsPlayer = false;
            activeTimer = 0;
        }

        if (!chasing)
        {
            searching = false;
            listening = false;
            StopAllCoroutines();
            // A swing cut short here would otherwise leave attacking set for good.
            attacking = false;
            _ = StartCoroutine("DistractedDelay");
        }
    }

    /// <summary>
    /// Started by Update when hearOverride is on during a chase. The escaped idle plays for one
    /// second while a new search point is picked, then the chase sound is stopped and reset to 0.8
    /// and searching resumes.
    /// </summary>
    public virtual IEnumerator LosePlayer()
    {
        const bool num = true;
        StopCoroutine("Attack");
        StopCoroutine("HearPlayer");
        StopCoroutine("ChaseDelay");
        hearsPlayer = false;
        chasing = false;
        _ = StartCoroutine("Search");
        activeTimer = 0;
        agent.speed = 0f;
        playEscapedIdle = true;
        if (gameObject.activeInHierarchy == num)
        {
            _ = StartCoroutine(PantingDownDelay());
        }

        yield return new WaitForSeconds(1);
        playEscapedIdle = false;
        GetComponent<AudioSource>().Stop();
        GetComponent<AudioSource>().volume = 0.8f;
        chasing = false;
        searching = true;
    }

    /// <summary>
    /// Stops the chase without going back to searching. playEscapedIdle keeps the idle crossfade
    /// going until LosePlayer or AttackOnce clears it.
    /// </summary>
    public virtual IEnumerator StopChasing()
    {
        const bool num = true;
        chasing = false;
        searching = false;
        killZone.GetComponent<Cleaver>().canHit = false;
        activeTimer = 0;
        agent.speed = 0f;
        searchMusic.GetComponent<Animation>().Play("search_fade_out");
        if (chaseMusic != null)
        {
            chaseMusic.GetComponent<Animation>().Play("chase_fade_out");
        }

        playEscapedIdle = true;
        if (gameObject.activeInHierarchy == num)
        {
            _ = StartCoroutine(PantingDownDelay());
        }

        yield return new WaitForSeconds(1);
        GetComponent<AudioSource>().Stop();
        GetComponent<AudioSource>().volume = 0.8f;
    }

    /// <summary>
    /// Reached the distraction: one second of idle with the sound fading, then searching resumes at
    /// a new point.
    /// </summary>
    public virtual IEnumerator ReachedDistraction()
    {
        const bool num = true;
        briefIdle = true;
        if (gameObject.activeInHierarchy == num)
        {
            _ = StartCoroutine(PantingDownDelay());
        }

        yield return new WaitForSeconds(1);
        GetComponent<AudioSource>().Stop();
        briefIdle = false;
        distracted = false;
        searching = true;
        _ = StartCoroutine("Search");
    }

    /// <summary>
    /// Ignored while already hit or attacking. While chasing, the enemy waits out the hit clip and
    /// then restarts its chase sound. While searching, the hit cancels the search, and after the
    /// clip it chases at once through ChaseDelay2.
    /// </summary>
    public virtual IEnumerator GotHit()
    {
        const bool num = true;
        if (!gotHit && !attacking)
        {
            if (chasing == num)
            {
                gotHit = true;
                if (objectAtFront == num || objectAtRight == num || objectAtLeft == num)
                {
                    if (gameObject.activeInHierarchy == num)
                    {
                        _ = StartCoroutine(PantingDownDelay());
                    }

                    agent.speed = 0f;
                    print("Got Hit Front Right Or Left");
                    yield return new WaitForSeconds(damienBody.GetComponent<Animation>()["damien_hit_front"].length);
                    GetComponent<AudioSource>().Stop();
                    GetComponent<AudioSource>().volume = 0.8f;
                    GetComponent<AudioSource>().Play();
                    objectAtFront = false;
                    objectAtRight = false;
                    objectAtLeft = false;
                    gotHit = false;
                }

                if (objectAtBack == num)
                {
                    if (gameObject.activeInHierarchy == num)
                    {
                        _ = StartCoroutine(PantingDownDelay());
                    }

                    agent.speed = 0f;
                    print("Got Hit Back");
                    yield return new WaitForSeconds(damienBody.GetComponent<Animation>()["damien_hit_back"].length);
                    GetComponent<AudioSource>().Stop();
                    GetComponent<AudioSource>().volume = 0.8f;
                    GetComponent<AudioSource>().Play();
                    objectAtBack = false;
                    gotHit = false;
                }
            }

            if (!chasing)
            {
                gotHit = true;
                StopCoroutine("Search");
                listening = false;
                searching = false;
                if (gameObject.name == "Damien Clyde 5")
                {
                    nervousLoop.Stop();
                }

                searchMusic.Stop();
                if (objectAtFront == num || objectAtRight == num || objectAtLeft == num)
                {
                    if (gameObject.activeInHierarchy == num)
                    {
                        _ = StartCoroutine(PantingDownDelay());
                    }

                    agent.speed = 0f;
                    print("Got Hit Front Right Or Left");
                    // With hearOverride on, the enemy only halts and no chase follows.
                    if (!hearOverride)
                    {
                        yield return new WaitForSeconds(damienBody.GetComponent<Animation>()["damien_hit_front"].length);
                        GetComponent<AudioSource>().Stop();
                        GetComponent<AudioSource>().volume = 0.8f;
                        GetComponent<AudioSource>().Play();
                        objectAtFront = false;
                        objectAtRight = false;
                        objectAtLeft = false;
                        objectAtBack = false;
                        gotHit = false;
                        ChaseDelay2();
                    }
                }

                if (objectAtBack == num)
                {
                    if (gameObject.activeInHierarchy == num)
                    {
                        _ = StartCoroutine(PantingDownDelay());
                    }

                    agent.speed = 0f;
                    print("Got Hit Back");
                    if (hearOverride)
                    {
                        yield break;
                    }

                    yield return new WaitForSeconds(damienBody.GetComponent<Animation>()["damien_hit_back"].length);
                    GetComponent<AudioSource>().Stop();
                    GetComponent<AudioSource>().volume = 0.8f;
                    GetComponent<AudioSource>().Play();
                    objectAtFront = false;
                    objectAtRight = false;
                    objectAtLeft = false;
                    objectAtBack = false;
                    gotHit = false;
                    ChaseDelay2();
                }
            }
        }
    }

    /// <summary>
    /// Sends the enemy back to searching 3 s after it heard the player while unable to hear.
    /// </summary>
    public virtual IEnumerator OneHitDelay()
    {
        yield return new WaitForSeconds(3);
        searching = true;
        _ = StartCoroutine("Search");
    }

    /// <summary>
    /// Overlapping calls share one flag, so the first call to finish clears it for all of them.
    /// </summary>
    public virtual IEnumerator PantingDownDelay()
    {
        pantingDown = true;
        yield return new WaitForSeconds(1);
        pantingDown = false;
    }

    /// <summary>
    /// Sets playback speeds on the clips named by walkAnimation and runAnimation: walk at 1.4× and
    /// run at 1.2×.
    /// </summary>
    public virtual void Main()
    {
        damienBody.GetComponent<Animation>()[walkAnimation].speed = 1.4f;
        damienBody.GetComponent<Animation>()[runAnimation].speed = 1.2f;
    }
}
