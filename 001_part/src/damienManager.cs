/*
 * Holds a reference to the active Damien object in activeDamien; its Unity callbacks are empty.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class DamienManager : MonoBehaviour
{
    public GameObject activeDamien;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
