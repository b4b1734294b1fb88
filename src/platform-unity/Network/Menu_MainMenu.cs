/*
 * Runs the main menu screen. Open fills the currency and player-stat labels and borrows the
 * player's "Model" child, showing it under the menu at 100x scale on the UI layer. It also sets
 * the new-item icons, the stage-2 balloon and the tutorial step. Button presses are routed by
 * GameObject name: some close this menu and open another, while the parts and weapon buttons
 * create a parts list from a prefab and switch displayStatus to the list state. The back button
 * either hands control to that list or returns to StartMenu. Update destroys a list once its close
 * clip has finished, forces a generation-0 collection every two seconds, and gives the model back
 * to the player once it has moved off screen after leaving was requested.
 */
using UnityEngine;
using System.Diagnostics;

/// <summary>
/// メニューを操作する
/// </summary>
public class Menu_MainMenu : Menu {

	/// <summary>
	/// Compared against the pressed button's GameObject name in OnMenuButtonPressed and
	/// OnCustomCategoryButtonPressed, so a scene button whose name matches none of these falls
	/// through every branch and does nothing.
	/// </summary>
	public const string MISSION_BUTTON = "MissionButton";
	public const string OPTION_BUTTON = "OptionButton";
	public const string HELP_BUTTON = "HelpButton";
	public const string SHOP_BUTTON = "ShopButton";
	public const string MOREGAME_BUTTON = "MoreGameButton";
	public const string MOVIEAD_BUTTON = "MovieAdButton";
	public const string PLUS_BUTTON = "PlusButton";
	public const string PARTSCUSTOM_BUTTON = "PartsCustButton";
	public const string WEAPONCUSTOM_BUTTON = "WeaponCustButton";
	public const string BACKMENU_BUTTON = "BackMenuButton";
	public const string DEBUG_BUTTON = "DebugButton";
	public const string HEAD_BUTTON = "HeadButton";
	public const string BODY_BUTTON = "BodyButton";
	public const string ARM_BUTTON = "ArmButton";
	public const string LEG_BUTTON = "LegButton";
	public const string WEAPON_BUTTON = "WeaponButton";
	/// <summary>
	/// Layer given to the model holder through Util.changeLayer while the model is shown here;
	/// resetPlayerModel sets the holder back to layer 0.
	/// </summary>
	public const int UI_LAYER = 8;

	/// <summary>
	/// Update compares the model's world x against plus or minus this value: x = -450 or 401 is
	/// outside, x = 400 is not.
	/// </summary>
	private const int MODELREPLACE_THREASHHOLD = 400;
	/// <summary>
	/// States for modelReplaceStatus. setupPlayerModel sets DISPLAY, leaving buttons set
	/// READY2UNDISPLAY, and Update moves READY2UNDISPLAY to UNDISPLAY after returning the model, so
	/// the return happens once.
	/// </summary>
	private const int MODELREPLACE_DISPLAY = 0;
	private const int MODELREPLACE_UNDISPLAY = 1;
	private const int MODELREPLACE_READY2UNDISPLAY = 2;

	/// <summary>
	/// Chooses the clip in animateMenuButtonContainer; any value other than OPEN plays the close
	/// clip.
	/// </summary>
	public const int MENUBUTTONCONTAINER_OPEN = 0;
	public const int MENUBUTTONCONTAINER_CLOSE = 1;
	public const int CATEGORYBUTTON_CLOSE = MENUBUTTONCONTAINER_CLOSE;

	/// <summary>
	/// Values for displayStatus. Only MAIN lets Update destroy finished list containers and lets
	/// the back button leave this menu.
	/// </summary>
	private const int DISPLAYSTATUS_MAIN = 0;
	private const int DISPLAYSTATUS_PARTSLIST = 2;

	/// <summary>
	/// Cached from GameSystem in setupPlayerModel; resetPlayerModel uses it to restore the scale to
	/// 1.
	/// </summary>
	PlayerManager player;
	/// <summary>
	/// Looked up only once and kept afterwards, because after reparenting the "Model" child no
	/// longer sits under the player and could not be found there again.
	/// </summary>
	GameObject modelObject = null;
	int modelReplaceStatus;

	public GameObject mainMenuButtonContainer;
	public GameObject customMenuButtonContainerPrefab;
	GameObject customMenuButtonContainer;
	GameObject partsCategoryButtonContainer;
	public GameObject partsListContainerPrefab;
	GameObject partsListContainer;
	/// <summary>
	/// Component of the current parts list; the back handler asks it first and clears it when the
	/// list closes.
	/// </summary>
	PartsListContainer partsListContainerInstance = null;

