using UnityEngine;

/// <summary>
/// A waypoint of the level; the enemies of a waypoints group walk between its points.
/// </summary>
public class AutoWayPoint : MonoBehaviour {
	public string groupName = "Shared";
}
