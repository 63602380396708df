/*
 * Drives the main menu. Each map button stores its choice in GameRoot.Game and calls LoadGame,
 * which only shows the loading label and hides the other menu objects; the scene switch happens
 * later in OnLoadingLabelShown, which picks the beach or ice level from the stored map. Other
 * buttons open the leaderboard or achievement screens, show or close the pro warning, open the pro
 * link and toggle music.
 */
using UnityEngine;

public class MenuState : StateBase {

    public GameObject loadingLabel;
    public GameObject[] hideOnLoading;

    public GameObject proWarning;

    public override void EnterState()
    {
        base.EnterState();

        Debug.Log("MenuState > enter");

        // Stops any music still playing from a game level.
        GameRoot.Sound.StopMusic();
    }

    private void LoadGame()
    {
        Debug.Log("MenuState > LoadGame()");

        this.loadingLabel.SetActive(true);

        foreach (GameObject go in this.hideOnLoading)
        {
            go.SetActive(false);
        }
    }

    public void OnLoadingLabelShown()
    {
        Debug.Log("MenuState > game level loading");

        // Daytime and Night use the beach level; every other map, including DaytimeIce and
        // NightIce, loads the ice level.
        if(GameRoot.Game.selectedMap == GameManager.MapType.Daytime || GameRoot.Game.selectedMap == GameManager.MapType.Night)
        {
            Application.LoadLevel(Config.BeachLevelIndex);
        }

        else
        {
            Application.LoadLevel(Config.IceLevelIndex);
        }
    }

    public void OnGoProPressed()
    {
        Debug.Log("MenuState > go pro pressed");

        Application.OpenURL(Config.ProVersionUrl);
    }

    public void OnHighscorePressed()
    {
        GameRoot.Leaderboard.ShowLeaderboardUI();
    }
    
    public void OnAchievementsPressed()
    {
        GameRoot.Leaderboard.ShowAchievementUI();
    }
    
    public void PlayDaytime()
    {
        GameRoot.Game.SelectMap(GameManager.MapType.Daytime);
        LoadGame();
    }

    public void PlayNight()
    {
        GameRoot.Game.SelectMap(GameManager.MapType.Night);
        LoadGame();
    }

    public void PlayDaytimeIce()
    {
        GameRoot.Game.SelectMap(GameManager.MapType.DaytimeIce);
        LoadGame();
    }

    public void PlayNightIce()
    {
        GameRoot.Game.SelectMap(GameManager.MapType.NightIce);
        LoadGame();
    }

    public void ShowProWarning()
    {
        this.proWarning.SetActive(true);
    }

    public void GoPro()
    {
        Application.OpenURL(Config.ProVersionUrl);
    }

    public void CloseProWarning()
    {
        this.proWarning.SetActive(false);
    }
    
    public void OnMusicPressed()
    {
        GameRoot.Sound.SwitchMusicState();
    }
}
