// The host's loop for this example: starts the game from scene 0 and plays it as a player would,
// with frames of a thirtieth of a second.
using System;
using UnityEngine;

public static class Session
{
	public const float FrameLength = 1f / 30f;

	/// <summary>
	/// A fresh world reading its prefs from the file, with the example's scenes; scene 0 loads.
	/// </summary>
	public static void Boot(string prefsPath)
	{
		Engine.Reset(prefsPath);
		Scenes.Register();
		Application.LoadLevel(0);
		Engine.Frame(FrameLength);
		RunUntil(() => Scenes.menu != null && Scenes.menu.isActive, 10);
	}

	/// <summary>
	/// Runs frames until the condition holds or the seconds have passed; says which.
	/// </summary>
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += FrameLength)
		{
			if (condition())
				return true;
			Engine.Frame(FrameLength);
		}
		return condition();
	}
}
