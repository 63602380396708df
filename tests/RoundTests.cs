/*
 * Follows a round from the menu pick through level load, map and player setup, the countdown, the
 * end popup, and the restart and return-to-menu buttons. The checks cover level indices, timer
 * text, time scale, score and the saved high score. RunOut steps the engine until the game reports
 * its end, then one frame more so the end-of-round UI has updated before the asserts.
 */
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
	void RunOut()
	{
		// A limit of 250 seconds leaves room for the whole 240-second round.
		Assert.True(Session.RunUntil(() => GameRoot.Game.gameEnded, 250));
		Engine.Frame(Session.FrameLength);
	}

	[Fact]
	public void PickingAMapShowsTheLoadingLabelThenLoadsItsLevel()
	{
		Boot();
		Session.Click(Scenes.menu, "PlayNightIce");

		Assert.Equal(GameManager.MapType.NightIce, GameRoot.Game.selectedMap);
		Assert.True(Scenes.loadingLabel.activeSelf);
		Assert.False(Scenes.menuButtons.activeSelf);
		// Picking a map does not change the level by itself; only OnLoadingLabelShown loads it, so
		// the loading label is visible first.
		Assert.Equal(Config.MenuLevelIndex, Application.loadedLevel);

		Session.Click(Scenes.menu, "OnLoadingLabelShown");
		Assert.Equal(Config.IceLevelIndex, Application.loadedLevel);
	}

	[Fact]
	public void NightLoadsTheBeachLevel()
	{
		Play(GameManager.MapType.Night);

		Assert.Equal(Config.BeachLevelIndex, Application.loadedLevel);
	}

	[Fact]
	public void EnteringTheLevelSetsUpItsMapPlayerAndANewRound()
	{
		Play(GameManager.MapType.NightIce);

		// In mapSetup, index 0 holds the daytime elements and index 1 the night elements used by
		// NightIce.
		GameState.MapSpecficElements day = Scenes.level.mapSetup[0], night = Scenes.level.mapSetup[1];
		Assert.All(night.elements, e => Assert.True(e.activeSelf));
		Assert.All(day.elements, e => Assert.False(e.activeSelf));
		Assert.Same(night.skyBoxMaterial, RenderSettings.skybox);
		Assert.Equal(night.linearFogEnd, RenderSettings.fogEndDistance);

		Transform player = Scenes.level.player.transform;
		Assert.Same(player, GameRoot.Player);
		Assert.Equal(0, Vector3.Distance(Scenes.level.spawnPoint.position, player.position), 1);
		Assert.Same(player, Scenes.stick.XAxisTransform);
		Assert.Same(player, Scenes.goatCamera.target);

		// A round starts at 240 seconds, and the few frames of setup may already have taken off
		// part of a second.
		Assert.InRange(GameRoot.Game.timeLeft, 239, 240);
		Assert.Equal(100, GameRoot.Game.health);
		Assert.Equal(0, GameRoot.Game.score);
		// Entering a round asks the ad wrapper to load the alert ad.
		Assert.Contains("com.unity.wrapper.LeadBoltUnity.loadAd(alert-2002)", AndroidJavaObject.calls);
		Assert.True(Scenes.root.audio.isPlaying);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheClockRunsOutEndsTheRoundSavesTheBeatenHighScoreAndPauses()
	{
		Play(GameManager.MapType.Daytime);
		Session.Drive(Scenes.beachGoer, 5);
		Engine.Run(60);
		// 240 seconds less the drive and a further minute leaves just under three minutes, shown
		// as minutes and seconds, 02:5x.
		Assert.StartsWith("02:5", Scenes.timerLabel.text);

		RunOut();

		Assert.Equal("00:00", Scenes.timerLabel.text);
		Assert.True(Scenes.endPopup.activeSelf);
		Assert.True(Scenes.bestScoreBadge.activeSelf);
		// A time scale of zero is what pauses the game after the end.
		Assert.Equal(0, Time.timeScale);
		// The beach goer's 25 beats the empty high score of 0, so it is saved and the badge shows.
		Assert.Equal(25, PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.Highscore));
		Assert.Equal("Best: 25", Scenes.bestLabel.text);
		Assert.True(Logged("AdHandlerAndroid > ShowMissionEndAds"));
	}

	[Fact]
	public void AScoreBelowTheHighScoreIsNotSavedAndGetsNoBadge()
	{
		Boot();
		// The high score is set before the round starts, so the round's 25 is lower and must leave
		// it unchanged.
		PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.Highscore, 1000);
		Session.Play(GameManager.MapType.Daytime);
		Session.Drive(Scenes.beachGoer, 5);

		RunOut();

		Assert.Equal(25, GameRoot.Game.score);
		Assert.Equal(1000, PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.Highscore));
		Assert.False(Scenes.bestScoreBadge.activeSelf);
	}

	[Fact]
	public void RestartBeginsAFreshRoundAtNormalSpeedAndTheMenuComesBack()
	{
		Play(GameManager.MapType.Daytime);
		Session.Drive(Scenes.beachGoer, 5);
		RunOut();

		Session.Click(Scenes.level, "OnRestartLevel");
		Assert.True(Session.RunUntil(() => Scenes.level.isActive, 5));
		// Restart must undo the zero time scale set when the previous round ended.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(Config.BeachLevelIndex, Application.loadedLevel);
		Assert.False(GameRoot.Game.gameEnded);
		Assert.Equal(0, GameRoot.Game.score);
		Assert.InRange(GameRoot.Game.timeLeft, 239, 240);

		Session.Click(Scenes.level, "OnReturnToMenu");
		Assert.True(Session.RunUntil(() => Scenes.menu.isActive, 5));
		Assert.Equal(Config.MenuLevelIndex, Application.loadedLevel);
		Assert.Empty(Engine.exceptions);
	}
}
