// The start: does the engine's part and no more. It builds one level in code, runs its frames, walks the
// player through it as his own controller would, and prints what happens.
using System;
using UnityEngine;

UnityEngine.Random.InitState(7);

GameObject ground = new GameObject("Ground");
ground.transform.position = new Vector3(0, -0.5f, 0);
// Centred at y -0.5 with height 1, the box's top face lies at y 0.
ground.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);

GameObject level = new GameObject("Level");
level.AddComponent<GameStatus>();
level.AddComponent<SkySystem>().time = 0.9f; // night

GameObject player = new GameObject("Player") { layer = 8 };
player.transform.position = new Vector3(0, 1, -20);
player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
// Player requires PlayerSpeech, so AddComponent attaches a PlayerSpeech first and Player's Awake
// finds it.
player.AddComponent<Player>();
player.AddComponent<Printer>();

// Across the player's way, its beam along +x.
LaserTrap laser = new GameObject("LaserTrap").AddComponent<LaserTrap>();
laser.transform.position = new Vector3(-5, 0.2f, 0);
laser.transform.rotation = Quaternion.Euler(0, 90, 0);
// 1 << 8 is 256, a mask holding only layer 8, the player's layer.
laser.damageLayerMask = 1 << 8;

GameObject sentry = new GameObject("Sentry");
// Kept inactive while it is wired, so any Awake or OnEnable of the gun runs only at
// SetActive(true), with its parts already assigned.
sentry.SetActive(false);
Transform turret = Child("Turret", sentry.transform, new Vector3(8, 1.5f, 10));
// Child sets the world position before parenting, and the parent setter keeps it, so Barrel, at
// Turret's point, gets local position zero and Muzzle gets local (0, 0, 0.6).
Transform barrel = Child("Barrel", turret, new Vector3(8, 1.5f, 10));
SentryGun gun = sentry.AddComponent<SentryGun>();
gun.hRotationObject = turret;
gun.vRotationObject = barrel;
gun.lookFrom = Child("Muzzle", barrel, new Vector3(8, 1.5f, 10.6f));
sentry.AddComponent<Printer>();
sentry.SetActive(true);

GameObject trooper = new GameObject("Trooper"); // the prefab, kept out of the level's way
trooper.transform.position = new Vector3(0, -100, 0);
trooper.AddComponent<Printer>();
EnemyRespawn troopers = new GameObject("Troopers").AddComponent<EnemyRespawn>();
troopers.randomEnemy = new[] { new RandomMassEnemy { enemyPrefab = new[] { trooper }, respawnDelayMin = 0.5f, respawnDelayMax = 1, minNumberOfEnemies = 3, maxNumberOfEnemies = 3 } };

GameObject tower = new GameObject("Tower");
tower.SetActive(false);
SearchLight light = tower.AddComponent<SearchLight>();
light.searchLight = Child("Lamp", tower.transform, new Vector3(0, 20, 40));
light.hitPoint = new GameObject("Spot").transform;
light.sentryGun = new GameObject("TowerGun").transform;
light.sentryGun.position = new Vector3(0, 18, 40);
light.sentryGun.gameObject.AddComponent<Printer>();
light.troopers = troopers;
light.troopersProbability = 1;
light.minSearchStep = 0;
light.maxSearchStep = 100;
light.stepInterval = 3;
light.searchSpeed = 2;
light.detectionTime = 10;
string[] groups = { "Gate", "Yard", "Road", "Field" };
Vector3[] points = { new Vector3(0, 0, -10), new Vector3(6, 0, 4), new Vector3(-8, 0, 18), new Vector3(20, 0, 30) };
light.searchPoints = new Transform[points.Length];
// groups[i] names the waypoint group of points[i], so both arrays must stay the same length.
for (int i = 0; i < points.Length; i++){
	light.searchPoints[i] = new GameObject("Point " + groups[i]).transform;
	light.searchPoints[i].position = points[i];
	light.searchPoints[i].gameObject.AddComponent<AutoWayPoint>().groupName = groups[i];
}
tower.SetActive(true);

// The last printed states: the loop prints only when one of them changes.
bool lampOn = false, spotOnPlayer = false;
// Each Frame adds 0.02 s, so this runs about 1200 frames, and the player goes from z -20 to about
// z 28.
while (Time.time < 24){
	Engine.Frame();
	// Moving after Frame lets the next frame's scripts see the new position.
	player.transform.position += new Vector3(0, 0, 2 * Time.deltaTime); // walks at 2 units a second
	if (lampOn != light.searchLight.gameObject.activeSelf)
		Printer.Say("search light", (lampOn = !lampOn) ? "lamp on" : "lamp off");
	bool near = lampOn && Vector3.Distance(light.hitPoint.position, player.transform.position) < light.detectionRadius;
	if (near != spotOnPlayer)
		Printer.Say("search light", (spotOnPlayer = near) ? "its spot is on the player" : "its spot left the player");
}
Printer.Say("sentry gun", "fired in " + sentry.GetComponent<Printer>().fireFrames + " frames of its bursts");
Printer.Say("tower gun", "fired in " + light.sentryGun.GetComponent<Printer>().fireFrames + " frames");

static Transform Child(string name, Transform parent, Vector3 position)
{
	Transform child = new GameObject(name).transform;
	child.position = position;
	child.parent = parent;
	return child;
}

/// <summary>Receives the messages whose receivers are not in this code, and prints them.</summary>
class Printer : MonoBehaviour {
	/// <summary>
	/// Public, so the stub's Clone copies it into each spawned copy; lastFire and forced are
	/// private and start again at their initial values there.
	/// </summary>
	public int fireFrames;
	/// <summary>
	/// Starting at -1 makes the first Fire, at any time from 0 on, start a burst.
	/// </summary>
	float lastFire = -1;
	int forced;
	
	public static void Say(string who, string what) => Console.WriteLine($"{Time.time,6:F2}s  {who}: {what}");
	
	void ApplyDamage(DamageInfo info) => Say(gameObject.name, $"takes {info.damage} damage ({info.type})");
	
	void ForceEnemy(Transform enemy)
	{
		if (forced++ == 0) Say(gameObject.name, "told to attack the " + enemy.gameObject.name);
	}
	
	void SetWaypointsGroup(string group) => Say(gameObject.name, $"spawned at {transform.position}, waypoints group {group}");
	
	void Fire()
	{
		// A gap over 0.25 s starts a new burst: Fires at 1.00 and 1.02 print once, and a next one
		// at 1.40 prints again.
		if (Time.time - lastFire > 0.25f) Say(gameObject.name, "burst starts");
		lastFire = Time.time;
		fireFrames++;
	}
}
