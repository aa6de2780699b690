/*
 * Shows a running frame rate on a UILabel on the same object, averaging per-frame rates over each
 * updateInterval and colouring the text green at 24 or more, yellow at 20 or more and red below.
 * The label starts hidden and Update returns at once while it is disabled, so nothing is counted
 * until something enables the label.
 */
using UnityEngine;

[AddComponentMenu("Utilities/HUDFPS")]
public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5F;
	
    private int greenThreshold = 24;
    private int redThreshold = 20;

    private bool defaultShown = false;

	private float accum = 0;
	private int frames = 0;
	private float timeleft; 

	private UILabel fpsLabel = null;
	
	void Start()
	{
        fpsLabel = GetComponent<UILabel>();
		if ( !fpsLabel )
		{
            Debug.Log("FPS counter needs a UILabel component!");
            enabled = false;
			return;
		}
		
		timeleft = updateInterval;
        fpsLabel.enabled = defaultShown;
	}

	void Update()
	{
        if (!fpsLabel.enabled)
        {
            return;
        }

        timeleft -= Time.deltaTime;
		// Each frame adds timeScale divided by its duration, so three 0.02 s frames at timeScale 1
		// add 50 each and average to 50.0; frames at timeScale 0 add 0.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
            // display one fractional digit (F1 format)
            float fps = accum / frames;
            string format = System.String.Format("{0:F1} FPS ({1} Q)", fps, QualityManager.currentQualityLevel.ToString() );
			fpsLabel.text = format;
			
            fpsLabel.color = (fps >= greenThreshold ? Color.green : (fps >= redThreshold ? Color.yellow : Color.red));
			
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
