using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a new empty world of the stand-in engine.</summary>
public abstract class EngineTest
{
    protected EngineTest() => Engine.Reset();
}

/// <summary>Scene-building shared by the tests: objects wired as a scene would be.</summary>
public static class Build
{
    public static GameObject Obj(string name, string tag = "Untagged", GameObject parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>An AudioSource with a clip of the given length.</summary>
    public static AudioSource Audio(GameObject go = null, float length = 1f, string clip = "clip")
    {
        AudioSource source = (go ?? Obj("sound")).AddComponent<AudioSource>();
        source.clip = Clip(clip, length);
        return source;
    }

    public static AudioClip Clip(string name, float length = 1f) => new AudioClip { name = name, length = length };

    /// <summary>An Animation holding clips of the given names, each `length` long.</summary>
    public static Animation Anim(GameObject go, float length, params string[] clips)
    {
        var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        foreach (string c in clips) anim.AddClip(new AnimationClip { name = c, length = length }, c);
        return anim;
    }

    /// <summary>A trigger collider of the given tag, as the host sends with OnTriggerEnter.</summary>
    public static Collider Trigger(string tag) => Obj(tag, tag).AddComponent<BoxCollider>();
}
