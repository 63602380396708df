using UnityEngine;

/// <summary>
/// Removes its object once its rigidbody has stayed still for idleTime seconds.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class DespawnOnIdle : MonoBehaviour
{
	public float idleTime = 2f;

	public float idleSpeed = 0.1f;

	private float idleFor;

	void FixedUpdate()
	{
		if (rigidbody.velocity.magnitude > idleSpeed)
		{
			idleFor = 0;
			return;
		}

		idleFor += Time.fixedDeltaTime;
		if (idleFor >= idleTime)
		{
			Debug.Log("DespawnOnIdle > " + name + " removed");
			Destroy(gameObject);
			enabled = false;
		}
	}
}
