/*
 * Starts an endlessly looping iTween move of this object along a referenced path's nodes,
 * optionally facing along the path. The loop duration comes either directly from followTime or
 * from the path's total node-to-node length divided by followSpeed.
 */
using UnityEngine;

public class iTweenPathFollower : MonoBehaviour {
	
	public enum FollowType {Speed, Time}
	
	public float followSpeed;
	public iTweenPath pathRef;
	public float followTime = 1;
	public FollowType followType = FollowType.Time;
	public iTween.EaseType easing = iTween.EaseType.easeInSine;
	public bool orientToPath = true;
	
	void Start()
	{
		if(pathRef == null)
		{
			Debug.LogWarning("iTweenPathFollower > path not defined");
			return;
		}
		
		//Calculate time to complete by speed
		float time = 0;
		
		// In Speed mode with fewer than two nodes or a zero speed, time stays 0.
		if(followType == FollowType.Time)
		{
			time = followTime;
		}
		else if(followType == FollowType.Speed && pathRef.nodeCount > 1 && followSpeed != 0)
		{
			float dist = 0;
			Vector3 lastNode = pathRef.nodes[0];
			// Sums the straight segments between consecutive nodes. For example, nodes at (0,0,0),
			// (3,4,0) and (3,4,5) give 5 + 5 = 10.
			for(int i = 1; i < pathRef.nodeCount; i++)
			{
				dist += Vector3.Distance(lastNode, pathRef.nodes[i]);
				lastNode = pathRef.nodes[i];
			}
			
			// A length of 10 at speed 2 gives 5 seconds per loop, with easing applied over that
			// time.
			time = dist / followSpeed;
		}
		
		iTween.MoveTo(gameObject, iTween.Hash("path", pathRef.nodes.ToArray(),
		                                      "time", time,
		                                      "loopType", "loop",
		                                      "easetype", easing,
		                                      "orientToPath", orientToPath));
	}
}
