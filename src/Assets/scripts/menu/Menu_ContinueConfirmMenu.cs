/*
 * Popup that asks whether to give up rather than continue. Yes closes this popup and the continue
 * window, then returns to the main menu with menu music. No, the close button and the hardware
 * back button only close this popup, with the cancel sound.
 */
using UnityEngine;


public class Menu_ContinueConfirmMenu : Menu
{
	public const string OK_BUTTON = "GiveUpYesButton";
	public const string CANCEL_BUTTON = "GiveUpNoButton";
	public const string CLOSE_BUTTON = "CloseButton";
	
	/// <summary>
	/// A different depth from the -150 used by the other windows for their black backgrounds.
	/// </summary>
	private const float BLACKBG_WINDOW_ZPOS = -1200;
	
	public SpriteText continueTitleText;
	public SpriteText continueConfirmText;
	public SpriteText	giveUpComfirmText;
	public SpriteText yesButtonText;
	public SpriteText noButtonText;
	
	private float mGcTimer;
    private Menu mSubMenu = null;
	
	public Menu_ContinueConfirmMenu()
    {
    }
	
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        base.Open(iResumeObject, iIsAnimation);
        mSubMenu = null;
		
		AssignLocalizedStrings();
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
    }

    public override void Close(bool iIsAnimation)
    {
        if (mSubMenu != null)
        {
            mSubMenu.Close(true);
            mSubMenu = null;
        }

        base.Close(iIsAnimation);
        destroyBlackBg();
    }

    private void AssignLocalizedStrings()
    {
		continueTitleText.Text = GameString.GetString("ContinueTitle");
		continueConfirmText.Text = GameString.GetString("GiveUpConfirm");
		giveUpComfirmText.Text = GameString.GetString("GiveUpReally");
		
		yesButtonText.Text = GameString.GetString("YesButton");
		noButtonText.Text = GameString.GetString("NoButton");
    }

    protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        bool result = false;

        if (iButton.name == OK_BUTTON)
        {
            // Closed through GUIManager as a secondary popup, because Menu_ContinueMenu opens it
            // with OpenSecondaryPopUpMenu.
            GUIManager.CloseSecondaryPopUpMenu("ContinueConfirmWindow");
			// ContinueWindow is closed as well, so the player leaves the stage entirely.
			GUIManager.CloseMenu("ContinueWindow", null, true, false, true);
			GUIManager.OpenMenu("MainMenu", null, true, false);
			SoundPool.PlaySE("SELECT");
			SoundPool.PlayBGM("MENU");
        }
		else if(iButton.name == CANCEL_BUTTON || iButton.name == CLOSE_BUTTON)
		{
			//自らを閉じる
			OnMenuButtonPressedBackbutton();
		}

        return result;
    }
	
	private bool OnMenuButtonPressedBackbutton()
    {
		bool result = false;
		
		// The cancel sound plays before the popup closes itself.
		SoundPool.PlaySE("CANCEL");
		Close(true);
		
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
		
        if (Time.time - mGcTimer > 2.0f)
        {
            System.GC.Collect(0);
            mGcTimer = Time.time;
        }
		
        if (!IsControl())
            return;
    }

    public bool IsHavingSubMenu()
    {
        return false;
    }

    protected override void OnClose(Menu iMenu)
    {
        if (mSubMenu == iMenu)
            mSubMenu = null;

        base.OnClose(iMenu);
    }
}
