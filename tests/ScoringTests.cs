/*
 * Checks how scoring objects feed the score, the three-line action log, achievements and their
 * saved flags. It also checks how gas-tank damage lowers health, pushes the player and ends a
 * round at zero. Some tests score by driving the player into objects; others call HitScoringObject
 * or ApplyDamage on GameRoot.Game directly to skip movement.
 */
using UnityEngine;
using Xunit;

public class ScoringTests : GameTest
{
	static ScoringObject Scoring(GameObject go)
	{
		return go.GetComponent<ScoringObject>();
	}

	[Fact]
	public void WalkingIntoScoringThingsScoresStepsAndCompletesTheirAchievement()
	{
		Play();
		Session.Drive(Scenes.beachGoer, 5);

		Assert.Equal(25, GameRoot.Game.score);
		Assert.Equal("Beach Goer +25", Scenes.actionLog.text);
		// Crowd Pleaser needs two beach goers, so one hit shows 1/2; the second hit completes it
		// and saves "Achievement3".
		Assert.Equal("Crowd Pleaser: 1/2", Scenes.achievementLabel.text);
		Assert.Contains(Engine.sceneObjects, go => go.name == "Confetti(Clone)" && go.transform.position == new Vector3(0, 3.7f, -14));

		Session.Drive(Scenes.otherBeachGoer, 5);

		Assert.Equal(50, GameRoot.Game.score);
		Assert.Equal("Crowd Pleaser Complete!", Scenes.achievementLabel.text);
		Assert.Equal("True", PlayerPrefs.GetString("Achievement3"));
		Assert.True(Logged("Leaderboard > apply achievement free.people"));
	}

	[Fact]
	public void TheActionLogKeepsTheLastThreeHits()
	{
		Play();
		// Four hits in a row: the log keeps only the latest three, newest last and joined by
		// newlines, so the ring drops out.
		foreach (GameObject go in new GameObject[] { Scenes.ring, Scenes.boat, Scenes.whale, Scenes.beachGoer })
			GameRoot.Game.HitScoringObject(Scoring(go));

		Assert.Equal("Boat +50\nWhale +100\nBeach Goer +25", Scenes.actionLog.text);
	}

	[Fact]
	public void OnlyAFastBodyNearThePlayerScoresForIt()
	{
		Play();
		GameObject crate = new GameObject("Crate");
		crate.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
		crate.AddComponent<Rigidbody>().useGravity = false;

		foreach (GameObject target in new GameObject[] { Scenes.beachGoer, Scenes.whale, Scenes.otherBeachGoer })
		{
			// Each crate starts 3 units to the -x side of its target and moves toward it along +x;
			// the slow crate gets 20 seconds, the fast ones half a second.
			crate.transform.position = target.transform.position + new Vector3(-3, 0, 0);
			crate.rigidbody.velocity = new Vector3(target == Scenes.beachGoer ? 0.2f : 8, 0, 0);
			Engine.Run(target == Scenes.beachGoer ? 20 : 0.5f);
		}

		// Only the beach goer's entry may appear, so neither the whale nor the other beach goer
		// scored.
		Assert.Equal("Beach Goer +25", Scenes.actionLog.text);
	}

	[Fact]
	public void AnAchievementCompletedInAnEarlierRoundComesBackCompleteAndStepsNoMore()
	{
		Play();
		Session.Drive(Scenes.beachGoer, 5);
		Session.Drive(Scenes.otherBeachGoer, 5);

		Session.Click(Scenes.level, "OnRestartLevel");
		Session.RunUntil(() => Scenes.level.isActive, 5);
		Achievement people = GameRoot.Game.achievements[3];
		Assert.True(people.complete);
		// After the restart, achievement 3 is reloaded as complete from its saved flag, so a
		// further beach goer hit must not raise progress past 2.
		GameRoot.Game.HitScoringObject(Scoring(Scenes.beachGoer));

		Assert.Equal(2, people.progress);
		// Completion was reported once over both rounds, not again on the new hit.
		Assert.Single(Engine.log.FindAll(line => line.Contains("apply achievement free.people")));
	}

