/*
 * Makes a rigidbody float while it is flagged as in water. The public StartFloating and
 * EndFloating toggle that flag, swap between water and saved air drag, and raise the matching
 * events. While the flag is set, each physics step pushes the body up with a force that grows as
 * its buoyancy point sinks below waterLevel, plus a slow time-based sway. A ripple is spawned on
 * touching water, on entering if enabled, or at random while floating, and is removed after two
 * seconds.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class FloatInWater : MonoBehaviour 
{
	public delegate void FloatDelegate ();

	public event FloatDelegate onStartFloating;
	public event FloatDelegate onEndFloating;
	
	public bool isInWater { get; private set; }

	private const float rippleLifetime = 2f;
	private const float idleRippleProbability = 0.001f;
	
	public float waterLevel = Config.WaterLevel;
	public float floatHeight = 0.5f;
	public Vector3 buoyancyCenterOffset = Vector3.zero;
	public float bounceDamp = 0.5f;
	public float upDownOffsetStrength = 1f;
	public float leftRightOffsetStrength = 0.05f;
	public float forwardBackOffsetStrength = 0.3f;
	
	[SerializeField]
	protected GameObject rippleEffectPrefab;
	private GameObject rippleEffect;
	public bool rippleEffectInWater = false;

	private float airDrag;
	private float airAngularDrag;
	private float rippleGenerateTime;
	private bool rippleGenerated = false;

	void Start ()
	{
		// These are stored so that EndFloating can restore the air values after water drag
		// replaces them.
		airDrag = rigidbody.drag;
		airAngularDrag = rigidbody.angularDrag;
		rippleGenerateTime = Time.time;
		rippleGenerated = false;
	}
	
	void FixedUpdate ()
	{
		if (isInWater)
		{
			// applying buoyancy
			Vector3 actionPoint = transform.position + transform.TransformDirection(buoyancyCenterOffset);
			// With floatHeight 0.5, a point at water level gives 1 and a point 0.25 below gives
			// 1.5. A point 0.5 above gives 0, so no force is applied.
			float buoyancy = 1f - (actionPoint.y - waterLevel) / floatHeight;
			
			if (buoyancy > 0f)
			{
				// Subtracting upward velocity times bounceDamp damps bobbing. Scaling negated
				// gravity with Acceleration mode makes the push independent of mass.
				Vector3 buoyancyForce = -Physics.gravity * (buoyancy - rigidbody.velocity.y * bounceDamp);

				buoyancyForce.y += Mathf.Cos(Time.time) * upDownOffsetStrength;
				buoyancyForce.z += Mathf.Sin(Time.time) * forwardBackOffsetStrength;

				actionPoint += transform.TransformDirection(Vector3.left) * collider.bounds.extents.x * leftRightOffsetStrength * Mathf.Cos(Time.time);

				rigidbody.AddForceAtPosition(buoyancyForce, actionPoint, ForceMode.Acceleration);
			}

		}
		
		// clearing ripples if time passed lifetime
		if (rippleEffect != null && Time.time - rippleGenerateTime >= rippleLifetime)
		{
			ClearRipples();
		}

		// probability of creating ripples in idle
		if (isInWater && UnityEngine.Random.value <= idleRippleProbability)
		{
			GenerateRipples();
		}
	}
	
	public void StartFloating ()
	{
		isInWater = true;

		rigidbody.drag = Config.WaterDrag;
		rigidbody.angularDrag = Config.WaterAngularDrag;
		
		if (onStartFloating != null) {
			onStartFloating();
		}

		if (rippleEffectInWater)
		{
			GenerateRipples();
		}
	}

	void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag == Config.WaterTag)
		{
			GenerateRipples();
		}
	}

	void GenerateRipples ()
	{
		// rippleGenerated stays true until ClearRipples runs, so only one ripple exists at a time.
		if (rippleEffectPrefab != null && !rippleGenerated)
		{
			rippleGenerateTime = Time.time;
			rippleGenerated = true;

			rippleEffect = (GameObject)Instantiate(rippleEffectPrefab);
			Vector3 closestPoint = GameState.waterVolume.collider.ClosestPointOnBounds(transform.position);
			rippleEffect.transform.position = closestPoint + Vector3.up * 0.1f;
		}
	}

	void ClearRipples ()
	{
		if (rippleEffect != null)
		{
			Destroy(rippleEffect);
			rippleEffect = null;
			rippleGenerated = false;
		}
	}

	public void EndFloating ()
	{
		isInWater = false;
		
		rigidbody.drag = airDrag;
		rigidbody.angularDrag = airAngularDrag;

		if (onEndFloating != null) {
			onEndFloating();
		}
	}
}
