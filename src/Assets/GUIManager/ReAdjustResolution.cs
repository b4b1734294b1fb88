using UnityEngine;

[RequireComponent (typeof(UIButton))] 

public class ReAdjustResolution : MonoBehaviour {

	// Use this for initialization
	void Start () {
		adjustBackground();
	}
	
	private void adjustBackground(){
		Debug.Log("Screen.width: "+Screen.width+", Screen.height: "+Screen.height);
		
		base.GetComponent<UIButton>().width  = 2048f;
		base.GetComponent<UIButton>().height = 1536f;
	}
}
