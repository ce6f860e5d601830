/*
 * Serializable Unity settings holding directional impact and death animation clips, with
 * heavy-impact variants, plus whether to stop on impact and an impact force; two non-serialized
 * fields hold runtime state.
 */
using System;
using UnityEngine;

[Serializable]
public class AIDamage
{
    public AnimationClip[] impactFront;
    public AnimationClip[] impactBack;
    public AnimationClip[] impactLeft;
    public AnimationClip[] impactRight;
    public AnimationClip[] impactHeavyFront;
    public AnimationClip[] impactHeavyBack;
    public AnimationClip[] impactHeavyLeft;
    public AnimationClip[] impactHeavyRight;
    public bool stopOnImpact;
    public float impactForce;
    public AnimationClip[] deathFront;
    public AnimationClip[] deathBack;
    public AnimationClip[] deathLeft;
    public AnimationClip[] deathRight;
    /// <summary>
    /// Unity's serializer skips these, so they carry only runtime values and never inspector data.
    /// </summary>
    [NonSerialized]
    public bool noRepeat;
    [NonSerialized]
    public AnimationClip damageAnimation;

    public AIDamage()
    {
        stopOnImpact = true;
        impactForce = 0.02f;
    }
}
