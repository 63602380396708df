/*
 * Tests the world around the player: water drag, splashes and ripples, zombie spawning and fights,
 * ragdolls made from touched or killed characters, path-walking creatures and flyers, and small
 * props. Spawned reads ZombieSpawner's private counter and list by reflection so tests can check
 * that they stay equal through deaths and despawns.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
	/// <summary>
	/// Takes a private field of the scene's spawner; an int field is returned as is, a list field
	/// as its count.
	/// </summary>
	static int Spawned(string field)
	{
		object value = typeof(ZombieSpawner).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Scenes.zombieSpawner);
		return value is int ? (int)value : ((List<GameObject>)value).Count;
	}

	[Fact]
	public void EnteringTheWaterFloatsWithWaterDragSplashesAndRipplesAndLeavingRestoresDrag()
	{
		Play();
		Session.Drive(new Vector3(-2, 0, 36), 1, 20);
		Rigidbody body = Session.player.rigidbody;

		// In water the body gets drag 1 and angular drag 1.5; leaving restores 0 and 0.05.
		Assert.Equal(1, body.drag);
		Assert.Equal(1.5f, body.angularDrag);
		Assert.NotEmpty(Session.Named("Splash(Clone)"));
		Assert.True(Logged("AudioSource > play Splash at"));
		Assert.NotEmpty(Session.Named("Ripple(Clone)"));
		Engine.Run(2.5f);
		// Ripples are removed within 2.5 seconds, while the goat floats between 1.6 and 2.7 in
		// height.
		Assert.Empty(Session.Named("Ripple(Clone)"));
		Assert.InRange(Session.player.position.y, 1.6f, 2.7f);

		Session.Press(Scenes.jumpButton);
		Assert.True(Session.RunUntil(() => !GameRoot.Game.isPlayerInWater, 3));
		Assert.Equal(0, body.drag);
		Assert.Equal(0.05f, body.angularDrag);
	}

	[Fact]
	public void WaterEnteredInTheQuietTimeAfterLoadSplashesWithoutAnEffect()
	{
		Play(GameManager.MapType.Daytime, true);

		Assert.True(GameRoot.Game.isPlayerInWater);
		Assert.True(Logged("AudioSource > play Splash at"));
		// The shark starts in water right at load; the splash sound still plays, but no splash
		// object is made.
		Assert.Empty(Session.Named("Splash(Clone)"));
	}

	[Fact]
	public void ZombiesComeFollowAttackReactAndDieToTheGoatsAttacks()
	{
		Play();
		Session.Drive(new Vector3(35, 0, 0), 1, 10);
		Session.Face(new Vector3(60, 0, 0));

		Session.Fight(30);

		Assert.True(Logged("Zombie > attack"));
		Assert.True(GameRoot.Game.health < 100);
		Assert.True(Logged("DamageManager Zombie(Clone) > hit 10, 10 left"));
		Assert.True(Logged("AudioSource Zombie(Clone) > play once Zombie Grunt"));
		Assert.True(Logged("DamageManager Zombie(Clone) > hit 10, 0 left"));
		Assert.True(Logged("DespawnOnIdle > Zombie(Clone) removed"));
		// After the fights and removals, the spawner's counter must match its list.
		Assert.Equal(Spawned("spawnTotal"), Spawned("zombies"));
	}

	[Fact]
	public void TheSpawnerCountStaysEqualToItsListThroughADeathAndADespawn()
	{
		Play();
		Session.Drive(new Vector3(35, 0, 0), 1, 10);
		Assert.True(Session.RunUntil(() => Spawned("spawnTotal") == 2, 20));
		// Once two zombies exist, spawning is switched off so the counts below change only through
		// death and despawn.
		Scenes.zombieSpawner.spawnProbability = 0;

		// 20 damage kills a zombie, and both counter and list must drop to 1 at once.
		Session.Named("Zombie(Clone)")[0].GetComponent<DamageManager>().ApplyDamage(20);
		Assert.Equal(1, Spawned("spawnTotal"));
		Assert.Equal(1, Spawned("zombies"));

		Scenes.zombieSpawner.despawnDistance = 0;
		Scenes.zombieSpawner.despawnProbability = 1;
		// A despawn distance of 0 with certain despawn makes the last zombie go within 1.5
		// seconds.
		Engine.Run(1.5f);
		Assert.Equal(0, Spawned("spawnTotal"));
		Assert.Equal(0, Spawned("zombies"));
	}

	[Fact]
	public void AZombieOutOfReachAtTheMiddleOfItsSwingMisses()
	{
		Play();
		GameObject zombie = (GameObject)Object.Instantiate(Scenes.zombieSpawner.zombiePrefab, new Vector3(0, 2.5f, -19.2f), Quaternion.identity);
		Assert.True(Session.RunUntil(() => zombie.animation.IsPlaying("Zombie Swipe"), 2));

		// Backing away for 0.6 seconds during the swing takes the goat out of reach by the middle
		// of the swing.
		Session.Hold(new Vector2(0, -1), 0.6f);

		Assert.True(Logged("Zombie > miss"));
		Assert.Equal(100, GameRoot.Game.health);
	}

	[Fact]
	public void AZombieKilledInItsSwingDoesNoHarm()
	{
		Play();
		GameObject zombie = (GameObject)Object.Instantiate(Scenes.zombieSpawner.zombiePrefab, new Vector3(0, 2.5f, -19.2f), Quaternion.identity);
		Assert.True(Session.RunUntil(() => zombie.animation.IsPlaying("Zombie Swipe"), 2));

		// Killing the zombie mid-swing must stop the swing from landing.
		zombie.GetComponent<DamageManager>().ApplyDamage(20);
		Engine.Run(0.6f);

		Assert.False(Logged("Zombie > attack"));
		Assert.Equal(100, GameRoot.Game.health);
	}

	[Fact]
	public void TouchingTheSunbatherMakesARagdollThatKicksOnceSettledThenGoes()
	{
		Play();
		Session.Drive(Scenes.sunbather, 10);
		Engine.Frame(Session.FrameLength);
		GameObject ragdoll = Session.Named("Sunbather Ragdoll(Clone)")[0];

		Assert.True(Scenes.sunbather == null);
		// The ragdoll carries the sunbather's clothes material.
		Assert.Equal("Sunbather Clothes", ragdoll.renderer.material.name);
		Assert.True(Logged("AudioSource > play Thud at (8.0, 2.7, 0.0)"));
		Engine.Run(1.5f);
		float settled = ragdoll.transform.position.y;
		Session.Drive(ragdoll.transform.position, 0.5f, 5);
		Engine.Run(0.3f);
		// Driving into the settled ragdoll must lift it more than 0.5 above where it rested.
		Assert.True(ragdoll.transform.position.y > settled + 0.5f);
		Assert.True(Session.RunUntil(() => ragdoll == null, 15));
	}

	[Fact]
	public void ARagdollPieceStillFromItsFirstFrameSettlesAndGoes()
	{
		Boot();
		GameObject piece = new GameObject("Piece");
		// A kinematic body never moves, so the piece counts as settled from its first frame and
		// goes after its 1-second timeout.
		piece.AddComponent<Rigidbody>().isKinematic = true;
		piece.AddComponent<RagdollInteraction>().despawnTimeout = 1;

		Assert.True(Session.RunUntil(() => piece == null, 3));
	}

	[Fact]
	public void ARagdollIsMadeOnceWhenADeathAndATouchComeTogether()
	{
		Play();
		Scenes.lifeguard.ApplyDamage(20);
		// The death and the touch arrive in the same frame, yet only one ragdoll may be made.
		Scenes.lifeguard.SendMessage("OnTriggerEnter", Session.player.collider);
		Engine.Frame(Session.FrameLength);

		Assert.True(Scenes.lifeguard == null);
		Assert.Single(Session.Named("Lifeguard Ragdoll(Clone)"));
	}

	[Fact]
	public void TheSpiderWalksItsPointsInALoopAndTheFlyersLoopTheirPaths()
	{
		Play();
		Transform spider = Scenes.spider.transform;
		// Points are visited in order 1, 2, 0, so the spider returns to its start and the walk
		// loops.
		foreach (Transform point in new Transform[] { Scenes.spider.walkPoints[1], Scenes.spider.walkPoints[2], Scenes.spider.walkPoints[0] })
			Assert.True(Session.RunUntil(() => Vector3.Distance(point.position, spider.position) < 0.3f, 10));

		Vector3 seagull = Scenes.seagull.transform.position, kite = Scenes.kite.transform.position;
		Engine.Run(4);
		// The seagull is over 19 units away after 4 seconds and back at its start after 8; the
		// kite needs 10 and 20.
		Assert.True(Vector3.Distance(seagull, Scenes.seagull.transform.position) > 19);
		Engine.Run(4);
		Assert.Equal(0, Vector3.Distance(seagull, Scenes.seagull.transform.position), 1);
		Engine.Run(2);
		Assert.True(Vector3.Distance(kite, Scenes.kite.transform.position) > 19);
		Engine.Run(10);
		Assert.Equal(0, Vector3.Distance(kite, Scenes.kite.transform.position), 1);
	}

	[Fact]
	public void SmallPartsPlayABumpSoundPickAMaterialAndShowByPlatform()
	{
		Play();
		Session.Drive(Scenes.beachBall, 5);

		Assert.True(Logged("AudioSource Beach Ball > play once Boing"));
		Assert.Contains(Scenes.umbrella.material, Scenes.umbrella.GetComponent<RandomizeMaterial>().materials);
		// On this platform the rate button shows, while gameCenterButton and the pro badge stay
		// hidden.
		Assert.True(Scenes.rateButton.activeSelf);
		Assert.False(Scenes.gameCenterButton.activeSelf);
		Assert.False(Scenes.proBadge.activeSelf);
	}
}
