using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's scene is shared: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds levels as the host does: a fresh scene with ground, the level's status and a player.</summary>
static class Level
{
	public static GameObject New(Vector3 playerAt, float skyTime = 0.9f)
	{
		Engine.Clear();
		UnityEngine.Random.InitState(1);
		Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400));
		GameObject level = new GameObject("Level");
		level.AddComponent<GameStatus>();
		level.AddComponent<SkySystem>().time = skyTime;
		GameObject player = Box("Player", playerAt, new Vector3(1, 2, 1));
		player.AddComponent<Player>();
		player.AddComponent<Receiver>();
		return player;
	}

	public static GameObject Box(string name, Vector3 position, Vector3 size, int layer = 0)
	{
		GameObject box = new GameObject(name) { layer = layer };
		box.transform.position = position;
		box.AddComponent<BoxCollider>().size = size;
		return box;
	}

	public static Transform Child(string name, Transform parent, Vector3 position)
	{
		Transform child = new GameObject(name).transform;
		child.position = position;
		child.parent = parent;
		return child;
	}
}

/// <summary>Takes the messages meant for parts of the game that are not in this code, and records them.</summary>
class Receiver : MonoBehaviour
{
	[System.NonSerialized]
	public List<(string message, object value, float time)> got = new List<(string, object, float)>();

	public List<(string message, object value, float time)> Got(string message) => got.Where(m => m.message == message).ToList();

	void ApplyDamage(DamageInfo info) => got.Add(("ApplyDamage", info, Time.time));
	void Fire() => got.Add(("Fire", null, Time.time));
	void ForceEnemy(Transform enemy) => got.Add(("ForceEnemy", enemy, Time.time));
	void SetWaypointsGroup(string group) => got.Add(("SetWaypointsGroup", group, Time.time));
}
