/*
 * Logs the screen size at start, then gives the attached UIButton a fixed 2048 by 1536 size
 * whatever the screen size is.
 */
using UnityEngine;

[RequireComponent (typeof(UIButton))] 

public class ReAdjustResolution : MonoBehaviour {

	// Use this for initialization
	void Start () {
		adjustBackground();
	}
	
	private void adjustBackground(){
		Debug.Log("Screen.width: "+Screen.width+", Screen.height: "+Screen.height);
		
		GetComponent<UIButton>().width  = 2048f;
		GetComponent<UIButton>().height = 1536f;
	}
}
