/*
 * Shows the average frame rate on a TextMesh, refreshed every updateInterval seconds (0.5 by
 * default).
 */
using UnityEngine;

[System.Serializable]
public class FrameRate : MonoBehaviour
{
    public TextMesh Display;
	public float updateInterval;
	
	float accum ;
	int frames  ;
	float timeleft ;
	
	public FrameRate()
	{
		updateInterval = 0.5f;
	}
	
	public void Awake()
	{
        if (MainMenu.FPS == null)
        {
            gameObject.active = false;
        }
        else gameObject.active = MainMenu.FPS;
    }

	public void Start()
	{
		timeleft = updateInterval;  
	}
	
	public void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds this frame's rate, for example 1/0.02 = 50, and the sum is later averaged over the
		// frames counted in the interval.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0 ) 
		{
			Display.text = string.Empty + (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
}
