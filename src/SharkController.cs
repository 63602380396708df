/*
 * Drives a player-controlled shark rigidbody from joystick and button events, which set a stored
 * movement vector and switch between behaviour patterns, each playing a clip picked at random from
 * the animations table. FixedUpdate applies per-pattern forces, either timed jump or attack pushes
 * that fall back to Idle after waterJumpTime or a steady downward pull while swimming, and then
 * moves and turns the body from the stored movement. Jumps and attacks start only while the
 * FloatInWater component reports water. Health-decrease events play a hurt sound, and the hit
 * helpers choose the nearest damageable target in front of the shark, which is also drawn as
 * gizmos.
 */
using UnityEngine;

[RequireComponent(typeof(FloatInWater))]
public class SharkController : MonoBehaviour {

	// Behaviour state
	public enum BehaviourPattern
	{
		Idle,
		Swim,
		WaterJump,
		Attack,
		OnLand
	}
	/// <summary>
	/// FixedUpdate switches on this value, and while it is Attack the joystick cannot change the
	/// animation.
	/// </summary>
	private BehaviourPattern pattern = BehaviourPattern.Idle;
	
	/// <summary>
	/// Seconds since the current jump or attack began, advanced by fixedDeltaTime and reset on
	/// entering either pattern.
	/// </summary>
	private float jumpProgress = 0.0f;

	public float pushPower = 10.0f;

	[System.Serializable]
	public class StateAnimation
	{
		public BehaviourPattern pattern;
		public AnimationClip[] clips;
		public float speed = 1.0f;
	};
	public LayerMask groundLayers;
	public StateAnimation[] animations;
	private FloatInWater floater;
	public ParticleSystem waterMoveEffect;

	public GameObject hitEffectPrefab;
	public LayerMask hitLayers;

	/// <summary>
	/// Jump and attack timeline in seconds: force is applied while progress is above waterJumpDelay
	/// and at most waterJumpForceTime, and Idle returns at waterJumpTime, so with defaults the push
	/// runs from 0.1 s to 0.5 s and Idle comes at 3.1 s.
	/// </summary>
	public float waterJumpDelay = 0.1f;
	public float waterJumpSpeed = 2.0f;
	public Vector3 waterJumpForce = Vector3.up;
	public float waterJumpForceTime = 0.5f;
	public float waterJumpTime = 3.1f;

	public float swimForce = 10.0f;
	public float swimDownForce = 5.0f;
	public float swimSpeed = 1.0f;
	public float moveAnimationIncreaseFactor = 3.0f;

	public float animationFading = 0.1f;

	// control state
	private Vector2 movement = Vector2.zero;

	/// <summary>
	/// hitDirection is the minimum dot product between forward and the direction to a target's hit
	/// point.
	/// </summary>
	public float hitRadius = 1.0f;
	public float hitDirection = 0.8f;
	public int hitPower = 10;

	void Start()
	{
		floater = GetComponent<FloatInWater>();
		floater.onStartFloating += OnStartFloating;
		floater.onEndFloating += OnEndFloating;

		pattern = BehaviourPattern.Idle;
		// The wake effect stays paused until the Swim pattern finds the shark in water.
		waterMoveEffect.Pause(true);
	}

	void OnStartFloating()
	{
	}

	void OnEndFloating()
	{
	}

	void OnEnable()
	{
		EasyJoystick.On_JoystickMove += On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
		EasyButton.On_ButtonDown += HandleOn_ButtonDown;
		EasyButton.On_ButtonUp += HandleOn_ButtonUp;

		// The health subscription is skipped without a game root, matching the guarded removal in
		// OnDisable.
		if (GameRoot.instance != null)
		{
			GameRoot.Game.onHealthDecrease += HandleonHealthDecrease;
		}
	}

	private void HandleonHealthDecrease(int decrease, int total)
	{
		PlayerHurtSound hurtSound = GetComponent<PlayerHurtSound>();
		if (hurtSound != null)
		{
			hurtSound.PlaySound();
		}
	}

	void HandleOn_ButtonDown (string buttonName)
	{
		if (buttonName == "Jump Button")
		{
			if (IsInWater())
				DoWaterJump();
		}
		else if (buttonName == "Attack Button")
		{
			if (pattern != BehaviourPattern.Attack)
			{
				DoAttack();
			}
		}
	}

	// play animation of state
	void PlayStateAnimation(BehaviourPattern newPattern, float speedIncrease = 0)
	{
		// With an empty table, playback stops and no clip is chosen.
		if (animations.Length == 0)
		{
			animation.Stop();
			return;
		}

		AnimationClip state = GetRandomPatternAnimation(newPattern);

		if (state != null)
		{
			animation.CrossFade(state.name, animationFading);
			// GetRandomPatternAnimation has just reset this clip's speed to its table value, so
			// the increase adds to that base instead of piling up across calls: speed 1 with
			// increase 3 gives 4.
			animation[state.name].speed += speedIncrease;
		}
	}

