using UnityEngine;
using System.Collections;

[AddComponentMenu("Shooter Engine/Enemy/SentryGun")]
[System.Serializable]
public class SentryGun : MonoBehaviour {
	/// <summary>
	/// Maximum attack distance.
	/// </summary>
	public float attackRange = 50; // максимальная дистанция атаки
	public float shootAngleDistance=5; // maximum fire angle toward target (it would wait until facing target to fire)
	public float inaccuracy = 10;
	public float burstIntervalMin = 0.5f;
	public float burstIntervalMax = 2;
	public float burstTimeMin = 0.5f;
	public float burstTimeMax = 1.5f;
	
	public Transform target; // текущая цель
	public Vector3 targetOffset = Vector3.zero; // смещения для цели - для тех мест, куда надо целиться в первую очередь - чтобы попадать в голову, например
	
	public Transform hRotationObject;
	public Transform vRotationObject;
	public float minTilt = -60;
	public float maxTilt = 45;
	public float tiltSpeed = 20; // скорость поворота пистолетов по соответствующей оси
	public float rotationSpeed = 20; // скорость поворота пистолетов по соответствующей оси
	
	public Transform lookFrom; // ствол оружия (откуда брать координаты для raycast'а)
	public LayerMask lookFromLayerMask=~0; // разрешение за для raycast'а
	public AudioClip detectionSound; // звук обнаружения протагониста
	public bool oneTimeDetection = false;
	private float burstTimer = -1;
	private float shootTimer = -1;
	private float vOriginalAngle;
	private bool wasDetected = false;
	private bool startDetonate = false;
	private bool busy = false;
	
	void Awake()
	{
		this.vOriginalAngle = vRotationObject.localRotation.eulerAngles.y;
	}
	
	void Update()
	{
		if (FindClosest() != null) target = FindClosest().transform;
		if (target == null || !target.gameObject.activeInHierarchy) return;
		// Each frame turns at most rotationSpeed and tiltSpeed degrees per second toward the
		// target, clamped so one step cannot go past it.
		if (!startDetonate && CanSeeTarget(target, attackRange)){
			if (detectionSound != null && !wasDetected){
				GetComponent<AudioSource>().clip = this.detectionSound;
				GetComponent<AudioSource>().Play();
				wasDetected = true;
			}
			Vector3 target_ = this.target.position+targetOffset; // текущая цель с учетом смещения
			Vector3 difference = target_-hRotationObject.position; // разница текущего положения этого объекта с положением цели
			// Deviation of the target from straight ahead in the horizontal plane; bounds the step
			// so the gun does not overshoot.
			float cur_angle = Mathf.Abs(90-Vector3.Angle(difference, hRotationObject.right));
			Vector3 new_angle; // вспомогательная переменная для хранения угла поворота объекта
			float currentHRotationY = hRotationObject.localRotation.eulerAngles.y + 
				Mathf.Clamp(	rotationSpeed*Time.deltaTime*Mathf.Sign(Vector3.Dot(Vector3.Cross(hRotationObject.forward, difference), hRotationObject.up)), // какое вращение необходимо произвести - по часовой стрелке или против
					-cur_angle, cur_angle
				);
			// поворот по горизонтали
			Quaternion qHRotation = hRotationObject.localRotation;
			new_angle = qHRotation.eulerAngles; 
			new_angle.y = currentHRotationY;
			qHRotation.eulerAngles = new_angle;   
			hRotationObject.localRotation = qHRotation;   

			// поворот по вертикали
			difference = target_-vRotationObject.position;
			cur_angle = Mathf.Abs(90-Vector3.Angle(difference, vRotationObject.up));
			float currentVRotationX = vRotationObject.localRotation.eulerAngles.x + 
				Mathf.Clamp(	tiltSpeed*Time.deltaTime*Mathf.Sign(Vector3.Dot(Vector3.Cross(vRotationObject.forward, difference), vRotationObject.right)),
					-cur_angle, cur_angle
				);
			Quaternion qVRotation = vRotationObject.localRotation;
			new_angle = qVRotation.eulerAngles; 
			new_angle.x = currentVRotationX;
			qVRotation.eulerAngles = new_angle;   
			vRotationObject.localRotation = qVRotation;   
			
			// ограничитель минимального и максимального углов наклона
			if (vRotationObject.localRotation.eulerAngles.x > 180)
				if (vRotationObject.localRotation.eulerAngles.x < Mathf.Repeat(minTilt, 360)){
					currentVRotationX = minTilt;
					Quaternion qRotation = vRotationObject.localRotation;
					Vector3 _new_angle = qRotation.eulerAngles;
					_new_angle.x = currentVRotationX;
					qRotation.eulerAngles = _new_angle;  
					vRotationObject.localRotation = qRotation;   
				}
			// Downward tilt under 180 is clamped to maxTilt, e.g. 45.
			if (vRotationObject.localRotation.eulerAngles.x < 180)
				if (vRotationObject.localRotation.eulerAngles.x > Mathf.Repeat(maxTilt, 360)){
					currentVRotationX = maxTilt;
					Quaternion qRotation = vRotationObject.localRotation;
					Vector3 _new_angle = qRotation.eulerAngles;
					_new_angle.x = currentVRotationX;
					qRotation.eulerAngles = _new_angle;  
					vRotationObject.localRotation = qRotation;   
				}
			Vector3 fwd = vRotationObject.TransformDirection(Vector3.forward);
			// Fires only while aim is within shootAngleDistance degrees and not busy; after
			// GunEmpty, busy stays set until a Reloading message has run its reload time.
			if (Vector3.Angle(fwd, difference) < shootAngleDistance && !busy){ // Стрельба - если через raycast виден цель
				// Inside the burst window: jitter aim by up to ±0.2 of inaccuracy degrees on each
				// axis, then fire.
				if (this.burstTimer > Time.time){ // make a shoot
					currentVRotationX = vRotationObject.localRotation.eulerAngles.x + Random.Range(-0.2f, 0.2f)*inaccuracy;
					Quaternion qRotation_ = vRotationObject.localRotation;
					Vector3 _new_angle = qRotation_.eulerAngles;
					_new_angle.x = currentVRotationX;
					qRotation_.eulerAngles = _new_angle;  
					vRotationObject.localRotation = qRotation_;   
					float currentHRotationY_ = vRotationObject.localRotation.eulerAngles.y + Random.Range(-0.2f, 0.2f)*inaccuracy;
					Quaternion qRotation__ = vRotationObject.localRotation;
					Vector3 _new_angle_ = qRotation__.eulerAngles;
					_new_angle_.y = currentHRotationY_;
					qRotation__.eulerAngles = _new_angle_;  
					vRotationObject.localRotation = qRotation__;   

					BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
				} else {
					// After the burst ends, waits until shootTimer before starting the next one; a
					// burst lasts burstTimeMin..burstTimeMax and the gap after it
					// burstIntervalMin..burstIntervalMax.
					if (this.shootTimer < Time.time){ //wait for next burst
						burstTimer = Time.time+Random.Range(burstTimeMin, burstTimeMax);
						shootTimer = burstTimer+Random.Range(burstIntervalMin, burstIntervalMax);
					}
				}
			}
			// Eases the vertical part's local yaw back to its starting angle, undoing the
			// horizontal jitter over time.
			float curYRotation = Mathf.LerpAngle(vRotationObject.localRotation.eulerAngles.y, this.vOriginalAngle, Time.deltaTime*tiltSpeed);
			Quaternion q = vRotationObject.localRotation;
			new_angle = q.eulerAngles; 
			new_angle.y = curYRotation;
			q.eulerAngles = new_angle;   
			vRotationObject.localRotation = q;   
		} else {
			// Unless detection is one-time, the detection sound plays again the next time the
			// target is seen.
			if (!oneTimeDetection)
				wasDetected = false;
		}
	}
	
