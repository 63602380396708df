using UnityEngine;

/// <summary>
/// The start of the game: lives on scene 0's root object beside the managers, stays across level
/// loads, and hands the managers, the player and the current state to every script.
/// </summary>
public class GameRoot : MonoBehaviour
{
	#region variables

	public static GameRoot instance { get; private set; }

	public static GameManager Game { get; private set; }

	public static SoundManager Sound { get; private set; }

	public static AdsManager Ads { get; private set; }

	public static LeaderboardManager Leaderboard { get; private set; }

	public static StoreManager Store { get; private set; }

	public static Transform Player { get; private set; }

	private static StateBase state;

	#endregion

	#region unity events

	/// <summary>
	/// Runs before the managers' Awake, so SoundManager reads the saved Music pref.
	/// </summary>
	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);

		PlayerPrefsExt.LoadPrefs();

		Game = GetComponent<GameManager>();
		Sound = GetComponent<SoundManager>();
		Ads = GetComponent<AdsManager>();
		Leaderboard = GetComponent<LeaderboardManager>();
		Store = GetComponent<StoreManager>();
	}

	void Start()
	{
		Debug.Log("GameRoot > start");

		Store.LoadProductList();
		Ads.ShowStartupAds();

		Application.LoadLevel(Config.MenuLevelIndex);
	}

	#endregion

	#region public events

	public static void SetPlayer(GameObject player)
	{
		Player = player.transform;
	}

	/// <summary>
	/// Leaves the current state, unless its scene is gone, and enters the new one.
	/// </summary>
	public static void SetState(StateBase newState)
	{
		if (state != null)
		{
			state.LeaveState();
		}

		state = newState;
		Debug.Log("GameRoot > state " + newState.stateType);
		state.EnterState();
	}

	#endregion
}
