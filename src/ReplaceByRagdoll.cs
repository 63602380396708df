/*
 * Swaps this object for a ragdoll prefab when the linked DamageManager reports death, or when the
 * player or a rigidbody moving faster than 0.5 enters the trigger. ReplaceNow runs once: it spawns
 * the ragdoll, copies the material, pushes it, plays a collision sound and destroys this object.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ReplaceByRagdoll : MonoBehaviour {


	public GameObject ragdoll;

	public Renderer sourceRenderer;

	public DamageManager parentObject;
	private bool manualDestroy;
	private bool alreadyReplaced;
	public bool matchParent=true;

	void OnEnable() {
		if(parentObject!=null){
			parentObject.onDeath+=HandleonDeath;
		}
	}

	void HandleonDeath (GameObject target)
	{
		ReplaceNow(Vector3.up);
	}
	
	void OnDisable() {
		if(parentObject!=null){
			parentObject.onDeath-=HandleonDeath;
		}
	}

	void OnTriggerEnter(Collider other) {
		if(!enabled){
			return;
		}

		if (other.gameObject.tag==Config.PlayerTag || 
		    (other.rigidbody!=null && other.rigidbody.velocity.magnitude>0.5f)){
			ReplaceNow(other.transform.forward);
		}
	}

	public void ReplaceNow(Vector3 pushDirection){
		if(alreadyReplaced){
			return;
		}
		
		alreadyReplaced=true;
		enabled=false;

		GameObject obj=(GameObject)Instantiate(ragdoll);

		// With matchParent the prefab's own position is kept as an offset added to ours; otherwise
		// it takes our world position and rotation.
		if(matchParent){
			obj.transform.parent=transform.parent;
			obj.transform.position+=transform.position;
		}else{
			obj.transform.rotation=transform.rotation;
			obj.transform.position=transform.position;
		}
		obj.renderer.material=sourceRenderer.material;

		Vector3 pushForce=pushDirection*Config.RagdollPushPower;
		obj.rigidbody.AddForce(pushForce,ForceMode.Impulse);

		if(GameRoot.instance!=null && collider!=null){
			GameRoot.Sound.GenerateSoundForCollider(collider,transform.position);
		}

		if(!manualDestroy){
			GameObject.Destroy(gameObject);
		}
	}
}
