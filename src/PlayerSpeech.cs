using UnityEngine;

public class PlayerSpeech : MonoBehaviour {
	public LayerMask layerMask = ~0; // the layers that block the line of sight to the player
}
