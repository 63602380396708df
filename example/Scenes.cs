// The host's part of the engine for this example: Unity scenes are not in the first commit, so each
// scene's objects are built here in code, as the scene would hold them, and registered by index.
// Art is a blank placeholder: clips and materials have names only.
using Scripts.Ads;
using UnityEngine;

public static partial class Scenes
{
	#region what the host reaches for

	/// <summary>
	/// Each builder below fills these fields as its scene is built, so each one holds the objects
	/// of the last scene that set it.
	/// </summary>
	public static GameObject root;
	public static MenuState menu;
	public static GameObject loadingLabel;
	public static GameObject menuButtons;
	public static GameObject proWarning;
	public static UILabel musicLabel;
	public static UnlockByStore rocketButton;
	public static UnlockByStore machineGunButton;
	public static UnlockByPref bonusButton;

	public static GameState level;
	public static EasyJoystick stick;
	public static EasyButton jumpButton;
	public static EasyButton attackButton;
	public static GoatCamera goatCamera;
	public static UILabel timerLabel;
	public static UILabel actionLog;
	public static UILabel achievementLabel;
	public static UILabel scoreLabel;
	public static UILabel timeLabel;
	public static UILabel healthLabel;
	public static UILabel bestLabel;
	public static GameObject endPopup;
	public static GameObject bestScoreBadge;
	public static GameObject water;
	public static GameObject beachGoer;
	public static GameObject otherBeachGoer;
	public static GameObject ring;
	public static GameObject boat;
	public static GameObject whale;
	public static GameObject gasTank;
	public static UILabel debugLabel;
	public static DamageManager lifeguard;
	public static GameObject sunbather;
	public static ZombieSpawner zombieSpawner;
	public static SpiderController spider;
	public static GameObject seagull;
	public static GameObject kite;
	public static GameObject beachBall;
	public static Renderer umbrella;
	public static GameObject rateButton;
	public static GameObject gameCenterButton;
	public static GameObject proBadge;

	/// <summary>
	/// The second player prefab: the shark starts at sea instead of the goat on the beach.
	/// </summary>
	public static bool playShark;

	#endregion

	#region layers

	/// <summary>
	/// These layer numbers are turned into masks with 1 &lt;&lt; layer. For example, the goat's
	/// groundLayers is (1 &lt;&lt; 8) | (1 &lt;&lt; 11).
	/// </summary>
	public const int WaterLayer = 2;
	public const int GroundLayer = 8;
	public const int PlayerLayer = 9;
	public const int EnemyLayer = 10;
	public const int GraveyardLayer = 11;

	#endregion

	public static void Register()
	{
		// Scene index 0 builds the root. The beach and ice indices share BuildLevel and differ
		// only in their two map types and ground name.
		Engine.RegisterScene(0, BuildRoot);
		Engine.RegisterScene(Config.MenuLevelIndex, BuildMenu);
		Engine.RegisterScene(Config.BeachLevelIndex, () => BuildLevel(GameManager.MapType.Daytime, GameManager.MapType.Night, "Sand"));
		Engine.RegisterScene(Config.IceLevelIndex, () => BuildLevel(GameManager.MapType.DaytimeIce, GameManager.MapType.NightIce, "Ice"));
	}

