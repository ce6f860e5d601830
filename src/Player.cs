/*
 * Caches the object's transform, GameObject and PlayerSpeech once on Awake, and registers itself
 * as LevelStatus.player for the other scripts.
 */
using UnityEngine;

[RequireComponent (typeof (PlayerSpeech))]
public class Player : MonoBehaviour {
	[System.NonSerialized]
	public Transform playerTransform;
	[System.NonSerialized]
	public GameObject playerObject;
	[System.NonSerialized]
	public PlayerSpeech playerSpeech;
	
	void Awake()
	{
		playerTransform = transform;
		playerObject = gameObject;
		playerSpeech = GetComponent<PlayerSpeech>();
		LevelStatus.player = this;
	}
}
