/*
 * Keeps an in-memory string cache of preferences keyed by the PrefKeys enum, mirrored to Unity
 * PlayerPrefs under each enum name. LoadPrefs fills the cache from PlayerPrefs, and SavePrefs
 * writes it back. The typed setters write through to PlayerPrefs and save immediately. Every load
 * or set raises the static onPrefChanged event with the key and its string form, and listeners
 * parse that string themselves.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerPrefsExt
{
    public delegate void PrefChanged(PrefKeys key, string newValue);

    /// <summary>
    /// Raised with the string form of the value, such as "True" for a bool or "150" for an int.
    /// </summary>
    public static event PrefChanged onPrefChanged;

    public enum PrefKeys
    {
        Music,
        Highscore,
        BestTime,
        NoAds,
        Achievement0,
        Achievement1,
        Achievement2,
        Achievement3,
        Achievement4,
        Achievement5,
        Achievement6,
        Achievement7,
        Achievement8,
        Achievement9,
        Achievement10,
        Achievement11,
        Achievement12,
        Achievement13,
        LastMusicTrack
    }

    /// <summary>
    /// Starts empty, so a getter called before LoadPrefs misses the cache and writes its default to
    /// PlayerPrefs under that key.
    /// </summary>
    private static Dictionary<PrefKeys, string> values = new Dictionary<PrefKeys, string>();

    public static void LoadPrefs()
    {
        var names = System.Enum.GetNames(typeof(PrefKeys));
        // GetNames and GetValues both return entries in value order, so index i pairs each name
        // with its key.
        var vals = System.Enum.GetValues(typeof(PrefKeys)) as PrefKeys[];
        // The dictionary is replaced rather than added to, so keys absent from PlayerPrefs drop
        // out of the cache.
        values = new Dictionary<PrefKeys, string>();
        var log = "PlayerPrefsExt > loading prefs\n";
        for (var i = 0; i < names.Length; i++)
        {
            if (PlayerPrefs.HasKey(names[i]))
            {
                values[vals[i]] = PlayerPrefs.GetString(names[i]);
                log += "\t" + names[i] + " => " + values[vals[i]] + "\n";
                if (onPrefChanged != null)
                {
                    onPrefChanged(vals[i], values[vals[i]]);
                }
            }
        }
        Debug.Log(log);
    }

    public static void SavePrefs()
    {
        var names = System.Enum.GetNames(typeof(PrefKeys));
        var vals = System.Enum.GetValues(typeof(PrefKeys)) as PrefKeys[];
        for (var i = 0; i < names.Length; i++)
        {
            if (values.ContainsKey(vals[i]))
            {
                PlayerPrefs.SetString(names[i], values[vals[i]]);
            }
        }
        PlayerPrefs.Save();
    }

    public static bool GetBool(PrefKeys key, bool defaultValue = false)
    {
        var ret = string.Empty;
        if (values.TryGetValue(key, out ret))
        {
            // Stored strings are parsed directly, so a string that is not a boolean makes
            // bool.Parse throw FormatException.
            return bool.Parse(ret);
        }
        else
        {
            // On a missing key, the default is stored, saved and announced through onPrefChanged
            // before it is returned.
            SetBool(key, defaultValue);
        }

        return defaultValue;
    }

    public static void SetBool(PrefKeys key, bool value)
    {
        var sValue = value.ToString();

        values[key] = sValue;
        // Written as a string under the enum's name, which is the same key LoadPrefs reads.
        PlayerPrefs.SetString(System.Enum.GetName(typeof(PrefKeys), key), sValue);
        PlayerPrefs.Save();
        if (onPrefChanged != null)
        {
            onPrefChanged(key, sValue);
        }
    }

	public static int GetInt(PrefKeys key, int defaultValue = 0)
	{
		var ret = string.Empty;
		if( values.TryGetValue(key, out ret) )
		{
			return int.Parse(ret);
		}
		else
		{
			SetInt(key, defaultValue);
		}
		
		return defaultValue;
	}

	public static void SetInt(PrefKeys key, int value)
	{
		var sValue = value.ToString();
		
		values[key] = sValue;
		PlayerPrefs.SetString(System.Enum.GetName(typeof(PrefKeys), key), sValue);
		PlayerPrefs.Save();
		if( onPrefChanged != null )
		{
            onPrefChanged(key, sValue);
		}
	}
}
