/*
 * Drives a player-controlled goat: joystick and button events choose a BehaviourPattern, and
 * FixedUpdate acts on that one pattern field each physics step before moving and turning the
 * rigidbody from the stored joystick vector. Each Do method sets the pattern and plays a matching
 * clip through PlayStateAnimation. FloatInWater callbacks reshape the capsule collider when the
 * goat enters or leaves water. Attacks resolve after a delay by overlapping a sphere, keeping
 * colliders in front of the goat and damaging the nearest DamageManager.
 */
using UnityEngine;
using System.Collections;

public class GoatController : MonoBehaviour {

	public enum BehaviourPattern{
		Idle,
		Float,
		Walk,
		Swim,
		Jump,
		WaterJump,
		Attack
	};

	/// <summary>
	/// Inspector entry pairing a pattern with candidate clips and a base speed; PlayStateAnimation
	/// uses the first matching entry and picks one of its clips at random.
	/// </summary>
	[System.Serializable]
	public class StateAnimation{
		public BehaviourPattern pattern;
		public AnimationClip[] clips;
		public float speed=1;
	};

	private BehaviourPattern pattern;
	private float jumpProgress;

	public LayerMask groundLayers;
	public float pushPower=10;
	public float jumpDelay=0.1f;
	public float jumpSpeed=1;
	public float jumpTime=0.5f;
	public float waterJumpDelay=0.1f;
	public float waterJumpSpeed=2;
	public float waterJumpForceTime=0.5f;
	/// <summary>
	/// A water jump pushes only between waterJumpDelay and waterJumpForceTime, 0.1 s to 0.5 s by
	/// default, but the pattern is held until waterJumpTime, so another water jump cannot start for
	/// about three seconds.
	/// </summary>
	public float waterJumpTime=3.1f;
	public GameObject swimEffect;
	public float swimExtraForce=5;
	public float moveAnimationIncreaseFactor=3;
	public float animationFading=0.1f;
	public StateAnimation[] animations;
	private FloatInWater floater;
	public ParticleSystem waterMoveEffect;
	public Vector3 waterRotation=Vector3.zero;
	public GameObject hitEffectPrefab;

	/// <summary>
	/// hitDirection is compared with the dot product of forward and the direction to each hit
	/// point; 0.8 accepts targets within about 37 degrees of straight ahead.
	/// </summary>
	public float hitRadius=1;
	//0: no importa la direccion
	//1: solo si olay totalmente frente
	public float hitDirection=0.8f;
	public LayerMask hitLayers;
	public int hitPower=10;
	
	void Start () {
		floater=GetComponent<FloatInWater>();
		floater.onStartFloating+=OnStartFloating;
		floater.onEndFloating+=OnEndFloating;
		pattern=BehaviourPattern.Idle;
		waterMoveEffect.Pause();
	}

	void OnStartFloating(){
		// Keeps the heading but applies the water tilt and lays the capsule along local Z
		// (direction 2); only an idle goat switches to Float, other patterns continue.
		transform.localRotation=Quaternion.Euler(waterRotation.x,transform.localRotation.eulerAngles.y,waterRotation.z);
		CapsuleCollider col=(CapsuleCollider)transform.collider;
		col.direction=2;
		col.center=new Vector3(0,0.05f,0.1f);
		if(pattern==BehaviourPattern.Idle){
			DoFloat();
		}
	}

	void OnEndFloating(){
		transform.localRotation=Quaternion.Euler(0,transform.localRotation.eulerAngles.y,0);
		CapsuleCollider col=(CapsuleCollider)transform.collider;
		col.direction=1;
		col.center=new Vector3(0,0.395f,0);
	}

	void OnEnable() {
		EasyJoystick.On_JoystickMove+=On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd+=On_JoystickMoveEnd;
		EasyButton.On_ButtonDown+=HandleOn_ButtonDown;
		EasyButton.On_ButtonUp+=HandleOn_ButtonUp;
		if(GameRoot.instance!=null){
			GameRoot.Game.onHealthDecrease+=HandleonHealthDecrease;
		}
	}
	