	public GameObject customMenuButtonObject;

	int displayStatus; //0: Main, 2: PartsRistContainer

	public GameObject partsNewIcon;
	public GameObject weaponNewIcon;
	public GameObject shopNewIcon;

	public SpriteText missionSelectButtonText;
	public SpriteText shopButtonText;
	public SpriteText partsCustButtonText;
	public SpriteText weaponCustButtonText;
	
	public GameObject dailyPresentsObject;

	public GameObject coinCountUpControlObject;
	
	public GameObject debugModeObject;

	public GameObject playerContainer;

	public GameObject balloonMissionButtonObj;
	public SpriteText balloonMissionButtonText;

	/// <summary>
	/// Time.time of the last forced collection in Update.
	/// </summary>
	private float mGcTimer = 0;

	/// <summary>
	/// Closed and cleared by Close; OnClose also clears it when that same menu reports closing.
	/// </summary>
	private Menu mSubMenu;


	public override void Open (GameObject iResumeObject, bool iIsAnimation)
	{
		base.Open (iResumeObject, iIsAnimation);
		
		mSubMenu = null;

		AssignLocalizedStrings();
		
		// Debug UI is active only when Property.release is false.
		if (Property.release) {
			debugModeObject.SetActiveRecursively(false);
		} else {
			debugModeObject.SetActiveRecursively(true);
		}

		// CoinStatusの表示
		SpriteText coinText = transform.Find("CoinStatus/CoinBg/Text").GetComponent<SpriteText>();
		SpriteText boostText = transform.Find("CoinStatus/BoostBg/Text").GetComponent<SpriteText>();
		SpriteText dropText = transform.Find("CoinStatus/DropBg/Text").GetComponent<SpriteText>();
		SpriteText bpText = transform.Find("CoinStatus/BPBg/Text").GetComponent<SpriteText>();

		// MenuManager writes the current counts into the four labels found above.
		EL_Singleton<MenuManager>.GetInstance().SetCoinNum(coinText);
		EL_Singleton<MenuManager>.GetInstance().SetBoostNum(boostText);
		EL_Singleton<MenuManager>.GetInstance().SetDropNum(dropText);
		EL_Singleton<MenuManager>.GetInstance().SetBPNum(bpText);

		loadPlayerParameters();
		setupPlayerModel();

		// The shop new icon is hidden here and again in detectDailyPresents.
		shopNewIcon.SetActive(false);
		
		animateMenuButtonContainer(mainMenuButtonContainer, MENUBUTTONCONTAINER_OPEN);
		
		checkNewPartsItems();
		checkNewWeaponItems();

		detectTutorial();

		coinCountUpControlObject.GetComponent<CoinCountUpControl>().init();

		Native.enableDisableAdsTemporary(true);

		// The flag is cleared before the check, so one pending request triggers one check; the
		// callback ignores its result.
		if (EL_Singleton<GameCenterManager>.GetInstance().NeedAchievementCheck) {
			EL_Singleton<GameCenterManager>.GetInstance().NeedAchievementCheck = false;
			EL_Singleton<GameCenterManager>.GetInstance().CheckAchievement(delegate (bool result) {} );
		}

		checkStage2();

		// The daily present stays hidden until FinishOpen's detectDailyPresents has loaded its
		// status.
		dailyPresentsObject.SetActiveRecursively(false);
	}

	protected override void FinishOpen()
	{
		detectDailyPresents();
		EL_Singleton<AnalyticsManager>.GetInstance().Send();

		// News opens only when systemMemorySize, in MB, is at least 1024 and unread news exists; a
		// 768 MB device skips it.
		if (SystemInfo.systemMemorySize >= 1024 && Util.HasNoReadNews()) {
			Util.ShowNews(null);
		}

		base.FinishOpen();
	}

	/// <summary>
	/// プレイヤーの各ステータスを表示するページに値を入れる。
	/// </summary>
	public void loadPlayerParameters() {
		SpriteText playerATKStText = transform.Find("CustomizeGear/PlayerStatusBg/ATKImage/PlayerATK").GetComponent<SpriteText>();
		SpriteText playerBARStText = transform.Find("CustomizeGear/PlayerStatusBg/BARImage/PlayerBAR").GetComponent<SpriteText>();
		SpriteText playerDEFStText = transform.Find("CustomizeGear/PlayerStatusBg/DEFImage/PlayerDEF").GetComponent<SpriteText>();
		SpriteText playerHPStText = transform.Find("CustomizeGear/PlayerStatusBg/HPImage/PlayerHP").GetComponent<SpriteText>();
		
		// This prefix is put in front of each stat value, so an atk of 120 becomes the prefix
		// followed by "120".
		string attrColorColor = "[#2f0202]";
		playerATKStText.Text = attrColorColor + GameData.currentPlayerData.atk;
		playerBARStText.Text = attrColorColor + GameData.currentPlayerData.barrier;
		playerDEFStText.Text = attrColorColor + GameData.currentPlayerData.def;
		playerHPStText.Text = attrColorColor + GameData.currentPlayerData.hp;
	}

