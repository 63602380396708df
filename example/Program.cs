// The example host: boots the game from scene 0, as Unity would, and plays one session as a player
// would; the game's log, then a summary, is the output.
// Arguments: the map (Daytime, Night, DaytimeIce, NightIce) and the player (goat or shark).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		GameManager.MapType map = args.Length > 0 ? (GameManager.MapType)Enum.Parse(typeof(GameManager.MapType), args[0], true) : GameManager.MapType.Daytime;
		Scenes.playShark = args.Length > 1 && args[1].ToLower() == "shark";
		string prefs = Path.Combine(Path.GetTempPath(), "goat-example.prefs");
		File.Delete(prefs);

		Session.Boot(prefs);
		Engine.Run(3.5f, Session.FrameLength);
		UseMenu(prefs);

		Session.Play(map);
		Session.Say("level " + Application.loadedLevel + " loaded for " + map);
		foreach (GameState.MapSpecficElements setup in Scenes.level.mapSetup)
		{
			foreach (GameObject element in setup.elements)
				Session.Say(element.name + (element.activeSelf ? " on" : " off"));
		}
		Session.Say("skybox " + RenderSettings.skybox.name + ", fog " + RenderSettings.fogStartDistance + " to " + RenderSettings.fogEndDistance);
		Engine.Frame(Session.FrameLength);
		Session.Say("round started: " + GameRoot.Game.timeLeft.ToString("F2") + " s left, timer " + Scenes.timerLabel.text + ", health " + GameRoot.Game.health + ", score " + GameRoot.Game.score);

		if (!Scenes.playShark)
			PlayGoat();

		while (!Session.RunUntil(() => GameRoot.Game.gameEnded, 60))
			Session.Say("timer " + Scenes.timerLabel.text + ", " + Scenes.timeLabel.text + ", " + Scenes.healthLabel.text);
		Engine.Frame(Session.FrameLength);
		Session.Say("round over: timer " + Scenes.timerLabel.text + ", popup " + (Scenes.endPopup.activeSelf ? "shown" : "hidden")
			+ ", best-score badge " + (Scenes.bestScoreBadge.activeSelf ? "shown" : "hidden") + ", time scale " + Time.timeScale);
		Summary(map);

		Session.Click(Scenes.level, "OnRestartLevel");
		Session.RunUntil(() => Scenes.level.isActive, 5);
		Engine.Run(2, Session.FrameLength);
		Session.Say("restarted: timer " + Scenes.timerLabel.text + ", health " + GameRoot.Game.health + ", time scale " + Time.timeScale);

		Session.Click(Scenes.level, "OnReturnToMenu");
		Session.RunUntil(() => Scenes.menu.isActive, 5);
		Session.Say("back in the menu: level " + Application.loadedLevel);
		Summary(map);

		Session.Click(Scenes.menu, "OnMusicPressed");
		Session.Play(map);
		Session.Say("a round with music off: music " + (Scenes.root.audio.isPlaying ? "playing" : "silent"));
		Session.Click(Scenes.level, "OnReturnToMenu");
		Session.RunUntil(() => Scenes.menu.isActive, 5);

		Session.Say("a new start of the game");
		Session.Boot(prefs);
		Session.Say("music label " + Scenes.musicLabel.text + ", high score " + PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.Highscore));
	}

	/// <summary>
	/// Every button of the menu but the maps.
	/// </summary>
	static void UseMenu(string prefs)
	{
		Session.Click(Scenes.menu, "OnGoProPressed");
		Session.Click(Scenes.menu, "ShowProWarning");
		Session.Say("pro warning " + (Scenes.proWarning.activeSelf ? "shown" : "hidden"));
		Session.Click(Scenes.menu, "GoPro");
		Session.Click(Scenes.menu, "CloseProWarning");
		Session.Say("pro warning " + (Scenes.proWarning.activeSelf ? "shown" : "hidden"));
		Session.Click(Scenes.menu, "OnHighscorePressed");
		Session.Click(Scenes.menu, "OnAchievementsPressed");
		Session.Say("music label " + Scenes.musicLabel.text);
		Session.Click(Scenes.menu, "OnMusicPressed");
		Session.Say("music label " + Scenes.musicLabel.text + ", prefs file " + File.ReadAllText(prefs));
		Session.Click(Scenes.menu, "OnMusicPressed");
		Session.Say("music label " + Scenes.musicLabel.text);
	}

	static void Show(string what)
	{
		Session.Say(what + ": goat at " + Session.player.position + ", " + Scenes.scoreLabel.text + ", " + Scenes.healthLabel.text);
	}

	/// <summary>
	/// Walks the beach into its people and the gas tank, then into the sea and its ring, boat and whale.
	/// </summary>
	static void PlayGoat()
	{
		Session.Drive(Scenes.beachGoer, 5);
		Show("walked into a beach goer");
		Session.Say("achievement label: " + Scenes.achievementLabel.text);
		Session.Drive(Scenes.otherBeachGoer, 5);
		Show("walked into another");
		Session.Say("achievement label: " + Scenes.achievementLabel.text + ", its pref " + PlayerPrefs.GetString("Achievement3"));
		Session.Drive(Scenes.gasTank, 8);
		Show("walked into the gas tank");
		Engine.Run(1, Session.FrameLength);
		Show("knocked back");
		Session.Drive(new Vector3(0, 0, 36), 1, 20);
		Show("swam out");
		Session.Drive(Scenes.ring, 5);
		Show("swam into the ring");
		Session.Drive(Scenes.boat, 8);
		Show("swam into the boat");
		Session.Drive(Scenes.whale, 8);
		Show("swam into the whale");
		Session.Say("action log: " + Scenes.actionLog.text.Replace("\n", " | "));
	}

	static void Summary(GameManager.MapType map)
	{
		Console.WriteLine();
		Console.WriteLine("== summary");
		Console.WriteLine("map: " + map + ", level loaded: " + Application.loadedLevel);
		Console.WriteLine("score: " + GameRoot.Game.score + ", health: " + GameRoot.Game.health + ", high score: " + PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.Highscore));
		if (Scenes.level != null)
		{
			foreach (UILabel label in new UILabel[] { Scenes.timerLabel, Scenes.scoreLabel, Scenes.timeLabel, Scenes.healthLabel, Scenes.bestLabel, Scenes.actionLog })
				Console.WriteLine("label " + label.name + ": " + label.text.Replace("\n", " | "));
			Console.WriteLine("debug HUD: " + Scenes.debugLabel.text.Replace("\n", " | "));
		}
		Console.WriteLine();
	}
}
