/*
 * A developer menu whose buttons, matched by object name, rewrite game data directly. The buttons
 * unlock all parts and stages, reset everything, raise attack, set coins, boosts and drops, turn
 * on test flags on the GameData instance, skip the tutorial, and mark stages as played one press
 * at a time. Back returns to "MainMenu", and Update forces a generation-0 collection every two
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Menu_DebugMenu : Menu
{
	public const string BACK_BUTTON = "BackButton";			// 戻るボタン
	public const string ALLRESET_BUTTON = "AllResetButton";
	public const string ALLAVAILABLE_BUTTON = "AllAvailableButton";
	public const string SUPERPOWER_BUTTON = "SuperPowerButton";
	public const string DAMAGESELF_BUTTON = "DamageSelfButton";
	public const string ADDCOIN_BUTTON = "AddCoinButton";
	public const string NOCOIN_BUTTON = "NoCoinButton";
	public const string THREEBATTLES_BUTTON = "ThreeBattleButton";
	public const string DISABLETUTORIAL_BUTTON = "DisableTutorialButton";
	public const string FINISHSTATUSON_BUTTON = "FinishStatusOnButton";
	public const string FACEBOOK_BUTTON = "FacebookButton";
	public const string TWITTER_BUTTON = "TwitterButton";

    //最初は0にしておく
    private int stageId;
	
    public GameObject FBTWBlackScreen;
    public Transform fbBackground;
	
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
		
		if(mSubMenu != null)
		{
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
		if(iButton.name == BACK_BUTTON)
		{
			OnMenuButtonPressedBackbutton();
		}
        else if(iButton.name == ALLAVAILABLE_BUTTON)
        {
            //全部アンロックする
            Debug.Log ("set availab all!");
            setAllAvailable();
        }
        else if(iButton.name == ALLRESET_BUTTON)
        {
            Debug.Log("reset");
            // The static data is reset first, then the GameData instance is reinitialised and
            // achievements are reset through GameCenterManager.
            GameData.resetAll();
            EL_Singleton<GameData>.GetInstance().init();
            EL_Singleton<GameCenterManager>.GetInstance().ResetAchievement();
        }
        else if(iButton.name == SUPERPOWER_BUTTON)
        {
            Debug.Log("super power");
            // The atk of every equipped part and the player's total atk are set to 99999999, and
            // isSuperPower is raised.
            GameData.currentPlayerData.weapon.atk = 99999999;
            GameData.currentPlayerData.head.atk = 99999999;
            GameData.currentPlayerData.body.atk = 99999999;
            GameData.currentPlayerData.arm.atk = 99999999;
            GameData.currentPlayerData.leg.atk = 99999999;

            GameData.currentPlayerData.atk = 99999999;

            EL_Singleton<GameData>.GetInstance().isSuperPower = true;
        }
        else if(iButton.name == DAMAGESELF_BUTTON)
        {
            Debug.Log("damage self");
            EL_Singleton<GameData>.GetInstance().isDamageSelf = true;
        } else if (iButton.name == ADDCOIN_BUTTON) {
            Debug.Log("Add coins");
            // Coins, boosts and drops are each set to 999, which replaces the current amounts
            // instead of adding to them.
            GameData.SetCoin(999);
            GameData.SetBoost(999);
            GameData.SetDrop(999);
        } else if (iButton.name == NOCOIN_BUTTON) {
            Debug.Log("No coins");
            // Zeroes the same three values, and this branch saves them at once.
            GameData.SetCoin(0);
            GameData.SetBoost(0);
            GameData.SetDrop(0);
            GameData.Save();
        }
        else if(iButton.name == THREEBATTLES_BUTTON)
        {
            Debug.Log("Three buttons");
            EL_Singleton<GameData>.GetInstance().is3Battles = true;
        }
        else if(iButton.name == DISABLETUTORIAL_BUTTON)
        {
            Debug.Log("disable tutorial");
            GameData.SetTutorialStatus(GameData.TUTORIAL_DISABLED); 
        }
        else if(iButton.name == FINISHSTATUSON_BUTTON)
        {
            Debug.Log("finish status on: "+stageId);
            // Marks the stage at stageId as played and saves its status, then moves stageId on and
            // wraps at the end of the array; with 10 stages, stageId 9 becomes 10 and then 0.
            // stageId starts at 0 for each menu instance.
            StageData data = EL_Singleton<StageDataList>.GetInstance().stageArray[stageId];
            data.setPlayStatus(StageData.IS_PLAYED);
            EL_Singleton<GameData>.GetInstance().saveStageStatus(data);
            stageId++;
            stageId %= EL_Singleton<StageDataList>.GetInstance().stageArray.Length;
        }
        else if(iButton.name == FACEBOOK_BUTTON)
        {
            Debug.Log("facebook");
			Util.FacebookShareWithNoBonus();
        }
        else if(iButton.name == TWITTER_BUTTON)
        {
            // This button closes the debug menu and opens SlotWindow.
            GUIManager.CloseMenu("DebugMenu", null, true, false);
            GUIManager.OpenMenu("SlotWindow", null, true, true);
        }
		return result;
	}
	
    private bool OnMenuButtonPressedBackbutton()
    {
        bool result = false;
            // Mainメニューを開く
            GUIManager.CloseMenu( "DebugMenu", null, true, false);
            GUIManager.OpenMenu("MainMenu", null, true, true);
        return result;
    }

    public override void OnBackButton()
    {
        base.OnBackButton();
        OnMenuButtonPressedBackbutton();
    }

    /// <summary>
    /// A coroutine that waits three seconds and then posts a fixed test message through
    /// SocialManager.
    /// </summary>
    private IEnumerator PostFeedTwitter()
    {
        yield return new WaitForSeconds(3.0f);
        SocialManager.PostFeedTwitter("BatoRobo! test post");
    }

    /// <summary>
    /// Gives every part in the head, body, arm, leg and weapon lists the new-collected status and
    /// saves it, then opens every stage and saves each stage's status.
    /// </summary>
    public void setAllAvailable()
    {
      setAllPartsNewlyOpened(EL_Singleton<HeadPartsDataList>.GetInstance().dataArray);
      setAllPartsNewlyOpened(EL_Singleton<BodyPartsDataList>.GetInstance().dataArray);
      setAllPartsNewlyOpened(EL_Singleton<ArmPartsDataList>.GetInstance().dataArray);
      setAllPartsNewlyOpened(EL_Singleton<LegPartsDataList>.GetInstance().dataArray);
      setAllPartsNewlyOpened(EL_Singleton<WeaponDataList>.GetInstance().dataArray);

        foreach(StageData data in EL_Singleton<StageDataList>.GetInstance().stageArray)
        {
            data.setPlayStatus(StageData.IS_OPEN);
            EL_Singleton<GameData>.GetInstance().saveStageStatus(data);
        }
    }
    /// <summary>
    /// Sets each part's collect status to COLLECT_STATUS_NEW, then stores the whole array through
    /// saveAll.
    /// </summary>
    public void setAllPartsNewlyOpened(AbstractPartsData[] dataPartsArray)
    {
      foreach(AbstractPartsData data in dataPartsArray)
        {

            data.setCollectStatus(AbstractPartsData.COLLECT_STATUS_NEW);
        }

      saveAll(dataPartsArray);
    }
    /// <summary>
    /// Writes each part's collect status to PlayerPrefs under the key from getPrefix, then calls
    /// PlayerPrefs.Save once after the loop so all entries are flushed together.
    /// </summary>
    public void saveAll(AbstractPartsData[] dataPartsArray)
    {

      foreach(AbstractPartsData data in dataPartsArray)
        {  
            PlayerPrefs.SetInt(data.getPrefix(),data.getCollectStatus());
        }
            PlayerPrefs.Save();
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
