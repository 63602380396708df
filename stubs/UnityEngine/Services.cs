// Stand-in for the Unity engine's static services (Time, Application, Debug, PlayerPrefs, Input,
// Screen, RenderSettings, Gizmos) and its script attributes. Debug writes to standard output,
// PlayerPrefs to a file the host names, and Input holds what the host sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public class RangeAttribute : Attribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;

		public static float fixedDeltaTime
		{
			get { return 0.02f; }
		}

		/// <summary>
		/// Game time, scaled by timeScale; inside FixedUpdate the time of the fixed step.
		/// </summary>
		public static float time
		{
			get { return (float)(Engine.inFixedStep ? Engine.fixedTime : Engine.frameTime); }
		}

		public static float deltaTime
		{
			get { return Engine.inFixedStep ? fixedDeltaTime : Engine.frameDelta; }
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		/// <summary>
		/// The level loads at the end of this frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Engine.RequestLevel(index);
		}

		/// <summary>
		/// No browser here: the address is logged.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("Application > OpenURL " + url);
		}
	}

	public static class Debug
	{
		private static void Write(string line)
		{
			Engine.log.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message)
		{
			Write(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Write("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Write("Error: " + message);
		}
	}

	/// <summary>
	/// Kept in a JSON file, written at each change.
	/// </summary>
	public static class PlayerPrefs
	{
		private static string path;
		private static Dictionary<string, string> strings = new Dictionary<string, string>();
		private static Dictionary<string, int> ints = new Dictionary<string, int>();

		private class Stored
		{
			public Dictionary<string, string> strings { get; set; }
			public Dictionary<string, int> ints { get; set; }
		}

		internal static void Open(string file)
		{
			path = file;
			strings = new Dictionary<string, string>();
			ints = new Dictionary<string, int>();
			if (path == null || !File.Exists(path))
				return;
			Stored stored = JsonSerializer.Deserialize<Stored>(File.ReadAllText(path));
			strings = stored.strings ?? strings;
			ints = stored.ints ?? ints;
		}

		public static bool HasKey(string key)
		{
			return strings.ContainsKey(key) || ints.ContainsKey(key);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			ints.Remove(key);
			strings[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			strings.Remove(key);
			ints[key] = value;
			Save();
		}

		public static void Save()
		{
			if (path != null)
				File.WriteAllText(path, JsonSerializer.Serialize(new Stored { strings = strings, ints = ints }));
		}
	}

	/// <summary>
	/// The mouse, or the first finger, as the host moves it: a press or release counts for one frame.
	/// </summary>
	public static class Input
	{
		private static bool down;
		private static bool up;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}

		public static void Press(Vector3 position)
		{
			mousePosition = position;
			down = true;
		}

		public static void Move(Vector3 position)
		{
			mousePosition = position;
		}

		public static void Release()
		{
			up = true;
		}

		internal static void EndFrame()
		{
			down = false;
			up = false;
		}

		internal static void Reset()
		{
			EndFrame();
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 960; }
		}

		public static int height
		{
			get { return 640; }
		}
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static Color ambientLight;
		public static Color fogColor;
		public static float fogStartDistance;
		public static float fogEndDistance;
	}

	/// <summary>
	/// Editor drawing: nothing is drawn.
	/// </summary>
	public static class Gizmos
	{
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
