/*
 * Serializable idle settings: animation clips, sounds and an optional spine transform, with an
 * idle threshold defaulting to 5 and non-serialized timers and waiting state for runtime use.
 */
using System;
using UnityEngine;

[Serializable]
public class AIIdle
{
    public AnimationClip[] idleAnimations;
    public Transform idleAnimSpine;
    public AudioClip[] idleSounds;
    public float idleTimeThreshold;
    [NonSerialized]
    public bool doWaiting;
    [NonSerialized]
    public float idleTimer;
    [NonSerialized]
    public float idleLengthTimer;
    [NonSerialized]
    public AnimationClip waitingAnimation;

    public AIIdle()
    {
        idleTimeThreshold = 5f;
    }
}
