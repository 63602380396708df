using UnityEngine;

/// <summary>
/// Rewrites the label every frame from source, so there are no change events to miss.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class BindProperty : MonoBehaviour {

	public PropertyReference source;
	
	public string format = string.Empty;
	
	private UILabel label;
	
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
		
		// Same fallback: the label's own text becomes the format string.
		if(format == string.Empty)
			format = label.text;
	}
	
	// Update is called once per frame
	void Update () {
	
		label.text = string.Format(format, source.Get());
		
	}
}
