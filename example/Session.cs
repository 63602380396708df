// The host's loop for this example: starts the game from scene 0 and plays it as a player would,
// with frames of a thirtieth of a second: clicks are sent to the buttons' methods, the stick is
// pushed toward where the player wants to go.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Session
{
	public const float FrameLength = 1f / 30f;

	/// <summary>
	/// A fresh world reading its prefs from the file, with the example's scenes; scene 0 loads in the
	/// first frame.
	/// </summary>
	public static void Start(string prefsPath)
	{
		// A start of the game is a new process on the device, where the store's items begin unbought
		// in memory; here the host clears what an earlier start left.
		StoreItem.Rocket.isBought = false;
		StoreItem.Unlockable_MachineGun.isBought = false;
		Engine.Reset(prefsPath);
		Scenes.Register();
		Application.LoadLevel(0);
		Engine.Frame(FrameLength);
	}

	/// <summary>
	/// Starts the game and runs the frames until the menu is the state.
	/// </summary>
	public static void Boot(string prefsPath)
	{
		Start(prefsPath);
		RunUntil(() => Scenes.menu != null && Scenes.menu.isActive, 10);
	}

	public static void Say(string text)
	{
		Debug.Log("Host > " + text);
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

	/// <summary>
	/// A click on a button whose target is this object's method.
	/// </summary>
	public static void Click(Component target, string method)
	{
		Say("click " + target.name + " " + method);
		target.SendMessage(method);
		Engine.Frame(FrameLength);
	}

	/// <summary>
	/// Picks the map in the menu; once the loading label shows, its tween calls OnLoadingLabelShown,
	/// and the frames run until the level's state is entered.
	/// </summary>
	public static void Play(GameManager.MapType map)
	{
		Scenes.level = null;
		Click(Scenes.menu, "Play" + map);
		Click(Scenes.menu, "OnLoadingLabelShown");
		RunUntil(() => Scenes.level != null && Scenes.level.isActive, 5);
	}

	public static Transform player
	{
		get { return GameRoot.Player; }
	}

	/// <summary>
	/// Walks the player into the object until their boxes touch.
	/// </summary>
	public static bool Drive(GameObject target, float seconds)
	{
		Say("walk to " + target.name);
		Vector3 position = target.transform.position;
		return Drive(position, () => target == null || Gap(player.collider.bounds, target.collider.bounds) < 0.0005f, seconds);
	}

	/// <summary>
	/// Walks the player to within reach of the point on the ground plane.
	/// </summary>
	public static bool Drive(Vector3 target, float reach, float seconds)
	{
		return Drive(target, () =>
		{
			Vector3 to = target - player.position;
			to.y = 0;
			return to.magnitude <= reach;
		}, seconds);
	}

	static float Gap(Bounds a, Bounds b)
	{
		Vector3 gap = Vector3.Max(Vector3.zero, Vector3.Max(a.min - b.max, b.min - a.max));
		return gap.magnitude;
	}

	/// <summary>
	/// Holds the stick toward the point, turning first, until the player arrives or the seconds have
	/// passed; then lets go.
	/// </summary>
	static bool Drive(Vector3 target, Func<bool> arrivedAt, float seconds, bool walk = true)
	{
		bool arrived = RunUntil(() =>
		{
			if (arrivedAt())
				return true;
			Vector3 to = target - player.position;
			to.y = 0;
			Vector3 forward = player.forward;
			forward.y = 0;
			float angle = Vector3.Angle(forward, to) * (Vector3.Cross(forward, to).y < 0 ? -1 : 1);
			Scenes.stick.Push(new Vector2(Mathf.Clamp(angle / 30, -1, 1), walk && Mathf.Abs(angle) < 25 ? 1 : 0));
			return false;
		}, seconds);
		Scenes.stick.Release();
		Engine.Frame(FrameLength);
		return arrived;
	}

	/// <summary>
	/// Turns the player in place toward the point.
	/// </summary>
	public static void Face(Vector3 target)
	{
		Drive(target, () =>
		{
			Vector3 to = target - player.position;
			to.y = 0;
			return Vector3.Angle(new Vector3(player.forward.x, 0, player.forward.z), to) < 3;
		}, 5, false);
	}

	/// <summary>
	/// Pushes the stick for the seconds, then lets go.
	/// </summary>
	public static void Hold(Vector2 axis, float seconds)
	{
		Scenes.stick.Push(axis);
		Engine.Run(seconds, FrameLength);
		Scenes.stick.Release();
		Engine.Frame(FrameLength);
	}

	/// <summary>
	/// The scene's objects of that name.
	/// </summary>
	public static List<GameObject> Named(string name)
	{
		return new List<GameObject>(Engine.sceneObjects).FindAll(go => go.name == name);
	}

	/// <summary>
	/// Faces each zombie that comes close and swings as it closes in, for the seconds.
	/// </summary>
	public static void Fight(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.2f)
		{
			GameObject nearest = null;
			float distance = 3;
			foreach (GameObject go in Named("Zombie(Clone)"))
			{
				if (go.GetComponent<DamageManager>().health > 0 && Vector3.Distance(go.transform.position, player.position) < distance)
				{
					nearest = go;
					distance = Vector3.Distance(go.transform.position, player.position);
				}
			}
			if (nearest != null && player.animation.clipName != "Attack")
			{
				Face(nearest.transform.position);
				Press(Scenes.attackButton);
			}
			Engine.Run(0.2f, FrameLength);
		}
	}

	public static void Press(EasyButton button)
	{
		Say("press " + button.name);
		button.Press();
		Engine.Frame(FrameLength);
		button.Release();
	}
}