	public void setupPlayerModel() {
		// Equipment is applied to the current data before it is pushed to GameSystem, so mPlayer1
		// is built from the equipped state.
		GameData.currentPlayerData.setEquipments();
		EL_Singleton<GameSystem>.GetInstance().SetPlayerData(GameData.currentPlayerData);
		player = EL_Singleton<GameSystem>.GetInstance().mPlayer1;
		player.SetState(1);
		// The player object is scaled 100x for display in the UI; resetPlayerModel restores it to
		// 1.
		player.gameObject.transform.localScale = new Vector3(100.0f, 100.0f, 100.0f);

		if (modelObject == null) {
			modelObject = player.gameObject.transform.Find("Model").gameObject;
		}
		modelObject.transform.parent = transform.Find("CustomizeGear/PlayerModelParent/ModelUI");

		// This guard keeps repeated setups, such as those from changePlayerEquipment, from
		// stacking rotation components on the holder.
		if (modelObject.transform.parent.gameObject.GetComponent<EL_FlickRotation>() == null) {
			modelObject.transform.parent.gameObject.AddComponent<EL_FlickRotation>();
		}

		Util.changeLayer(modelObject.transform.parent.gameObject, UI_LAYER);
		modelObject.transform.localPosition = new Vector3(0.0f, -100.0f, 0.0f);

		// The saved rotation is set on the holder, not the model, so flick rotation on the holder
		// starts from that angle.
		float displayRotation = GameData.currentPlayerData.getDisplayRotation();
		modelObject.transform.parent.transform.eulerAngles = new Vector3(0.0f, displayRotation, 0.0f);

		modelReplaceStatus = MODELREPLACE_DISPLAY;
	}

	public void resetPlayerModel() {

		// Returns early if setupPlayerModel never ran; otherwise it undoes it: rotation zeroed,
		// flick component removed, layer 0, model back under mPlayer1 at its origin, scale 1.
		if (modelObject == null) {
			return;
		}

		modelObject.transform.parent.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		Destroy(modelObject.transform.parent.gameObject.GetComponent<EL_FlickRotation>());
		Util.changeLayer(modelObject.transform.parent.gameObject, 0);
		modelObject.transform.parent = EL_Singleton<GameSystem>.GetInstance().mPlayer1.gameObject.transform;
		modelObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		player.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

	}

	public void changePlayerEquipment() {
		// The weapon is set on GameSystem first, then a full setup runs again; the cached
		// modelObject is reparented once more.
		EL_Singleton<GameSystem>.GetInstance().SetPlayersWeapon(GameData.currentPlayerData.weapon);
		setupPlayerModel();
	}
	