	[Fact]
	public void MarkAchievementCompleteFindsAnAchievementByEitherId()
	{
		Play();
		GameRoot.Game.MarkAchievementComplete("free.rings");
		// Either id form finds its achievement; the saved key follows the index, so index 1 writes
		// Achievement1, as index 3 writes Achievement3.
		GameRoot.Game.MarkAchievementComplete("pro.boats");

		Assert.True(GameRoot.Game.achievements[0].complete);
		Assert.True(GameRoot.Game.achievements[1].complete);
		Assert.False(GameRoot.Game.achievements[2].complete);
		Assert.Equal("True", PlayerPrefs.GetString("Achievement1"));
	}

	[Fact]
	public void HitsAfterTheEndScoreNothing()
	{
		Play();
		Session.RunUntil(() => GameRoot.Game.gameEnded, 250);

		GameRoot.Game.HitScoringObject(Scoring(Scenes.whale));

		// No points were scored before the end, so a score of 0 shows the whale hit after the end
		// was ignored.
		Assert.Equal(0, GameRoot.Game.score);
	}

	[Fact]
	public void TheGasTankTakesHealthKnocksThePlayerBackAndHurtsIt()
	{
		Play();
		Session.Drive(Scenes.gasTank, 8);
		Vector3 tank = new Vector3(-5, 2.5f, -10);
		float near = Vector3.Distance(tank, Session.player.position);
		Engine.Run(0.5f);

		// One gas tank takes 10 of the starting 100 health.
		Assert.Equal(90, GameRoot.Game.health);
		// A destroyed Unity object compares equal to null, so this checks the tank was removed.
		Assert.True(Scenes.gasTank == null);
		Assert.True(Vector3.Distance(tank, Session.player.position) > near + 0.5f);
		Assert.True(Logged("AudioSource Goat(Clone) > play once Goat Hurt"));
	}

	[Fact]
	public void HealthAtZeroEndsTheRoundAtOnce()
	{
		Play();
		for (int i = 0; i < 10; i++)
			GameRoot.Game.ApplyDamage(Vector3.zero, GameManager.DamageType.GasTank);
		Engine.Frame(Session.FrameLength);

		Assert.True(GameRoot.Game.gameEnded);
		Assert.True(Scenes.endPopup.activeSelf);
		// More than 230 seconds left shows the round ended on health, not on the clock.
		Assert.True(GameRoot.Game.timeLeft > 230);
	}

	[Fact]
	public void TheHudShowsTheRoundTheHighScoreAndTheFrameRate()
	{
		Play();
		Session.Drive(Scenes.beachGoer, 5);
		Engine.Run(1);

		Assert.Equal("Score: 25", Scenes.scoreLabel.text);
		Assert.Equal("Health: 100", Scenes.healthLabel.text);
		// timeLabel shows the level's own timeLeft, which is separate from timerLabel in
		// RoundTests.
		Assert.Equal("Time: " + Scenes.level.timeLeft, Scenes.timeLabel.text);
		Assert.StartsWith("Time: 03:5", Scenes.timeLabel.text);
		Assert.Equal("Best: 0", Scenes.bestLabel.text);
		PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.Highscore, 77);
		// The best label updates as soon as the pref changes, without stepping a frame.
		Assert.Equal("Best: 77", Scenes.bestLabel.text);
		UILabel best = Scenes.bestLabel;
		Session.Click(Scenes.level, "OnReturnToMenu");
		Assert.True(Session.RunUntil(() => Scenes.menu.isActive, 5));
		PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.Highscore, 90);
		// The label kept from the left level stays at 77, so it no longer follows changes after
		// the level closes.
		Assert.Equal("Best: 77", best.text);

		Assert.Contains("30.00 FPS", Scenes.debugLabel.text);
		DebugHUD.Log("note", "hello");
		Assert.Contains("hello", Scenes.debugLabel.text);
	}
}
