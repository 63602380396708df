using UnityEngine;

/// <summary>
/// Walks in a loop through walkPoints: it turns in place until facing the target, then moves
/// straight ahead.
/// </summary>
[RequireComponent (typeof(Rigidbody))]
public class SpiderController : MonoBehaviour {
	
	public Transform[] walkPoints;
	public float walkSpeed = 5;
	public float turnSpeed = 10;
	
	private int targetPointIndex;
	private Transform targetPoint;
	
	
	// Use this for initialization
	void Start () {
		
		if(walkPoints.Length < 2)
		{
			Debug.LogWarning("SpiderController > need at least 2 points to play");
			Destroy(gameObject);
			enabled = false;
			return;
		}
		
		targetPoint = walkPoints[targetPointIndex];
	}
	
	// Update is called once per frame
	void Update () {
		
		// Once the body stops being kinematic, physics owns it, so the walker removes itself.
		if(!rigidbody.isKinematic)
		{
			Destroy(this);
			return;
		}
		
		Vector3 targetPointDir = (targetPoint.position - transform.position).normalized;
		
		float angle = Vector3.Angle(targetPointDir, transform.forward);
		
		if(Mathf.Abs(angle) > 0.1f)
		{			

			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(targetPointDir), turnSpeed*Time.deltaTime);
			
		}
		else
		{
			transform.position += transform.forward * walkSpeed * Time.deltaTime;
			
			
			float dist = Vector3.Distance(transform.position, targetPoint.position);
			// The arrival radius is this frame's step of travel, so a target is not overshot and
			// then circled.
			if(dist < walkSpeed * Time.deltaTime)
			{
				
				targetPointIndex++;
				// Wraps back to the first point, so the route repeats.
				if(targetPointIndex >= walkPoints.Length)
					targetPointIndex = 0;
				
				targetPoint = walkPoints[targetPointIndex];
			}
		}
	}
}
