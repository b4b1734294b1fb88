/*
 * Shows one shared alert window in one of eight modes. A static opener stores the mode in the
 * static alertType, plus any counter label to update later, then asks GUIManager for the window.
 * Open hides the movie-ad button, fills the texts for that mode through AssignLocalizedStrings and
 * places the black backdrop. Presses come through Menu's one-at-a-time handler into
 * OnMenuButtonPressed, which routes them by alertType. For OK, Cancel or Close, every mode's
 * action closes the window and destroys the backdrop, and OK also performs that mode's effect.
 */
using System;
using UnityEngine;

public class Menu_AlertMenu : Menu
{
    //Alert種類
    private const string alertWindow = "AlertWindow";

	/// <summary>
	/// Compared against the pressed button's name. OK_BUTTON and CANCEL_BUTTON also serve as the
	/// string keys for their own labels.
	/// </summary>
	public const string OK_BUTTON = "OKButton";
    public const string CANCEL_BUTTON = "CancelButton";
	public const string CLOSE_BUTTON = "CloseButton";
	
	/// <summary>
	/// Only the no-coin action reacts to this name; the button becomes visible only when the ad
	/// check in localizeNoCoins succeeds.
	/// </summary>
	public const string MOVIE_AD_BUTTON = "MovieAdButton";

    /// <summary>
    /// Static, so the mode set by a static opener is still there when Open and later presses read
    /// it. It keeps the last mode until another opener runs. A value outside 0 to 7 fills only the
    /// cancel label, and presses do nothing.
    /// </summary>
    private static int alertType;
    public const int ALERTWINDOWTYPE_BACK2MAIN = 0;
    public const int ALERTWINDOWTYPE_NOCOIN = 1;
    public const int ALERTWINDOWTYPE_NODROP = 2;
    public const int ALERTWINDOWTYPE_NOBOOSTER = 3;
    public const int ALERTWINDOWTYPE_STARTSTAGE = 4;
    public const int ALERTWINDOWTYPE_DOCONTINUE = 5;
    public const int ALERTWINDOWTYPE_USEBOOSTER = 6;
    public const int ALERTWINDOWTYPE_USEDROP = 7;

    /// <summary>
    /// Time.time of the last forced collection; it starts at 0, so the first collection comes once
    /// game time passes 2 seconds.
    /// </summary>
    private float mGcTimer;

    /// <summary>
    /// Closed along with this window when set, and cleared by OnClose when that menu closes on its
    /// own.
    /// </summary>
    private Menu mSubMenu;
	
	/// <summary>
	/// Depth handed to displayBlackBg each time the window opens.
	/// </summary>
	private const float BLACKBG_WINDOW_ZPOS = -1200;

    public SpriteText titleText;
    public SpriteText descText;
    public SpriteText desc2Text;
    public SpriteText OKButtonText;
    public SpriteText CancelButtonText;
    public GameObject coinImageObject;
	
	// 映像広告
	public SpriteText movieAdDescText;
	public GameObject movieAdButtonObj;

    /// <summary>
    /// Base Open runs first, then mSubMenu is reset for the new showing.
    /// </summary>
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        base.Open(iResumeObject, iIsAnimation);
        mSubMenu = null;

		// Hidden before the texts are filled because localizeNoCoins may switch it on from its ad
		// callback. If that callback answered right away and this line came after it, the button
		// would be hidden again.
		movieAdButtonObj.SetActive(false);
		
