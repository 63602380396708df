// Stand-in for the Unity engine's player loop and scene loading: the host's side of the engine.
// The host registers a builder for each scene index, loads one and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static int pendingLevel = -1;

		internal static bool holding;
		internal static double frameTime;
		internal static double fixedTime;
		internal static bool inFixedStep;
		internal static float frameDelta;
		internal static int frameCount;

		/// <summary>
		/// Every line Debug wrote, and every exception a script threw (logged and skipped, as Unity does).
		/// </summary>
		public static readonly List<string> log = new List<string>();
		public static readonly List<Exception> exceptions = new List<Exception>();

		/// <summary>
		/// A fresh world: every object destroyed with its messages, the clock at zero, prefs read from the
		/// given file.
		/// </summary>
		public static void Reset(string prefsPath)
		{
			foreach (GameObject go in objects.ToArray())
				DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			pendingLevel = -1;
			holding = false;
			frameTime = fixedTime = 0;
			frameDelta = 0;
			frameCount = 0;
			Time.timeScale = 1;
			Application.loadedLevel = -1;
			// A fixed seed, so every run draws the same random numbers, unlike Unity, which seeds
			// its generator differently on each launch.
			Random.seed = 1;
			Input.Reset();
			Physics.Reset();
			AndroidJavaObject.calls.Clear();
			log.Clear();
			exceptions.Clear();
			PlayerPrefs.Open(prefsPath);
		}

		public static void RegisterScene(int index, Action builder)
		{
			scenes[index] = builder;
		}

		/// <summary>
		/// An object outside the scene, as a prefab: it gets no messages and is not found by Find or
		/// physics; Instantiate makes scene copies of it.
		/// </summary>
		public static GameObject Template(string name)
		{
			GameObject go = new GameObject(name);
			MakeTemplate(go);
			return go;
		}

		internal static void MakeTemplate(GameObject go)
		{
			go.template = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				MakeTemplate(child.gameObject);
		}

		public static IEnumerable<GameObject> sceneObjects
		{
			get { return objects.ToArray(); }
		}

		internal static void RequestLevel(int index)
		{
			pendingLevel = index;
		}

		/// <summary>
		/// Runs frames of the given length until the given game-independent seconds have passed.
		/// </summary>
		public static void Run(float seconds, float frameLength = 1f / 30f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += frameLength)
				Frame(frameLength);
		}

		/// <summary>
		/// One frame: the fixed steps that fit (FixedUpdate, physics, WaitForFixedUpdate), then Update,
		/// coroutines, LateUpdate, the frame's destroys and a pending level load.
		/// </summary>
		public static void Frame(float length)
		{
			frameCount++;
			RunStarts();
			frameDelta = length * Time.timeScale;
			frameTime += frameDelta;

			inFixedStep = true;
			// No cap on the fixed steps one frame runs, unlike Unity, which limits a frame's
			// catch-up by Time.maximumDeltaTime.
			while (fixedTime + Time.fixedDeltaTime <= frameTime + 1e-6)
			{
				fixedTime += Time.fixedDeltaTime;
				RunStarts();
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				ResumeCoroutines(true);
			}
			inFixedStep = false;

			Broadcast("Update");
			ResumeCoroutines(false);
			Broadcast("LateUpdate");
			Input.EndFrame();
			RunDestroys();

			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevelNow(level);
			}
		}

		private static void LoadLevelNow(int index)
		{
			Debug.Log("Application > loading level " + index);
			foreach (GameObject go in objects.ToArray())
			{
				if (!Kept(go))
					DestroyNow(go);
			}
			Application.loadedLevel = index;

			int first = objects.Count;
			holding = true;
			try
			{
				scenes[index]();
			}
			finally
			{
				holding = false;
			}
			List<GameObject> built = objects.GetRange(first, objects.Count - first);
			foreach (GameObject go in built)
			{
				foreach (Component component in go.components.ToArray())
				{
					if (component is MonoBehaviour)
						Activate((MonoBehaviour)component);
				}
			}
			foreach (GameObject go in objects.ToArray())
				SendToActive(go, "OnLevelWasLoaded", index);
		}

		private static bool Kept(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				if (t.gameObject.keepOnLoad)
					return true;
			}
			return false;
		}

		#region messages

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		private static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		/// <summary>
		/// Calls the named method if the script has one; a returned IEnumerator runs as a coroutine.
		/// </summary>
		internal static bool Send(MonoBehaviour target, string name, object argument = null)
		{
			MethodInfo method = Find(target.GetType(), name);
			if (method == null)
				return false;
			try
			{
				object[] args = method.GetParameters().Length == 1 ? new object[] { argument } : null;
				IEnumerator routine = method.Invoke(target, args) as IEnumerator;
				if (routine != null)
					target.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Report(e);
			}
			return true;
		}

		internal static void SendToActive(GameObject go, string name, object argument)
		{
			foreach (Component component in go.components.ToArray())
			{
				if (component is MonoBehaviour && go.activeInHierarchy)
					Send((MonoBehaviour)component, name, argument);
			}
		}

		internal static void Activate(MonoBehaviour behaviour)
		{
			if (behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
				return;
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Send(behaviour, "Awake");
			}
			if (behaviour.enabled && !behaviour.live && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
			{
				behaviour.live = true;
				Send(behaviour, "OnEnable");
			}
		}

		internal static void Deactivate(MonoBehaviour behaviour)
		{
			if (!behaviour.live)
				return;
			behaviour.live = false;
			Send(behaviour, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (holding)
				return;
			foreach (Component component in go.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour == null || go.activeInHierarchy != active)
					continue;
				if (active)
					Activate(behaviour);
				else
					Deactivate(behaviour);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
					ActiveChanged(child.gameObject, active);
			}
		}

		private static void RunStarts()
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component component in go.components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null)
						EnsureStarted(behaviour);
				}
			}
		}

		private static bool EnsureStarted(MonoBehaviour behaviour)
		{
			if (!behaviour.live || behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
				return false;
			if (!behaviour.started)
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			return behaviour.live && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
		}

		private static void Broadcast(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component component in go.components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && EnsureStarted(behaviour))
						Send(behaviour, name);
				}
			}
		}

		private static void ResumeCoroutines(bool fixedStep)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
					coroutine.done = true;
				else if (!coroutine.done && coroutine.Ready(fixedStep))
					coroutine.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}

		#endregion

		#region destroy

		private static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> entry in destroyQueue.ToArray())
			{
				if (entry.Value > frameTime)
					continue;
				destroyQueue.Remove(entry);
				if (entry.Key is GameObject)
					DestroyNow((GameObject)entry.Key);
				else if (entry.Key is Component)
					DestroyComponent((Component)entry.Key);
			}
		}

		private static void DestroyComponent(Component component)
		{
			if (component.destroyed)
				return;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				Deactivate(behaviour);
				if (behaviour.awoken)
					Send(behaviour, "OnDestroy");
			}
			component.destroyed = true;
			component.gameObject.components.Remove(component);
		}

		internal static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component component in go.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
					Deactivate(behaviour);
			}
			foreach (Component component in go.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && behaviour.awoken)
					Send(behaviour, "OnDestroy");
				component.destroyed = true;
			}
			go.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
		}

		#endregion
	}
}
