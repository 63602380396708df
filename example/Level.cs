// The example's level scenes, 2 (beach) and 3 (ice), built in code as the scenes would hold them:
// land at y 2.5 from z -30 to 30, the sea beyond it with its surface at Config.WaterLevel.
using UnityEngine;

public static partial class Scenes
{
	static void BuildLevel(GameManager.MapType firstMap, GameManager.MapType secondMap, string groundName)
	{
		// Each call makes a new physic material named after the ground, so the beach scene's
		// ground gets "Sand" and the ice scene's gets "Ice". The ground collider shares it, and
		// nothing else in this method uses it.
		PhysicMaterial groundMaterial = new PhysicMaterial(groundName);
		// The box is centred at y 2 and is 1 high, so its top is at y 2.5. It spans x -50 to 50
		// and z -30 to 30. The heights of the people, props and walk points below are measured
		// from this top.
		Box(groundName, new Vector3(0, 2, 0), new Vector3(100, 1, 60), GroundLayer).collider.sharedMaterial = groundMaterial;
		// The graveyard covers x 50 to 90 at the same top height, so it adjoins the beach at x 50.
		// It has its own layer so that the zombie spawner's mask can pick it out alone.
		Box("Graveyard", new Vector3(70, 2, 0), new Vector3(40, 1, 60), GraveyardLayer);
		// The seabed spans z 30 to 130 with its top at y -2, so it starts where the beach ends.
		Box("Seabed", new Vector3(0, -2.5f, 80), new Vector3(100, 1, 100), GroundLayer);

		// The box is centred at y 0 and is 2 × WaterLevel high, so its top lies exactly at
		// WaterLevel, the level that PlayerBody gives FloatInWater. It covers the same x and z as
		// the seabed. It is a trigger, so bodies pass into it instead of resting on it.
		water = Box("Water", new Vector3(0, 0, 80), new Vector3(100, 2 * Config.WaterLevel, 100), WaterLayer, true);
		water.tag = Config.WaterTag;
		WaterVolume waterVolume = water.AddComponent<WaterVolume>();
		// Both fields go through Set, by reflection, rather than by plain assignment, just as a
		// scene file would fill serialized fields.
		Set(waterVolume, "splashEffect", Effect("Splash"));
		Set(waterVolume, "splashSounds", new AudioClip[] { new AudioClip("Splash", 0.8f) });

		GameObject spawn = Make("SpawnPoint");
		// The shark starts in the sea at the water surface (z 40, beyond the beach edge at z 30).
		// The goat starts on the ground top at y 2.5. This reads playShark while the scene is
		// being built, so the flag must be set before the level loads.
		spawn.transform.position = playShark ? new Vector3(10, Config.WaterLevel, 40) : new Vector3(0, 2.5f, -20);

		stick = Make("Move_Turn_Joystick").AddComponent<EasyJoystick>();
		stick.speed = new Vector2(120, 5);
		jumpButton = Make("Jump Button").AddComponent<EasyButton>();
		attackButton = Make("Attack Button").AddComponent<EasyButton>();

		goatCamera = Make("Main Camera").AddComponent<GoatCamera>();
		// The camera sits 3 up and 6 behind its target and aims 1 above it.
		goatCamera.positionOffset = new Vector3(0, 3, -6);
		goatCamera.lookAtOffset = new Vector3(0, 1, 0);
		goatCamera.smoothCamera = false;
		goatCamera.cameraTouchTurnRatio = new Vector2(180, 60);

		GameObject hud = Make("HUD");
		timerLabel = Label("Timer", "{0}", hud.transform);
		timerLabel.gameObject.AddComponent<TimerLabel>();
		actionLog = Label("ActionLog", string.Empty, hud.transform);
		actionLog.gameObject.AddComponent<ActionLog>();
		achievementLabel = Label("AchievementLabel", string.Empty, hud.transform);
		// The achievement label starts inactive. DisableAfterTimeout is given 3 as its timeout.
		achievementLabel.gameObject.AddComponent<DisableAfterTimeout>().timeout = 3;
		achievementLabel.gameObject.SetActive(false);

		GameObject state = Make("GameState");
		state.AddComponent<AudioSource>();
		// level must be assigned before any Bind call below, because Bind builds its
		// PropertyReference from this field.
		level = state.AddComponent<GameState>();
		level.stateType = StateEnum.Game;
		level.spawnPoint = spawn.transform;
		// Only the chosen player prefab is built, so a goat level has no shark template, and the
		// reverse.
		level.playerPrefab = playShark ? SharkPrefab() : GoatPrefab();
		level.joystick = stick;
		level.goatCamera = goatCamera;
		level.achievementLabel = achievementLabel;
		level.defaultMapType = firstMap;

		// These three labels follow GameState members named by string. A member name that does not
		// match exists only as a string here, and no compiler checks it.
		scoreLabel = Bind("Score", "Score: {0}", "score", hud);
		timeLabel = Bind("Time", "Time: {0}", "timeLeft", hud);
		healthLabel = Bind("Health", "Health: {0}", "health", hud);
		bestLabel = Label("Best", "Best: {0}", hud.transform);
		// The best label reads the stored high score through BindPrefInt, not through a GameState
		// member.
		bestLabel.gameObject.AddComponent<BindPrefInt>().bindedKey = PlayerPrefsExt.PrefKeys.Highscore;

		endPopup = Make("EndGamePopup");
		bestScoreBadge = Make("BestScore", endPopup.transform);
		EndGamePopup popup = endPopup.AddComponent<EndGamePopup>();
		popup.bestScoreIndicator = bestScoreBadge;
		// The joystick and both buttons must already exist here, because the popup keeps
		// references to their objects.
		popup.hideWhenShown = new GameObject[] { stick.gameObject, jumpButton.gameObject, attackButton.gameObject };
		// The popup is built inactive and handed to GameState, which holds it for the end of the
		// round.
		endPopup.SetActive(false);
		level.endGamePopup = endPopup;

		// The lifeguard's box is 1.8 high and centred at y 3.4, which puts its base on the ground
		// top at 2.5. DamageManager is added after Person returns, so parentObject can point
		// ReplaceByRagdoll at it.
		lifeguard = Person("Lifeguard", new Vector3(-8, 3.4f, -4), new Vector3(0.6f, 1.8f, 0.6f)).AddComponent<DamageManager>();
		lifeguard.GetComponent<ReplaceByRagdoll>().parentObject = lifeguard;
		// The sunbather is 0.3 high at y 2.65, lying on the ground top (2.5 + 0.15).
		sunbather = Person("Sunbather", new Vector3(8, 2.65f, 0), new Vector3(0.8f, 0.3f, 1.6f));

		zombieSpawner = Make("ZombieSpawner").AddComponent<ZombieSpawner>();
		zombieSpawner.zombiePrefab = ZombiePrefab();
		// The mask holds only the graveyard layer, so zombies are never spawned on the beach's
		// ground layer.
		zombieSpawner.spawnableLayers = 1 << GraveyardLayer;
		zombieSpawner.maxZombieAmount = 2;
		zombieSpawner.spawnProbability = 0.5f;

		// The spider is 0.5 high at y 2.75, resting on the ground top. It gets a kinematic
		// rigidbody, so physics forces do not move it.
		GameObject spiderObject = Box("Spider", new Vector3(-20, 2.75f, 10), new Vector3(0.8f, 0.5f, 0.8f));
		spiderObject.AddComponent<Rigidbody>().isKinematic = true;
		spider = spiderObject.AddComponent<SpiderController>();
		// The three walk points form a triangle near the spider's start. Point places each one at
		// y 2.75, the spider's own height.
		spider.walkPoints = new Transform[] { Point(-20, 10), Point(-14, 10), Point(-17, 16) };
		spider.turnSpeed = 180;
		// The seagull follows its path by time at height 12, and the kite follows by speed at 15,
		// so the two squares do not share a height.
		seagull = Flyer("Seagull", iTweenPathFollower.FollowType.Time);
		kite = Flyer("Kite", iTweenPathFollower.FollowType.Speed);

		// The ball is 0.5 high at y 2.75, resting on the ground top.
		beachBall = Box("Beach Ball", new Vector3(3, 2.75f, -18), new Vector3(0.5f, 0.5f, 0.5f));
		beachBall.AddComponent<PlayerSound>().clips = new AudioClip[] { new AudioClip("Boing", 0.4f) };
		beachBall.AddComponent<KickOnTouch>();
		umbrella = Make("Beach Umbrella").AddComponent<Renderer>();
		// Three striped materials are handed to RandomizeMaterial for the umbrella's renderer.
		umbrella.gameObject.AddComponent<RandomizeMaterial>().materials = new Material[] { new Material("Red Stripes"), new Material("Blue Stripes"), new Material("Yellow Stripes") };
		rateButton = Make("Rate Button", hud.transform);
		// The two store buttons are tied to different platforms through PlatformSpecific: Android
		// for one, iPhone for the other.
		rateButton.AddComponent<PlatformSpecific>().platform = RuntimePlatform.Android;
		gameCenterButton = Make("Game Center Button", hud.transform);
		gameCenterButton.AddComponent<PlatformSpecific>().platform = RuntimePlatform.IPhonePlayer;
		proBadge = Make("Pro Badge", hud.transform);
		proBadge.AddComponent<HideInFree>();

		// The debug HUD is its own root object, not a child of the HUD.
		GameObject debugHud = Make("DebugHUD");
		debugLabel = Label("DebugText", string.Empty, debugHud.transform);
		debugHud.AddComponent<DebugHUD>();

		// There are two entries, in the order of the arguments. The host walks this array to
		// report which map elements are active.
		level.mapSetup = new GameState.MapSpecficElements[] { MapSetup(firstMap), MapSetup(secondMap) };

		// The beach goers are 0.4 high at y 2.7 (2.5 + 0.2), lying on the sand near the goat's
		// spawn at z -20.
		beachGoer = Scoring("Beach Goer 1", ScoringObjectType.People, new Vector3(0, 2.7f, -14), new Vector3(0.8f, 0.4f, 1.6f));
		otherBeachGoer = Scoring("Beach Goer 2", ScoringObjectType.People, new Vector3(5, 2.7f, -12), new Vector3(0.8f, 0.4f, 1.6f));
		// The ring, boat and whale lie at z 40 to 52, past the beach edge at z 30, inside the
		// water box that runs from z 30 to 130. The whale is 2 high at y 1, so it spans y 0 to 2.
		ring = Scoring("Ring", ScoringObjectType.Ring, new Vector3(0, 1.8f, 40), new Vector3(1.5f, 0.4f, 1.5f));
		boat = Scoring("Boat", ScoringObjectType.Boat, new Vector3(6, 1.8f, 46), new Vector3(2, 0.4f, 4));
		// The boat gets its own new "Wood" material instance.
		boat.collider.sharedMaterial = new PhysicMaterial("Wood");
		whale = Scoring("Whale", ScoringObjectType.Whale, new Vector3(-6, 1, 52), new Vector3(3, 2, 6));
		// There is one effect for each scoring type placed above.
		level.effects = new GameState.EffectBinding[]
		{
			new GameState.EffectBinding { objectType = ScoringObjectType.People, effect = Effect("Confetti") },
			new GameState.EffectBinding { objectType = ScoringObjectType.Ring, effect = Effect("Sparkle") },
			new GameState.EffectBinding { objectType = ScoringObjectType.Boat, effect = Effect("Wood Splinters") },
			new GameState.EffectBinding { objectType = ScoringObjectType.Whale, effect = Effect("Water Spout") },
		};

		// The tank is 0.5 high at y 2.75, on the ground top and 10 units from the goat's spawn.
		gasTank = Box("Gas Tank", new Vector3(-5, 2.75f, -10), new Vector3(0.4f, 0.5f, 0.4f));
		ExplodeOnTouch explosive = gasTank.AddComponent<ExplodeOnTouch>();
		explosive.damageType = GameManager.DamageType.GasTank;
		explosive.effect = Effect("Explosion");
	}

