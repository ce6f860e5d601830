using UnityEngine;

public class SkySystem : MonoBehaviour {
	public float time = 0.5f; // fraction of the day, 0..1: 0 is midnight, 0.5 noon
	public bool caves; // the player is in caves
	
	void Awake()
	{
		LevelStatus.skySystem = this;
	}
}
