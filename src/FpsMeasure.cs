/*
 * Counts frames and, each time the one-second mark in nextTime passes, shows the count and starts
 * over.
 */
using UnityEngine;

public class FpsMeasure : MonoBehaviour {
	#region PublicField宣言
	public TextMesh		displayText;
	#endregion

	#region PrivateField宣言
	int			frameCount;
	float		nextTime;
	#endregion
	

	void Start () {
		nextTime = Time.time + 1;
	}
	

	void Update () {
		frameCount++;
		
		if(Time.time >= nextTime){
			displayText.text = "FPS " + frameCount;
			
			frameCount=0;
			// Adding one second, rather than using Time.time + 1, keeps each window aligned to the
			// time Start set.
			nextTime ++;
		}
		
	}
}
