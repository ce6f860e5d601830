/*
 * Sweeps a light between random points near the player during a time-of-day window. If the player
 * stands in the lit spot and the light has line of sight to them, it tracks the player and then
 * either spawns troopers at the nearest point or aims and fires a sentry gun. CheckLOD runs on a
 * repeating timer and cycles activated and paused: it searches for searchTime, pauses for
 * pauseTime, and picks fresh points each new session through SetSessionPoints. Update does the
 * per-frame sweep and detection, drawing targets with NextPoint.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Shooter Engine/Enemies/SearchLight")]
[System.Serializable]
public class SearchLight : MonoBehaviour {
	public Transform[] searchPoints;
	public Transform searchLight;
	public Transform sentryGun;
	public Transform hitPoint;
	public EnemyRespawn troopers;
	public float troopersProbability;
	public float timeFrom = 0.75f, timeTo = 0.25f;
	public float searchTime = 30;
	public float pauseTime = 30;
	public int searchMoves = 10;
	public float minSearchStep = 30;
	public float maxSearchStep = 300;
	public float stepInterval = 10;
	public float detectionRadius = 12;
	public float detectionTime = 20;
	public float searchSpeed = 1;
	public float detectedSpeed = 0.5f;
	public float updateInterval = 1;
	
	private List<Transform> sessionPoints = new List<Transform>();
	private List<Transform> usedPoints = new List<Transform>();
	private Transform shufflePoint;
	private Transform currPoint;
	private Transform nextPoint;
	private Quaternion nextRotation;
	private Vector3 hitPosition;
	private Vector3 lastPlayerPosition;
	
	private bool activeTime = false;
	
	private bool activated = false;
	private bool paused = false;
	private float nextTime = -1;
	private float stepTime = -1;
	
	private bool detected = false;
	private float detectedTime = -1;
	private float predictedTime = -1;
	
	private bool probability;
	private bool respawned;
	
	void OnEnable()
	{
		StartChecking();
	}
	
	void StartChecking()
	{
		activated = false;
		paused = false;
		detected = false;
		
		searchLight.gameObject.SetActive(false);
		// A random first delay between 0 and updateInterval keeps several lights from running
		// CheckLOD on the same frame.
		float time = Random.Range(0, updateInterval);
		InvokeRepeating("CheckLOD", time, updateInterval);
	}
	
	void CheckLOD()
	{
		// When timeFrom < timeTo, the window lies between the two values. Otherwise it wraps: with
		// the defaults 0.75 and 0.25, the light is active when the time is above 0.75 or below
		// 0.25. An active quest or caves turn the light off.
		activeTime = !LevelStatus.gameStatus.IsAnyQuestActive() && !LevelStatus.skySystem.caves && 
			((timeFrom < timeTo) ? LevelStatus.skySystem.time > timeFrom && LevelStatus.skySystem.time < timeTo 
		                     : LevelStatus.skySystem.time > timeFrom || LevelStatus.skySystem.time < timeTo);
		
		// The first branch starts a session, the second starts a pause once searchTime runs out
		// with no detection, and the third ends the pause with a new session.
		if (activeTime){
			if (!activated && !paused){
				activated = true;
				nextTime = Time.time + searchTime;
				SetSessionPoints();
			} else
			if (activated && !detected && !paused && Time.time > nextTime){
				paused = true;
				nextTime = Time.time + pauseTime;
			} else
			if (activated && paused && Time.time > nextTime){
				paused = false;
				nextTime = Time.time + searchTime;
				SetSessionPoints();
			}
		} else {
			activated = false;
			paused = false;
			nextTime = Time.time;
		}
		
		// Each tick, existing troopers are pointed at the player.
		if (troopers != null && troopers.arr.Count > 0){
			troopers.currEnemy = LevelStatus.player.playerTransform;
			for (int i = 0; i < troopers.arr.Count; i++)
				if (troopers.arr[i] != null) troopers.arr[i].BroadcastMessage("ForceEnemy", LevelStatus.player.playerTransform, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Update()
	{
		if (activated && !paused && sessionPoints.Count > 0){
			// A null nextPoint means sweeping has just begun or resumed, so the light snaps
			// straight to its first point instead of turning.
			if (nextPoint == null){
				nextPoint = NextPoint();
				currPoint = nextPoint;
				searchLight.gameObject.SetActive(true);
				nextRotation = Quaternion.LookRotation(nextPoint.position-searchLight.position);
				searchLight.rotation = nextRotation;
			}
			
			// Slerp eases toward nextRotation. It is slower while detected with the defaults (0.5
			// against 1).
			searchLight.rotation = Quaternion.Slerp(searchLight.rotation, nextRotation, Time.deltaTime*(detected ? detectedSpeed : searchSpeed));
			
			RaycastHit hit = new RaycastHit();
			Vector3 fwd = searchLight.TransformDirection(Vector3.forward);
			// Only colliders on layer 0 stop the beam.
			if (Physics.Raycast(searchLight.position, fwd, out hit, Mathf.Infinity, 1 << 0)){
				if (hitPoint != null) hitPoint.position = hit.point;
				hitPosition = hit.point;
				// The hit height is replaced with the target point's height, or the player's when
				// detected, so the radius test measures against that height.
				hitPosition.y = !detected ? nextPoint.position.y : LevelStatus.player.playerTransform.root.position.y;
			} else
				hitPosition = searchLight.position;
			
			// The player's root must be within detectionRadius of the spot, and the linecast must
			// hit the player transform itself.
			bool detection = Vector3.Distance(LevelStatus.player.playerTransform.root.position, hitPosition) < detectionRadius;
			if (detection && Physics.Linecast(searchLight.position, LevelStatus.player.playerTransform.position, out hit, LevelStatus.player.playerSpeech.layerMask)){
				if (hit.transform == LevelStatus.player.playerTransform){
					detected = true;
					// Each sighting pushes the give-up time forward by detectionTime and opens a
					// 2-second window for following the player.
					detectedTime = Time.time + detectionTime;
					predictedTime = Time.time + 2;
					lastPlayerPosition = LevelStatus.player.playerTransform.position;
					nextRotation = Quaternion.LookRotation(lastPlayerPosition-searchLight.position);
				}
			} else
			if (detected){
				// After losing sight, the light keeps updating the player's position for up to 2
				// seconds while they stay in the radius. After that it aims at the last known
				// spot, and once detectedTime passes it pauses.
				if (Time.time < predictedTime){
					if (detection) lastPlayerPosition = LevelStatus.player.playerTransform.position;
				}
				nextRotation = Quaternion.LookRotation(lastPlayerPosition-searchLight.position);
				if (Time.time > detectedTime){
					detected = false;
					paused = true;
					nextTime = Time.time + pauseTime;
				}
			} else detected = false;
			
			if (detected){
				// Troopers spawn only if this session's probability roll passed and no troopers
				// exist. The respawned flag limits this to once per session.
				if (probability && troopers != null && troopers.arr.Count <= 0){
					if (!respawned){
						Transform nearestPoint = null;
						float minDistance = Mathf.Infinity;
						Vector3 playerPosition = LevelStatus.player.playerTransform.root.position;
						for (int i = 0; i < sessionPoints.Count; i++){
							Vector3 diff = sessionPoints[i].position-playerPosition;
							float dist = diff.sqrMagnitude;
							// dist is squared, so spawnRange is compared against a squared length.
							if (dist < minDistance && dist < troopers.spawnRange){
								nearestPoint = sessionPoints[i];
								minDistance = dist;
							}
						}
						if (nearestPoint != null){
							// The first random enemy entry is overwritten so it spawns at the
							// chosen point, using that point's waypoint group if it has one.
							troopers.randomEnemy[0].respawnPoint = new GameObject[1];
							troopers.randomEnemy[0].respawnPoint[0] = nearestPoint.gameObject;
							if (nearestPoint.GetComponent<AutoWayPoint>() != null){
								troopers.randomEnemy[0].waypointsGroupName = new string[1];
								troopers.randomEnemy[0].waypointsGroupName[0] = nearestPoint.GetComponent<AutoWayPoint>().groupName;
							}
							troopers.currEnemy = LevelStatus.player.playerTransform;
							StartCoroutine(troopers.Respawn());
							respawned = true;
						}
					}
				} else
				if (sentryGun != null){
					sentryGun.rotation = Quaternion.LookRotation(lastPlayerPosition-sentryGun.position);
					sentryGun.SendMessage("Fire", SendMessageOptions.DontRequireReceiver);
				}
			} else
			if (nextPoint != null){
				// A new point is drawn only once currPoint equals nextPoint. That needs a frame
				// where the spot is still over 3 units away and stepTime has not passed, so a
				// fresh pick is not replaced on the next frame.
				if (Vector3.Distance(hitPosition, nextPoint.position) < 3 || Time.time > stepTime){
					if (currPoint == nextPoint){
						nextPoint = NextPoint();
						nextRotation = Quaternion.LookRotation(nextPoint.position-searchLight.position);
					}
				} else currPoint = nextPoint;
			}
		} else {
			// Clearing nextPoint makes the next active frame snap to a new first point.
			nextPoint = null;
			searchLight.gameObject.SetActive(false);
		}
	}
	
	void SetSessionPoints()
	{
		int i, j;
		// Swaps each entry with a random one to shuffle the array in place.
		for (i = 0; i < searchPoints.Length; i++){
			j = Random.Range(0, searchPoints.Length);
			shufflePoint = searchPoints[j];
			searchPoints[j] = searchPoints[i];
			searchPoints[i] = shufflePoint;
		}

		int k = 0;
		sessionPoints.Clear();
		
		for (i = 0; i < searchPoints.Length; i++){
			float dist = Vector3.Distance(LevelStatus.player.playerTransform.root.position, searchPoints[i].position);
			// Keeps up to searchMoves points whose distance from the player lies between
			// minSearchStep and maxSearchStep. If none qualify, Update stays idle.
			if (k < searchMoves && dist > minSearchStep && dist < maxSearchStep){
				sessionPoints.Add(searchPoints[i]);
				k++;
			}
		}
		
		if (sessionPoints.Count > 0){
			// A new troopers roll and a cleared respawned flag happen only when the session has
			// points.
			probability = Random.value <= troopersProbability;
			respawned = false;
		}
	}
	
	Transform NextPoint()
	{
		// The picked point moves from sessionPoints to usedPoints.
		int i = Random.Range(0, sessionPoints.Count);
		Transform nextPoint = sessionPoints[i];
		usedPoints.Add(nextPoint);
		sessionPoints.RemoveAt(i);
		
		if (sessionPoints.Count == 0){
			// When the session's points run out, the used points come back, so the light keeps
			// sweeping them.
			sessionPoints.AddRange(usedPoints);
			usedPoints.Clear();
		}
		// Restarts the step timer that forces a move if the spot never gets within 3 units of the
		// point.
		stepTime = Time.time+stepInterval;

		return nextPoint;
	}
	
	void OnDisable()
	{
		// Stops the repeating CheckLOD. OnEnable starts it again after resetting the state.
		CancelInvoke();
	}
}
