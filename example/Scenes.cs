// The host's part of the engine for this example: Unity scenes are not in the first commit, so each
// scene's objects are built here in code, as the scene would hold them, and registered by index.
// Art is a blank placeholder: clips and materials have names only.
using Scripts.Ads;
using UnityEngine;

public static class Scenes
{
	#region what the host reaches for

	public static GameObject root;
	public static MenuState menu;
	public static GameObject loadingLabel;
	public static GameObject menuButtons;
	public static GameObject proWarning;
	public static UILabel musicLabel;

	#endregion

	public static void Register()
	{
		Engine.RegisterScene(0, BuildRoot);
		Engine.RegisterScene(Config.MenuLevelIndex, BuildMenu);
	}

	static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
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
		root = Make("GameRoot");
		root.AddComponent<GameRoot>();
		GameManager game = root.AddComponent<GameManager>();
		root.AddComponent<AudioSource>();
		SoundManager sound = root.AddComponent<SoundManager>();
		sound.musicClips = new AudioClip[] { new AudioClip("Beach Theme", 95), new AudioClip("Night Theme", 110) };
		sound.defaultCollisionSound = new AudioClip("Thud", 0.3f);
		AdsManager ads = root.AddComponent<AdsManager>();
		ads.adInfo = new AdSetupInfo { leadboltOfferWallId_Android = "offerwall-1001", leadboltAlertViewId_Android = "alert-2002" };
		root.AddComponent<LeaderboardManager>();
		root.AddComponent<StoreManager>();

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
		Achievement achievement = Make("Achievement " + type, root.transform).AddComponent<Achievement>();
		achievement.type = type;
		achievement.scoringObjects = new ScoringObjectType[] { kind };
		achievement.count = count;
		achievement.linkedPrefKey = pref;
		achievement.displayName = displayName;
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
		menu.hideOnLoading = new GameObject[] { menuButtons };

		loadingLabel = Label("Loading", "Loading...").gameObject;
		loadingLabel.SetActive(false);
		menu.loadingLabel = loadingLabel;

		proWarning = Label("ProWarning", "Get the full version?").gameObject;
		proWarning.SetActive(false);
		menu.proWarning = proWarning;
	}

	#endregion
}
