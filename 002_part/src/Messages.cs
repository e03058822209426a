/*
 * Plays timed audio from scene-assigned sources: on start it waits thirty seconds, plays the first
 * message, then starts the ambience one second later through a second coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Messages : MonoBehaviour
{
    public AudioSource message1;
    public AudioSource message2;
    public AudioSource message3;
    public AudioSource message4;
    public AudioSource ambience1;
    public virtual void Start()
    {
        StartCoroutine(PlayMessage(1));
    }

    public virtual void Update()
    {
    }

    public virtual IEnumerator PlayMessage(int messageNumber)
    {
        // Any other number ends the coroutine with nothing played.
        if (messageNumber == 1)
        {
            yield return new WaitForSeconds(30F);
            message1.Play();
            // The ambience starts one second after the message begins, not after it ends, because
            // Play returns at once.
            StartCoroutine(FirstMessageDelay());
        }
    }

    public virtual IEnumerator FirstMessageDelay()
    {
        yield return new WaitForSeconds(1F);
        ambience1.Play();
    }

    public virtual void Main()
    {
    }
}
