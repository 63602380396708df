/*
 * Sets up a play level and connects it to the shared game manager. Awake hides every map's
 * elements, then enables only the selected map's set (taken from GameRoot when present, else
 * defaultMapType), applies its skybox, ambient light and fog, and spawns the player with joystick
 * and camera aimed at it. EnterState registers that player, starts the game and subscribes
 * handlers that spawn hit effects, show achievement progress and open the end popup; OnDisable
 * removes them. The read-only properties serve score, time and health to UI bindings, with
 * fallbacks when no GameRoot exists.
 */
using UnityEngine;
using System;

public class GameState : StateBase
{
	[Serializable]
	public class AchievementBinding
	{
		public Achievement.AchievementType type;
		public GameObject visuals;
	}
	
	/// <summary>
	/// Maps a scoring object type to the effect prefab spawned on a hit; only the first matching
	/// entry is used.
	/// </summary>
	[Serializable]
	public class EffectBinding
	{
		public ScoringObjectType objectType;
		public GameObject effect;
	}

	/// <summary>
	/// One entry per map: the objects to enable and the render settings ApplyMapSetup copies when
	/// this mapType is chosen.
	/// </summary>
	[Serializable]
	public class MapSpecficElements
	{
		public GameManager.MapType mapType;
		public GameObject[] elements;
		public Material skyBoxMaterial;
		public Color fogColor;
		public Color ambientLight;
		
		public AudioClip music;
		
		/// <summary>
		/// Copied to the RenderSettings fog distances, which Unity applies in linear fog mode.
		/// </summary>
		public float linearFogStart;
		public float linearFogEnd;
		public Material skyboxMaterial;
	}
	
    public Transform spawnPoint;
    public GameObject playerPrefab;

    public GameObject player { get; private set; }


    public EasyJoystick joystick;
    public GoatCamera goatCamera;

    public EffectBinding[] effects;
    public UILabel achievementLabel;
    public GameObject endGamePopup;
	/// <summary>
	/// Static so other components can reach the tagged water object; null when nothing carries the
	/// tag.
	/// </summary>
	public static GameObject waterVolume {get;private set;}

    public MapSpecficElements[] mapSetup;
    public GameManager.MapType defaultMapType;

    private void Awake()
    {
		waterVolume = GameObject.FindGameObjectWithTag(Config.WaterTag);
		
		// Disabling every map's objects first means only the chosen map's set is active once
		// ApplyMapSetup runs.
		foreach (MapSpecficElements mapElements in mapSetup)
		{
			foreach(GameObject e  in mapElements.elements)
			{
				e.SetActive(false);
			}
		}

        // With no GameRoot, such as when the level is opened on its own, defaultMapType decides
        // the map.
        GameManager.MapType map = this.defaultMapType;
        if(GameRoot.instance != null)
        {
            map = GameRoot.Game.selectedMap;
        }
        
        ApplyMapSetup(map);
        
        InstantiatePlayer(playerPrefab);
		
		// This object's audio stops when there is no GameRoot, when music is off, or in the
		// editor; otherwise it keeps playing.
		if(GameRoot.instance == null)
		{
			this.audio.Stop();
		}
		
		else if(!GameRoot.Sound.isMusicEnabled ||  Application.isEditor)
		{
			this.audio.Stop();
		}
    }
    
    /// <summary>
    /// Applies the first entry whose mapType matches; with no match nothing is enabled and
    /// RenderSettings keep the scene's values.
    /// </summary>
    void ApplyMapSetup(GameManager.MapType mapType)
    {
        foreach (MapSpecficElements mapElements in mapSetup)
        {
            if(mapElements.mapType == mapType)
            {
                foreach(GameObject e in mapElements.elements)
                {
                    e.SetActive(true);
                }
                
                RenderSettings.skybox = mapElements.skyBoxMaterial;
                RenderSettings.ambientLight = mapElements.ambientLight;
                
                RenderSettings.fogColor = mapElements.fogColor;
                RenderSettings.fogStartDistance = mapElements.linearFogStart;
                RenderSettings.fogEndDistance = mapElements.linearFogEnd;
                
                break;
            }
        }
    }
    
    void InstantiatePlayer(GameObject prefab)
    {
        // SetActive(true) makes the copy run even if the prefab is stored inactive.
        player = (GameObject)Instantiate(prefab, spawnPoint.position, spawnPoint.rotation);
        player.SetActive(true);
        
        // Both joystick axes drive the same player transform.
        joystick.XAxisTransform = player.transform;
        joystick.YAxisTransform = player.transform;
        
        goatCamera.target = player.transform;
    }