        AssignLocalizedStrings();
		
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
    }

    /// <summary>
    /// Counter labels given by the openers and later handed to the shop window or the pause menu's
    /// use methods. They are static, so each keeps the last label given until an opener replaces
    /// it.
    /// </summary>
    private static SpriteText coinNumText;
    private static SpriteText boosterNumText;
    private static SpriteText dropNumText;
    private static bool changeOnlyNumber;

    /// <summary>
    /// Needs no label, because back2MainButtonAction only switches menus.
    /// </summary>
    public static void OpenBack2MAIN()
    {
        alertType = ALERTWINDOWTYPE_BACK2MAIN;
        GUIManager.OpenSecondaryPopUpMenu(alertWindow);
    }

    // pause最初の画面に戻るAlert画面
    public void back2MainButtonAction (EZGUI_Button button)
    {
        // OK closes the alert and the pause menu, opens MainMenu and switches to the menu music.
        if (button.name == OK_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            GUIManager.CloseMenu("PauseMenu");
			GUIManager.OpenMenu("MainMenu", null, true, true);
			
            SoundPool.PlaySE("SELECT");
            SoundPool.PlayBGM("MENU");
			
			destroyBlackBg();
        }
        else if (button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            SoundPool.PlaySE("CANCEL");
			
			destroyBlackBg();
        }
    }

    private void localizeBack2Main()
    {
        titleText.Text = GameString.GetString("AlertBack2MainTitle");
        descText.Text = GameString.GetString("AlertBack2MainDesc");
        OKButtonText.Text = GameString.GetString(OK_BUTTON);
        desc2Text.Text = string.Empty;
        coinImageObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// The parameter shadows the static field of the same name, so the assignment has to name the
    /// class.
    /// </summary>
    public static void OpenNoCoinAlert(SpriteText changingCoinText, bool changeOnlyNumber = false)
    {
        Menu_AlertMenu.changeOnlyNumber = changeOnlyNumber;
        coinNumText = changingCoinText;

        alertType = ALERTWINDOWTYPE_NOCOIN;
        GUIManager.OpenSecondaryPopUpMenu(alertWindow);
	}

    /// <summary>
    /// OK opens the coin shop and passes it the stored coin label and the changeOnlyNumber flag;
    /// the shop window is fetched by name and must exist once it has been opened. Cancel or Close
    /// just dismisses. The movie-ad button closes the window, logs an analytics event and plays a
    /// reward video.
    /// </summary>
    public void noCoinButtonAction(EZGUI_Button button)
    {
        if (button.name == OK_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow");
            GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_COIN);
            GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(coinNumText, null, null, changeOnlyNumber);
            SoundPool.PlaySE("SELECT");
			
			destroyBlackBg();
        }
        else if (button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            SoundPool.PlaySE("CANCEL");
			
			destroyBlackBg();
        }
		else if (button.name == MOVIE_AD_BUTTON)
		{
			GUIManager.CloseSecondaryPopUpMenu(alertWindow, null, false);
			
			destroyBlackBg();
			
			//イベント送信
			EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent (AnalyticsDefine.EVENT_CATEGORY_MOVIE_AD, AnalyticsDefine.EVENT_MOVIE_AD_SHOW_START_GAME, string.Empty, 0);
			
			// 映像広告を表示
			EL_Singleton<AdstirVideoRewardManager>.GetInstance().Show (delegate(bool completed){
				// On a completed view, the configured reward is added and saved before the coin
				// label refreshes and the confirmation dialog opens. Send runs whether or not the
				// view completed.
				if (completed) {
					// コインあげるわ
					GameData.AddCoin(EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.RewardCoinNum);
					GameData.Save();
					// メインメニューのコイン表示もかえてやるのだ
					EL_Singleton<MenuManager>.GetInstance().SetCoinNum(coinNumText);
					
					// コインゲットのアラートを出す
					GUIManager.OpenDialog( Menu_CommonDialog.DialogType.OK, GameString.GetString("MovieAdCoinGetTitle"), string.Format(GameString.GetString("MovieAdCoinGetMessage"), EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.RewardCoinNum), null );
				}
				
				// 送信
				EL_Singleton<AnalyticsManager>.GetInstance().Send();
				});
		}
    }

    /// <summary>
    /// Fills the no-coin texts; the OK label uses the buy key, not OK_BUTTON.
    /// </summary>
    private void localizeNoCoins()
    {
        titleText.Text = GameString.GetString("AlertNoCoinsTitle");
        descText.Text = GameString.GetString("AlertNoCoinsDesc");
        OKButtonText.Text = GameString.GetString("BoosterAndDropBuy");
        desc2Text.Text = string.Empty;
		movieAdDescText.Text = GameString.GetString("MovieAdKoinDescText");
		
		// The ad button becomes visible only for ErrorCode.NONE; any other code keeps it hidden.
		EL_Singleton<MovieAdLimitManager>.GetInstance().EnableMovieAd(delegate(MovieAdLimitManager.ErrorCode code){
			if (code == MovieAdLimitManager.ErrorCode.NONE) {
				// 映像広告あり
				movieAdButtonObj.SetActive(true);
			} else {
				// 映像広告なし
				movieAdButtonObj.SetActive(false);
			}
		});
		
        coinImageObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Stores the booster label that the shop receives if the player picks OK.
    /// </summary>
    public static void OpenNoBoosterAlert(SpriteText changingBoosterText)
    {
        boosterNumText = changingBoosterText;

        alertType = ALERTWINDOWTYPE_NOBOOSTER;
        GUIManager.OpenSecondaryPopUpMenu(alertWindow);
	}

    /// <summary>
    /// Unlike the other actions, neither branch here plays a sound effect.
    /// </summary>
    public void noBoosterButtonAction(EZGUI_Button button)
    {
        if (button.name == OK_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow");
            GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_BOOSTER);
            // Only the booster slot gets a label; the coin and drop slots get null and the flag is
            // false.
            GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(null, boosterNumText, null, false);
            
			destroyBlackBg();
		}
        else if (button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
		
			destroyBlackBg();
		}
    }

    private void localizeNoBoosters()
    {
        titleText.Text = GameString.GetString("AlertNoBoostersTitle");
        descText.Text = GameString.GetString("AlertNoBoostersDesc");
        OKButtonText.Text = GameString.GetString(OK_BUTTON);
        desc2Text.Text = string.Empty;
        coinImageObject.SetActiveRecursively(false);
    }

    public static void OpenNoDropAlert(SpriteText changingDropText)
    {
        dropNumText = changingDropText;

        alertType = ALERTWINDOWTYPE_NODROP;
        GUIManager.OpenSecondaryPopUpMenu(alertWindow);
    }

    public void noDropButtonAction(EZGUI_Button button)
    {
        if (button.name == OK_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow");
            GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_DROP);
            GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(null, null, dropNumText, false);
            SoundPool.PlaySE("SELECT");
			
			destroyBlackBg();
        }
        else if (button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            SoundPool.PlaySE("CANCEL");
			
			destroyBlackBg();
        }
    }

    private void localizeNoDrops()
    {
        titleText.Text = GameString.GetString("AlertNoDropsTitle");
        descText.Text = GameString.GetString("AlertNoDropsDesc");
        OKButtonText.Text = GameString.GetString(OK_BUTTON);
        desc2Text.Text = string.Empty;
        coinImageObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Shares dropNumText with the drop openers; startStageButtonAction itself does not read it.
    /// </summary>
    public static void OpenStartStageAlert(SpriteText changingDropText)
    {
        dropNumText = changingDropText;

        alertType = ALERTWINDOWTYPE_STARTSTAGE;
        GUIManager.OpenSecondaryPopUpMenu(alertWindow);
	}

    public void startStageButtonAction(EZGUI_Button button)
    {
        if (button.name == OK_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            MissionButtonContainer.startStage();
            SoundPool.PlaySE("SELECT");
			
			destroyBlackBg();
        }
        else if (button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            SoundPool.PlaySE("CANCEL");
			
			destroyBlackBg();
        }
    }

    private void localizeStartStage()
    {
        titleText.Text = GameString.GetString("AlertStartStageTitle");
        descText.Text = GameString.GetString("AlertStartStageDesc");
        OKButtonText.Text = GameString.GetString(OK_BUTTON);
        String formatStr = GameString.GetString("CoinUseResult");
        // The format receives the current coins and one less, for example 5 coins gives 5 and 4,
        // showing the cost of starting a stage.
        desc2Text.Text = string.Format(formatStr, GameData.GetCoin(), GameData.GetCoin() - 1);
        // This is the only mode that shows the coin image; every other localizer hides it.
        coinImageObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// Needs no label; on OK, doContinueButtonAction calls Menu_ContinueMenu.useCoin2Continue.
    /// </summary>
    public static void OpenDoContinue()
    {
        alertType = ALERTWINDOWTYPE_DOCONTINUE;
        GUIManager.OpenSecondaryPopUpMenu(alertWindow);
    }

    public void doContinueButtonAction(EZGUI_Button button)
    {
        if (button.name == OK_BUTTON)
        {
            //「OK」だったら、
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            // The continue is applied before the analytics event is tracked, and the window is
            // already closed at that point.
            Menu_ContinueMenu.useCoin2Continue();
            SoundPool.PlaySE("SELECT");
			
			destroyBlackBg();
			
            //イベント送信(コインで継続へ進む)
            EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent (AnalyticsDefine.EVENT_CATEGORY_CONTINUE, AnalyticsDefine.EVENT_CONTINUE_COIN, string.Empty , 0);
		}
        else if (button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            SoundPool.PlaySE("CANCEL");
			
			destroyBlackBg();
		}
    }

    private void localizeDoContinue()
    {
        titleText.Text = GameString.GetString("AlertDoContinueTitle");
        descText.Text = GameString.GetString("AlertDoContinueDesc");
        OKButtonText.Text = GameString.GetString(OK_BUTTON);
        desc2Text.Text = string.Empty;
        coinImageObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Class-qualified for the same shadowing reason as OpenNoCoinAlert; the label goes to
    /// Menu_PauseMenu.useBooster on OK.
    /// </summary>
    public static void OpenUseBooster(SpriteText boosterNumText)
    {
        Menu_AlertMenu.boosterNumText = boosterNumText;

        alertType = ALERTWINDOWTYPE_USEBOOSTER;
        GUIManager.OpenSecondaryPopUpMenu(alertWindow);
	}

    public void useBoosterButtonAction(EZGUI_Button button)
    {
        if (button.name == OK_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            Menu_PauseMenu.useBooster(boosterNumText);
            SoundPool.PlaySE("SELECT");
			
			destroyBlackBg();
        }
        else if (button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            SoundPool.PlaySE("CANCEL");
			
			destroyBlackBg();
        }
    }

    private void localizeUseBooster()
    {
        titleText.Text = GameString.GetString("AlertUseBoosterTitle");
        descText.Text = GameString.GetString("AlertUseBoosterDesc");
        OKButtonText.Text = GameString.GetString(OK_BUTTON);
        desc2Text.Text = string.Empty;
        coinImageObject.SetActiveRecursively(false);
    }

    public static void OpenUseDrop(SpriteText dropNumText)
    {
        Menu_AlertMenu.dropNumText = dropNumText;

        alertType = ALERTWINDOWTYPE_USEDROP;
        GUIManager.OpenSecondaryPopUpMenu(alertWindow);
	}

    public void useDropButtonAction(EZGUI_Button button)
    {
        if (button.name == OK_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            Menu_PauseMenu.useDrop(dropNumText);
            SoundPool.PlaySE("SELECT");
			
			destroyBlackBg();
        }
        else if (button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON)
        {
            GUIManager.CloseSecondaryPopUpMenu(alertWindow);
            SoundPool.PlaySE("CANCEL");
			
			destroyBlackBg();
		}
    }

    private void localizeUseDrop()
    {
        titleText.Text = GameString.GetString("AlertUseDropTitle");
        descText.Text = GameString.GetString("AlertUseDropDesc");
        OKButtonText.Text = GameString.GetString(OK_BUTTON);
        desc2Text.Text = string.Empty;
        coinImageObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// The sub menu always closes with animation, whatever iIsAnimation is, before the base Close
    /// also closes any child.
    /// </summary>
    public override void Close(bool iIsAnimation)
    {
        if (mSubMenu != null)
        {
            mSubMenu.Close(true);
            mSubMenu = null;
        }

        base.Close(iIsAnimation);
    }

    /// <summary>
    /// Exactly one localizer runs for each known mode, then the cancel label is set for every mode.
    /// </summary>
    private void AssignLocalizedStrings()
    {
        if (alertType == ALERTWINDOWTYPE_BACK2MAIN)
        {
            localizeBack2Main();
        }
        else if (alertType == ALERTWINDOWTYPE_NOCOIN)
        {
            localizeNoCoins();
        }
        else if (alertType == ALERTWINDOWTYPE_NOBOOSTER)
        {
            localizeNoBoosters();
        }
        else if (alertType == ALERTWINDOWTYPE_NODROP)
        {
            localizeNoDrops();
        }
        else if (alertType == ALERTWINDOWTYPE_STARTSTAGE)
        {
            localizeStartStage();
        }
        else if (alertType == ALERTWINDOWTYPE_DOCONTINUE)
        {
            localizeDoContinue();
        }
        else if (alertType == ALERTWINDOWTYPE_USEBOOSTER)
        {
            localizeUseBooster();
        }
        else if (alertType == ALERTWINDOWTYPE_USEDROP)
        {
            localizeUseDrop();
        }

        CancelButtonText.Text = GameString.GetString(CANCEL_BUTTON);
    }

    /// <summary>
    /// Routes by alertType, not by button name, so the base class's close-name case is never
    /// reached here. Returns false in every case.
    /// </summary>
    protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        bool lResult = false;

        if (alertType == ALERTWINDOWTYPE_BACK2MAIN)
        {
            back2MainButtonAction (iButton);
        }
        else if (alertType == ALERTWINDOWTYPE_NOCOIN)
        {
            noCoinButtonAction(iButton);
        }
        else if (alertType == ALERTWINDOWTYPE_NOBOOSTER)
        {
            noBoosterButtonAction(iButton);
        }
        else if (alertType == ALERTWINDOWTYPE_NODROP)
        {
            noDropButtonAction(iButton);
        }
        else if (alertType == ALERTWINDOWTYPE_STARTSTAGE)
        {
            startStageButtonAction(iButton);
        }
        else if (alertType == ALERTWINDOWTYPE_DOCONTINUE)
        {
            doContinueButtonAction(iButton);
        }
        else if (alertType == ALERTWINDOWTYPE_USEBOOSTER)
        {
            useBoosterButtonAction(iButton);
        }
        else if (alertType == ALERTWINDOWTYPE_USEDROP)
        {
            useDropButtonAction(iButton);
        }

        return lResult;
    }

    /// <summary>
    /// Back acts as Cancel in every mode: it logs through the base method, closes the window, plays
    /// the cancel sound and removes the backdrop, without any OK effect.
    /// </summary>
    public override void OnBackButton()
    {
        //キャンセルする
        base.OnBackButton();

        GUIManager.CloseSecondaryPopUpMenu(alertWindow);
        SoundPool.PlaySE("CANCEL");
		
		destroyBlackBg();
    }

    private void OnUpgrade(Menu iMenu)
    {
    }

    /// <summary>
    /// Forces a generation-0 collection at most once every 2 seconds while the window updates. For
    /// example, with Time.time at 10.5 and mGcTimer at 8.4, the gap of 2.1 triggers it and the
    /// timer moves to 10.5.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (Time.time - mGcTimer > 2.0f)
        {
            GC.Collect(0);
            mGcTimer = Time.time;
        }

        if (!IsControl())
        {
            return;
        }
    }

    public bool IsHavingSubMenu()
    {
        return false;
    }

    /// <summary>
    /// Clears mSubMenu only when that menu is the one closing, then defers to the base hook.
    /// </summary>
    protected override void OnClose(Menu iMenu)
    {
        if (mSubMenu == iMenu)
        {
            mSubMenu = null;
        }
        base.OnClose(iMenu);
    }
}
