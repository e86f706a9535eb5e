/*
 * Shows the frame rate in the Text on this object, averaged over each updateInterval seconds, and
 * colours it red below 10, yellow below 30 and green otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDFPS : MonoBehaviour {

	public float updateInterval = 0.5f;
	
	private float accum   = 0f;
	private int    frames  = 0;
	private float  timeleft; 

	private Text FpsText;

	void  Start()
	{
		timeleft = updateInterval;
		FpsText=GetComponent<Text>();
	}
	
	void  Update()
	{
		timeleft -= Time.deltaTime;
		// Adds this frame's rate as timeScale divided by frame time; at timeScale 1, a 0.02 s
		// frame adds 50.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0  ){
			
			// Twenty-five frames summing 1250 would show 50.00.
			float fps = accum / frames;
			FpsText.text = System.String.Format("{0:F2}", fps );
			
			if(fps < 10){
				FpsText.color=Color.red;
			}
			else{ 
				if(fps < 30){
					FpsText.color=Color.yellow;
				}
				else{
					FpsText.color=Color.green;
				}
			}
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}
}
