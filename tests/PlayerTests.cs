/*
 * Exercises the player controllers through the on-screen stick, the jump and attack buttons and
 * simulated pointer drags, then reads the current clip, position and target health after stepping
 * the engine for fixed times. Goat tests cover walking, floating and swimming, the single jump and
 * attacks. Shark tests cover swimming, the water jump, the lunge and the bite, and check that
 * neither move works on land. Camera tests check the follow offset, the screen band where drags
 * turn the view, and a second camera that finds the player on its own.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	/// <summary>
	/// Builds a small trigger box with a DamageManager at the given spot, so attack tests can place
	/// several targets at measured distances.
	/// </summary>
	static DamageManager Target(Vector3 position)
	{
		GameObject target = new GameObject("Target");
		target.transform.position = position;
		BoxCollider box = target.AddComponent<BoxCollider>();
		box.size = new Vector3(0.2f, 0.2f, 0.2f);
		box.isTrigger = true;
		return target.AddComponent<DamageManager>();
	}

	[Fact]
	public void TheStickWalksTheGoatAndItsButtonsJumpAndAttack()
	{
		Play();
		Vector3 start = Session.player.position;
		Scenes.stick.Push(new Vector2(0, 1));
		Engine.Run(0.5f);
		Assert.Equal("Walk", Clip);
		Assert.Equal(4, Session.player.animation["Walk"].speed);
		// Half a second of full forward stick must move the goat between 2 and 3 units along z.
		Assert.InRange(Session.player.position.z - start.z, 2, 3);
		Scenes.stick.Release();
		Engine.Frame(Session.FrameLength);
		Assert.Equal("Idle", Clip);

		Session.Press(Scenes.jumpButton);
		Engine.Run(0.4f);
		Assert.Equal("Jump", Clip);
		Assert.True(Session.player.position.y > 2.8f);
		Engine.Run(1.5f);
		Assert.Equal("Idle", Clip);
		Assert.Equal(2.5f, Session.player.position.y, 1);

		Session.Drive(new Vector3(-8, 0, -5), 0.2f, 10);
		Session.Face(Scenes.lifeguard.transform.position);
		Session.Press(Scenes.attackButton);
		Engine.Run(0.5f);
		Assert.Equal("Attack", Clip);
		// Health is still 20 after half a second and 10 after a full second, so the hit lands late
		// in the attack and takes 10 per hit.
		Assert.Equal(20, Scenes.lifeguard.health);
		Engine.Run(0.5f);
		Assert.Equal(10, Scenes.lifeguard.health);
		Assert.Contains(Engine.sceneObjects, go => go.name == "Hit Sparks(Clone)");
	}

	[Fact]
	public void InWaterTheGoatFloatsSwimsAndWaterJumpsOutSwitchingItsPoseAndCapsule()
	{
		Play();
		Session.Drive(new Vector3(-2, 0, 36), 1, 20);
		CapsuleCollider capsule = (CapsuleCollider)Session.player.collider;
		Assert.Equal("Float", Clip);
		// A CapsuleCollider direction of 2 means the Z axis, so the floating goat's capsule lies
		// along its body; 1 means Y, the upright pose used on land.
		Assert.Equal(2, capsule.direction);

		Scenes.stick.Push(new Vector2(0, 1));
		Engine.Run(0.5f);
		Assert.Equal("Swim", Clip);
		Scenes.stick.Release();
		Engine.Frame(Session.FrameLength);
		Assert.Equal("Float", Clip);

		Session.Press(Scenes.jumpButton);
		Assert.Equal("WaterJump", Clip);
		// The water jump must leave the water within 3 seconds, stand the capsule upright, then
		// fall back in and lay it flat again.
		Assert.True(Session.RunUntil(() => !GameRoot.Game.isPlayerInWater, 3));
		Assert.Equal(1, capsule.direction);
		Assert.True(Session.RunUntil(() => GameRoot.Game.isPlayerInWater, 3));
		Assert.Equal(2, capsule.direction);
	}

	[Fact]
	public void TheGoatDoesNotJumpAgainInTheAir()
	{
		Play();
		Session.Press(Scenes.jumpButton);
		Engine.Run(0.55f);
		// After 0.55 seconds the clip is already Idle while the goat is still above 2.8, so the
		// second press below happens in mid-air and must not start another Jump.
		Assert.Equal("Idle", Clip);
		Assert.True(Session.player.position.y > 2.8f);

		Session.Press(Scenes.jumpButton);

		Assert.Equal("Idle", Clip);
	}

	[Fact]
	public void AnAttackHitsTheNearestTargetInFrontAndIgnoresOnesBehind()
	{
		Play();
		// One target sits behind the spawn along z and two ahead; "near" is 0.3 off to the side
		// but 0.3 closer in z than "far", so the hit has to be chosen by distance, not by lying
		// straight ahead.
		DamageManager behind = Target(new Vector3(0, 2.9f, -20.5f));
		DamageManager near = Target(new Vector3(0.3f, 2.9f, -19.3f));
		DamageManager far = Target(new Vector3(0, 2.9f, -19));
		Rigidbody pushed = near.gameObject.AddComponent<Rigidbody>();
		// With gravity off, any velocity on this body can only come from the attack's push, and a
		// positive z shows it went forward, away from the player.
		pushed.useGravity = false;

		Session.Press(Scenes.attackButton);
		Engine.Run(1);

		Assert.Equal(20, behind.health);
		Assert.Equal(10, near.health);
		Assert.True(pushed.velocity.z > 0);
		Assert.Equal(20, far.health);
	}

	[Fact]
	public void TheSharkSwimsWaterJumpsLungesAndBites()
	{
		Play(GameManager.MapType.Daytime, true);
		Vector3 start = Session.player.position;
		Scenes.stick.Push(new Vector2(0.5f, 1));
		Engine.Run(1);
		Assert.Equal("Swim", Clip);
		Assert.True(Vector3.Distance(start, Session.player.position) > 1);
		Assert.InRange(Session.player.eulerAngles.y, 50, 70);
		Scenes.stick.Release();

		float surface = Session.player.position.y;
		Session.Press(Scenes.jumpButton);
		Assert.Equal("WaterJump", Clip);
		Engine.Run(0.5f);
		// Within half a second the water jump must lift the shark more than 1 unit above the
		// height it had at the surface.
		Assert.True(Session.player.position.y > surface + 1);
		Engine.Run(3);
		Assert.Equal("Idle", Clip);
		Session.Hold(new Vector2(0, 1), 0.5f);
		Session.Press(Scenes.attackButton);
		Engine.Run(0.4f);
		Assert.Equal("Bite", Clip);
		// Holding forward before attacking makes the bite a lunge, with the body moving faster
		// than 2 units per second.
		Assert.True(Session.player.rigidbody.velocity.magnitude > 2);

		Engine.Run(3);
		// Bite is called directly once the lunge is over, so it must deal its 10 damage and leave
		// the Bite clip playing.
		Session.player.GetComponent<SharkController>().Bite(Scenes.lifeguard);
		Assert.Equal(10, Scenes.lifeguard.health);
		Assert.Equal("Bite", Clip);

		GameRoot.Game.ApplyDamage(Vector3.zero, GameManager.DamageType.GasTank);
		// Damage while playing the shark must play the hurt sound on the shark's own audio source.
		Assert.True(Logged("AudioSource Shark(Clone) > play once Shark Hurt"));
	}

	[Fact]
	public void TheSharkNeitherLungesNorWaterJumpsOnLand()
	{
		Play(GameManager.MapType.Daytime, true);
		// This spot is on land, and the following second lets the water state settle to false
		// before the presses.
		Session.player.position = new Vector3(0, 2.6f, -20);
		Engine.Run(1);
		Assert.False(GameRoot.Game.isPlayerInWater);

		Session.Press(Scenes.attackButton);
		Session.Press(Scenes.jumpButton);
		Engine.Run(0.4f);

		// A null clip shows that neither the attack nor the jump press started any animation.
		Assert.Null(Clip);
	}

	[Fact]
	public void TheCameraFollowsThePlayerAndADragTurnsItUntilReleased()
	{
		Play();
		Transform view = Scenes.goatCamera.transform;
		// The expected camera point is the player position plus the offset rotated by the player's
		// rotation.
		Vector3 behind = Session.player.position + Session.player.rotation * Scenes.goatCamera.positionOffset;
		Assert.Equal(0, Vector3.Distance(behind, view.position), 2);

		Input.Press(new Vector3(480, 320, 0));
		// The frame between press and move lets the press register first, so the move counts as a
		// drag from (480, 320) to (640, 320).
		Engine.Frame(Session.FrameLength);
		Input.Move(new Vector3(640, 320, 0));
		Engine.Run(0.2f);
		Assert.True(Vector3.Distance(behind, view.position) > 1);

		Input.Release();
		Engine.Run(1);
		// Once released, the camera must return to the follow point, to two decimal places, within
		// a second.
		Assert.Equal(0, Vector3.Distance(behind, view.position), 2);
	}

	[Fact]
	public void ADragAboveOrBelowTheMiddleBandDoesNotTurnTheCamera()
	{
		Play();
		Vector3 before = Scenes.goatCamera.transform.position;
		// Heights 600 and 100 lie outside the band where drags turn the camera; 320, used in the
		// previous test, lies inside it.
		foreach (float y in new float[] { 600, 100 })
		{
			Input.Press(new Vector3(480, y, 0));
			Engine.Frame(Session.FrameLength);
			Input.Move(new Vector3(640, y, 0));
			Engine.Run(0.2f);
			Input.Release();
			Engine.Frame(Session.FrameLength);
		}

		Assert.Equal(before, Scenes.goatCamera.transform.position);
	}

	[Fact]
	public void ASmoothCameraFindsTheTaggedPlayerAndEasesBehindIt()
	{
		Play();
		GoatCamera second = new GameObject("Second Camera").AddComponent<GoatCamera>();
		second.positionOffset = new Vector3(0, 3, -6);
		// Unlike the first camera test, the expected point here adds the offset without rotating
		// it.
		Vector3 behind = Session.player.position + second.positionOffset;

		Engine.Frame(Session.FrameLength);
		// No target was assigned to the new camera, so it must find the player during its first
		// frame.
		Assert.Same(Session.player, second.target);
		float first = Vector3.Distance(behind, second.transform.position);
		// After one frame the camera has started moving from the origin but has not arrived: it is
		// at least 1 unit from the point and at least 1 unit closer than the origin was.
		Assert.InRange(first, 1, Vector3.Distance(behind, Vector3.zero) - 1);

		Engine.Run(5);
		Assert.Equal(0, Vector3.Distance(behind, second.transform.position), 1);
	}
}
