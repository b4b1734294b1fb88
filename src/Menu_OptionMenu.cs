/*
 * Shows the options screen, where BGM and sound effects are each switched on or off, with one
 * button of each on/off pair visible at a time. Open fills the texts from GameString and calls
 * reflesh. reflesh hides every entry of button and then shows the ones that match the current
 * GameData flags. A press on either button of a pair flips the stored flag, starts or stops sound
 * to match, and calls reflesh again. The back path closes this menu and reopens the start menu.
 */
using UnityEngine;
using System;

public class Menu_OptionMenu : Menu
{
	public const string BACK_BUTTON		= "BackButton";
	public UIButton[] button;
	public SpriteText titleText;
	public SpriteText[] buttonText;

	public SpriteText LabelBGM;
	public SpriteText LabelSE;

	/// <summary>
	/// Indexes into button and buttonText: 0 and 1 are the BGM on/off pair and 2 and 3 the SE pair,
	/// so the arrays set in the inspector must follow this order.
	/// </summary>
	public const int B_BGM_ON = 0;
	public const int B_BGM_OFF = 1;
	public const int B_SE_ON = 2;
	public const int B_SE_OFF = 3;

	float				mGcTimer = 0.0f;             // ガベージコレクションタイマー
	Menu mSubMenu = null;

	public override void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		base.Open(iResumeObject, iIsAnimation);
		mSubMenu = null;

		AssignLocalizedStrings();

		reflesh();
	}
	public override void Close(bool iIsAnimation)
	{
		if(mSubMenu != null){
			mSubMenu.Close (true);
			mSubMenu = null;
		}
		
		base.Close(iIsAnimation);
	}

	private void AssignLocalizedStrings()
	{
		titleText.Text = GameString.GetString("Option2");
		buttonText[0].Text = GameString.GetString("On");
		buttonText[1].Text = GameString.GetString("Off");
		buttonText[2].Text = GameString.GetString("On");
		buttonText[3].Text = GameString.GetString("Off");

		LabelBGM.Text = GameString.GetString("BGM");
		LabelSE.Text = GameString.GetString("SE");
	}
	///////////////////////////////////////////////////////////////
	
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


	
		// Either name of the pair flips the flag rather than setting it to a fixed value, and the
		// new value decides whether the menu track starts or BGM stops.
		if (iButton.name.Equals ("BgmOn") || iButton.name.Equals ("BgmOff")) {
			GameData.SetUseBGM(!GameData.GetUseBGM());

			if(GameData.GetUseBGM()) {
				SoundPool.PlayBGM("MENU");
			}
			else {
				SoundPool.StopBGM();
			}
			reflesh();
		}
		
		if (iButton.name.Equals ("SeOn") || iButton.name.Equals ("SeOff")) {
			// SE is flipped the same way, but the select sound plays only after SE is turned on,
			// so turning it off is silent.
			GameData.SetUseSE(!GameData.GetUseSE());
			
			if(GameData.GetUseSE()) {
				SoundPool.PlaySE("SELECT");
			}
			
			reflesh();
		}
		
		
		return result;
	}

	bool OnMenuButtonPressedBackbutton()
	{
		bool result = false;

		GUIManager.CloseMenu("OptionMenu", null, true, false);
		GUIManager.OpenMenu("StartMenu", null, true, true);
		SoundPool.PlaySE("CANCEL");
		
		return result;
	}

	public override void OnBackButton(){
		base.OnBackButton ();
		OnMenuButtonPressedBackbutton ();
	}

	/// <summary>
	/// アップグレード画面を閉じた際
	/// </summary>
	/// <param name="iMenu"></param>
	void OnUpgrade(Menu iMenu)
	{
	}
	///////////////////////////////////////////////////////////////
	

	protected override void Update()
	{
		base.Update();
		
		// ガベージコレクション監視タイマー
		if( Time.time - mGcTimer > 2.0f ) {
			// Collects generation 0 at most once per two seconds of game time; mGcTimer starts at
			// 0, so the first collection happens on the first Update after Time.time passes 2.
			System.GC.Collect(0); // GC
			mGcTimer = Time.time;
		}
		
		if( !IsControl() ) {
			return;
		}
		
		
	}

	public bool IsHavingSubMenu(){
		return false;
	}


	private void reflesh ()
	{
		GameSystem gameSystem = EL_Singleton<GameSystem>.GetInstance ();
		
		// Every button is hidden first, so after the two branches below only the button that
		// matches each current setting is active, and any entries past index 3 stay hidden.
		for (int i=0; i<button.Length; i++) {
			button[i].gameObject.SetActiveRecursively(false);
		}

		if (GameData.GetUseBGM ()) {
			button[B_BGM_ON].gameObject.SetActiveRecursively(true);
		} else {
			button[B_BGM_OFF].gameObject.SetActiveRecursively(true);
		}

		if (GameData.GetUseSE ()) {
			button[B_SE_ON].gameObject.SetActiveRecursively(true);
		} else {
			button[B_SE_OFF].gameObject.SetActiveRecursively(true);
		}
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
	
}
