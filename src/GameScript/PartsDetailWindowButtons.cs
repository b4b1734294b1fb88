/*
 * Turns a press into a guarded, animated dispatch. OnPressed ignores presses while the shared
 * GUIManager.ButtonFlag is set. Otherwise it plays both press-animation steps, sends
 * OnPartsDetailWindowButtonPressed upward and then clears the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PartsDetailWindowButtons : MonoBehaviour {
	private UIButton uiButton;
	
    private void Start ()
    {
        this.uiButton = this.GetComponent<UIButton> ();
        this.uiButton.scriptWithMethodToInvoke = this;
        this.uiButton.methodToInvoke = "OnPressed";
    }

    private void OnPressed ()
    {
        if(GUIManager.ButtonFlag) {
            return;
        }
        GUIManager.ButtonFlag = true;
        StartCoroutine(this.dispathchButtonAnimation());
    }

    private IEnumerator dispathchButtonAnimation ()
    {
        float wait = GUIManager.addButtonPressAnimation01 (this.uiButton.gameObject);
        // The first animation step returns how many seconds to wait before the second step runs.
        yield return new WaitForSeconds (wait);
   		GUIManager.addButtonPressAnimation02 (this.uiButton.gameObject);
   		
        this.SendMessageUpwards ("OnPartsDetailWindowButtonPressed", this.uiButton);
        GUIManager.ButtonFlag = false;
    }
}
