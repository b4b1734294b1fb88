/*
 * Shows one shared alert popup, "ItemUsedWindow", with one of five messages about using boosters
 * or drops, or about already holding every enemy item. The static Open methods store the alert
 * type in a static field and then ask GUIManager to open the popup. The instance's Open reads that
 * field to choose the description, so the type must be set before the popup opens. Pressing OK,
 * Close or back closes the popup and removes its black background. For the all-items alert, it
 * then opens either the next battle's start window or the stage-clear window.
 */
using System;
using UnityEngine;

public class Menu_ItemUsedMenu : Menu {
	private const string alertWindow = "ItemUsedWindow";
	public const string OK_BUTTON = "OKButton";
	public const string CLOSE_BUTTON = "CloseButton";

	public const int ALERTWINDOWTYPE_BOOSTERUSED = 0;
	public const int ALERTWINDOWTYPE_BOOSTERALREADYUSED = 1;
	public const int ALERTWINDOWTYPE_DROPUSED = 2;
	public const int ALERTWINDOWTYPE_DROPALREADYUSED = 3;
	public const int ALERTWINDOWTYPE_HASALLENEMYITEMS = 4;

	public const int BATTLE_CLEAR = 0;
	public const int STAGE_CLEAR = 1;

	private const float BLACKBG_WINDOW_ZPOS = -1200;

	/// <summary>
	/// The static state is shared across opens; the last static Open call decides what the next
	/// popup shows.
	/// </summary>
	private static int alertType;
	private static int battleOrStageClear;
	private static SpriteText boosterNumText;
	private static SpriteText dropNumText;

	public SpriteText titleText;
	public SpriteText descText;
	public SpriteText OKButtonText;

	private float mGcTimer;
	private Menu mSubMenu;

	public override void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		base.Open(iResumeObject, iIsAnimation);
		
		mSubMenu = null;
		AssignLocalizedStrings ();
		displayBlackBg (BLACKBG_WINDOW_ZPOS);
	}

	/// <summary>
	/// Only the "used" alerts play the GETITEM sound; the "already used" alerts open silently.
	/// </summary>
	public static void OpenBoosterUsed(){
		alertType = ALERTWINDOWTYPE_BOOSTERUSED;
		GUIManager.OpenSecondaryPopUpMenu(alertWindow, null, true);
		SoundPool.PlaySE ("GETITEM");
	}

	private void localizeBoosterUsed(){
		titleText.Text = string.Empty;
		descText.Text = GameString.GetString ("AlertBoosterUsedDesc");
	}

	public static void OpenBoosterAlreadyUsed(){
		alertType = ALERTWINDOWTYPE_BOOSTERALREADYUSED;
		GUIManager.OpenSecondaryPopUpMenu(alertWindow, null, true);
	}
	
	private void localizeBoosterAlreadyUsed(){
		titleText.Text = string.Empty;
		descText.Text = GameString.GetString ("AlertBoosterAlreadyActiveDesc");
	}

	public static void OpenDropUsed(){
		alertType = ALERTWINDOWTYPE_DROPUSED;
		GUIManager.OpenSecondaryPopUpMenu(alertWindow, null, true);
		SoundPool.PlaySE ("GETITEM");
	}

	private void localizeDropUsed(){
		titleText.Text = string.Empty;
		descText.Text = GameString.GetString ("AlertDropUsedDesc");
	}

	public static void OpenDropAlreadyUsed(){
		alertType = ALERTWINDOWTYPE_DROPALREADYUSED;
		GUIManager.OpenSecondaryPopUpMenu(alertWindow, null, true);
	}
	
	private void localizeDropAlreadyUsed(){
		titleText.Text = string.Empty;
		descText.Text = GameString.GetString ("AlertDropAlreadyActiveDesc");
	}

	/// <summary>
	/// The parameter has the same name as the static field, so the field is written through the
	/// class name.
	/// </summary>
	public static void OpenHasAllEnemyItems(int battleOrStageClear){
		Menu_ItemUsedMenu.battleOrStageClear = battleOrStageClear;
		alertType = ALERTWINDOWTYPE_HASALLENEMYITEMS;
		GUIManager.OpenSecondaryPopUpMenu(alertWindow, null, true);
	}

	private void localizeHasAllEnemyItems(){
		titleText.Text = string.Empty;
		descText.Text = GameString.GetString ("AlertHasItems");
	}
	
	public override void Close(bool iIsAnimation)
	{
		if (mSubMenu != null) {
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		
		base.Close(iIsAnimation);
	}
	
	/// <summary>
	/// An alertType outside 0 to 4 leaves the title and description unchanged, but the OK label is
	/// still set.
	/// </summary>
	private void AssignLocalizedStrings()
	{
		if (alertType == ALERTWINDOWTYPE_BOOSTERUSED) {
			localizeBoosterUsed();
		} else if (alertType == ALERTWINDOWTYPE_BOOSTERALREADYUSED) {
			localizeBoosterAlreadyUsed();
		} else if (alertType == ALERTWINDOWTYPE_DROPUSED) {
			localizeDropUsed();
		} else if (alertType == ALERTWINDOWTYPE_DROPALREADYUSED) {
			localizeDropAlreadyUsed();
		} else if (alertType == ALERTWINDOWTYPE_HASALLENEMYITEMS) {
			localizeHasAllEnemyItems();
		}
		OKButtonText.Text = GameString.GetString (OK_BUTTON);
	}

	protected override bool OnMenuButtonPressed(EZGUI_Button iButton) {
		bool ret = false;
		back2PauseMenu (iButton);

		return ret;
	}

	/// <summary>
	/// Only the OK and Close buttons close the popup; any other button name is ignored.
	/// </summary>
	public void back2PauseMenu(EZGUI_Button button){
		if (button.name == OK_BUTTON || button.name == CLOSE_BUTTON) {
			OnMenuButtonPressedBackbutton();
		}
	}

	/// <summary>
	/// For the all-items alert, BATTLE_CLEAR (0) prepares the next battle before opening its start
	/// window. Any other stored value opens the stage-clear window instead.
	/// </summary>
	private bool OnMenuButtonPressedBackbutton() {
		bool ret = false;
		GUIManager.CloseSecondaryPopUpMenu(alertWindow, null, true);
		SoundPool.PlaySE ("SELECT");
		destroyBlackBg ();
		if (alertType == ALERTWINDOWTYPE_HASALLENEMYITEMS) {
			if(battleOrStageClear == BATTLE_CLEAR) {
				BattleLogic.getInstance ().initForNextBattle ();
				GUIManager.OpenMenu ("BattleStartWindow2", null, true, false, true);
			}else {
				GUIManager.OpenMenu("StageClearWindow", null, true, false, true);
			}
		}
		return ret;
	}
	
	public override void OnBackButton() {
		base.OnBackButton();
		OnMenuButtonPressedBackbutton ();
	}
	
	private void OnUpgrade(Menu iMenu) {
	}
	
	/// <summary>
	/// The generation-0 collection runs at most once every 2 seconds, timed from Time.time.
	/// </summary>
	protected override void Update() {
		base.Update();
		if(Time.time - mGcTimer > 2.0f) {
			GC.Collect(0);
			mGcTimer = Time.time;
		}
		
		if(!IsControl())
			return;
	}
	
	public bool IsHavingSubMenu() {
		return false;
	}
	
	protected override void OnClose(Menu iMenu) {
		if(mSubMenu == iMenu)
			mSubMenu = null;
		
		base.OnClose(iMenu);
	}
}
