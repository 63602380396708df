/*
 * Runs a timed round. StartGame resets the timer, health, score and achievements, and Update
 * counts the timer down each frame, ending the round when time or health reaches zero. EndGame
 * stores a new highscore through PlayerPrefsExt and raises onGameEnd. Hits on scoring objects add
 * points and step matching achievements, raising change and completion events. Damage lowers
 * health and pushes the player away from the source. StartGame must run before isPlayerInWater is
 * read, since StartGame looks up the player's FloatInWater component.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{

    #region variables

    /// <summary>
    /// Set in StartGame and null until then.
    /// </summary>
    private FloatInWater playerFloater;

    public bool gameStarted { get; private set; }

    public bool gameEnded { get; private set; }

    public MapType selectedMap { get; private set; }

    public delegate void HitDelegate(ScoringObject objectRef, int score);

    public event HitDelegate onHitScoringObject;

    public delegate void AchievementDelegate(Achievement achievement);

    public event AchievementDelegate onAchievementChange;

    public event AchievementDelegate onAchievementComplete;

    public float timeLeft { get; private set; }

    public int score { get; private set; }

    public int highscore { get; private set; }

    public Achievement[] achievements;

    public int health { get; private set; }

    public delegate void GameEndDelegate(int finalScore);

    public event GameEndDelegate onGameEnd;

    public delegate void HealthDescreaseDelegate(int decrease, int total);

    public event HealthDescreaseDelegate onHealthDecrease;

    #endregion

    #region unity events

    void Awake()
    {
        gameStarted = false;
        gameEnded = false;
    }

    void Update()
    {
        // The timer and health checks run only while a round is active. After EndGame clears
        // gameStarted, later frames return here.
        if (!gameStarted)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            timeLeft = 0;
            EndGame();
        }

        if (health <= 0)
        {
            health = 0;
            EndGame();
        }

        // The highscore is reread from the preference store every frame of a round. GetInt stores
        // 0 as the value if none exists yet.
        highscore = PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.Highscore);
    }

    #endregion

    #region game events

    public void LoadGameLevel(int levelIdx)
    {
        Debug.Log("GameManager > LoadGameLevel(" + levelIdx + ")");
    }

    public void StartGame()
    {
        Debug.Log("GameManager > StartGame");
        // Starting again while a round is still running shows mission-end ads before the reset.
        if (gameStarted)
        {
            GameRoot.Ads.ShowMissionEndAds();
        }
        gameStarted = true;
        gameEnded = false;
        timeLeft = Config.GameplayTimer;
        health = Config.PlayerHealthAmount;
        score = 0;
        foreach (var achievement in achievements)
        {
            achievement.Reset();
        }
        playerFloater = GameRoot.Player.GetComponent<FloatInWater>();
    }

    public void EndGame()
    {
        Debug.Log("GameManager > EndGame");
        gameStarted = false;
        gameEnded = true;

        // Example: with a highscore of 120, a final score of 150 is stored. A score of 120 leaves
        // the highscore unchanged, since the comparison is strict.
        if (score > highscore)
        {
            PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.Highscore, score);
            highscore = score;
        }

        if (onGameEnd != null)
        {
            onGameEnd(score);
        }
    }

    public void HitScoringObject(ScoringObject scoringObject)
    {
        // Hits after a round ends are ignored. Hits before the first StartGame still count,
        // because Awake sets gameEnded to false.
        if (gameEnded || scoringObject == null)
        {
            return;
        }
        Debug.Log("GameManager > hit scoring object: " + scoringObject);
        var hitScore = ScoringObject.GetScoreForObject(scoringObject.objectType);
        score += hitScore;
        if (onHitScoringObject != null)
        {
            onHitScoringObject(scoringObject, hitScore);
        }
        // An achievement that lists the same object type more than once is stepped once per
        // matching entry until it completes.
        foreach (var achievement in achievements)
        {
            foreach (var objectType in achievement.scoringObjects)
            {
                if (objectType == scoringObject.objectType)
                {
                    if (achievement.complete)
                    {
                        continue;
                    }
                    achievement.Step();
                    if (onAchievementChange != null)
                    {
                        onAchievementChange(achievement);
                    }
                    // Completion reaches the leaderboard only when something is subscribed to
                    // onAchievementComplete.
                    if (achievement.complete && onAchievementComplete != null)
                    {
                        onAchievementComplete(achievement);
                        GameRoot.Leaderboard.ApplyAchievement(achievement.id);
                    }
                }
            }
        }
    }

    public enum DamageType
    {
        None,
        GasTank
    }

    public void ApplyDamage(Vector3 from, DamageType damageType)
    {
        Debug.Log("GameManager > apply damage from " + from + " type " + damageType);
        // Only GasTank deals damage, 10 points. Any other type leaves health unchanged but still
        // raises onHealthDecrease with 0 and applies the knockback.
        int hit = 0;
        switch (damageType)
        {
            case DamageType.GasTank:
                hit = 10;
                break;

            default:
                break;
        }
        health -= hit;
        // Clamped so listeners never receive a negative total. Example: health 5 hit for 10
        // becomes 0, and Update ends an active round on its next frame.
        health = health < 0 ? 0 : health;
        if (onHealthDecrease != null)
        {
            onHealthDecrease(hit, health);
        }
        // Applies an impulse along the direction from the damage source to the player, scaled by
        // Config.PlayerHitPower.
        GameRoot.Player.rigidbody.AddForce((GameRoot.Player.position - from).normalized * Config.PlayerHitPower, ForceMode.Impulse);
    }

    public void MarkAchievementComplete(string achievementId)
    {
        foreach (var achievement in achievements)
        {
            // Matches either of the two platform IDs, and every matching entry is completed.
            if (achievement.iOSIDFree == achievementId || achievement.iOSIDPro == achievementId)
            {
                achievement.DoComplete();
            }
        }
    }

    public enum MapType 
    {
        Daytime,
        Night,
        DaytimeIce,
        NightIce
    }

    public bool isPlayerInWater
    {
        get
        {
            return playerFloater.isInWater;
        }
    }

    public void SelectMap(MapType map)
    {
        this.selectedMap = map;
    }

    #endregion

}