	void HandleonHealthDecrease (int decrease, int total)
	{
		PlayerHurtSound hurtSound=GetComponent<PlayerHurtSound>();
		if(hurtSound!=null){
			hurtSound.PlaySound();
		}
	}

	
	void HandleOn_ButtonDown (string buttonName)
	{
		// A jump needs ground contact; failing that, a floating goat does a water jump; in the air
		// neither happens.
		if(buttonName=="Jump Button"){
			if(IsOnGround()){
				DoJump();
			}else if(IsInWater()){
				DoWaterJump();
			}
		}else if(buttonName=="Attack Button"){
			DoAttack();
		}
	}

	/// <summary>
	/// Example: a Walk entry with speed 1 and speedIncrease 1.5 plays at 2.5. With no matching
	/// entry, or an empty list, all animation stops.
	/// </summary>
	void PlayStateAnimation(BehaviourPattern newPattern,float speedIncrease=0){
		if(animations.Length==0){
			animation.Stop();
			return;
		}
		StateAnimation stateAnim=animations[0];
		bool valid=false;
		for(int i=0;i<animations.Length;i++){
			stateAnim=animations[i];
			if(stateAnim.pattern==newPattern){
				valid=true;
				break;
			}
		}
		if(!valid){
			animation.Stop();
			return;
		}

		AnimationClip clip=stateAnim.clips[Random.Range(0,stateAnim.clips.Length)];
		animation.CrossFade(clip.name,animationFading);
		animation[clip.name].speed=stateAnim.speed+speedIncrease;
	}

	void DoJump(){
		if(pattern==BehaviourPattern.Jump){
			return;
		}
		pattern=BehaviourPattern.Jump;
		jumpProgress=0;
		PlayStateAnimation(BehaviourPattern.Jump);
	}

	void DoWaterJump(){
		if(pattern==BehaviourPattern.WaterJump){
			return;
		}
		pattern=BehaviourPattern.WaterJump;
		jumpProgress=0;
		PlayStateAnimation(BehaviourPattern.WaterJump);
	}

	void DoAttack(){
		// Attacks start only from Idle or Walk; FixedUpdate returns to Idle once no clip is
		// playing.
		if(pattern!=BehaviourPattern.Idle && pattern!=BehaviourPattern.Walk){
			return;
		}
		pattern=BehaviourPattern.Attack;
		animation.Stop();
		PlayStateAnimation(BehaviourPattern.Attack);
		StartCoroutine(AttackNow());
	}

	void DoIdle(){
		pattern=BehaviourPattern.Idle;
		PlayStateAnimation(BehaviourPattern.Idle);
	}

	void DoWalk(float speedIncrease=0){
		pattern=BehaviourPattern.Walk;
		PlayStateAnimation(BehaviourPattern.Walk,speedIncrease);
	}

	void DoSwim(float speedIncrease=0){
		pattern=BehaviourPattern.Swim;
		PlayStateAnimation(BehaviourPattern.Swim,speedIncrease);
	}

	void DoFloat(){
		pattern=BehaviourPattern.Float;
		PlayStateAnimation(BehaviourPattern.Float);
	}
	
	void HandleOn_ButtonUp (string buttonName)
	{

	}



	bool IsOnGround(){
		// Casts down from half a unit above the pivot; grounded only if the hit lies within 0.2 of
		// the pivot, so ground 0.15 below counts and 0.3 below does not.
		Ray r=new Ray(transform.position+Vector3.up*0.5f,Vector3.down);
		RaycastHit hit;
		if(Physics.Raycast(r,out hit,10,groundLayers)){
			if(Vector3.Distance(hit.point,transform.position)<0.2f){
				return true;
			}
		}else{
			return false;
		}

		return false;
	}

	bool IsInWater(){
		if(floater!=null && floater.isInWater){
			return true;
		}
		return false;
	}