	/// <summary>
	/// Someone who becomes a ragdoll when the player touches them, pushed along, with a sound.
	/// </summary>
	static GameObject Person(string name, Vector3 position, Vector3 size)
	{
		// The box is a trigger on layer 0. The goat's and shark's hitLayers include layer 0, so
		// people are in reach of their attacks.
		GameObject person = Box(name, position, size, 0, true);
		person.AddComponent<Renderer>().material = new Material(name + " Clothes");
		GameObject ragdoll = Engine.Template(name + " Ragdoll");
		// The ragdoll template is put on layer 2, the layer the water volume also uses.
		ragdoll.layer = WaterLayer;
		// The drop is 0.3 - size.y / 2. For the sunbather (0.3 high) that gives 0.15, and for the
		// lifeguard (1.8 high) it gives -0.6.
		ragdoll.transform.position = new Vector3(0, 0.3f - size.y / 2, 0);
		ragdoll.AddComponent<Rigidbody>().mass = 10;
		// The solid box (0.5 × 0.3 × 1.6) is the shape of a body lying down. The radius-1 sphere
		// trigger added next is a separate, larger reach zone.
		ragdoll.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.3f, 1.6f);
		SphereCollider reach = ragdoll.AddComponent<SphereCollider>();
		reach.radius = 1;
		reach.isTrigger = true;
		ragdoll.AddComponent<Renderer>();
		ragdoll.AddComponent<RagdollInteraction>();
		// ReplaceByRagdoll gets the ragdoll template and the renderer that was added to the person
		// above.
		ReplaceByRagdoll replace = person.AddComponent<ReplaceByRagdoll>();
		replace.ragdoll = ragdoll;
		// sourceRenderer reads back the Renderer added to the person above, so that component must
		// be added before this line.
		replace.sourceRenderer = person.renderer;
		return person;
	}

	/// <summary>
	/// Scoring things lie lower than the goat, so its step rays pass over them and it bumps into them.
	/// </summary>
	static GameObject Scoring(string name, ScoringObjectType type, Vector3 position, Vector3 size)
	{
		// Scoring objects take Box's defaults: layer 0 and a solid, non-trigger collider.
		GameObject go = Box(name, position, size);
		ScoringObject scoring = go.AddComponent<ScoringObject>();
		scoring.objectType = type;
		// The effect offset is one unit above the object's position.
		scoring.effectOffset = new Vector3(0, 1, 0);
		return go;
	}

	static GameState.MapSpecficElements MapSetup(GameManager.MapType map)
	{
		// Only Night and NightIce count as night. Every other map type gets the daytime colours
		// and fog.
		bool night = map == GameManager.MapType.Night || map == GameManager.MapType.NightIce;
		return new GameState.MapSpecficElements
		{
			mapType = map,
			elements = new GameObject[] { Make(map + " Sky"), Make(map + " Props") },
			skyBoxMaterial = new Material(map + " Skybox"),
			fogColor = night ? new Color(0.05f, 0.05f, 0.2f) : new Color(0.7f, 0.8f, 0.9f),
			ambientLight = night ? new Color(0.2f, 0.2f, 0.3f) : new Color(0.9f, 0.9f, 0.8f),
			music = new AudioClip(map + " Music", 90),
			linearFogStart = night ? 10 : 40,
			linearFogEnd = night ? 60 : 200,
		};
	}

	static UILabel Bind(string name, string format, string member, GameObject hud)
	{
		UILabel label = Label(name, format, hud.transform);
		// The reference pairs the current level with a member name, so level must be set before
		// this is called.
		label.gameObject.AddComponent<BindProperty>().source = new PropertyReference(level, member);
		return label;
	}

	/// <summary>
	/// A prefab with nothing but its name, for effects.
	/// </summary>
	static GameObject Effect(string name)
	{
		return Engine.Template(name);
	}

	/// <summary>
	/// Sets a [SerializeField] field, as the scene file would.
	/// </summary>
	static void Set(object target, string field, object value)
	{
		// GetField searches public and non-public instance fields of the target's runtime type. A
		// name it cannot find gives null, and the SetValue call then throws a
		// NullReferenceException.
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
	}

	static Transform Point(float x, float z)
	{
		GameObject point = Make("Point");
		// Every point sits at y 2.75, the spider's resting height.
		point.transform.position = new Vector3(x, 2.75f, z);
		return point.transform;
	}

	/// <summary>
	/// Loops round a square in the air, in 8 seconds or at 4 units a second.
	/// </summary>
	static GameObject Flyer(string name, iTweenPathFollower.FollowType followType)
	{
		float height = followType == iTweenPathFollower.FollowType.Time ? 12 : 15;
		iTweenPath path = Make(name + " Path").AddComponent<iTweenPath>();
		// Five nodes, the last repeating the first, close a 20 × 20 square. Its perimeter is 80,
		// so a follower by time covers it in 8 s (10 units a second), and one by speed takes 80 /
		// 4 = 20 s.
		path.nodes.AddRange(new Vector3[] { new Vector3(-10, height, 0), new Vector3(10, height, 0), new Vector3(10, height, 20), new Vector3(-10, height, 20), new Vector3(-10, height, 0) });
		GameObject flyer = Make(name);
		iTweenPathFollower follower = flyer.AddComponent<iTweenPathFollower>();
		follower.pathRef = path;
		follower.followType = followType;
		// Both the time and the speed are set, and followType decides which one the follower uses.
		follower.followTime = 8;
		follower.followSpeed = 4;
		follower.easing = iTween.EaseType.linear;
		return flyer;
	}

	static GameObject ZombiePrefab()
	{
		GameObject zombie = Engine.Template("Zombie");
		// Zombies sit on the enemy layer, which both players' hitLayers include.
		zombie.layer = EnemyLayer;
		zombie.AddComponent<Rigidbody>();
		BoxCollider body = zombie.AddComponent<BoxCollider>();
		// The collider is 1.8 high with its centre at 0.9, so its base is at the zombie's pivot.
		body.center = new Vector3(0, 0.9f, 0);
		body.size = new Vector3(0.6f, 1.8f, 0.6f);
		zombie.AddComponent<DamageManager>();
		Animation animation = Clips(zombie, Loop("Zombie Walk", 1), Once("Zombie Swipe", 1), Loop("Zombie Idle", 2), Once("Zombie Hit", 0.4f), Once("Zombie Death", 1.5f));
		ZombieAI ai = zombie.AddComponent<ZombieAI>();
		// Clips registers each clip under its own name, so these lookups must use the exact names
		// passed to Loop and Once above.
		ai.walkAnimation = animation["Zombie Walk"].clip;
		ai.attackAnimations = new AnimationClip[] { animation["Zombie Swipe"].clip };
		ai.idleAnimation = animation["Zombie Idle"].clip;
		ai.hitAnimation = animation["Zombie Hit"].clip;
		ai.deathAnimation = animation["Zombie Death"].clip;
		ai.walkSpeed = 3;
		ai.attackDistance = 1;
		ai.followSoundProbabilty = 0.01f;
		ai.damageType = GameManager.DamageType.GasTank;
		// There is one sound binding for each behaviour pattern: follow, attack, hit and death.
		ai.behaviourSounds = new ZombieAI.SoundBinding[]
		{
			new ZombieAI.SoundBinding { pattern = ZombieAI.BehaviourPattern.Follow, sounds = new AudioClip[] { new AudioClip("Zombie Groan", 1.5f) } },
			new ZombieAI.SoundBinding { pattern = ZombieAI.BehaviourPattern.Attack, sounds = new AudioClip[] { new AudioClip("Zombie Snarl", 0.5f) } },
			new ZombieAI.SoundBinding { pattern = ZombieAI.BehaviourPattern.Hit, sounds = new AudioClip[] { new AudioClip("Zombie Grunt", 0.3f) } },
			new ZombieAI.SoundBinding { pattern = ZombieAI.BehaviourPattern.Death, sounds = new AudioClip[] { new AudioClip("Zombie Death Cry", 1) } },
		};
		return zombie;
	}

	#region player prefabs

	static GameObject PlayerBody(string name)
	{
		GameObject player = Engine.Template(name);
		// The goat and the shark both go through this method, so they share the player tag, the
		// player layer, buoyancy and the hurt sound.
		player.tag = Config.PlayerTag;
		player.layer = PlayerLayer;
		player.AddComponent<Rigidbody>();
		FloatInWater floater = player.AddComponent<FloatInWater>();
		// The float level is the same Config.WaterLevel that sets the top of the water box.
		floater.waterLevel = Config.WaterLevel;
		Set(floater, "rippleEffectPrefab", Effect("Ripple"));
		floater.rippleEffectInWater = true;
		player.AddComponent<Player>();
		player.AddComponent<AudioSource>();
		player.AddComponent<PlayerHurtSound>().clips = new AudioClip[] { new AudioClip(name + " Hurt", 0.5f) };
		// The particle system is added here, and each controller later fetches it with
		// GetComponent as its waterMoveEffect, so this must come before the controllers.
		player.AddComponent<ParticleSystem>();
		return player;
	}

	static GameObject GoatPrefab()
	{
		GameObject goat = PlayerBody("Goat");
		CapsuleCollider capsule = goat.AddComponent<CapsuleCollider>();
		// The capsule's centre is at half its height (0.395 of 0.79), so the capsule's bottom is
		// at the goat's pivot.
		capsule.center = new Vector3(0, 0.395f, 0);
		capsule.radius = 0.3f;
		capsule.height = 0.79f;
		Animation animation = Clips(goat, Loop("Idle", 2), Loop("Walk", 1), Loop("Swim", 1.2f), Loop("Float", 3), Once("Jump", 0.6f), Once("WaterJump", 1.5f), Once("Attack", 0.9f));

		GoatController controller = goat.AddComponent<GoatController>();
		// The goat treats both the beach ground and the graveyard as ground.
		controller.groundLayers = (1 << GroundLayer) | (1 << GraveyardLayer);
		// Layer 0 holds the people, props and scoring objects, and the enemy layer holds the
		// zombies.
		controller.hitLayers = (1 << 0) | (1 << EnemyLayer);
		controller.jumpSpeed = 20;
		controller.waterJumpSpeed = 30;
		controller.waterMoveEffect = goat.GetComponent<ParticleSystem>();
		controller.hitEffectPrefab = Effect("Hit Sparks");
		controller.animations = new GoatController.StateAnimation[]
		{
			GoatAnimation(GoatController.BehaviourPattern.Idle, animation["Idle"].clip),
			GoatAnimation(GoatController.BehaviourPattern.Walk, animation["Walk"].clip),
			GoatAnimation(GoatController.BehaviourPattern.Swim, animation["Swim"].clip),
			GoatAnimation(GoatController.BehaviourPattern.Float, animation["Float"].clip),
			GoatAnimation(GoatController.BehaviourPattern.Jump, animation["Jump"].clip),
			GoatAnimation(GoatController.BehaviourPattern.WaterJump, animation["WaterJump"].clip),
			GoatAnimation(GoatController.BehaviourPattern.Attack, animation["Attack"].clip),
		};
		return goat;
	}

	static GoatController.StateAnimation GoatAnimation(GoatController.BehaviourPattern pattern, AnimationClip clip)
	{
		// Each pattern gets a one-clip array.
		return new GoatController.StateAnimation { pattern = pattern, clips = new AnimationClip[] { clip } };
	}

	static GameObject SharkPrefab()
	{
		GameObject shark = PlayerBody("Shark");
		CapsuleCollider capsule = shark.AddComponent<CapsuleCollider>();
		capsule.radius = 0.4f;
		capsule.height = 2;
		// Direction 2 lays the capsule along the local Z axis, so the shark's 2-unit length runs
		// front to back.
		capsule.direction = 2;
		Animation animation = Clips(shark, Loop("Idle", 2), Loop("Swim", 1), Once("WaterJump", 1.5f), Once("Bite", 0.8f));

		SharkController controller = shark.AddComponent<SharkController>();
		// The shark counts only the ground layer as ground, not the graveyard.
		controller.groundLayers = 1 << GroundLayer;
		controller.hitLayers = (1 << 0) | (1 << EnemyLayer);
		controller.waterJumpSpeed = 30;
		controller.waterJumpForce = new Vector3(0, 15, 10);
		controller.swimSpeed = 1.5f;
		controller.waterMoveEffect = shark.GetComponent<ParticleSystem>();
		controller.animations = new SharkController.StateAnimation[]
		{
			SharkAnimation(SharkController.BehaviourPattern.Idle, animation["Idle"].clip),
			SharkAnimation(SharkController.BehaviourPattern.Swim, animation["Swim"].clip),
			SharkAnimation(SharkController.BehaviourPattern.WaterJump, animation["WaterJump"].clip),
			SharkAnimation(SharkController.BehaviourPattern.Attack, animation["Bite"].clip),
		};
		return shark;
	}

	static SharkController.StateAnimation SharkAnimation(SharkController.BehaviourPattern pattern, AnimationClip clip)
	{
		return new SharkController.StateAnimation { pattern = pattern, clips = new AnimationClip[] { clip } };
	}

	#endregion
}
