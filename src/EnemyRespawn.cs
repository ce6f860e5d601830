using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyRespawn : MonoBehaviour {
	public RandomMassEnemy[] randomEnemy = new RandomMassEnemy[0];
	public float spawnRange = 2500; // squared units: 2500 is 50 units
	[System.NonSerialized]
	public List<GameObject> arr = new List<GameObject>(); // the living spawned enemies
	[System.NonSerialized]
	public Transform currEnemy; // whom the spawned enemies attack
	
	/// <summary>
	/// For each entry spawns minNumberOfEnemies..maxNumberOfEnemies enemies, each after a wait of
	/// respawnDelayMin..respawnDelayMax s, at a random respawn point, and tells each its enemy and waypoints group.
	/// </summary>
	public IEnumerator Respawn()
	{
		foreach (RandomMassEnemy enemy in randomEnemy){
			int count = Random.Range(enemy.minNumberOfEnemies, enemy.maxNumberOfEnemies+1);
			for (int i = 0; i < count; i++){
				yield return new WaitForSeconds(Random.Range(enemy.respawnDelayMin, enemy.respawnDelayMax));
				Transform point = enemy.respawnPoint[Random.Range(0, enemy.respawnPoint.Length)].transform;
				Spawner.Spawn(enemy.respawnEffect, point.position, point.rotation);
				if (enemy.respawnSound) AudioSource.PlayClipAtPoint(enemy.respawnSound, point.position, enemy.respawnVolume);
				GameObject spawned = Spawner.Spawn(enemy.enemyPrefab[Random.Range(0, enemy.enemyPrefab.Length)], point.position, point.rotation);
				arr.Add(spawned);
				spawned.BroadcastMessage("ForceEnemy", currEnemy, SendMessageOptions.DontRequireReceiver);
				spawned.BroadcastMessage("SetWaypointsGroup", enemy.waypointsGroupName[Random.Range(0, enemy.waypointsGroupName.Length)], SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
