/*
 * Handles trigger contacts for a weapon that only deals damage while canHit is set. Touching the
 * player shakes the main camera, calls the player's GotHit, and plays a hit sound. Touching a
 * pickup smashes it after a brief delay. Either contact sets hasHit, which blocks further hits
 * until HitDelay clears it 0.8 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class Cleaver : MonoBehaviour
{
    public AudioClip hitSound;
    public bool canHit;
    public bool hasHit;
    public GameObject player;
    public GameObject destructible;
    public AudioSource smashSound;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        var yes = true;
        if (((Component)other).CompareTag("Player") && canHit == yes && !hasHit)
        {
            hasHit = true;
            UnityRuntimeServices.Invoke(((Component)Camera.main).GetComponent("CameraShake"), "Shake", new object[]
            {
            }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(player.GetComponent("PlayerHealth"), "GotHit", new object[]
            {
            }, typeof(MonoBehaviour));
            // Health is read after GotHit, so the hit sound plays only when the player survived
            // this hit.
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan",
                    UnityRuntimeServices.GetProperty(player.GetComponent("PlayerHealth"), "health"), 0)))
            {
                ((AudioSource)((Component)this).GetComponent(typeof(AudioSource))).PlayOneShot(hitSound);
            }

            StartCoroutine(HitDelay());
        }

        if (((Component)other).CompareTag("Pickup") && canHit == yes && !hasHit)
        {
            hasHit = true;
            // The target is kept in a field because ObjectSmash reads it after its wait.
            destructible = ((Component)other).gameObject;
            StartCoroutine(ObjectSmash());
            StartCoroutine(HitDelay());
        }
    }

    public virtual IEnumerator HitDelay()
    {
        yield return new WaitForSeconds(0.8f);
        hasHit = false;
    }

    public virtual IEnumerator ObjectSmash()
    {
        yield return new WaitForSeconds(0.04f);
        smashSound.Play();
        // The target may be gone after the 0.04 second wait, so it is checked before Crushing is
        // invoked.
        if (destructible != null && destructible.GetComponent("destruction") != null)
        {
            UnityRuntimeServices.Invoke(destructible.GetComponent("destruction"), "Crushing", new object[]
            {
            }, typeof(MonoBehaviour));
        }
    }

    public virtual void Main()
    {
    }
}