	/// <summary>
	/// 現在のメニューを閉じる
	/// </summary>
	public override void Close (bool iIsAnimation)
	{
		// Any submenu is closed with animation before the created prefabs are destroyed and the
		// base close runs.
		if (mSubMenu != null) {
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		
		// 生成したプレハブは破棄。
		destroyPrefabs();

		base.Close (iIsAnimation);
	}
	
	private void AssignLocalizedStrings(){
		missionSelectButtonText.Text = GameString.GetString("MissionSelect");
		shopButtonText.Text = GameString.GetString("Shop");
		partsCustButtonText.Text = GameString.GetString("PartsCustomize");
		weaponCustButtonText.Text = GameString.GetString("WeaponCustomize");
		balloonMissionButtonText.Text = GameString.GetString("GoNextStage");
	}
	
	/// <summary>
	/// バックボタンを押下されたのが検知された場合に実行する関数。
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance on menu button pressedbackbutton; otherwise, <c>false</c>.
	/// </returns>
	private bool OnMenuButtonPressedBackbutton() {
		UnityEngine.Debug.Log("OnMenuButtonPressedBackbutton()");
		bool closed = false;
		// During the battle-tutorial and weapon-list tutorial steps, back is ignored and false is
		// returned.
		if (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED) {
			if (EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_BATTLETUTORIAL) {
				return false;
			}else if(EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_WEAPONLISTMENU){
				return false;
			}
		}

		// At the last tutorial step, back finishes the tutorial and shows the daily present. At
		// the mission-select step it hides the tutorial objects. Both cases then go on to normal
		// back handling.
		if (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED && EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.LAST_TUTORIAL){
			EL_Singleton<UITutorial>.GetInstance().finishTutorial();
			displayDaiplyPresents();
			SoundPool.PlaySE("SELECT");
		}else if(GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED && EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU){
			UnityEngine.Debug.Log("Destroy tutorial window: " + EL_Singleton<UITutorial>.GetInstance());
			EL_Singleton<UITutorial>.GetInstance().dispHideAllObject(false);
			SoundPool.PlaySE("SELECT");
		}
		
		// From the main view, back closes MainMenu, opens StartMenu, and marks the model to be
		// returned once Update sees it leave the ±400 range.
		if (displayStatus == DISPLAYSTATUS_MAIN) {
			SoundPool.PlaySE("CANCEL");
			
			GUIManager.CloseMenu("MainMenu", null, true, false);
			GUIManager.OpenMenu("StartMenu", null, true, true);
			modelReplaceStatus = MODELREPLACE_READY2UNDISPLAY;
		} else {
			// カスタマイズのサブページから消す
			if (partsListContainerInstance != null) {
				// The list handles back first. Only when it returns false does this menu close the
				// list, reopen the main buttons, and set MAIN so that Update destroys the list
				// after its clip. It then refreshes the new icons and the stage balloon.
				if (!partsListContainerInstance.OnMenuButtonPressedBackbutton()) {
					SoundPool.PlaySE("CANCEL");
					
					animateMenuButtonContainer(mainMenuButtonContainer, MENUBUTTONCONTAINER_OPEN);
					animateMenuButtonContainer(partsListContainer, MENUBUTTONCONTAINER_CLOSE);
					displayStatus = DISPLAYSTATUS_MAIN;
										
					partsListContainerInstance = null;

					checkNewPartsItems();
					checkNewWeaponItems();
					checkStage2();
				}
			}
		}
		
		return closed;
	}

	protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
	{
		UnityEngine.Debug.Log("OnMenuButtonPressed: " + iButton.name);
		
		bool closed = false;
		if (iButton.name == MISSION_BUTTON) {

			// This is set before the tutorial check, so even a press blocked by the tutorial
			// leaves the model marked READY2UNDISPLAY.
			modelReplaceStatus = MODELREPLACE_READY2UNDISPLAY;
			UnityEngine.Debug.Log("tutorial status: " + GameData.GetTutorialStatus() + ", "+ GameData.TUTORIAL_DISABLED);
			UnityEngine.Debug.Log("tutorial status: " + (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED));
			// During the customize-menu or battle tutorial steps, the mission button does nothing
			// more.
			if (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED) {
				if (EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_CUSTOMIZEMENU ||
				    EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_BATTLETUTORIAL) {
					return false;
				}
			}
			SoundPool.PlaySE("SELECT");
			// Stage status is loaded before MissionSelectMenu opens.
			EL_Singleton<GameData>.GetInstance().loadStageStatus();
			
			GUIManager.CloseMenu("MainMenu", null, true, true);
			GUIManager.OpenMenu("MissionSelectMenu", null, true, false);
			// Called whether or not the tutorial is active.
			EL_Singleton<UITutorial>.GetInstance().goMissionButtonTutorial();
		} else if (iButton.name == BACKMENU_BUTTON) {
			closed = OnMenuButtonPressedBackbutton();
		} else if (iButton.name == SHOP_BUTTON) {
			
			modelReplaceStatus = MODELREPLACE_READY2UNDISPLAY;
			// Leads to GachaMenu. It is blocked at the mission-select and battle tutorial steps,
			// and as with the mission button the model flag has already been set.
			if (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED) {
				if (EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU ||
				    EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_BATTLETUTORIAL) {
					return false;
				}
			}
			SoundPool.PlaySE("SELECT");
			GUIManager.CloseMenu("MainMenu", null, true, true);
			GUIManager.OpenMenu("GachaMenu", null, true, false);
		} else if (iButton.name == PLUS_BUTTON) {
			
			// Leads to ShopMenu only with the tutorial disabled; here the model flag is set only
			// after that check passes.
			if (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED) {
				return false;
			}
			
			modelReplaceStatus = MODELREPLACE_READY2UNDISPLAY;
			
			SoundPool.PlaySE("SELECT");
			
			GUIManager.CloseMenu("MainMenu", null, true, true);
			GUIManager.OpenMenu("ShopMenu", null, true, false);
			
		} else if (iButton.name == PARTSCUSTOM_BUTTON) {
			if (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED) {
				return false;
			}
			SoundPool.PlaySE("SELECT");
			
			// A press while the main container's clip is still playing opens no list, so a double
			// tap cannot create a second list. The head-parts list is shown first.
			if (customMenuButtonContainer == null &&
			    !mainMenuButtonContainer.GetComponent<Animation>().isPlaying) {
				animateMenuButtonContainer(mainMenuButtonContainer, MENUBUTTONCONTAINER_CLOSE);
				listParts(PartsListContainer.HEAD_PARTS);
				displayStatus = DISPLAYSTATUS_PARTSLIST;
			}
		} else if (iButton.name == WEAPONCUSTOM_BUTTON) {
			// 武器商人のボタン
			UnityEngine.Debug.Log("WEAPONCUSTOM_BUTTON");
			// Blocked only at the mission-select tutorial step. goWeaponListTutorial runs even
			// when the guard below opens no list.
			if (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED && EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU) {
				return false;
			}

			SoundPool.PlaySE("SELECT");
			
			if (customMenuButtonContainer == null &&
			    !mainMenuButtonContainer.GetComponent<Animation>().isPlaying) {
				animateMenuButtonContainer(mainMenuButtonContainer, MENUBUTTONCONTAINER_CLOSE);
				listParts(PartsListContainer.WEAPON_PARTS_SWORD);
				displayStatus = DISPLAYSTATUS_PARTSLIST;
			}
			EL_Singleton<UITutorial>.GetInstance().goWeaponListTutorial();
		} else if (iButton.name == MOVIEAD_BUTTON) {

			// The analytics event is recorded before the video is shown, whether or not it
			// completes.
			EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_MOVIE_AD,
			                                                        AnalyticsDefine.EVENT_MOVIE_AD_SHOW_MAIN_MENU,
			                                                        string.Empty,
			                                                        0);

			EL_Singleton<AdstirVideoRewardManager>.GetInstance().Show(delegate(bool completed) {
				// On completion, adds the configured BP, saves, refreshes the BP label and shows
				// the amount in a dialog. Analytics are sent in either case.
				if (completed) {
					GameData.AddBP(EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.RewardBP);
					GameData.Save(false);
					
					SpriteText bpText = transform.Find("CoinStatus/BPBg/Text").GetComponent<SpriteText>();
					EL_Singleton<MenuManager>.GetInstance().SetBPNum(bpText);

					GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK,
					                      GameString.GetString("MovieAdCoinGetTitle"),
					                      string.Format(GameString.GetString("MovieAdCoinGetMessage"), EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.RewardBP),
					                      null);
				}

				EL_Singleton<AnalyticsManager>.GetInstance().Send();
			});

		} else if (iButton.name == DEBUG_BUTTON) {
			// Leaves for DebugMenu the same way the other menu-switching buttons do.
			modelReplaceStatus = MODELREPLACE_READY2UNDISPLAY;
			SoundPool.PlaySE("SELECT");
			
			GUIManager.CloseMenu("MainMenu", null, true, true);
			GUIManager.OpenMenu("DebugMenu", null, true, false);
		}
		
