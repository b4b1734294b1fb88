/*
 * Handles a press on the touch area of a parts entry. Locked entries are ignored. Otherwise the
 * shared GUIManager.ButtonFlag lock is taken, the parent object plays the two-stage press
 * animation, and OnPressPartsButton is sent upwards before the lock is released.
 */
using UnityEngine;
using System.Collections;

public class PartsButton : MonoBehaviour {
	
    private UIButton uiButton;
	
	// 親スクリプトのインスタンス
	public PartsButtonParent partsButtonParent;
	
	private void Awake() {
		
		this.uiButton = this.GetComponent<UIButton>();
		this.uiButton.scriptWithMethodToInvoke = this;
		this.uiButton.methodToInvoke = "OnPressed";
		
	}

    public void OnPressed() {
		
		// ロックされているものはなにもしない
		if( this.partsButtonParent.flag == PartsButtonParent.PARTSBUTTON_LOCKED ){
			return;
		}
		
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
		
		// ボタンはこのオブジェクトの親
		float wait = GUIManager.addButtonPressAnimation01( this.uiButton.gameObject.transform.parent.gameObject );
		yield return new WaitForSeconds( wait );
		GUIManager.addButtonPressAnimation02( this.uiButton.gameObject.transform.parent.gameObject );
		
		// 送信先
		this.SendMessageUpwards( "OnPressPartsButton", uiButton);
		
		GUIManager.ButtonFlag = false;
		
	}
	
	
}
