/*
 * Groups enemy spawning settings as plain data with no logic; both enemy-count bounds default to
 * twelve.
 */
using UnityEngine;

/// <summary>
/// Lets Unity save and show these fields in the inspector when a component holds an instance.
/// </summary>
[System.Serializable]
public class RandomMassEnemy {
public GameObject[] enemyPrefab;
public GameObject respawnEffect;
public AudioClip respawnSound;
public float respawnVolume = 1.0f;
public GameObject[] respawnPoint;
public GameObject[] invSpawnPoint;
public float respawnDelayMin;
public float respawnDelayMax;
public int minNumberOfEnemies = 12;
public int maxNumberOfEnemies = 12;
public int startRateEnemies = 6;
public float respawnRate = 3.0f;
public string[] waypointsGroupName = new string[] { "Shared" };
}
