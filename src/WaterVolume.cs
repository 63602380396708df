/*
 * Trigger volume that starts floating on any entering object that has a FloatInWater component and
 * ends it on exit, adding a splash effect and a random splash sound on entry.
 */
using UnityEngine;

[RequireComponent (typeof(Collider))]
public class WaterVolume : MonoBehaviour {
    [SerializeField]
    protected GameObject splashEffect;
    [SerializeField]
    protected AudioClip[] splashSounds;

    private float sleepTimer;

    [SerializeField]
    protected float effectSleepTime = 1f;

    void Awake() {
		sleepTimer = Time.time;
    }

	void OnTriggerEnter (Collider other) 
	{
		FloatInWater floater = other.gameObject.GetComponent<FloatInWater>();
		if (floater != null)
		{
			floater.StartFloating();

			// sleepTimer is set only in Awake, so the effect is held back only during the first
			// effectSleepTime seconds after Awake.
			if (splashEffect != null && Time.time - sleepTimer > effectSleepTime) {
				GameObject splashObj = (GameObject)Instantiate(splashEffect);
                Vector3 position = collider.ClosestPointOnBounds(other.transform.position);
				// Placed at the point on the volume's bounds nearest the object, raised 0.1 units,
				// and destroyed after two seconds.
				splashObj.transform.position = position + Vector3.up * 0.1f;
				Destroy(splashObj, 2);
            }
			if (splashSounds.Length > 0) 
			{
				GameRoot.Sound.PlaySoundLimited(splashSounds[Random.Range(0, splashSounds.Length)],
					                            other.transform.position);
			}
        }
    }

	void OnTriggerExit (Collider other) 
	{
		FloatInWater floater = other.gameObject.GetComponent<FloatInWater>();
		if (floater != null)
		{
			floater.EndFloating();
		}
	}
}
