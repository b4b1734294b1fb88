/*
 * Shows the daily present popup, which grants one reward per claim and saves it. Open reads how
 * many presents have already been given and picks the drop or booster image and texts. Claiming
 * through ButtonReceive, BackButton or the device back key adds the item and the daily bonus BP,
 * increments the count and clears the daily flag. It then refreshes the shop coin and gacha BP
 * displays, closes the popup and saves.
 */
using System;
using UnityEngine;

public class Menu_DailyPresentMenu : Menu
{
    /// <summary>
    /// For a count n, n % 5 == 0 means a drop: counts 0, 5 and 10 give drops, while 1 to 4 and 6 to
    /// 9 give boosts.
    /// </summary>
    private const int DROP_PRESENT_DROP_NUM = 5;

    private const float BLACKBG_WINDOW_ZPOS = -1200;
    public SpriteText GetDesc1Text;
    public SpriteText GetDesc2Text;
    public SpriteText GetDesc3Text;

    public Menu_ShopMenu ShopMenu;

    public Menu_GachaMenu GachaMenu;

    public GameObject boosterImage;


    public GameObject dropImage;


    private int presentGivenNum;

    private float mGcTimer;
	
	private Menu mSubMenu;
	
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        base.Open(iResumeObject, iIsAnimation);

        mSubMenu = null;

        presentGivenNum = GameData.GetDailyPresentNum();
        AssignLocalizedStrings();
        displayBlackBg(BLACKBG_WINDOW_ZPOS);

        SoundPool.PlaySE("GET");

        if (presentGivenNum % DROP_PRESENT_DROP_NUM == 0) {
            boosterImage.SetActiveRecursively(false);
            dropImage.SetActiveRecursively(true);
        } else {
            boosterImage.SetActiveRecursively(true);
            dropImage.SetActiveRecursively(false);
        }
    }
	
    public override void Close(bool iIsAnimation)
    {
        if(mSubMenu != null) {
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		
        base.Close(iIsAnimation);

        destroyBlackBg();
    }
	
	private void AssignLocalizedStrings()
	{
        if (presentGivenNum % DROP_PRESENT_DROP_NUM == 0) {
            // The very first present (count 0) uses its own description when GameData.bootType is
            // 1.
            if (presentGivenNum == 0 && GameData.bootType == 1) {
                GetDesc1Text.Text = GameString.GetString("DailyPresentDesc0Drop");
            } else {
                GetDesc1Text.Text = GameString.GetString("DailyPresentDesc1Drop");
            }
            GetDesc2Text.Text = GameString.GetString("DailyPresentDesc2Drop");

        } else {
            GetDesc1Text.Text= GameString.GetString("DailyPresentDesc1");
            GetDesc2Text.Text = GameString.GetString("DailyPresentDesc2");
        }
        GetDesc3Text.Text = string.Format(GameString.GetString("DailyPresentDesc3BP"), EL_Singleton<ConfigManager>.GetInstance().Conf.BP.DailyBonusBP);

	}
	
	// ボタンを押した時のイベント
	protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
	{
		bool result = false;

        switch(iButton.name) {
        case "BackButton":
        case "ButtonReceive":
            OnMenuButtonPressedBackbutton();
            break;
        }
			
		return result;
	}

    private bool OnMenuButtonPressedBackbutton()
    {
		bool result = false;
		
		
        SoundPool.PlaySE("SELECT");
        
        // The count is read again here instead of taken from presentGivenNum, so the reward
        // follows the stored value at claim time.
        int dailyPresentNum = GameData.GetDailyPresentNum();

        if (dailyPresentNum % DROP_PRESENT_DROP_NUM == 0) {                
            GameData.AddDrop(1);
            if (dailyPresentNum == 0) {
                Debug.Log("FIRST");
            } else {
                Debug.Log("CONTINUOUS");
            }
        } else {
            GameData.AddBoost(1);
        }

        GameData.AddBP(EL_Singleton<ConfigManager>.GetInstance().Conf.BP.DailyBonusBP);

        // Incrementing the count and clearing the flag together keep the gacha menu from opening
        // this popup again on its next Open.
        GameData.SetDailyPresentNum(dailyPresentNum  + 1);
        GameData.SetDailyPresentFlag(false);
        // コイン表示を更新する
        ShopMenu.UpdateCoinsText();
        //BP表示を更新する
        if (GachaMenu != null) {
            // GachaMenu is optional; when it is set, its texts are rebuilt so the BP display
            // includes the bonus just added. ShopMenu above is called without a check and must be
            // assigned.
            GachaMenu.AssignLocalizedStrings();
        }
        // このウィンドウを閉じる
        GUIManager.CloseSecondaryPopUpMenu("DailyPresentWindow", null, true);

        result = true;

        // Saving last writes the reward, the new count and the cleared flag together.
        GameData.Save(false);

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
