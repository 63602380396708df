/*
 * Base for every test class: each instance gets its own prefs file in the temp folder and deletes
 * it on Dispose. Boot and Play wrap the shared static Session and Scenes, so parallel runs are
 * turned off to keep tests from sharing one world.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh world with its own prefs file.
/// </summary>
public abstract class GameTest : System.IDisposable
{
	/// <summary>
	/// A new GUID in "N" form gives each test instance a distinct file name.
	/// </summary>
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "goat-test-" + System.Guid.NewGuid().ToString("N") + ".prefs");

	public void Dispose()
	{
		File.Delete(prefs);
	}

	protected void Boot(bool shark = false)
	{
		// playShark is set before Session.Boot so the start already uses the chosen player.
		Scenes.playShark = shark;
		Session.Boot(prefs);
	}

	protected void Play(GameManager.MapType map = GameManager.MapType.Daytime, bool shark = false)
	{
		Boot(shark);
		Session.Play(map);
	}

	protected static string Clip
	{
		get { return Session.player.animation.clipName; }
	}

	protected static bool Logged(string text)
	{
		// Matches any log line containing the text, not only whole lines.
		return Engine.log.Exists(line => line.Contains(text));
	}
}
