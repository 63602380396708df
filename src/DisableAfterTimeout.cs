using UnityEngine;

/// <summary>
/// Turns its object off timeout seconds after it was enabled or last Reset.
/// </summary>
public class DisableAfterTimeout : MonoBehaviour
{
	public float timeout = 2f;

	private float timeLeft;

	void OnEnable()
	{
		Reset();
	}

	public void Reset()
	{
		timeLeft = timeout;
	}

	void Update()
	{
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			gameObject.SetActive(false);
		}
	}
}
