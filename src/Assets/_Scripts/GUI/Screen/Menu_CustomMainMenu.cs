/*
 * A menu whose only action is returning to the main menu: both the back button and the device back
 * key close it and open "MainMenu". While it is open, Update forces a generation-0 garbage
 * collection whenever more than two seconds have passed since the last one.
 */
using System;
using UnityEngine;

public class Menu_CustomMainMenu : Menu
{
	public const string BACK_BUTTON = "BackButton";			// 戻るボタン
	
	private float mGcTimer;
	
	private Menu mSubMenu;
	
	public override void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		base.Open(iResumeObject, iIsAnimation);
		
		mSubMenu = null;
		AssignLocalizedStrings();
	}
	
	public override void Close(bool iIsAnimation)
	{
		// Any submenu held in mSubMenu is closed before this menu closes; OnClose forgets the
		// submenu if it closes on its own.
		if(mSubMenu != null) {
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		
		base.Close(iIsAnimation);
	}
	
	private void AssignLocalizedStrings()
	{
	}
	
	// ボタンを押した時のイベント
	protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
	{
		bool result = false;
		if(iButton.name == BACK_BUTTON) {
            OnMenuButtonPressedBackbutton();
		}
			
		return result;
	}
	
    private bool OnMenuButtonPressedBackbutton()
    {
        bool result = false;
        
        // Mainメニューを開く
        Close(true);
        GUIManager.OpenMenu("MainMenu", null, true, true);
        return result;
    }

    public override void OnBackButton()
    {
        base.OnBackButton();
        OnMenuButtonPressedBackbutton();
    }

	private void OnUpgrade(Menu iMenu)
	{
	}

	protected override void Update()
	{
		base.Update();
		
		// 定期的にGCを呼び出す
		if(Time.time - mGcTimer > 2) {
			System.GC.Collect(0);
			mGcTimer = Time.time;
		}
		
		if(!IsControl()) {
			return;
		}
	}
	
	public bool IsHavingSubMenu()
	{
	    return false;
	}
	
	protected override void OnClose(Menu iMenu)
	{
		if(mSubMenu == iMenu) {
			mSubMenu = null;
		}
		
		base.OnClose(iMenu);
	}
}
