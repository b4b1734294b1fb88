/*
 * Drives a modal dialog built on EZGUI_Menu. Awake gathers the child buttons and the SpriteText on
 * a child named Message, and Boot shows only the buttons for the chosen layout and resets the
 * result to CANCEL. A press records the matching Result and terminates the dialog. When
 * termination finishes, OnFinishDialog is sent through CallbackMessage, and from then on GetResult
 * holds the answer.
 */
using UnityEngine;

public class EZGUI_Dialog : EZGUI_Menu {
	
	const string	MESSAGE_ON_FINISH_DIALOG			= "OnFinishDialog";

	private			SpriteText		mMessage			= null;
	private			EZGUI_Button[]	mButtons			= null;

	private			EZGUI_Dialog.Result		mResult		= EZGUI_Dialog.Result.CANCEL;
	
	public enum	ButtonType
	{
		OK,
		YESNO,
		OKCANCEL
	};

	public enum Result
	{
		OK,
		CANCEL,
		YES,
		NO,
	};
	
	/// <summary>
	/// Needs a child named Message with a SpriteText; otherwise mMessage stays null.
	/// </summary>
	public void				SetMessage(string iMessage)	{ mMessage.Text	= iMessage; }	// ダイアログのメッセージを設定
	public Result			GetResult()					{ return mResult; }
	
	public void Boot(GameObject iResumeObject, ButtonType iButtonType)
	{
		switch(iButtonType)
		{
			case EZGUI_Dialog.ButtonType.OK:
				this.SetupButtons(EZGUI_Button.SystemID.OK_ONLY);
				break;
			case EZGUI_Dialog.ButtonType.YESNO:
				this.SetupButtons(EZGUI_Button.SystemID.YES, EZGUI_Button.SystemID.NO);
				break;
			case EZGUI_Dialog.ButtonType.OKCANCEL:
				this.SetupButtons(EZGUI_Button.SystemID.OK, EZGUI_Button.SystemID.CANCEL);
				break;
		}
			
		Boot(iResumeObject);
	}
	
	// 起動
	public override void Boot(GameObject iResumeObject)
	{
		// Resetting before each showing means a run that ends without one of the five system
		// buttons reports CANCEL rather than a previous answer.
		mResult				= EZGUI_Dialog.Result.CANCEL;
		
		base.Boot(iResumeObject);
	}
	
	
	public override void Terminate()
	{
		base.Terminate();
	}

	// OKボタン処理
	public override void OnButtonPressed(EZGUI_Button iButton)
	{
		switch(iButton.SystemButtonID)
		{
		case EZGUI_Button.SystemID.OK:
				mResult	= EZGUI_Dialog.Result.OK;
				Terminate();
			break;
		case EZGUI_Button.SystemID.CANCEL:
				mResult	= EZGUI_Dialog.Result.CANCEL;
				Terminate();
			break;
		case EZGUI_Button.SystemID.YES:
				mResult	= EZGUI_Dialog.Result.YES;
				Terminate();
			break;
		case EZGUI_Button.SystemID.NO:
				mResult	= EZGUI_Dialog.Result.NO;
				Terminate();
			break;
		case EZGUI_Button.SystemID.OK_ONLY:
				mResult	= EZGUI_Dialog.Result.OK;
				Terminate();
			break;
		default:
			// NONE and BACK fall through to the controller's rebroadcast.
			base.OnButtonPressed(iButton);
			break;
		}
	}
	
	protected override void OnTerminateFinish ()
	{
		base.OnTerminateFinish ();
		
		CallbackMessage(MESSAGE_ON_FINISH_DIALOG);
	}

	protected override void Awake()
	{
		base.Awake();
		
		mMessage = null;
		// Buttons are collected only once, here, so buttons added later are not affected by
		// SetupButtons.
		mButtons = this.GetComponentsInChildren<EZGUI_Button>();
		mResult	= EZGUI_Dialog.Result.CANCEL;
		
		Transform[]	transforms	= this.GetComponentsInChildren<Transform>();
		for(int i=0; i<transforms.Length; ++i)
		{
			// The loop does not stop at a match, so the last child named Message wins.
			if(transforms[i].name == "Message")
				mMessage = transforms[i].GetComponent<SpriteText>();
				
		}
	}
	
	private void SetupButtons(params EZGUI_Button.SystemID[] iEnableIDs)
	{
		for(int i=0; i<mButtons.Length; ++i)
		{
			// A button stays visible only if its ID is in the list. For YESNO, the YES and NO
			// buttons show, while the OK, CANCEL, OK_ONLY, BACK and NONE buttons hide.
			bool	isHide	= true;

			foreach(EZGUI_Button.SystemID enableID in iEnableIDs)
			{
				if(mButtons[i].SystemButtonID == enableID)
				{
					isHide	= false;
					break;
				}
			}
			
			mButtons[i].SetHide(isHide);
		}
	}
}
