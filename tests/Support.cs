using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh world with its own prefs file.
/// </summary>
public abstract class GameTest
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "goat-test-" + System.Guid.NewGuid().ToString("N") + ".prefs");

	protected void Boot()
	{
		Session.Boot(prefs);
	}

	protected static bool Logged(string text)
	{
		return Engine.log.Exists(line => line.Contains(text));
	}
}
