/*
 * Keeps this camera following a target, which is found by player tag at play start if none is set.
 * Update turns mouse or touch drags that begin between 25% and 85% of screen height into an angle
 * offset scaled by screen size, and that offset decays toward zero after release. LateUpdate then
 * places the camera from the target's position and rotation. It does this either instantly,
 * applying the drag offset, or by interpolation, which does not use the offset.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GoatCamera : MonoBehaviour 
{
	public Transform target;
	
	public Vector3 positionOffset = Vector3.zero;
	public Vector3 lookAtOffset = Vector3.zero;
	
	public bool smoothCamera = true;
	public float followSmoothing = 3.0f;
	public float turnSmoothing = 1.0f;
	
	public Vector2 cameraTouchTurnRatio = Vector2.zero; // input spped to angle ratio
	public float cameraTouchReturnSpeed = 1.5f; // how fast camera returns back after finger input

	private Vector2 lastFingerPosition;
	private bool isCameraDragging;
	private Vector2 angleOffset;

	void Start () 
	{
		if (target == null && Application.isPlaying)
		{
			GameObject player = GameObject.FindGameObjectWithTag(Config.PlayerTag);
			if (player != null)
			{
				target = player.transform;
			} else {
				Debug.LogWarning("GoatCamera > player not found");
				enabled = false;
			}
		}
	}

	void Update () 
	{
		if (Input.GetMouseButtonDown (0)) 
		{
			if (Input.mousePosition.y / Screen.height < 0.85f)
			{
				if (Input.mousePosition.y / Screen.height > 0.25f)
				{
					isCameraDragging = true;
	
					lastFingerPosition = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
					angleOffset = Vector2.zero;
				}
			}
		}
		
		if (isCameraDragging) 
		{
			// Dragging left or down increases the offset, and a drag across the full screen width
			// adds 1 to x.
			angleOffset.x += (lastFingerPosition.x - Input.mousePosition.x) / Screen.width;
			angleOffset.y += (lastFingerPosition.y - Input.mousePosition.y) / Screen.height;

			lastFingerPosition.x = Input.mousePosition.x;
			lastFingerPosition.y = Input.mousePosition.y;
		} else {
			
			float rad = angleOffset.magnitude; 
			if (rad != 0) 
			{
				// The offset is divided every frame: with the default 1.5, an offset of 0.3
				// becomes 0.2, then about 0.133. It snaps to zero once its length was below 0.01.
				angleOffset /= cameraTouchReturnSpeed;
				if (rad < 0.01f && rad > -0.01f) 
				{
					angleOffset = Vector2.zero;
				}
			}
		}

		if (Input.GetMouseButtonUp (0)) 
		{
			isCameraDragging = false;
		}
	}
	
	void LateUpdate () 
	{
		if (smoothCamera) 
		{
			SmoothUpdate();
		} else {
			InstantUpdate();
		}
	}

	void InstantUpdate () 
	{
		if (target != null)
		{
			Vector3 position = target.position 
				+ target.rotation 
					* Quaternion.Euler(angleOffset.y * cameraTouchTurnRatio.y, angleOffset.x * cameraTouchTurnRatio.x, 0) 
					* positionOffset;
			
			transform.position = position;
			transform.LookAt(target.position + lookAtOffset);
		}
	}
	
	void SmoothUpdate () 
	{
		if (target != null)
		{
			Vector3 destination = target.position + target.rotation * positionOffset;
			// Moving deltaTime times followSmoothing of the remaining distance each frame gives an
			// eased approach that slows near the destination.
			transform.position = Vector3.Lerp(transform.position, destination, Time.deltaTime * followSmoothing);
			
			Quaternion targetRotation = Quaternion.LookRotation(target.position + lookAtOffset - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * turnSmoothing);
		}
	}
}
