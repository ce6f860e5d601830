/*
 * Serializable jump and fall settings: jumping clip, landing sound, fall-time threshold and
 * falling-damage heights, defaulting to 0.2, 5 and 10, with falling damage on.
 */
using System;
using UnityEngine;

[Serializable]
public class AIJumping
{
    public AnimationClip jumpingAnimation;
    public float jumpTimeStart;
    public AudioClip landingSound;
    public float fallTimeThreshold;
    public bool fallingDamage;
    public float injuredHeight;
    public float deadHeight;
    /// <summary>
    /// Runtime-only jump flags and fall tracking, skipped by Unity's serializer.
    /// </summary>
    [NonSerialized]
    public bool doJumping;
    [NonSerialized]
    public bool jump;
    [NonSerialized]
    public float fallingTimer;
    [NonSerialized]
    public float startingHeight;

    public AIJumping()
    {
        fallTimeThreshold = 0.2f;
        fallingDamage = true;
        injuredHeight = 5f;
        deadHeight = 10f;
    }
}
