using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft = 0; // Left time for current interval

	public Text text;

	void Start()
	{
		timeleft = updateInterval;  
	}
	
	void Update()
	{
		// Counts down in unscaled time so slow motion doesn't stretch the refresh; 0.001 avoids
		// dividing by zero when paused.
		timeleft -= Time.deltaTime / (0.001f + Time.timeScale);
		// Multiplying by timeScale reports real frames per second; at timeScale 0.1 and deltaTime
		// 0.001 this adds 100.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
	
		if( timeleft <= 0.0 )
		{
			float fps = accum / frames;
			text.text = string.Format("{0:F2}",fps);

			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
