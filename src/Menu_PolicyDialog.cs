/*
 * Shows the policy dialog over a black backdrop. The OK button leaves for the main menu and starts
 * the menu music, and the policy button offers to open the policy page in a web view. The page is
 * offered only when NetworkManager reports a connection; otherwise a no-network dialog with a
 * single OK button opens. The back key returns to the start menu instead.
 */
using UnityEngine;

public class Menu_PolicyDialog : Menu
{
	public const string WindowName = "PolicyDialog";

	public const string OK_BUTTON		= "OKButton";
	public const string POLICY_BUTTON	= "PolicyButton";

	const float BLACKBG_WINDOW_ZPOS = -150f;

	public SpriteText titleText;
	public SpriteText descText;
	public SpriteText OKButtonText;
	public SpriteText PolicyButtonText;

	
	public override void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		base.Open(iResumeObject, iIsAnimation);

		AssignLocalizedStrings();

		displayBlackBg(BLACKBG_WINDOW_ZPOS);
	}
	
	public override void Close(bool iIsAnimation)
	{
		base.Close(iIsAnimation);

		destroyBlackBg ();
	}
	
	private void AssignLocalizedStrings()
	{
		titleText.Text = GameString.GetString("OpenPolicyTitle");
		descText.Text = GameString.GetString("StartPolicyDetail");
		
		// The string keys for the button labels are the button object names themselves, so
		// renaming a button constant also changes which string is looked up.
		OKButtonText.Text = GameString.GetString(OK_BUTTON);
		PolicyButtonText.Text = GameString.GetString(POLICY_BUTTON);
	}
	
	/// <summary>
	/// メニューボタン押下
	/// </summary>
	/// <param name="iButton"></param>
	/// <returns></returns>
	protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
	{
		bool result = false;
		
		if( iButton.name == OK_BUTTON ) {
			GUIManager.CloseMenu(WindowName, null, true, true);
			GUIManager.OpenMenu("MainMenu", null, true, false);
			SoundPool.PlaySE ("SELECT");
			SoundPool.PlayBGM("MENU");
		} else if( iButton.name == POLICY_BUTTON ) {
			if (NetworkManager.IsConnectedNetwork()) {
				GUIManager.OpenDialog(Menu_CommonDialog.DialogType.YesNo, 
				                      GameString.GetString("OpenPolicyTitle"), 
				                      GameString.GetString("OpenPolicyDetail"), 
				                      delegate(Menu_CommonDialog.ResultType dialogResult) {
					// Only a Yes answer opens the web view, and the web view's result callback
					// ignores the string it receives.
					if( dialogResult == Menu_CommonDialog.ResultType.Yes ) {
						GUIManager.OpenWebView(Property.PolicyURL, delegate(string ret) {});
					}
				});
			} else {
				// The no-network dialog only informs the user, so its callback does nothing for
				// any result.
				GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK, 
				                      GameString.GetString("NoNetworkTitle"), 
				                      GameString.GetString("NoNetworkDetail"), 
				                      delegate (Menu_CommonDialog.ResultType dialogResult){});
			}

		}
		
		return result;
	}


	public override void OnBackButton(){
		base.OnBackButton ();
		GUIManager.CloseMenu (WindowName, null, true, true);
		GUIManager.OpenMenu ("StartMenu", null, true, false);
		SoundPool.PlaySE("CANCEL");
	}

}
