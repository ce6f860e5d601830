/*
 * Moves the object up and down on a sine wave above its start point and draws a beam forward of
 * length laserWidth. A raycast along the beam that hits a layer in damageLayerMask spawns
 * hitEffect at the hit point and sends ApplyDamage up the hit collider's hierarchy, then blocks
 * further hits for half a second.
 */
using UnityEngine;

[RequireComponent (typeof (LineRenderer))]
[AddComponentMenu("Shooter Engine/Enemy/LaserTrap")]
[System.Serializable]
public class LaserTrap : MonoBehaviour {
	public float height=2;
	public float speed=3;
	public float laserWidth=10;
	public float timingOffset=0;
	public AudioClip workingSound;
	public GameObject hitEffect;
	public float damage=150;
	public LayerMask damageLayerMask;
	
	private Transform t;
	private Vector3 originalPosition;
	private RaycastHit hit;
	private float lastHitTime=0;
	
	void Start()
	{
		t=transform;
		originalPosition=t.position;
		GetComponent<LineRenderer>().SetPosition(1,Vector3.forward*laserWidth);
		if (workingSound){
			GetComponent<AudioSource>().loop=true;
			GetComponent<AudioSource>().clip=workingSound;
			GetComponent<AudioSource>().Play();
		}
	}
	
	void Update()
	{
		// (1+sin)/2 runs from 0 to 1, so the offset stays between 0 and height. For example, with
		// height 2 and a sine of 0, the offset is 1.
		float hh=(1+Mathf.Sin(Time.time*speed+timingOffset))*height*0.5f;
		t.position=this.originalPosition+new Vector3(0,hh,0);
		if (Time.time>lastHitTime)
			if (Physics.Raycast(t.position,t.forward,out hit, laserWidth, damageLayerMask.value))
			{
				Spawner.Spawn(this.hitEffect, hit.point, Quaternion.identity);
				hit.collider.SendMessageUpwards("ApplyDamage", new DamageInfo(this.damage, t.position-originalPosition, DamageType.Strike), SendMessageOptions.DontRequireReceiver);	
				lastHitTime=Time.time+0.5f;
			}
	}
}