	AnimationClip GetRandomPatternAnimation(BehaviourPattern pattern)
	{
		StateAnimation state = null;
		bool finded = false;
		// The loop variable keeps the last entry checked, so the flag is what tells a match apart
		// from running off the end.
		for (int i=0; i<animations.Length; i++)
		{
			state = animations[i];

			if (state.pattern == pattern)
			{
				finded = true;
				break;
			}
		}
		if (!finded) return null;

		// Integer Random.Range excludes its upper bound, so every index from 0 to Length-1 can be
		// chosen.
		AnimationClip st = state.clips[Random.Range(0, state.clips.Length)];

		animation[st.name].speed = state.speed;

		return st;
	}

	void DoWaterJump()
	{
		// Repeated jump presses are ignored so jumpProgress is not restarted mid-jump.
		if (pattern == BehaviourPattern.WaterJump)
			return;

		pattern = BehaviourPattern.WaterJump;
		jumpProgress = 0;

		PlayStateAnimation(BehaviourPattern.WaterJump, 0);
	}

	void DoAttack()
	{
		// Attack starts only from Idle or Swim, so it cannot cut into a jump or another attack.
		if (pattern != BehaviourPattern.Idle && pattern != BehaviourPattern.Swim)
			return;

		if (!IsInWater())
			return;

		pattern = BehaviourPattern.Attack;
		jumpProgress = 0;

		// Both Attack and Idle entries must exist in the table, because the returned clips are
		// used without a null check; the idle clip is queued to follow the attack clip.
		AnimationClip rand = GetRandomPatternAnimation(BehaviourPattern.Attack);
		AnimationClip def = GetRandomPatternAnimation(BehaviourPattern.Idle);

		animation.CrossFade(rand.name, animationFading);
		animation.CrossFadeQueued(def.name, animationFading);
	}

	void DoIdle()
	{
		pattern = BehaviourPattern.Idle;

		PlayStateAnimation(BehaviourPattern.Idle, 0);
	}

	void DoSwim(float speedIncrease = 0)
	{
		pattern = BehaviourPattern.Swim;
		
		PlayStateAnimation(BehaviourPattern.Swim, speedIncrease);
	}
	
	void HandleOn_ButtonUp (string buttonName)
	{
	}
	
