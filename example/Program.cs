// The example host: boots the game from scene 0, as Unity would, and plays a session.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "goat-example.prefs");
		File.Delete(prefs);

		Session.Boot(prefs);
		Engine.Run(3.5f);

		Console.WriteLine();
		Console.WriteLine("== summary");
		Console.WriteLine("level loaded: " + Application.loadedLevel);
		Console.WriteLine("state: " + (Scenes.menu.isActive ? "menu" : "?"));
		Console.WriteLine("ad calls: " + string.Join("; ", AndroidJavaObject.calls));
	}
}
