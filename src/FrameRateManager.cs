/*
 * Measures the frame rate over half-second windows of real time and shows it on a TextMesh on the
 * same object, if one exists. While Block is set, each Update also busy-waits until 0.02 s have
 * passed since the previous wait ended.
 */
using UnityEngine;




[AddComponentMenu("Util/FrameRateManager")]
public class FrameRateManager : MonoBehaviour
{
	float lastInterval ;
	float frames = 0 ;
	float fps ;
	double updateInterval = 0.5 ;
    double oldTime;
    double deltaTime;
    double curTime;

	public	bool		Block = true;
 
 
	private TextMesh labelText;
	
	void  Start () 
	{
		deltaTime = 0.02;
        labelText = GetComponent(typeof(TextMesh)) as TextMesh;
	}

	void  Update () 
	{
		++frames;
		
		var timeNow = Time.realtimeSinceStartup ;
		if( timeNow > lastInterval + updateInterval )
		{
			// For example, 30 frames over 0.6 s gives 50, shown as "50 fps".
			fps = frames/(timeNow-lastInterval);
			
			if( labelText )
				labelText.text = string.Format( "{0:00} fps", fps);
			
			frames = 0;
			lastInterval = timeNow;
		}
			
		if (Block) 
		{
			curTime = Time.realtimeSinceStartup;
	        while ((curTime - oldTime) < deltaTime)
	            curTime = Time.realtimeSinceStartup;
	        oldTime = Time.realtimeSinceStartup;
        }
	}
}
