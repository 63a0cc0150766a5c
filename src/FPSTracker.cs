/*
 * Measures frame rate over short intervals, optionally shows it in a GUIText, and averages the
 * interval readings over a longer window. If that window's average is at or below lowFPS, it sends
 * a telemetry event.
 */
using UnityEngine;

public class FPSTracker : MonoBehaviour
{
	public bool showFPS;
	public float averageFPS;
	
	private float lowFPSCheckTimeLeft;
	
	private int totalLowFPSSamples;
	private float FPSSamples;
	private float accum;
	private int frames;
	private float timeleft;
	
	public float updateInterval = 0.5f;
	public float lowFPSCheckTimeWindow = 15f;
	public int lowFPS = 25;
	
	public GameObject theGuiTextObj;
	private GUIText theGuiText;
	
	/// <summary>
	/// Without a GUIText this pauses the editor and returns before the timers are set.
	/// </summary>
	void Start()
	{
		theGuiText = theGuiTextObj.GetComponent<GUIText>();
		
		if( !theGuiText )
		{
			Debug.Log("FramesPerSecond needs a GUIText component!");
			Debug.Break();
			return;
		}
		
		timeleft = updateInterval;
		lowFPSCheckTimeLeft = lowFPSCheckTimeWindow;

		if(showFPS)
			theGuiTextObj.SetActive(true);
		if(!showFPS)
			theGuiTextObj.SetActive(false);		
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds one instantaneous FPS reading per frame, so accum/frames is the interval average;
		// at timeScale 1, 30 frames of 0.0167 s average about 60.
		accum += Time.timeScale/Time.deltaTime;
		lowFPSCheckTimeLeft -= Time.deltaTime;
		++frames;

		// With the defaults, about 30 half-second samples make up one 15 s window before the
		// averaged check.
		if(lowFPSCheckTimeLeft <= 0)
		{
			averageFPS = FPSSamples/totalLowFPSSamples;
			
			if(averageFPS <= lowFPS)
				TelemetryManager.instance.PostLowFpsEvent(averageFPS);
			
			FPSSamples = 0;
			totalLowFPSSamples = 0;
			lowFPSCheckTimeLeft = lowFPSCheckTimeWindow;
		}
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{

			// Turning showFPS on only activates the text object in one interval, and the text is
			// written from the next interval on.
			if(showFPS)
			{
				if(theGuiTextObj.activeSelf)
					theGuiText.text = "FPS - " + (int)(accum/frames) + " QS: "+QualitySettings.GetQualityLevel() + " VS: "+QualitySettings.vSyncCount;
				else
					theGuiTextObj.SetActive(true);
			}
			else
			{
				if(theGuiTextObj.activeSelf)
					theGuiTextObj.SetActive(false);
			}
			
			totalLowFPSSamples++;
			FPSSamples += (accum/frames);
			
			timeleft 			= updateInterval;
			accum 				= 0;
			frames 				= 0;
		}
	}
}