    /// <summary>
    /// Relies on Awake having created player; handlers are attached after StartGame, so they only
    /// see events raised after that call.
    /// </summary>
    public override void EnterState()
    {
        base.EnterState();
        
        GameRoot.SetPlayer(player);
        
        GameRoot.Game.StartGame();
        GameRoot.Game.onHitScoringObject += HandleonHitScoringObject;
        GameRoot.Game.onGameEnd += HandleonGameEnd;
        GameRoot.Game.onAchievementChange += HandleonAchievementChange;
        GameRoot.Game.onAchievementComplete += HandleonAchievementComplete;

        GameRoot.Ads.ShowMissionStartAds();
        GameRoot.Sound.PlayMusic();
    }
    
    void HandleonHitScoringObject (ScoringObject objectRef, int score)
    {
        foreach(EffectBinding eb in effects)
        {
            if(eb.objectType == objectRef.objectType)
            {
                GameObject eff = (GameObject)Instantiate(eb.effect, objectRef.transform.position, objectRef.transform.rotation);
                // The offset is rotated into the object's frame, so (0,1,0) on an unrotated object
                // lifts the effect one unit.
                eff.transform.position += objectRef.transform.rotation*objectRef.effectOffset;
                Debug.Log("GameState > add effect: "+eff.name+" at "+eff.transform.position);
                break;
            }
        }
    }

    void HandleonAchievementComplete (Achievement achievement)
    {
        // The label needs a DisableAfterTimeout component, whose Reset is called on every new
        // message.
        this.achievementLabel.text = string.Format("{0} Complete!", achievement.displayName);
        this.achievementLabel.gameObject.SetActive(true);
        this.achievementLabel.GetComponent<DisableAfterTimeout>().Reset();
    }

    void HandleonAchievementChange (Achievement achievement)
    {
        // Shows progress as, for example, "Name: 2/5" from progress and count.
        this.achievementLabel.text = string.Format("{0}: {1}/{2}", achievement.displayName, achievement.progress, achievement.count);
        this.achievementLabel.gameObject.SetActive(true);
        this.achievementLabel.GetComponent<DisableAfterTimeout>().Reset();
    }

    void HandleonGameEnd (int finalScore)
    {
        Debug.Log("GameState > game ended");

        GameRoot.Ads.ShowMissionEndAds();

        this.endGamePopup.SetActive(true);
    }

    /// <summary>
    /// Unsubscribing stops the manager from calling into this state after it is disabled; skipped
    /// when no GameRoot exists.
    /// </summary>
    void OnDisable()
    {
        if(GameRoot.instance != null)
        {
            GameRoot.Game.onHitScoringObject -= HandleonHitScoringObject;
            GameRoot.Game.onGameEnd -= HandleonGameEnd;
            GameRoot.Game.onAchievementChange -= HandleonAchievementChange;
            GameRoot.Game.onAchievementComplete -= HandleonAchievementComplete;
        }
    }

    public void OnRestartLevel()
    {
        // Reloads the current scene, so Awake rebuilds the map and player from scratch.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void OnReturnToMenu()
    {
        Application.LoadLevel(Config.MenuLevelIndex);
    }

    public int highScore
    {
        get
        {
            // Reads the stored high score, or 0 when none is saved.
            return PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.Highscore, 0);
        }
    }

    public int score {
        get {
            return (GameRoot.instance != null ? GameRoot.Game.score : 0);
        }
        set {
        }
    }

    public string timeLeft {
        get {
            float time = (GameRoot.instance != null ? GameRoot.Game.timeLeft : 0f);
            // For 125.7 seconds: minutes is 2, seconds floor(5.7) is 5, giving "02:05"; with no
            // GameRoot it shows "00:00".
            int minutes = Mathf.FloorToInt (time / 60F);
            int seconds = Mathf.FloorToInt (time - minutes * 60);
            return minutes.ToString("D2") + ":" + seconds.ToString("D2");
        }
        set {
        }
    }

    public int health {
        get {
            // Without GameRoot it reports full health from Config.
            return (GameRoot.instance != null ? GameRoot.Game.health : Config.PlayerHealthAmount);
        }
        set {
        }
    }
    
    public void AddParticle()
    {
    }
	
	public override void LeaveState ()
	{
		// Stops the music that EnterState started.
		base.LeaveState ();
		GameRoot.Sound.StopMusic();
	}
}
