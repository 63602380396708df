using UnityEngine;

/// <summary>
/// Health of a thing that can be hit; it dies once, when health reaches 0.
/// </summary>
public class DamageManager : MonoBehaviour
{
	public delegate void HitDelegate(int damage, int hpLeft);

	public event HitDelegate onHit;

	public delegate void DeathDelegate(GameObject target);

	public event DeathDelegate onDeath;

	public int health = 20;

	public void ApplyDamage(int damage)
	{
		// The dead take no more hits.
		if (health <= 0)
		{
			return;
		}

		health = Mathf.Max(health - damage, 0);
		Debug.Log("DamageManager " + name + " > hit " + damage + ", " + health + " left");

		if (onHit != null)
		{
			onHit(damage, health);
		}

		if (health == 0 && onDeath != null)
		{
			onDeath(gameObject);
		}
	}
}