		// Stays false except for back presses, which return the back handler's value.
		return closed;
	}
	
	private void checkNewPartsItems() {
		// The head list's length bounds the loop, and the same index is used for the body, arm and
		// leg lists, so those lists need at least as many entries or indexing throws. Saved status
		// is loaded per index until the first OBTAINED_NEW, so newItemCount ends at 0 or 1 and
		// later entries are not loaded in this call.
		int length = EL_Singleton<HeadPartsDataList>.GetInstance().dataArray.Length;
		int newItemCount = 0;
		for(int i = 0 ; i < length ; i ++) {
			HeadPartsData hpd = EL_Singleton<HeadPartsDataList>.GetInstance().dataArray[i];
			loadStatus(hpd);
			
			BodyPartsData bpd = EL_Singleton<BodyPartsDataList>.GetInstance().dataArray[i];
			loadStatus(bpd);
			
			ArmPartsData apd = EL_Singleton<ArmPartsDataList>.GetInstance().dataArray[i];
			loadStatus(apd);
			
			LegPartsData lpd = EL_Singleton<LegPartsDataList>.GetInstance().dataArray[i];
			loadStatus(lpd);
			
			if (EL_Singleton<HeadPartsDataList>.GetInstance().dataArray[i].getCollectStatus()
			    == PartsCustomizeManagement.OBTAINED_NEW) {
				newItemCount++;
				break;// 1つでも未開封なものがあれば、アイコンを表示
			} else if (EL_Singleton<BodyPartsDataList>.GetInstance().dataArray[i].getCollectStatus()
			           == PartsCustomizeManagement.OBTAINED_NEW) {
				newItemCount++;
				break;// 1つでも未開封なものがあれば、アイコンを表示
			} else if (EL_Singleton<ArmPartsDataList>.GetInstance().dataArray[i].getCollectStatus()
			           == PartsCustomizeManagement.OBTAINED_NEW) {
				newItemCount++;
				break;// 1つでも未開封なものがあれば、アイコンを表示
			} else if (EL_Singleton<LegPartsDataList>.GetInstance().dataArray[i].getCollectStatus()
			           == PartsCustomizeManagement.OBTAINED_NEW) {
				newItemCount++;
				break;// 1つでも未開封なものがあれば、アイコンを表示
			}
		}

		// Any new item plays the icon's clip in a loop; otherwise the icon is hidden and its clip
		// stopped.
		if(newItemCount > 0) {
			partsNewIcon.SetActiveRecursively(true);
			partsNewIcon.GetComponent<Animation>().GetComponent<Animation>().wrapMode = WrapMode.Loop;
			partsNewIcon.GetComponent<Animation>().GetComponent<Animation>().Play("newIconAnimation");
		}else {
			partsNewIcon.SetActiveRecursively(false);
			partsNewIcon.GetComponent<Animation>().GetComponent<Animation>().Stop();
		}
		UnityEngine.Debug.Log("newItemCount: " + newItemCount);
	}
	
	//武器新規アイテムのcheck
	private void checkNewWeaponItems() {
		// Same scan as the parts check, over the weapon list only; it stops at the first
		// OBTAINED_NEW.
		int length = EL_Singleton<WeaponDataList>.GetInstance().dataArray.Length;
		int newItemCount = 0;
		for(int i = 0 ; i < length ; i ++) {
			WeaponData wd = EL_Singleton<WeaponDataList>.GetInstance().dataArray[i];
			loadStatus(wd);
			
			if (EL_Singleton<WeaponDataList>.GetInstance().dataArray[i].getCollectStatus()
			    == PartsCustomizeManagement.OBTAINED_NEW) {
				newItemCount++;
				break;// 1つでも未開封なものがあれば、アイコンを表示
			}
		}
		
		if (newItemCount > 0) {
			weaponNewIcon.SetActiveRecursively(true);
			weaponNewIcon.GetComponent<Animation>().GetComponent<Animation>().wrapMode = WrapMode.Loop;
			weaponNewIcon.GetComponent<Animation>().GetComponent<Animation>().Play("newIconAnimation");
		} else {
			weaponNewIcon.SetActiveRecursively(false);
			weaponNewIcon.GetComponent<Animation>().GetComponent<Animation>().Stop();
		}
		UnityEngine.Debug.Log("newItemCount: " + newItemCount);
	}	
	
	private void loadStatus(AbstractPartsData partsData) {
		// Reads the status saved in PlayerPrefs under the part's prefix; a missing key gives 0.
		int status = PlayerPrefs.GetInt(partsData.getPrefix(), 0);
		partsData.setCollectStatus(status);
	}

	private void checkStage2() {
		// The balloon is hidden first and shown only when the tutorial is off, at least two stages
		// exist, and stage index 1 is not cleared; with a single stage it stays hidden.
		balloonMissionButtonObj.SetActive(false);

		if (GameData.GetTutorialStatus() == GameData.TUTORIAL_DISABLED) {

			if (EL_Singleton<GameData>.GetInstance().stageDataList.stageArray.Length >= 2) {
				StageData stageData = EL_Singleton<GameData>.GetInstance().stageDataList.stageArray[1];
				if (!stageData.IsCleared()) {
					balloonMissionButtonObj.SetActive(true);
				}
			}
		}
	}

	public void OnCustomCategoryButtonPressed(UIButton uiButton) {
		UnityEngine.Debug.Log("OnCustomCategoryButtonPressed should not be activated!!!!!");
		if (uiButton.name == BACKMENU_BUTTON) {
			// In the category view, back finishes the last tutorial step; at any other tutorial
			// step it is ignored. Otherwise it reopens the categories, closes the list, and sets
			// MAIN.
			if(EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.LAST_TUTORIAL){
				EL_Singleton<UITutorial>.GetInstance().finishTutorial();
			}else if(GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED){
				return;
			}
			
			animateMenuButtonContainer(partsCategoryButtonContainer, MENUBUTTONCONTAINER_OPEN);
			animateMenuButtonContainer(partsListContainer, MENUBUTTONCONTAINER_CLOSE);
			displayStatus = DISPLAYSTATUS_MAIN;
		} else if (uiButton.name == HEAD_BUTTON) {
			
			// Each part-category button works only with the tutorial off and only while the
			// category container's clip is not playing.
			if (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED) {
				return;
			}
			
			if(!partsCategoryButtonContainer.GetComponent<Animation>().isPlaying) {
				animateMenuButtonContainer(partsCategoryButtonContainer, MENUBUTTONCONTAINER_CLOSE);
				listParts(PartsListContainer.HEAD_PARTS);
			}
		} else if (uiButton.name == BODY_BUTTON) {
			
			if (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED) {
				return;
			}
			
			if(!partsCategoryButtonContainer.GetComponent<Animation>().isPlaying) {
				
				animateMenuButtonContainer(partsCategoryButtonContainer, MENUBUTTONCONTAINER_CLOSE);
				listParts(PartsListContainer.BODY_PARTS);
			}
		} else if (uiButton.name == ARM_BUTTON) {
			
			if (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED) {
				return;
			}
			
			if(!partsCategoryButtonContainer.GetComponent<Animation>().isPlaying) {
				
				animateMenuButtonContainer(partsCategoryButtonContainer, MENUBUTTONCONTAINER_CLOSE);
				listParts(PartsListContainer.ARM_PARTS);
			}
		} else if (uiButton.name == LEG_BUTTON) {
			
			if (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED) {
				return;
			}
			
			if(!partsCategoryButtonContainer.GetComponent<Animation>().isPlaying) {
				animateMenuButtonContainer(partsCategoryButtonContainer, MENUBUTTONCONTAINER_CLOSE);
				listParts(PartsListContainer.LEG_PARTS);
			}
		} else if (uiButton.name == WEAPON_BUTTON) {
			if(!partsCategoryButtonContainer.GetComponent<Animation>().isPlaying) {
				
				// The weapon category popup is refused at the last and back-to-main tutorial
				// steps; otherwise it opens with this menu as its parent window.
				if (GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED) {
					if(EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.LAST_TUTORIAL ||
					   EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_BACK2MAIN2){
						return;
					}
				}
				GUIManager.OpenSecondaryPopUpMenu("WeaponCategoryWindow", null, true);
				GUIManager.GetMenu("WeaponCategoryWindow").GetComponent<WeaponCategoryWindow>().setParentWindow(gameObject);
			}
		}
	}
	
	/// <summary>
	/// 開くか閉じるかは、openOrCloseで指定(MENUBUTTONCONTAINER_OPENが開く、それ以外が閉じる)。
	/// </summary>
	/// <param name="menuButtonContainer">今回アニメーションさせるボタンガジェットのこと。</param>
	/// <param name="openOrClose">
	/// 数値。MENUBUTTONCONTAINER_OPENが開
	/// </param>
	public void animateMenuButtonContainer(GameObject menuButtonContainer, int openOrClose) {
		// Requires an Animation component holding "MainMenuButton_Open" and
		// "MainMenuButton_Close"; if the component is missing, GetComponent returns null and Play
		// throws.
		Animation baseAnimation = menuButtonContainer.GetComponent<Animation>();
		if (openOrClose == MENUBUTTONCONTAINER_OPEN) {
			baseAnimation.Play("MainMenuButton_Open");
		} else {
			baseAnimation.Play("MainMenuButton_Close");
		}
	}
	
	public void listParts(int partsType) {
		// Each call creates a new list and replaces both stored references. The list is
		// initialised for partsType, parented under this menu, opened with its clip, and the state
		// is set to PARTSLIST.
		partsListContainer = (GameObject)Instantiate(partsListContainerPrefab);
		
		partsListContainerInstance = partsListContainer.GetComponent<PartsListContainer>();
		partsListContainerInstance.GetComponent<PartsListContainer>().init(partsType);
		partsListContainerInstance.GetComponent<PartsListContainer>().setPanretWindow(gameObject);
		
		partsListContainer.transform.parent = transform;
		
		animateMenuButtonContainer(partsListContainer, MENUBUTTONCONTAINER_OPEN);
		
		displayStatus = DISPLAYSTATUS_PARTSLIST;
	}
	
	private void destroyPrefabs() {
		Destroy(customMenuButtonContainer);
		Destroy(partsListContainer);
	}
	
	/// <summary>
	/// Returns the category container field as it currently stands.
	/// </summary>
	public GameObject getPartsCategoryButtonContainer() {
		return partsCategoryButtonContainer;
	}
	
	private void OnUpgrade(Menu iMenu)
	{
	}
	
	protected override void Update()
	{
		base.Update();

		// A generation-0 collection at most every two seconds: with the last one at 10.0, the next
		// runs on the first frame where Time.time exceeds 12.0.
		if (Time.time - mGcTimer > 2.0f) {
			System.GC.Collect(0);
			mGcTimer = Time.time;			
		}
		
		// パーツ選択フェードアウトしたので破棄する。
		if (partsListContainer != null &&
		    !partsListContainer.GetComponent<Animation>().isPlaying &&
		    displayStatus == DISPLAYSTATUS_MAIN) {
			Destroy(partsListContainer);
		}
		if (customMenuButtonContainer != null &&
		    !customMenuButtonContainer.GetComponent<Animation>().isPlaying &&
		    displayStatus == DISPLAYSTATUS_MAIN) {
			Destroy(customMenuButtonContainer);
			Destroy(partsListContainer);
		}
		
		Vector3 modelPosition = modelObject.transform.position;
		// The model is returned only when it is past ±400 in x and leaving was requested. Marking
		// UNDISPLAY stops a second reset on later frames.
		if (modelPosition.x < -MODELREPLACE_THREASHHOLD || modelPosition.x > MODELREPLACE_THREASHHOLD) {
			if (modelReplaceStatus == MODELREPLACE_READY2UNDISPLAY) {
				resetPlayerModel();
				modelReplaceStatus = MODELREPLACE_UNDISPLAY;
			}
		}
		
		
		// The review request is handled only while IsControl is true. Its flag is cleared before
		// the call, so one request opens the review once.
		if (!IsControl()) {
			return;
		}

		//レビュー依頼
		if(BattleLogic.getInstance().GO_REVIEW){
			BattleLogic.getInstance().GO_REVIEW = false;
			Util.goReview();
		}
	}

	private void detectTutorial(){
		if(GameData.GetTutorialStatus() != GameData.TUTORIAL_DISABLED){
			// At the start or mission-select steps the tutorial starts; after the battle tutorial
			// it shows the customize-menu button.
			if (EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_START ||
			    EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU) {
				EL_Singleton<UITutorial>.GetInstance().startTutorial();
			}else if (EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_BATTLETUTORIAL){
				EL_Singleton<UITutorial>.GetInstance().displayCustomizeMenuButton();
			}
		}
	}

	private void detectDailyPresents(){
		// The callback shows the daily present and loops its scale clip only when the flag is set
		// and the tutorial is off. Both branches reset the scale to 0.5 by 0.5 by 1.
		GameData.LoadDailyPresentStatus(delegate(bool ret) {
			if(GameData.GetDailyPresentFlag() && GameData.GetTutorialStatus() == GameData.TUTORIAL_DISABLED){
				dailyPresentsObject.SetActiveRecursively(true);
				dailyPresentsObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				dailyPresentsObject.GetComponent<Animation>().GetComponent<Animation>().wrapMode = WrapMode.Loop;
				dailyPresentsObject.GetComponent<Animation>().GetComponent<Animation>().Play("DailyPresent_Scale");
			}else{
				dailyPresentsObject.SetActiveRecursively(false);
				dailyPresentsObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				dailyPresentsObject.GetComponent<Animation>().GetComponent<Animation>().Stop();
			}
		});
		
		shopNewIcon.SetActive(false);
	}
	
	public void displayDaiplyPresents(){
		// Shows the daily present with no checks; the back handler uses it when finishing the last
		// tutorial step.
		dailyPresentsObject.SetActiveRecursively(true);
		dailyPresentsObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		dailyPresentsObject.GetComponent<Animation>().GetComponent<Animation>().wrapMode = WrapMode.Loop;
		dailyPresentsObject.GetComponent<Animation>().GetComponent<Animation>().Play("DailyPresent_Scale");
	}

	public bool IsHavingSubMenu()
	{
		return false;
	}
	
	protected override void OnClose (Menu iMenu)
	{		
		// Clears the submenu reference only when the closing menu is that submenu, then passes the
		// event on.
		if (mSubMenu == iMenu) {
			mSubMenu = null;
		}
		base.OnClose(iMenu);
	}

	public override void OnBackButton()
	{
		// The base handling runs first; the return value of the back handler is not used here.
		base.OnBackButton();

		OnMenuButtonPressedBackbutton();
	}
}
