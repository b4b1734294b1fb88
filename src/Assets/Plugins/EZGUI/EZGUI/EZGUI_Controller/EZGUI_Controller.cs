/*
 * Rebroadcasts each button press to every component on its GameObject through SendMessage.
 */
using UnityEngine;

public class EZGUI_Controller : MonoBehaviour {
	
	bool mIsDispachMessage = false;
	
	public virtual void OnButtonPressed(EZGUI_Button iButton)
	{
		// 同時呼び出しを防ぐ
		if(mIsDispachMessage == false)
		{
			// SendMessage also reaches this method, so the flag makes that nested call return at
			// once instead of recursing.
			mIsDispachMessage = true;
			this.gameObject.SendMessage("OnButtonPressed", iButton);
			mIsDispachMessage = false;
		}
	}
	
	
	protected virtual void Awake()
	{
		mIsDispachMessage			= false;
	}
	
}
