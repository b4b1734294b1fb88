/*
 * Wires the attached UIButton to OnPressed, which plays a two-stage press animation through
 * GUIManager and then sends OnPressPartsBackNextButton upwards. GUIManager.ButtonFlag acts as a
 * shared lock: it is set before the coroutine starts and cleared only after the message is sent,
 * so presses that check it are ignored in between.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PartsBackNextButton : MonoBehaviour {
	
    private UIButton uiButton;
	
	private void Awake() {
		
		this.uiButton = this.GetComponent<UIButton>();
		this.uiButton.scriptWithMethodToInvoke = this;
		this.uiButton.methodToInvoke = "OnPressed";
		
	}

    public void OnPressed() {
		
		if( GUIManager.ButtonFlag ){
			return;
		}
		GUIManager.ButtonFlag = true;
		
		this.StartCoroutine( this.dispathchButtonAnimation() );
		
    }
	
	/*
	バルクを指定したアクションを行う・
	wait :　秒
	*/
	private IEnumerator dispathchButtonAnimation(){
		
		
		
		float wait = GUIManager.addButtonPressAnimation01( this.uiButton.gameObject );
		// Waits for the duration returned by the first animation stage before starting the second.
		yield return new WaitForSeconds( wait );
		GUIManager.addButtonPressAnimation02( this.uiButton.gameObject );
		
		// 送信先
		this.SendMessageUpwards( "OnPressPartsBackNextButton", uiButton);
		
		GUIManager.ButtonFlag = false;
		
	}
	
}
