/*
 * Lets a ragdoll part be pushed by the player once it has settled: Update counts consecutive
 * frames in which it moves less than DistanceError, and after MeasuresTillSleep such frames
 * enables interaction and starts the despawn countdown. A player entering the trigger gets an
 * impulse applied and the settling count starts over.
 */
using UnityEngine;


/// <summary>
/// Herramienta para hacer interactuables las partes del ragdoll de una criatura.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class RagdollInteraction : MonoBehaviour {
	const int MeasuresTillSleep = 10;
	const float DistanceError = 0.1f;

	private bool allowInteraction;
	private Vector3 lastPosition;
	private int calculationAmount = MeasuresTillSleep;
	private float despawnTimeCheck;
	public float despawnTimeout=5;

	void Start() {		
		lastPosition = transform.position;
	}

	void Update() {
		if (!allowInteraction) {
			if (Vector3.Distance(lastPosition, transform.position) < DistanceError) {
				calculationAmount--;
			} 
			else {
				calculationAmount = MeasuresTillSleep;
			}
			
			if (calculationAmount == 0) {
				allowInteraction = true;
				calculationAmount = MeasuresTillSleep;
				despawnTimeCheck=despawnTimeout;
			}
		}else{
			despawnTimeCheck-=Time.deltaTime;
			// A despawnTimeout of zero disables despawning; otherwise the countdown restarts each
			// time the part settles again.
			if(despawnTimeCheck<=0 && despawnTimeout!=0){
				Destroy(gameObject);
			}
		}
		
		lastPosition = transform.position;
	}

	void OnDrawGizmos() {
		if (allowInteraction) {
			Gizmos.color = Color.green;
			Gizmos.DrawSphere(transform.position, 0.5f);
		}
	}

	void OnTriggerEnter(Collider other) {
		if(!allowInteraction || other.rigidbody==null){
			return;
		}

		if (other.tag == Config.PlayerTag){
			allowInteraction = false;

			Vector3 pushForce=Vector3.up*Config.RagdollOffTheGroundPower+other.transform.forward*Config.RagdollPushPower;
			rigidbody.AddForce(pushForce,ForceMode.Impulse);
		}
	}
}
