using UnityEngine;

/// <summary>
/// Offers ways to continue a stage: spend a coin after an alert confirmation, spend BP, buy coins,
/// or give up through a confirmation popup. Both continue paths end in the static procContinue. It
/// closes this window, resets battle and game state, reopens BattleStartWindow2 and logs an
/// analytics event. useCoin2Continue is public and static, so it can be called without an instance.
/// </summary>
public class Menu_ContinueMenu : Menu
{
	public const string USE_BUTTON = "UseButton";
	public const string BUY_BUTTON = "BuyButton";
	public const string BP_BUTTON = "BPButton";
	public const string GIVEUP_BUTTON = "GiveUpButton";
	
	private const float BLACKBG_WINDOW_ZPOS = -150;
	
	public SpriteText continueTitleText;
	public SpriteText continueDescText;
	public SpriteText hasCoinText;
	public SpriteText hasBPText;
	public SpriteText useButtonText;
	public SpriteText buyButtonText;
	public SpriteText giveUpButtonText;
	public SpriteText useBPButtonText;
	
	public GameObject buyButtonObject;
	
    private float mGcTimer;
    private Menu mSubMenu = null;
	
	
	public Menu_ContinueMenu()
    {
    }
	
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        base.Open(iResumeObject, iIsAnimation);
        mSubMenu = null;
		
		AssignLocalizedStrings();
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
		
		// The buy button appears only when the player has no coins; any coin hides it.
		if(GameData.GetCoin() > 0)
			buyButtonObject.SetActiveRecursively(false);
		else
			buyButtonObject.SetActiveRecursively(true);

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
		continueDescText.Text = GameString.GetString("ContinueDesc");
		useButtonText.Text = GameString.GetString("UseCoins");
		buyButtonText.Text = GameString.GetString("BoosterAndDropBuy");
		giveUpButtonText.Text = GameString.GetString("GiveUp");
		// The coin and BP counts are formatted once at open and do not refresh by themselves.
		hasCoinText.Text = string.Format(GameString.GetString("CoinNum"), GameData.GetCoin()); 
		hasBPText.Text = string.Format(GameString.GetString("BPNum"), GameData.GetBP());
    }

    protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        bool result = false;
		
		if(iButton.name == GIVEUP_BUTTON)
		{
			//確認メニューとして行う
			GUIManager.OpenSecondaryPopUpMenu("ContinueConfirmWindow");
			SoundPool.PlaySE("SELECT");
		}
		else if(iButton.name == USE_BUTTON)
		{
            SoundPool.PlaySE("SELECT");

			// With coins, a confirmation alert opens; with none, a no-coin alert receives the coin
			// text object.
			if(GameData.GetCoin() > 0)
			{
				Menu_AlertMenu.OpenDoContinue();
			}
			else
			{
				Menu_AlertMenu.OpenNoCoinAlert(this.hasCoinText);
			}
		}
		else if(iButton.name == BP_BUTTON)
		{
			// Equal BP is enough. For example, BP 30 with a one-play cost of 10 saves 20 and
			// continues; BP 9 shows the dialog.
			if(GameData.GetBP() >= EL_Singleton<ConfigManager>.GetInstance().Conf.BP.OnePlay)
			{
				GameData.SetBP(GameData.GetBP() - EL_Singleton<ConfigManager>.GetInstance().Conf.BP.OnePlay);
				// The new BP is saved before the continue starts.
				GameData.Save(false);
				
				procContinue();
			}
			else
			{
				// The callback is empty, so closing the dialog changes nothing.
				GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK, GameString.GetString("AlertStartStageTitle"), GameString.GetString("BPIsNotEnough"), 
					delegate(Menu_CommonDialog.ResultType result2){
						// 何も起きない！
					});
			}
		}
		else if(iButton.name == BUY_BUTTON)
		{
			SoundPool.PlaySE("SELECT");

			GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow");
			// The shop is set up after opening: coin shop type, with only hasCoinText handed over
			// for updating.
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_COIN);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(hasCoinText, null, null);
		}

        return result;
    }

    /// <summary>
    /// Back does not close the window; it opens the give-up confirmation.
    /// </summary>
    private bool OnMenuButtonPressedBackbutton()
    {
		bool result = false;
		
		GUIManager.OpenSecondaryPopUpMenu("ContinueConfirmWindow");
		SoundPool.PlaySE("SELECT");
		
		return result;
    }
	
	public override void OnBackButton()
	{
		base.OnBackButton();
		
		OnMenuButtonPressedBackbutton();
	}
	
	public static void useCoin2Continue()
	{
		// Deducts exactly one coin and saves; it expects the balance to be at least one.
		GameData.SetCoin(GameData.GetCoin()-1);
		GameData.Save(false);
		
		procContinue();
	}
	
	/// <summary>
	/// Closes ContinueWindow first, records the continue result, resets the won buttons, then
	/// re-inits the fights and the game before opening BattleStartWindow2. The analytics action is
	/// the continue prefix joined with the current stage id.
	/// </summary>
	private static void procContinue()
	{
		GUIManager.CloseMenu("ContinueWindow", null, true, false, true);
		StageStarLogic.getInstance().setContinueResult();
		EL_Singleton<MenuManager>.GetInstance().ResetWonButtons();
		EL_Singleton<GameData>.GetInstance().initFights();
		EL_Singleton<GameSystem>.GetInstance().InitGame();
		GUIManager.OpenMenu("BattleStartWindow2", null, true, false, true);

		EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(
			AnalyticsDefine.EVENT_CATEGORY_BATTLE_RESULT,
			AnalyticsDefine.EVENT_BATTLE_CONTINUE_STARGE_ID + GameData.GetInstance().GetStage().stage_id,
			AnalyticsDefine.EVENT_LABEL_BATTLE_CONTINUE,
			0
		);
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