	void OnDisable() {
		EasyJoystick.On_JoystickMove-=On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd-=On_JoystickMoveEnd;
		EasyButton.On_ButtonDown-=HandleOn_ButtonDown;
		EasyButton.On_ButtonUp-=HandleOn_ButtonUp;
		if(GameRoot.instance!=null){
			GameRoot.Game.onHealthDecrease-=HandleonHealthDecrease;
		}
	}

	void OnDestroy() {
		EasyJoystick.On_JoystickMove-=On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd-=On_JoystickMoveEnd;
		EasyButton.On_ButtonDown-=HandleOn_ButtonDown;
		EasyButton.On_ButtonUp-=HandleOn_ButtonUp;
		floater.onStartFloating-=OnStartFloating;
		floater.onEndFloating-=OnEndFloating;
	}
	/// <summary>
	/// Latest joystick value: y is forward speed in units per second, x the turn rate in degrees
	/// per second.
	/// </summary>
	Vector2 movement=Vector2.zero;

	void FixedUpdate () {
		switch(pattern){
		case BehaviourPattern.Jump:
			jumpProgress+=Time.fixedDeltaTime;
			if(jumpProgress>jumpDelay){
				rigidbody.AddForce(Vector3.up*jumpSpeed,ForceMode.Force);
			}
			if(jumpProgress>=jumpTime){
				DoIdle();
			}
			break;
		case BehaviourPattern.WaterJump:
			jumpProgress+=Time.fixedDeltaTime;
			if(jumpProgress>waterJumpDelay && jumpProgress<=waterJumpForceTime){
				rigidbody.AddForce(Vector3.up*waterJumpSpeed,ForceMode.Force);
			}
			if(jumpProgress>=waterJumpTime){
				if(IsInWater()){
					DoFloat();
				}else{
					DoIdle();
				}
			}
			break;
		case BehaviourPattern.Swim:
			// Extra downward acceleration holds the swimming body in the water while the ripple
			// effect plays; Idle, Walk and Float pause it.
			rigidbody.AddForce(Vector3.down*swimExtraForce,ForceMode.Acceleration);
			if(!waterMoveEffect.isPlaying){
				waterMoveEffect.Play();
			}
			break;
		case BehaviourPattern.Attack:
			if(!animation.isPlaying){
				DoIdle();
			}
			break;
		default:
			waterMoveEffect.Pause();
			break;
		};
			

		UpdateMovementAndTurn();
	}

	void UpdateMovementAndTurn(){
		// Example: movement (90, 2) with a 0.02 s step moves 0.04 forward and turns 1.8 degrees.
		Vector3 movePos=transform.forward*movement.y*Time.fixedDeltaTime;
		Quaternion turnRot=Quaternion.Euler(Vector3.up*movement.x*Time.fixedDeltaTime);

		Quaternion newRot=rigidbody.rotation*turnRot;

		// Rays from the pivot and the top corner of the bounds probe the step ahead on every
		// layer; if either hits, position stays but rotation still applies.
		if(Physics.Raycast(transform.position,transform.forward*movement.y,movePos.magnitude) 
		   || Physics.Raycast(collider.bounds.max,transform.forward*movement.y,movePos.magnitude)){

		}else{
			rigidbody.MovePosition(transform.position+movePos);
		}
		rigidbody.MoveRotation(newRot);
	}



	void On_JoystickMove(MovingJoystick move){
		if (move.joystickName == "Move_Turn_Joystick"){
			// Only the named joystick changes pattern, and only from Float, Idle, Swim or Walk;
			// animation speed grows with stick deflection.
			if(Mathf.Abs(move.joystickAxis.y)>0){
				if(pattern==BehaviourPattern.Float || pattern==BehaviourPattern.Idle || 
				   pattern==BehaviourPattern.Swim || pattern==BehaviourPattern.Walk){
					if(IsInWater()){
						DoSwim(Mathf.Abs(move.joystickAxis.y)*moveAnimationIncreaseFactor);
					}else{
						DoWalk(Mathf.Abs(move.joystickAxis.y)*moveAnimationIncreaseFactor);
					}
				}
			}
		}
		movement=move.joystickValue;
	}

