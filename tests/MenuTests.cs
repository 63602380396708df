/*
 * Drives the main menu through its click handlers and checks what each one shows, logs and saves:
 * the pro prompt and the address it opens, the leaderboard buttons, the music toggle, and the
 * PlayerPrefsExt cache. Several tests call Boot twice in one method, so the second start reads
 * back the prefs file written during the first. That is how survival across a restart is checked
 * here.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void GoProOpensTheProAddressAndTheWarningShowsAndHides()
	{
		Boot();
		Session.Click(Scenes.menu, "OnGoProPressed");
		Session.Click(Scenes.menu, "ShowProWarning");
		Assert.True(Scenes.proWarning.activeSelf);

		Session.Click(Scenes.menu, "GoPro");
		Session.Click(Scenes.menu, "CloseProWarning");

		Assert.False(Scenes.proWarning.activeSelf);
		// OnGoProPressed and GoPro each open the same address, so exactly two matching log lines
		// are expected; any other route to that address would change the count.
		Assert.Equal(2, Engine.log.FindAll(line => line == "Application > OpenURL http://google.com").Count);
	}

	[Fact]
	public void LeaderboardAndAchievementButtonsReachTheLeaderboardManager()
	{
		Boot();
		Session.Click(Scenes.menu, "OnHighscorePressed");
		Session.Click(Scenes.menu, "OnAchievementsPressed");

		Assert.True(Logged("Leaderboard > show leaderboard not implemented"));
		Assert.True(Logged("Leaderboard > show achievements not implemented"));
	}

	[Fact]
	public void MusicButtonSwitchesAndSavesTheMusicAndARoundThenPlaysNone()
	{
		Boot();
		Assert.Equal("MUSIC: ON", Scenes.musicLabel.text);
		// Deactivating and reactivating the label lets any refresh on enable run before the click,
		// so the OFF text checked below has to come from the click itself.
		Scenes.musicLabel.gameObject.SetActive(false);
		Scenes.musicLabel.gameObject.SetActive(true);

		Session.Click(Scenes.menu, "OnMusicPressed");

		Assert.Equal("MUSIC: OFF", Scenes.musicLabel.text);
		Assert.Equal("False", PlayerPrefs.GetString("Music"));
		// Starting a round after the toggle checks that the saved OFF setting reaches both the
		// root's and the level's audio sources.
		Session.Play(GameManager.MapType.Daytime);
		Assert.False(Scenes.root.audio.isPlaying);
		Assert.False(Scenes.level.audio.isPlaying);
	}

	[Fact]
	public void MusicSavedOffSurvivesARestartAndTheGameStartsSilent()
	{
		Boot();
		Session.Click(Scenes.menu, "OnMusicPressed");

		Boot();

		Assert.False(GameRoot.Sound.isMusicEnabled);
		Assert.Equal("MUSIC: OFF", Scenes.musicLabel.text);
	}

	[Fact]
	public void PrefsAreWrittenAtOnceAndANewStartReadsThemBackAndTellsListeners()
	{
		Boot();
		PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.Highscore, 321);
		// SetInt reaches the prefs file at once, without SavePrefs, and the file stores the number
		// as a quoted string.
		Assert.Contains("\"Highscore\":\"321\"", File.ReadAllText(prefs));

		List<string> heard = new List<string>();
		PlayerPrefsExt.PrefChanged listener = (key, value) => heard.Add(key + "=" + value);
		// onPrefChanged is static, so the listener is removed in finally; otherwise it would keep
		// collecting into later tests even if Boot threw.
		PlayerPrefsExt.onPrefChanged += listener;
		try
		{
			Boot();
		}
		finally
		{
			PlayerPrefsExt.onPrefChanged -= listener;
		}

		// Loading the file on the second start raises onPrefChanged for each stored key, here
		// giving "Highscore=321".
		Assert.Contains("Highscore=321", heard);
		Assert.Equal(321, PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.Highscore));
	}

	[Fact]
	public void AMissingPrefTakesAndStoresItsDefault()
	{
		Boot();

		// A missing key returns the given default 7 and writes it back, which raw PlayerPrefs then
		// shows as the string "7".
		Assert.Equal(7, PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.BestTime, 7));
		Assert.Equal("7", PlayerPrefs.GetString("BestTime"));
	}

	[Fact]
	public void SavePrefsWritesEveryCachedValue()
	{
		Boot();
		PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.Highscore, 5);
		// This raw write bypasses the cache, which still holds 5, so SavePrefs must overwrite the
		// "0" with the cached 5.
		PlayerPrefs.SetString("Highscore", "0");

		PlayerPrefsExt.SavePrefs();

		Assert.Equal("5", PlayerPrefs.GetString("Highscore"));
	}
}
