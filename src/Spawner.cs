using UnityEngine;

/// <summary>
/// Puts copies of prefabs into the level; an unset prefab spawns nothing.
/// </summary>
public static class Spawner {
	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		if (prefab == null) return null;
		return Object.Instantiate(prefab, position, rotation);
	}
}