	static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// With no parent, the object is created at the scene's top level.
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// By default a box is a solid collider on layer 0.
	/// </summary>
	static GameObject Box(string name, Vector3 position, Vector3 size, int layer = 0, bool trigger = false)
	{
		GameObject go = Make(name);
		go.transform.position = position;
		go.layer = layer;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static Animation Clips(GameObject go, params AnimationClip[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (AnimationClip clip in clips)
			animation.AddClip(clip, clip.name);
		return animation;
	}

	static AnimationClip Loop(string name, float length)
	{
		// Loop and Once differ only in the wrap mode the clip is made with.
		return new AnimationClip(name, length, WrapMode.Loop);
	}

	static AnimationClip Once(string name, float length)
	{
		return new AnimationClip(name, length, WrapMode.Once);
	}

	static UILabel Label(string name, string text, Transform parent = null)
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	#region scene 0: the root

	static void BuildRoot()
	{
		// root must be assigned before MakeAchievement runs, because each achievement is created
		// as a child of root.transform.
		root = Make("GameRoot");
		root.AddComponent<GameRoot>();
		GameManager game = root.AddComponent<GameManager>();
		root.AddComponent<AudioSource>();
		SoundManager sound = root.AddComponent<SoundManager>();
		// The sound manager gets two music clips, a default collision sound, and one sound for
		// each of two physic materials, Wood and Ice.
		sound.musicClips = new AudioClip[] { new AudioClip("Beach Theme", 95), new AudioClip("Night Theme", 110) };
		sound.defaultCollisionSound = new AudioClip("Thud", 0.3f);
		sound.soundBinding = new SoundManager.MaterialSound[]
		{
			new SoundManager.MaterialSound { material = new PhysicMaterial("Wood"), sound = new AudioClip("Wood Knock", 0.4f) },
			new SoundManager.MaterialSound { material = new PhysicMaterial("Ice"), sound = new AudioClip("Ice Crack", 0.5f) },
		};
		AdsManager ads = root.AddComponent<AdsManager>();
		ads.adInfo = new AdSetupInfo { leadboltOfferWallId_Android = "offerwall-1001", leadboltAlertViewId_Android = "alert-2002" };
		root.AddComponent<LeaderboardManager>();
		root.AddComponent<StoreManager>();

		// The four achievements are built last and each keeps its own pref key, Achievement0 to
		// Achievement3.
		game.achievements = new Achievement[]
		{
			MakeAchievement("Ring Master", Achievement.AchievementType.Rings, ScoringObjectType.Ring, 3, PlayerPrefsExt.PrefKeys.Achievement0),
			MakeAchievement("Boat Breaker", Achievement.AchievementType.Boats, ScoringObjectType.Boat, 2, PlayerPrefsExt.PrefKeys.Achievement1),
			MakeAchievement("Whale Rider", Achievement.AchievementType.Whales, ScoringObjectType.Whale, 1, PlayerPrefsExt.PrefKeys.Achievement2),
			MakeAchievement("Crowd Pleaser", Achievement.AchievementType.People, ScoringObjectType.People, 2, PlayerPrefsExt.PrefKeys.Achievement3),
		};
	}

	static Achievement MakeAchievement(string displayName, Achievement.AchievementType type, ScoringObjectType kind, int count, PlayerPrefsExt.PrefKeys pref)
	{
		Achievement achievement = Make(type.ToString(), root.transform).AddComponent<Achievement>();
		achievement.type = type;
		achievement.scoringObjects = new ScoringObjectType[] { kind };
		achievement.count = count;
		achievement.linkedPrefKey = pref;
		achievement.displayName = displayName;
		// The IDs come from the lowercased type name. Achievement.AchievementType.Rings gives
		// "free.rings" and "pro.rings".
		achievement.iOSIDFree = "free." + type.ToString().ToLower();
		achievement.iOSIDPro = "pro." + type.ToString().ToLower();
		return achievement;
	}

	#endregion

	#region scene 1: the menu

	static void BuildMenu()
	{
		menu = Make("Menu").AddComponent<MenuState>();
		menu.stateType = StateEnum.Menu;

		menuButtons = Make("Buttons");
		musicLabel = Label("MusicButton", "MUSIC", menuButtons.transform);
		musicLabel.gameObject.AddComponent<MusicButton>();
		// Only the buttons group is listed for hiding while loading.
		menu.hideOnLoading = new GameObject[] { menuButtons };

		loadingLabel = Label("Loading", "Loading...").gameObject;
		// The loading label starts hidden, and the menu keeps a reference to it.
		loadingLabel.SetActive(false);
		menu.loadingLabel = loadingLabel;

		rocketButton = StoreButton("Rocket Button", StoreItemType.Rocket);
		machineGunButton = StoreButton("Machine Gun Button", StoreItemType.Unlockable_MachineGun);
		GameObject bonus = Make("Bonus Button", menuButtons.transform);
		bonus.AddComponent<UIButton>();
		bonusButton = bonus.AddComponent<UnlockByPref>();
		// The bonus button unlocks from the stored high score, with 100 as its minUnlockValue. Its
		// lock and badge are children of the button.
		bonusButton.prefKey = PlayerPrefsExt.PrefKeys.Highscore;
		bonusButton.minUnlockValue = 100;
		bonusButton.showWhenLocked = new GameObject[] { Make("Bonus Lock", bonus.transform) };
		bonusButton.showWhenUnlocked = new GameObject[] { Make("Bonus Badge", bonus.transform) };

		proWarning = Label("ProWarning", "Get the full version?").gameObject;
		// The warning starts hidden, and UseMenu shows and closes it through the menu.
		proWarning.SetActive(false);
		menu.proWarning = proWarning;
	}

	static UnlockByStore StoreButton(string name, StoreItemType item)
	{
		// menuButtons must already exist, so this can only be called from BuildMenu after that
		// group is made.
		GameObject button = Make(name, menuButtons.transform);
		UnlockByStore unlock = button.AddComponent<UnlockByStore>();
		unlock.unlockingStoreItem = item;
		// Every store button gets exactly one lock object and one icon object, named after the
		// button.
		unlock.showWhenLocked = new GameObject[] { Make(name + " Lock", button.transform) };
		unlock.showWhenUnlocked = new GameObject[] { Make(name + " Icon", button.transform) };
		return unlock;
	}

	#endregion
}
