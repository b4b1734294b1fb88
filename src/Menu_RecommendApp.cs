/*
 * Shows a title and a web view that lists recommended apps. The web view is created in FinishOpen,
 * after the open step, and destroyed in Close. Its URL is Property.ApiUrl plus a query with the
 * bundle identifier and the fixed window and market values. Messages that the page sends to
 * OnEvent open as links in the device browser, and the back button closes this menu and opens the
 * start menu.
 */
using UnityEngine;
using System;


public class Menu_RecommendApp : Menu
{
	public SpriteText titleText;
	
	public const string BACK_BUTTON		= "BackButton";
	private WebViewObject m_WebView;

	Menu mSubMenu = null;

	string market = "googleplay";
	string window = "landscape";
	
	public override void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		base.Open(iResumeObject, iIsAnimation);
		mSubMenu = null;
		
		AssignLocalizedStrings();
	}
	
	
	// invoked from WebView(objc) proxy.
	void OnEvent(string message) {
		
		// Any message that contains "http" anywhere is passed to Application.OpenURL; all other
		// messages are ignored.
		if (message.Contains("http")) {
			Application.OpenURL(message);
		}
		
	}

	public override void Close(bool iIsAnimation)
	{
		if(mSubMenu != null){
			mSubMenu.Close (true);
			mSubMenu = null;
		}

		// The web view lives on its own game object, so it is destroyed here explicitly; otherwise
		// it would outlive the closed menu.
		if(m_WebView != null){
			Destroy(m_WebView.gameObject);
		}
		
		base.Close(iIsAnimation);
	}	

 	private void AssignLocalizedStrings()
	{
		titleText.Text = GameString.GetString("MoreGames");
	}
	
	/// <summary>
	/// メニューボタン押下
	/// </summary>
	/// <param name="iButton"></param>
	/// <returns></returns>
	protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
	{
		bool result = false;
	
		if( iButton.name == BACK_BUTTON ) {
			result = OnMenuButtonPressedBackbutton();
		}
		
		return result;
	}

	bool OnMenuButtonPressedBackbutton()
	{
		bool result = false;

		GUIManager.CloseMenu("RecommendAppMenu", null, true, false);
		GUIManager.OpenMenu("StartMenu", null, true, true);
		SoundPool.PlaySE("CANCEL");

		
		return result;
	}

	public override void OnBackButton(){
		base.OnBackButton ();
		OnMenuButtonPressedBackbutton ();
	}

	protected override void Update()
	{
		base.Update();;
	}

	/// <summary>
	/// サブメニュークローズ通知
	/// </summary>
	/// <param name="iMenu"></param>
	protected override void OnClose(Menu iMenu)
	{
		if(mSubMenu == iMenu) {
			mSubMenu = null;
		}
		
		base.OnClose(iMenu);
	}

	
	protected override void FinishOpen()
	{
		// WebViewを初期化.
		m_WebView = Util.CreateWebView(Property.ApiUrl + "ads/pickuplist?version=2" + "&app=" + Property.BundleIdentifier + "&window=" + window + "&market=" + market, OnEvent);
		
		if (m_WebView != null) {
			float mWebviewMargin = 0.1f;
			// The margin is 10% of the screen width, truncated to int; for example, a screen 1280
			// pixels wide gives 128, which is passed as the second SetMargins argument.
			int margin = (int)(Screen.width * mWebviewMargin);
			m_WebView.SetMargins (0, margin, 0, 0);
		}
		
		// The web view is created even when offline; a native message is shown on top to report
		// the missing network.
		if( !NetworkManager.IsConnectedNetwork() ) {
			Native.ShowMessage( GameString.GetString("RankingNetworkErrorTitle"), GameString.GetString("RankingNetworkErrorMessage"), GameString.GetString("RankingUserNameErrorButtonCaption") );
		}

		// base.FinishOpen runs last, after the web view and the network check are set up.
		base.FinishOpen();
	}
}
