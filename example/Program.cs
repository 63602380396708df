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
		// The map name is parsed ignoring case, and an unknown name makes Enum.Parse throw. With
		// no arguments the map is Daytime.
		GameManager.MapType map = args.Length > 0 ? (GameManager.MapType)Enum.Parse(typeof(GameManager.MapType), args[0], true) : GameManager.MapType.Daytime;
		// Only a second argument equal to "shark" in any case picks the shark, and anything else
		// plays the goat. The flag must be set before Boot, because BuildLevel reads it.
		Scenes.playShark = args.Length > 1 && args[1].ToLower() == "shark";
		string prefs = Path.Combine(Path.GetTempPath(), "goat-example.prefs");
		// The prefs file is deleted so each run starts with no stored high score or music setting.
		// File.Delete does not throw when the file is already absent.
		File.Delete(prefs);

		Session.Boot(prefs);
		// 3.5 seconds of frames pass before the menu is used.
		Engine.Run(3.5f, Session.FrameLength);
		UseMenu(prefs);

		Session.Play(map);
		Session.Say("level " + Application.loadedLevel + " loaded for " + map);
		// This reports each map setup's elements as active or not, for both maps the level
		// carries.
		foreach (GameState.MapSpecficElements setup in Scenes.level.mapSetup)
		{
			foreach (GameObject element in setup.elements)
				Session.Say(element.name + (element.activeSelf ? " on" : " off"));
		}
		Session.Say("skybox " + RenderSettings.skybox.name + ", fog " + RenderSettings.fogStartDistance + " to " + RenderSettings.fogEndDistance);
		// One frame passes so the round's start can update the timer and the bound labels before
		// they are read.
		Engine.Frame(Session.FrameLength);
		Session.Say("round started: " + GameRoot.Game.timeLeft.ToString("F2") + " s left, timer " + Scenes.timerLabel.text + ", health " + GameRoot.Game.health + ", score " + GameRoot.Game.score);

		if (Scenes.playShark)
			PlayShark();
		else
			PlayGoat();
		DragCamera();

		// Each wait that ends without the round being over logs the HUD once and waits again, so
		// the loop ends only once gameEnded is set.
		while (!Session.RunUntil(() => GameRoot.Game.gameEnded, 60))
			Session.Say("timer " + Scenes.timerLabel.text + ", " + Scenes.timeLabel.text + ", " + Scenes.healthLabel.text);
		// One more frame runs before the popup, the badge and the time scale are read.
		Engine.Frame(Session.FrameLength);
		Session.Say("round over: timer " + Scenes.timerLabel.text + ", popup " + (Scenes.endPopup.activeSelf ? "shown" : "hidden")
			+ ", best-score badge " + (Scenes.bestScoreBadge.activeSelf ? "shown" : "hidden") + ", time scale " + Time.timeScale);
		Summary(map);

		// The restart and return handlers are invoked by name, the way a UI button would call
		// them. Each wait is capped at 5.
		Session.Click(Scenes.level, "OnRestartLevel");
		Session.RunUntil(() => Scenes.level.isActive, 5);
		Engine.Run(2, Session.FrameLength);
		Session.Say("restarted: timer " + Scenes.timerLabel.text + ", health " + GameRoot.Game.health + ", time scale " + Time.timeScale);

		Session.Click(Scenes.level, "OnReturnToMenu");
		Session.RunUntil(() => Scenes.menu.isActive, 5);
		Session.Say("back in the menu: level " + Application.loadedLevel);
		// The second summary runs after the level is left. Summary prints the level labels only
		// when Scenes.level is not null.
		Summary(map);

		// Toggling music here, after UseMenu's two toggles, leaves it off for the next round,
		// which the following line reports.
		Session.Click(Scenes.menu, "OnMusicPressed");
		Session.Play(map);
		Session.Say("a round with music off: music " + (Scenes.root.audio.isPlaying ? "playing" : "silent"));
		Session.Click(Scenes.level, "OnReturnToMenu");
		Session.RunUntil(() => Scenes.menu.isActive, 5);

		Session.Say("a new start of the game");
		// Booting again with the same prefs file shows which values the previous session stored:
		// the music setting, the high score and the bonus unlock.
		Session.Boot(prefs);
		Session.Say("music label " + Scenes.musicLabel.text + ", high score " + PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.Highscore)
			+ ", bonus button " + (Scenes.bonusButton.GetComponent<UIButton>().isEnabled ? "enabled" : "disabled") + "; " + Locked(Scenes.rocketButton) + ", " + Locked(Scenes.machineGunButton));

		Session.Say("ads turned off");
		GameRoot.Ads.disableAds = true;
		// The Android object call count is taken before the round, so the printed difference
		// counts only the calls made with ads disabled.
		int calls = AndroidJavaObject.calls.Count;
		Session.Play(map);
		GameRoot.Ads.ShowPauseGameAds();
		Session.Say("calls to LeadBolt since: " + (AndroidJavaObject.calls.Count - calls));
	}

	/// <summary>
	/// Every button of the menu but the maps.
	/// </summary>
	static void UseMenu(string prefs)
	{
		Session.Click(Scenes.menu, "OnGoProPressed");
		// ShowProWarning opens the warning and CloseProWarning hides it, and each state is logged.
		Session.Click(Scenes.menu, "ShowProWarning");
		Session.Say("pro warning " + (Scenes.proWarning.activeSelf ? "shown" : "hidden"));
		Session.Click(Scenes.menu, "GoPro");
		Session.Click(Scenes.menu, "CloseProWarning");
		Session.Say("pro warning " + (Scenes.proWarning.activeSelf ? "shown" : "hidden"));
		Session.Click(Scenes.menu, "OnHighscorePressed");
		Session.Click(Scenes.menu, "OnAchievementsPressed");
		Session.Say("music label " + Scenes.musicLabel.text);
		// Music is toggled twice, ending as it began. The prefs file is printed between the two
		// toggles to show the stored setting.
		Session.Click(Scenes.menu, "OnMusicPressed");
		Session.Say("music label " + Scenes.musicLabel.text + ", prefs file " + File.ReadAllText(prefs));
		Session.Click(Scenes.menu, "OnMusicPressed");
		Session.Say("music label " + Scenes.musicLabel.text);
		UseStore();
	}

	static string Locked(UnlockByStore button)
	{
		// Index 0 is always present for the buttons built in BuildMenu and StoreButton, since each
		// gets a one-element showWhenUnlocked array. An empty array would throw here.
		return button.name + (button.isLocked ? " locked" : " unlocked") + (button.showWhenUnlocked[0].activeSelf ? " (icon shown)" : " (lock shown)");
	}

	/// <summary>
	/// The store's buttons, a purchase of the virtual item, a restore, and the ads beside the ones the
	/// game shows itself.
	/// </summary>
	static void UseStore()
	{
		Session.Say("product list " + (GameRoot.Store.productListReady ? "ready" : "not ready") + "; " + Locked(Scenes.rocketButton) + ", " + Locked(Scenes.machineGunButton)
			+ ", bonus button " + (Scenes.bonusButton.GetComponent<UIButton>().isEnabled ? "enabled" : "disabled"));
		Session.Click(Scenes.rocketButton, "OnClick");
		Session.Click(Scenes.machineGunButton, "OnClick");
		Session.Say(Locked(Scenes.rocketButton) + ", " + Locked(Scenes.machineGunButton));
		Session.Say("StoreManager.Purchase(Unlockable_MachineGun)");
		// A frame after the purchase lets the buttons refresh before their lock state is printed
		// again.
		GameRoot.Store.Purchase(StoreItemType.Unlockable_MachineGun);
		Engine.Frame(Session.FrameLength);
		Session.Say(Locked(Scenes.rocketButton) + ", " + Locked(Scenes.machineGunButton));
		Session.Say("StoreManager.RestorePurchase()");
		GameRoot.Store.RestorePurchase();
		Session.Say("AdsManager.ShowPauseGameAds()");
		GameRoot.Ads.ShowPauseGameAds();
	}

	static void Show(string what)
	{
		// Each report joins the player's position with the score and health label texts.
		Session.Say(what + ": player at " + Session.player.position + ", " + Scenes.scoreLabel.text + ", " + Scenes.healthLabel.text);
	}

	/// <summary>
	/// Walks the beach into its people and the gas tank, then into the sea and its ring, boat and whale.
	/// </summary>
	static void PlayGoat()
	{
		// The beach ball is driven into first, then the umbrella, store buttons and pro badge are
		// reported.
		Session.Drive(Scenes.beachBall, 5);
		Session.Say("umbrella " + Scenes.umbrella.material.name + "; rate button " + (Scenes.rateButton.activeSelf ? "shown" : "hidden")
			+ ", game center button " + (Scenes.gameCenterButton.activeSelf ? "shown" : "hidden") + ", pro badge " + (Scenes.proBadge.activeSelf ? "shown" : "hidden"));
		Session.Drive(Scenes.beachGoer, 5);
		Show("walked into a beach goer");
		Session.Say("achievement label: " + Scenes.achievementLabel.text);
		Session.Drive(Scenes.otherBeachGoer, 5);
		Show("walked into another");
		// After the second beach goer the achievement label and the stored pref "Achievement3" are
		// printed. In BuildRoot that pref key belongs to the "Crowd Pleaser" achievement, which
		// counts 2 people.
		Session.Say("achievement label: " + Scenes.achievementLabel.text + ", its pref " + PlayerPrefs.GetString("Achievement3"));
		Session.Drive(Scenes.gasTank, 8);
		Show("walked into the gas tank");
		Engine.Run(1, Session.FrameLength);
		Show("knocked back");
		Session.Press(Scenes.jumpButton);
		Engine.Run(0.4f, Session.FrameLength);
		// The wait of 0.4 s is shorter than the 0.6 s jump clip, so the jump should still be
		// playing when it is reported.
		Show("jumped: " + Session.player.animation.clipName);
		Engine.Run(1.5f, Session.FrameLength);
		Show("landed: " + Session.player.animation.clipName);

		// The target (-8, -5) is one unit short of the lifeguard at (-8, -4). Facing it lets the
		// attacks land.
		Session.Drive(new Vector3(-8, 0, -5), 0.2f, 10);
		Session.Face(Scenes.lifeguard.transform.position);
		for (int i = 0; i < 2; i++)
		{
			Session.Press(Scenes.attackButton);
			// Each pass waits 0.5 + 0.6 = 1.1 s, longer than the 0.9 s attack clip, so the second
			// press comes after the first attack has finished.
			Engine.Run(0.5f, Session.FrameLength);
			Session.Say("attacking: " + Session.player.animation.clipName + ", lifeguard health " + Scenes.lifeguard.health);
			Engine.Run(0.6f, Session.FrameLength);
			Session.Say("attacked: " + Session.player.animation.clipName + ", lifeguard health " + Scenes.lifeguard.health);
		}

		TouchSunbather();
		FightZombies();
		WatchMovers();

		// z 36 is past the beach edge at z 30, so the goat ends up in the water box. The splash
		// and ripple clones are counted there.
		Session.Drive(new Vector3(-2, 0, 36), 1, 20);
		Show("in the water: " + Session.player.animation.clipName + ", capsule along " + ((CapsuleCollider)Session.player.collider).direction
			+ ", drag " + Session.player.rigidbody.drag + " and " + Session.player.rigidbody.angularDrag + ", " + Session.Named("Splash(Clone)").Count + " splash, " + Session.Named("Ripple(Clone)").Count + " ripple");
		Engine.Run(2.5f, Session.FrameLength);
		Show("floating: " + Session.Named("Ripple(Clone)").Count + " ripple");
		Session.Drive(Scenes.ring, 5);
		Show("swam into the ring");
		Session.Drive(Scenes.boat, 8);
		Show("swam into the boat");
		Session.Drive(Scenes.whale, 8);
		Show("swam into the whale");
		Session.Drive(new Vector3(0, 0, 60), 1, 10);
		// The stick is pushed straight ahead for 0.5 s to read the swim clip's playback speed, and
		// then released.
		Scenes.stick.Push(new Vector2(0, 1));
		Engine.Run(0.5f, Session.FrameLength);
		Show("swimming: " + Session.player.animation.clipName + " at speed " + Session.player.animation["Swim"].speed);
		Scenes.stick.Release();
		Engine.Frame(Session.FrameLength);
		Show("let go of the stick: " + Session.player.animation.clipName);
		Session.Press(Scenes.jumpButton);
		// These waits bound the jump: at most 3 to leave the water and at most 3 to fall back in,
		// then 3 s to settle.
		Session.RunUntil(() => !GameRoot.Game.isPlayerInWater, 3);
		Show("jumped out of the water: " + Session.player.animation.clipName + ", capsule along " + ((CapsuleCollider)Session.player.collider).direction + ", drag " + Session.player.rigidbody.drag);
		Session.RunUntil(() => GameRoot.Game.isPlayerInWater, 3);
		Engine.Run(3, Session.FrameLength);
		Show("back in the water: " + Session.player.animation.clipName + ", capsule along " + ((CapsuleCollider)Session.player.collider).direction);
		// Newlines in the log are turned into " | " so it prints on one line.
		Session.Say("action log: " + Scenes.actionLog.text.Replace("\n", " | "));
	}

	/// <summary>
	/// The sunbather becomes a ragdoll; once it has settled, a touch kicks it, and later it goes.
	/// </summary>
	static void TouchSunbather()
	{
		Session.Drive(Scenes.sunbather, 10);
		Engine.Frame(Session.FrameLength);
		// The ragdoll clone is found by name. If none exists, index 0 throws.
		GameObject ragdoll = Session.Named("Sunbather Ragdoll(Clone)")[0];
		Session.Say("sunbather replaced by its ragdoll at " + ragdoll.transform.position);
		Engine.Run(1.5f, Session.FrameLength);
		Session.Say("ragdoll settled at " + ragdoll.transform.position);
		// The goat is driven onto the settled ragdoll's own position to kick it.
		Session.Drive(ragdoll.transform.position, 0.5f, 5);
		Engine.Run(0.3f, Session.FrameLength);
		Session.Say("ragdoll kicked to " + ragdoll.transform.position);
		Session.Drive(new Vector3(20, 0, 0), 1, 10);
		// The goat moves away to x 20, then waits up to 15 for the ragdoll object to compare equal
		// to null.
		Session.RunUntil(() => ragdoll == null, 15);
		Session.Say("ragdoll " + (ragdoll == null ? "gone" : "still there"));
	}

	/// <summary>
	/// Waits near the graveyard for the zombies.
	/// </summary>
	static void FightZombies()
	{
		// x 35 is 15 short of the graveyard's edge at x 50. The goat waits there facing +x, toward
		// the spawning ground.
		Session.Drive(new Vector3(35, 0, 0), 1, 10);
		Session.Face(new Vector3(60, 0, 0));
		Session.Fight(40);
		// The zombie clones are counted by name after the fight.
		Show("fought the zombies: " + Session.Named("Zombie(Clone)").Count + " about");
	}

	static void WatchMovers()
	{
		// Three samples 2 s apart are taken. That is less than one 8 s seagull lap, so the
		// positions differ between lines.
		for (int i = 0; i < 3; i++)
		{
			Session.Say("spider at " + Scenes.spider.transform.position + ", seagull at " + Scenes.seagull.transform.position + ", kite at " + Scenes.kite.transform.position);
			Engine.Run(2, Session.FrameLength);
		}
	}

	/// <summary>
	/// Swims, jumps, lunges and bites.
	/// </summary>
	static void PlayShark()
	{
		Engine.Run(1, Session.FrameLength);
		// Half right and full forward make the shark swim while turning, and its facing angle is
		// printed after 2 s.
		Scenes.stick.Push(new Vector2(0.5f, 1));
		Engine.Run(2, Session.FrameLength);
		Show("swimming and turning: " + Session.player.animation.clipName + ", facing " + Session.player.eulerAngles.y.ToString("F0"));
		Scenes.stick.Release();
		Engine.Frame(Session.FrameLength);
		Session.Press(Scenes.jumpButton);
		Engine.Run(0.5f, Session.FrameLength);
		Show("water jump: " + Session.player.animation.clipName);
		Engine.Run(3, Session.FrameLength);
		Show("back in the water: " + Session.player.animation.clipName);
		Session.Hold(new Vector2(0, 1), 0.5f);
		Show("swam on: " + Session.player.animation.clipName);
		Session.Press(Scenes.attackButton);
		Engine.Run(0.4f, Session.FrameLength);
		Show("lunge: " + Session.player.animation.clipName + ", speed " + Session.player.rigidbody.velocity.magnitude.ToString("F1"));
		Engine.Run(3, Session.FrameLength);
		// Bite is called directly on the lifeguard rather than through a collision.
		Session.player.GetComponent<SharkController>().Bite(Scenes.lifeguard);
		Engine.Frame(Session.FrameLength);
		Session.Say("bit the lifeguard: health " + Scenes.lifeguard.health + ", " + Session.player.animation.clipName);
	}

	/// <summary>
	/// A finger drags across the middle of the screen, then lets go.
	/// </summary>
	static void DragCamera()
	{
		Transform view = Scenes.goatCamera.transform;
		Session.Say("camera at " + view.position + " behind " + Session.player.position);
		Input.Press(new Vector3(480, 320, 0));
		// The finger moves from x 480 to 640 in steps of 20, which is 9 moves with one frame after
		// each.
		for (int x = 480; x <= 640; x += 20)
		{
			Input.Move(new Vector3(x, 320, 0));
			Engine.Frame(Session.FrameLength);
		}
		Session.Say("camera dragged to " + view.position);
		Input.Release();
		// After the finger is released, 1 s runs before the camera's position is read again.
		Engine.Run(1, Session.FrameLength);
		Session.Say("camera sprang back to " + view.position);
	}

	static void Summary(GameManager.MapType map)
	{
		Console.WriteLine();
		Console.WriteLine("== summary");
		// This uses the same high-score pref key that BuildLevel binds to the Best label.
		Console.WriteLine("map: " + map + ", level loaded: " + Application.loadedLevel);
		Console.WriteLine("score: " + GameRoot.Game.score + ", health: " + GameRoot.Game.health + ", high score: " + PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.Highscore));
		// The labels belong to the level scene, so they are printed only while Scenes.level is not
		// null.
		if (Scenes.level != null)
		{
			foreach (UILabel label in new UILabel[] { Scenes.timerLabel, Scenes.scoreLabel, Scenes.timeLabel, Scenes.healthLabel, Scenes.bestLabel, Scenes.actionLog })
				Console.WriteLine("label " + label.name + ": " + label.text.Replace("\n", " | "));
			Console.WriteLine("debug HUD: " + Scenes.debugLabel.text.Replace("\n", " | "));
		}
		Console.WriteLine();
	}
}
