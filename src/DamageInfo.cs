using UnityEngine;

public enum DamageType { Strike }

/// <summary>
/// What the ApplyDamage message carries.
/// </summary>
public class DamageInfo {
	public float damage;
	public Vector3 vector;
	public DamageType type;
	
	public DamageInfo(float damage, Vector3 vector, DamageType type)
	{
		this.damage = damage;
		this.vector = vector;
		this.type = type;
	}
}
