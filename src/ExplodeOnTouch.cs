/*
 * When an object tagged as the player collides with this one, this spawns the optional effect at
 * its position, reports damage of the configured type to the game, and pushes the colliding body
 * outward.
 */
using UnityEngine;

public class ExplodeOnTouch : MonoBehaviour
{
	public float damage = 10f;
	public GameManager.DamageType damageType;
	public GameObject effect;
	public float explosionForce = 20f;
	public float explosionRadius = 2f;
	
	void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.CompareTag(Config.PlayerTag)) // affected by explosion
		{
			if (effect != null)
			{
				Instantiate(effect, transform.position, Quaternion.identity);
			}
			
			if (GameRoot.instance != null) {
				GameRoot.Game.ApplyDamage(transform.position, damageType);
			}
			
			if (collision.rigidbody != null) {
				collision.rigidbody.AddExplosionForce(explosionForce, transform.position, explosionRadius, 1f);
			}
			
			// Destroying last means every step above still uses this object's own position.
			Destroy(gameObject);
		}
	}
}
