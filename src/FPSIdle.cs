/*
 * Serializable idle settings, with runtime idle state excluded from serialization by
 * NonSerialized.
 */
using UnityEngine;

[System.Serializable]
public class FPSIdle
{
	public AudioClip[] idleSounds;
	public float idleTimeThreshold = 5.0f;
	
	[System.NonSerialized]
	public bool doWaiting;
	[System.NonSerialized]
	public float idleTimer;
	[System.NonSerialized]
	public string waitingAnimation;
}
