/*
 * Popup that shows a title and one randomly picked localized tip. OK, Close and the back button
 * each play a select sound, close this popup through GUIManager and open the ContinueWindow menu.
 */
using System;
using UnityEngine;

public class Tips : Menu {
	public const string OK_BUTTON = "OKButton";
	public const string CANCEL_BUTTON = "GiveUpNoButton";	
	public const string CLOSE_BUTTON = "CloseButton";

	public SpriteText TipsTitleText;
	public SpriteText TipsText;
	public SpriteText OKButtonText;
	const float BLACKBG_WINDOW_ZPOS = -1200f;

	float mGcTimer;
	Menu mSubMenu;


	public override void Open( GameObject iResumeObject, bool iIsAnimation ) {
		base.Open( iResumeObject, iIsAnimation );
		
		mSubMenu = null;

		AssignLocalizedStrings();

		this.displayBlackBg(BLACKBG_WINDOW_ZPOS);
	}
	
	public override void Close( bool iIsAnimation ) {
		// submenu
		if( mSubMenu != null ) {
			mSubMenu.Close( true );
			mSubMenu = null;
		}

		base.Close( iIsAnimation );
		
		this.destroyBlackBg();
	}
	
	void AssignLocalizedStrings() {
		TipsTitleText.Text = GameString.GetString( "TipsTitle" );
		
		// The int overload of Random.Range excludes its upper bound, so the keys run from Tips0
		// through Tips6.
		int t_index = UnityEngine.Random.Range(0, 7);
		TipsText.Text = GameString.GetString( "Tips" + t_index );

		OKButtonText.Text = GameString.GetString( OK_BUTTON );
	}
	
    /// <summary>
    /// Only the OK and Close buttons are handled; any other button, including one named
    /// CANCEL_BUTTON, returns false.
    /// </summary>
    protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
		bool t_result = false;
		if (iButton.name == OK_BUTTON || iButton.name == CLOSE_BUTTON) {
			t_result = this.OnMenuButtonPressedBackbutton();
		}
		return t_result;
	}
	
	/// <summary>
	/// Declared with new, so it hides the base method and only calls made inside this class reach
	/// it; it always returns false.
	/// </summary>
	new private bool OnMenuButtonPressedBackbutton()
	{
		bool t_result = false;
		SoundPool.PlaySE( "SELECT" );
		GUIManager.CloseSecondaryPopUpMenu( "Tips", null, true );
		GUIManager.OpenMenu("ContinueWindow");
		return t_result;
	}

	public override void OnBackButton() {
		base.OnBackButton();
		this.OnMenuButtonPressedBackbutton();
	}
	
	void OnUpgrade( Menu iMenu ) {
	}

	protected override void Update() {
		base.Update ();
		
		// GC
		if( 2f < Time.time - mGcTimer ) {
			// Forces a generation-0 collection at most once every 2 seconds of Time.time while the
			// popup updates.
			System.GC.Collect( 0 );
			mGcTimer = Time.time;
		}
		
		if( IsControl() == false ) {
			return;
		}
	}
	
	new public bool IsHavingSubMenu() {
		return false;
	}
	
	protected override void OnClose( Menu iMenu ) {
		if( mSubMenu == iMenu ) {
			mSubMenu = null;
		}
		base.OnClose( iMenu );
	}
}
