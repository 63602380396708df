/*
 * Tracks one achievement's progress and saves only whether it is complete, as a bool under its
 * linked pref key. Step counts up and saves once complete, and Load restores either full or zero
 * progress, so partial progress is not kept.
 */
using UnityEngine;

public class Achievement : MonoBehaviour
{
	#region Enums
	public enum AchievementType
	{
		Rings,
		Boats,
		Whales,
		People,
	};
	#endregion

	#region Variables
	public AchievementType type;
	public ScoringObjectType[] scoringObjects;
	public string iOSIDFree = string.Empty;
	public string iOSIDPro = string.Empty;
	public int count;
	public PlayerPrefsExt.PrefKeys linkedPrefKey;
	public string displayName;
	#endregion
	
	#region Public
	public int progress { get; private set; }
	/// <summary>
	/// Each call adds one; with count 3, the third call makes complete true and saves it.
	/// </summary>
	public void Step()
	{
		progress += 1;
		Debug.Log("Achievement " + name + " > Step " + progress + "/" + count);

		if (complete)
			Save();
	}
	public void Reset()
	{
		progress = 0;
		// After zeroing, a saved unlock brings progress back to count.
		Load();
	}

	public void DoComplete()
	{
		progress = count;
		Save();
	}
	#endregion
	
	#region Access
	public bool complete { get { return progress >= count; } }
	public string id { get { return iOSIDFree; } }
	#endregion
	
	#region Private
	public void Load()
	{
		bool hasBeenUnlocked = PlayerPrefsExt.GetBool(linkedPrefKey, false);

		if (hasBeenUnlocked)
		{
			progress = count;
		}
		else
		{
			progress = 0;
		}

		Debug.Log("Achievement > " + type + " is " + (hasBeenUnlocked ? "complete" : "uncomplete"));
	}
	public void Save()
	{
		PlayerPrefsExt.SetBool(linkedPrefKey, complete);
	}
	#endregion
}
