/*
 * Keeps one persistent debug overlay that shows the latest text for each category as its own line.
 * The static Log methods write through the single live instance and do nothing if none exists.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIRoot))]
public class DebugHUD : MonoBehaviour {

	public bool silent;
	
	public bool showFps = true;
	
	private UILabel _output;

	private static DebugHUD _instance;
	
	private Hashtable _debugCategories;

	
	// Use this for initialization
	void Awake () {
		
		DontDestroyOnLoad(gameObject);
		
		//get UILabel component
		_output = GetComponentInChildren<UILabel>();
		
		// A silent HUD destroys itself before _instance is set, so every later Log call returns
		// early.
		if(silent)
		{
			Destroy(gameObject);
			return;
		}
		
		if(showFps)
		{
			gameObject.AddComponent(typeof(HUDFPS));
		}
		
		_instance = this;
		
		_debugCategories = new Hashtable();
		
		if(_output == null)
		{
			Debug.LogError("DebugHUD > GuiText component not found");
			_instance = null;
			gameObject.SetActive(false);
			return;
		}
		
		_output.text = string.Empty;
	}

	/// <summary>
	/// Uncategorised text shares the "general" slot, so each call replaces the previous general
	/// line.
	/// </summary>
	public static void Log(string text)
	{
		if(_instance == null)
			return;
		
		Log("general",text);
	}
	
	public static void Log(string category, string text)
	{
		if(_instance == null)
			return;
		
		_instance._debugCategories[category] = text;
		
		string result = string.Empty;
		// Hashtable enumeration order is not insertion order, so category lines may appear in any
		// order.
		foreach(string line in _instance._debugCategories.Values)
		{
			result += line + "\n";
		}
		
		_instance._output.text = result;
		
	}
}
