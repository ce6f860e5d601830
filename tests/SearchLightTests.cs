/*
 * Runs SearchLight and EnemyRespawn through engine frames in a fresh level and checks them from
 * outside: the lamp's active state, the spot's position, the troopers in arr, and the messages
 * that each spawned copy or the gun records in its Receiver. Light and Troopers build the parts.
 * Each test then sets troopers and troopersProbability before any frame runs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SearchLightTests
{
	static SearchLight Light(params Vector3[] points)
	{
		GameObject tower = new GameObject("Tower");
		// The tower is inactive while its fields are filled, so Unity holds back the component's
		// Awake and OnEnable until every field is set.
		tower.SetActive(false);
		SearchLight light = tower.AddComponent<SearchLight>();
		light.searchLight = Level.Child("Lamp", tower.transform, new Vector3(0, 20, 40));
		light.hitPoint = new GameObject("Spot").transform;
		light.minSearchStep = 0;
		light.stepInterval = 3;
		light.searchSpeed = 2;
		// Each point carries an AutoWayPoint group named by its index (Group 0, Group 1, and so
		// on), which troopers must later be told.
		light.searchPoints = points.Select((at, i) => {
			Transform point = new GameObject("Point " + i).transform;
			point.position = at;
			point.gameObject.AddComponent<AutoWayPoint>().groupName = "Group " + i;
			return point;
		}).ToArray();
		tower.SetActive(true);
		return light;
	}

	static EnemyRespawn Troopers(int min, int max, params string[] prefabs)
	{
		EnemyRespawn troopers = new GameObject("Troopers").AddComponent<EnemyRespawn>();
		troopers.randomEnemy = new[] { new RandomMassEnemy {
			minNumberOfEnemies = min, maxNumberOfEnemies = max,
			enemyPrefab = prefabs.Select(name => {
				GameObject prefab = new GameObject(name);
				// Parked far below the ground, so a trooper left at the prefab's position fails
				// the check that it stands at a search point. The Receiver is copied into each
				// spawned trooper.
				prefab.transform.position = new Vector3(0, -100, 0);
				prefab.AddComponent<Receiver>();
				return prefab;
			}).ToArray() } };
		return troopers;
	}

	static void AssertToldTargetAndGroup(GameObject trooper, Transform target, string group)
	{
		Receiver got = trooper.GetComponent<Receiver>();
		// ForceEnemy may arrive more than once, and only the first is checked. SetWaypointsGroup
		// must arrive exactly once.
		Assert.Equal(target, got.Got("ForceEnemy")[0].value);
		Assert.Equal(group, Assert.Single(got.Got("SetWaypointsGroup")).value);
	}

	[Fact]
	public void AtNight_DetectsThePlayer_AndCallsTroopersAtTheNearestPoint()
	{
		GameObject player = Level.New(new Vector3(0, 1, 12));
		// The player at (0,1,12) is about 2.2 from the point at z 10 and 3.2 from the one at z 15,
		// and far from 30 and -60. Either of the two nearest is accepted.
		SearchLight light = Light(new Vector3(0, 0, 10), new Vector3(0, 0, 15), new Vector3(0, 0, 30), new Vector3(0, 0, -60));
		light.troopers = Troopers(2, 2, "Trooper");
		light.troopersProbability = 1;

		Engine.Run(5);

		Assert.Equal(2, light.troopers.arr.Count);
		Transform point = light.searchPoints.Single(p => p.position.Equals(light.troopers.arr[0].transform.position));
		Assert.Contains(point.position.z, new[] { 10f, 15f });
		foreach (GameObject trooper in light.troopers.arr){
			Assert.Equal(point.position, trooper.transform.position);
			AssertToldTargetAndGroup(trooper, player.transform, point.GetComponent<AutoWayPoint>().groupName);
		}
	}

	[Fact]
	public void StaysOff_ByDayOrInCavesOrWhileAQuestIsActive()
	{
		// Each setting runs after Level.New has reset the sky time to 0.9 (night), so each case
		// differs from the first test by that one change only.
		Action[] keepOff = {
			() => LevelStatus.skySystem.time = 0.5f,
			() => LevelStatus.skySystem.caves = true,
			() => LevelStatus.gameStatus.quests = new[] { new GameObject("Quest") },
		};
		foreach (Action setting in keepOff){
			Level.New(new Vector3(0, 1, 12));
			setting();
			SearchLight light = Light(new Vector3(0, 0, 10));
			light.troopers = Troopers(2, 2, "Trooper");
			light.troopersProbability = 1;
			for (int frame = 0; frame < 250; frame++){
				Engine.Frame();
				Assert.False(light.searchLight.gameObject.activeSelf);
			}
			Assert.Empty(light.troopers.arr);
		}
	}

	[Fact]
	public void WithNoTroopersCalled_TurnsItsGunToThePlayerAndFires()
	{
		GameObject player = Level.New(new Vector3(0, 1, 12));
		SearchLight light = Light(new Vector3(0, 0, 10), new Vector3(0, 0, 15));
		// troopersProbability keeps its default here, yet the test expects no trooper and a gun
		// that fires.
		light.troopers = Troopers(2, 2, "Trooper");
		light.sentryGun = new GameObject("Gun").transform;
		light.sentryGun.position = new Vector3(0, 18, 40);
		Receiver gun = light.sentryGun.gameObject.AddComponent<Receiver>();

		Engine.Run(5);

		Assert.NotEmpty(gun.Got("Fire"));
		Assert.Empty(light.troopers.arr);
		Assert.True(Vector3.Angle(light.sentryGun.forward, player.transform.position - light.sentryGun.position) < 5);
	}

	[Fact]
	public void KeepsSweeping_ASessionWithOnePointInRange()
	{
		Level.New(new Vector3(0, 1, -50));
		SearchLight light = Light(new Vector3(0, 0, 10), new Vector3(0, 0, 400));

		// After a 1.5 second warm-up, each of the next 500 frames must show the lamp on and its
		// spot within 3 units of the point at z 10.
		Engine.Run(1.5f);
		for (int frame = 0; frame < 500; frame++){
			Engine.Frame();
			Assert.True(light.searchLight.gameObject.activeSelf);
			Assert.True(Vector3.Distance(light.hitPoint.position, new Vector3(0, 0, 10)) < 3);
		}
	}

	[Fact]
	public void Respawn_SpawnsItsCountFromThePrefabsAtThePoint_EachToldItsTargetAndGroup()
	{
		GameObject player = Level.New(new Vector3(0, 1, 12));
		EnemyRespawn troopers = Troopers(2, 4, "Rifleman", "Gunner");
		RandomMassEnemy enemy = troopers.randomEnemy[0];
		enemy.respawnPoint = new[] { new GameObject("Point") };
		enemy.respawnPoint[0].transform.position = new Vector3(5, 0, 5);
		// An equal minimum and maximum fix the delay at 0.5 s. So nothing exists at 0.4 s, and
		// spawning is done within the next 3 s.
		enemy.respawnDelayMin = enemy.respawnDelayMax = 0.5f;
		enemy.waypointsGroupName = new[] { "North" };
		enemy.respawnEffect = new GameObject("Flash") { tag = "Effect" };
		troopers.currEnemy = player.transform;

		troopers.StartCoroutine(troopers.Respawn());
		Engine.Run(0.4f);
		Assert.Empty(troopers.arr);
		Engine.Run(3);

		Assert.InRange(troopers.arr.Count, 2, 4);
		// The effect template itself has the Effect tag and stays in the scene. So the count is
		// one flash per trooper plus one.
		Assert.Equal(troopers.arr.Count + 1, GameObject.FindGameObjectsWithTag("Effect").Length);
		foreach (GameObject trooper in troopers.arr){
			Assert.Contains(trooper.name, new[] { "Rifleman", "Gunner" });
			Assert.Equal(new Vector3(5, 0, 5), trooper.transform.position);
			AssertToldTargetAndGroup(trooper, player.transform, "North");
		}
	}
}