	IEnumerator Reloading(float reloadTime)
	{
		busy = true;
		yield return new WaitForSeconds(reloadTime);
		busy = false;
	}
	
	// ищем ближйшего враждебного гг до которого можно достать (raycast)
	GameObject FindClosest()
	{
		// Candidates are the player plus every object tagged "Friend"; only those in range and in
		// line of sight count.
		System.Collections.Generic.List<GameObject> targets = new System.Collections.Generic.List<GameObject>();
		if (LevelStatus.player != null) targets.Add(LevelStatus.player.playerObject);
		// находим всех дружелюбных
		GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag("Friend");
		foreach (GameObject obj in objectsWithTag) targets.Add(obj);
				
		// ищем самого ближнего из них
		GameObject closestObject = null;
		float minDist = Mathf.Infinity;
		Vector3 position = transform.position ;

		for(int i=0; i<targets.Count; i++){
			Vector3 diff = targets[i].transform.position - position;
			float dist = diff.sqrMagnitude;

			if(dist < minDist) { // если есть прямая видимость до цели
				if (CanSeeTarget(targets[i].transform, attackRange)){
					closestObject = targets[i];
					minDist = dist;
				}
			}
		}
		return closestObject;
	}
	
	// Проверка видимости и доступности для атаки цели
	bool CanSeeTarget(Transform target, float distanceToTarget)
	{
		if (target == null || !target.gameObject.activeInHierarchy) return false;
		Vector3 target_ = target.position+targetOffset;
		if (Vector3.Distance(vRotationObject.position, target_) > distanceToTarget) return false;
		
		RaycastHit hit = new RaycastHit();
		// Visible only when the first thing the line hits is the target transform itself; a hit on
		// the target's child collider does not count.
		return (Physics.Linecast(lookFrom.position, target_, out hit, lookFromLayerMask.value)) && hit.transform == target;
	}
	
	void GunEmpty()
	{
		busy = true;
	}
	
	void Disable()
	{
		startDetonate = true;
	}
	
	void DelayedDetonate()
	{
		startDetonate = true;
	}
}

[System.Serializable]
public class MyWheelData {
public UnityEngine.Transform trans;
public UnityEngine.GameObject go;
public UnityEngine.WheelCollider col;
public Vector3 startPos;
public float rot;
public float maxSteer;
public float torque;
}
