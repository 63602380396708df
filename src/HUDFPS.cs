using UnityEngine;

/// <summary>
/// Averages frame rate over updateInterval seconds and sends it to DebugHUD under "FPS".
/// </summary>
public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;
	
	private float accum = 0; 
	private int frames = 0; 
	private float timeleft; 
	
    // Use this for initialization
    void Start ()
    {
        timeleft = updateInterval; 
    }

    // Update is called once per frame
    void Update ()
    {
		timeleft -= Time.deltaTime; 
		// Scaled by timeScale, so a paused game (scale 0) reports 0 FPS.
		accum += Time.deltaTime > 0 ? Time.timeScale/Time.deltaTime : 0; 
		++frames; 
		
		// Interval ended - update GUI text and start new interval 
		if(timeleft <= 0.0) 
		{ 
			// A mean of per-frame rates; frames at 50 and 25 FPS give 37.50.
			float fps = accum/frames;
			string text = string.Format("{0:F2} FPS",fps); 
			DebugHUD.Log("FPS", text);
			timeleft = updateInterval; 
			accum = 0.0f; 
			frames = 0; 
		} 
    }
}