	void On_JoystickMoveEnd(MovingJoystick move){
		if (move.joystickName == "Move_Turn_Joystick"){
			// Any other pattern, including a jump or attack in progress, becomes Idle on release.
			if(IsInWater() && (pattern==BehaviourPattern.Swim || pattern==BehaviourPattern.Walk)){
				DoFloat();
			}else{
				DoIdle();
			}
		}
		movement=Vector2.zero;
	}



	Collider[] DetectHitColliders(){
		return Physics.OverlapSphere(transform.collider.bounds.center, hitRadius,hitLayers.value);
	}

	/// <summary>
	/// Returns the nearest qualifying collider by hit-point distance, or null; on equal distances
	/// the earlier one wins.
	/// </summary>
	DamageManager FilterBestVictim(Collider[] colliders){
		Vector3 ourCenter=transform.collider.bounds.center;
		DamageManager bestVictim=null;
		float minDist=float.PositiveInfinity;
		foreach(Collider col in colliders){
			Vector3 hitPoint=GetHitPoint(col);
			float dot=Vector3.Dot(transform.forward,(hitPoint-ourCenter).normalized);

			if(dot<hitDirection){
				continue;
			}

			DamageManager victim=col.GetComponent<DamageManager>();
			if(victim==null){
				continue;
			}

			
			float dist=Vector3.Distance(hitPoint,ourCenter);
			if(dist<minDist){
				bestVictim=victim;
				minDist=dist;
			}
		}
		return bestVictim;
	}

	Vector3 GetHitPoint(Collider collider){
		Vector3 ourCenter=transform.collider.bounds.center;

		RaycastHit hit;
		// Returns the first surface struck on any layer toward the target's centre, which may
		// belong to another collider; otherwise the closest point on its bounds.
		if(Physics.Raycast(ourCenter,(collider.bounds.center-ourCenter).normalized,out hit)){
			return hit.point;
		}
		return collider.ClosestPointOnBounds(ourCenter);
	}

	IEnumerator AttackNow(){
		// At most one victim is damaged, 0.7 s after the attack starts.
		yield return new WaitForSeconds(0.7f);
		Collider[] colliders=DetectHitColliders();
		DamageManager victim=FilterBestVictim(colliders);
		if(victim!=null){
			victim.ApplyDamage(hitPower);

			if(hitEffectPrefab!=null){
				GameObject effect=(GameObject)Instantiate(hitEffectPrefab,GetHitPoint(victim.collider),Quaternion.identity);
				GameObject.Destroy(effect,2);
			}
			if(victim.rigidbody!=null){
				victim.rigidbody.AddForce(transform.forward*pushPower,ForceMode.Force);
			}

		}
	}

	/// <summary>
	/// Draws the attack's detection in the editor: range sphere, lines to every overlapping
	/// collider, and a box around the chosen victim.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color=Color.cyan;
		Vector3 ourCenter=transform.collider.bounds.center;
		Gizmos.DrawWireSphere(ourCenter,hitRadius);

		Collider[] colliders=DetectHitColliders();
		Gizmos.color=Color.yellow;
		foreach(Collider col in colliders){
			Vector3 hitPoint=GetHitPoint(col);

			Gizmos.DrawLine(ourCenter,hitPoint);
		}

		Gizmos.color=Color.green;
		DamageManager victim=FilterBestVictim(colliders);
		if(victim!=null){
			Vector3 hitPoint=GetHitPoint(victim.collider);
			
			Gizmos.DrawLine(ourCenter,hitPoint);
			Gizmos.DrawWireCube(victim.collider.bounds.center,victim.collider.bounds.size);
		}
	}
}