	// control
	bool IsOnGround()
	{
		Ray ray = new Ray(transform.position + Vector3.up * 0.5f, Vector3.down);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, 10, groundLayers))
		{
			// game object collider not in Ground Layers Mask!
			if (Vector3.Distance(hit.point, transform.position) < 0.2f)
			{
				return true;
			}
		}
		else
		{
			return false;
		}

		return false;
	}

	bool IsInWater()
	{
		if (floater != null && floater.isInWater)
			return true;

		return false;
	}
	
	void OnDisable()
	{
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
		EasyButton.On_ButtonDown -= HandleOn_ButtonDown;
		EasyButton.On_ButtonUp -= HandleOn_ButtonUp;

		if (GameRoot.instance != null)
		{
			GameRoot.Game.onHealthDecrease -= HandleonHealthDecrease;
		}
	}

	void OnDestroy()
	{
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
		EasyButton.On_ButtonDown -= HandleOn_ButtonDown;
		EasyButton.On_ButtonUp -= HandleOn_ButtonUp;

		// The floater handlers are added once in Start, so they are removed here instead of in
		// OnDisable.
		floater.onStartFloating -= OnStartFloating;
		floater.onEndFloating -= OnEndFloating;
	}

	void FixedUpdate()
	{
		switch (pattern)
		{
		case BehaviourPattern.Idle:
			break;
		case BehaviourPattern.WaterJump:
			jumpProgress += Time.fixedDeltaTime;
			if (jumpProgress > waterJumpDelay && jumpProgress <= waterJumpForceTime)
			{
				// WaterJump pushes straight up in world space, while Attack below rotates
				// waterJumpForce by the shark's orientation into a lunge along its facing.
				rigidbody.AddForce(Vector3.up * waterJumpSpeed, ForceMode.Acceleration);
			}
			if (jumpProgress >= waterJumpTime)
			{
				DoIdle();
			}
			break;
		case BehaviourPattern.Attack:
			jumpProgress += Time.fixedDeltaTime;

            if (jumpProgress > waterJumpDelay && jumpProgress <= waterJumpForceTime)
			{
				rigidbody.AddForce(transform.rotation * waterJumpForce, ForceMode.Acceleration);
			}
			if (jumpProgress >= waterJumpTime)
			{
				DoIdle();
			}
			break;
		case BehaviourPattern.Swim:
			// Constant downward acceleration each physics step while swimming; the wake plays only
			// while the floater reports water.
			rigidbody.AddForce(Vector3.down * swimDownForce, ForceMode.Acceleration);

			if (IsInWater())
			{
				if (!waterMoveEffect.isPlaying)
					waterMoveEffect.Play(true);
			}
			else
			{
				waterMoveEffect.Pause(true);
			}
			break;
		}

		// Runs in every pattern, Idle included, so the stick still steers during jumps and
		// attacks.
		UpdateMovementAndTurn();
	}

	void UpdateMovementAndTurn()
	{
		// movement.x acts as degrees of yaw per second: a value of 90 turns the body 90 degrees
		// over one second of physics steps.
		Vector3 moveStep = transform.forward * movement.y * Time.fixedDeltaTime * swimSpeed;
		Quaternion turnStep = Quaternion.Euler(Vector3.up * movement.x * Time.fixedDeltaTime);

		// Multiplying on the right applies the yaw about the body's own up axis.
		Quaternion newRotation = rigidbody.rotation * turnStep;
		
		rigidbody.MovePosition(transform.position + moveStep);
		rigidbody.MoveRotation(newRotation);
	}
	
	void On_JoystickMove(MovingJoystick move)
	{
		if (move.joystickName == "Move_Turn_Joystick")
		{
			// Only forward or back deflection on this joystick switches to Swim, with the
			// animation sped up by its size; pure turning leaves the pattern alone.
			if (Mathf.Abs(move.joystickAxis.y) > 0)
			{
				if (pattern != BehaviourPattern.Attack)
				{
					DoSwim(Mathf.Abs(move.joystickAxis.y) * moveAnimationIncreaseFactor);
				}
			}
		}

		// Stored from any joystick's event, not only the named one.
		movement = move.joystickValue;
	}
	
	void On_JoystickMoveEnd(MovingJoystick move)
	{
		if (move.joystickName == "Move_Turn_Joystick")
		{
			// stop animation if in swim
			if (pattern == BehaviourPattern.Swim)
			{
				DoIdle();
			}
		}
		
		movement = Vector2.zero;
	}

	Collider[] DetectHitColliders()
	{
		return Physics.OverlapSphere(transform.collider.bounds.center, hitRadius, hitLayers.value);
	}

	/// <summary>
	/// Keeps the closest collider inside the forward cone that carries a DamageManager, and returns
	/// null when none qualifies, including for an empty array.
	/// </summary>
	DamageManager FilterBestVictim(Collider[] colliders)
	{
		Vector3 center = transform.collider.bounds.center;

		DamageManager finded = null;
		float minDist = Mathf.Infinity;
		foreach (Collider collider in colliders)
		{
			Vector3 hitPoint = GetHitPoint(collider);

			float direction = Vector3.Dot(transform.forward, (hitPoint - center).normalized);
			if (direction < hitDirection) // not right direction - 0.8 is cos of ~37 degree
				continue;

			DamageManager damManager = collider.GetComponent<DamageManager>();
			if (damManager == null) // no manager - thing cannot be damaged
				continue;

			float dist = Vector3.Distance(hitPoint, center);
			if (dist < minDist)
			{
				finded = damManager;
				minDist = dist;
			}
		}

		return finded;
	}

	Vector3 GetHitPoint(Collider collider) // get position of point for attack on specified object
	{
        Vector3 center = transform.collider.bounds.center;

		// Casts toward the target's bounds centre against all layers and takes the first surface
		// hit, which may belong to another collider; with no hit it uses the nearest point on the
		// target's bounds.
		Ray ray = new Ray(center, (collider.bounds.center - center).normalized);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit))
		{
			return hit.point;
		}

		return collider.ClosestPointOnBounds(center);
	}

	public void Bite(DamageManager victim)
	{
		// Damage is applied before the attack check, so it lands even when DoAttack declines.
		victim.ApplyDamage(hitPower);

		if (pattern != BehaviourPattern.Attack)
		{
			DoAttack();
		}
	}

	/// <summary>
	/// Draws the hit sphere in cyan, yellow lines to each overlapping collider's hit point, and the
	/// chosen victim in green.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Vector3 center = transform.collider.bounds.center;
		Gizmos.DrawWireSphere(center, hitRadius);

		Collider[] colliders = DetectHitColliders();

		Gizmos.color = Color.yellow;
		foreach (Collider collider in colliders)
		{
			Vector3 hitPoint = GetHitPoint(collider);
			Gizmos.DrawLine(center, hitPoint);
		}

		Gizmos.color = Color.green;
		DamageManager finded = FilterBestVictim(colliders);
		if (finded != null)
		{
			Vector3 hitPoint = GetHitPoint(finded.collider);
			Gizmos.DrawLine(center, hitPoint);

			Gizmos.DrawWireCube(finded.collider.bounds.center, finded.collider.bounds.size);
		}
	}
}
