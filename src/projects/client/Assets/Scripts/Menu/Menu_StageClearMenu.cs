/*
 * Shows the stage-clear result: the earned stars, the parts dropped in the stage, and optional
 * Facebook and Twitter posts. Open pauses the game, loads the localized text, then calls the
 * virtual init. Init saves the star count, adds the stage's special part and each dropped part as
 * an image under partsParent, and spaces them in a centered row. Leaving by tap or back closes the
 * menu and destroys those images. It then opens the main menu while the tutorial is unfinished, or
 * the slot window in after-battle mode once it is finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Menu_StageClearMenu : Menu
{
	public const string SCREENTAPBUTTON		= "ScreenTapButton";
	public const string FACEBOOK_BUTTON 	= "FacebookButton";
	public const string TWITTER_BUTTON 		= "TwitterButton";
	public const string BACK_BUTTON 		= "BackButton";

	private const float BLACKBG_WINDOW_ZPOS = -150.0f;

    private const float IPHONE_SCALE_ADJUST = 0.8f;
	
	protected static float HORIZONTAL_MARGIN = 10.0f;
	
	[SerializeField] protected List<GameObject> droppedPartsList;
	[SerializeField] public GameObject			starObject1;
	[SerializeField] public GameObject			starObject2;
	[SerializeField] public GameObject			starObject3;
	
	[SerializeField] public Transform			partsParent;

	[SerializeField] public GameObject			enemyPartsImagePrefab;

	[SerializeField] public SpriteText			noneText;
	protected string			noneString;

	[SerializeField] public GameObject			FBTWBlackScreen;
	[SerializeField] public GameObject			fbBackGround;
	[SerializeField] public GameObject			FBButton;
	[SerializeField] public GameObject			TWButton;
	[SerializeField] public SpriteText			FBButtonText;
	[SerializeField] public SpriteText			TWButtonText;
	
	private float				mGcTimer	= 0;
	/// <summary>
	/// This sub menu is closed along with this menu. OnClose clears it if it closes first.
	/// </summary>
	private Menu				mSubMenu	= null;
	
	public override void Open( GameObject iResumeObject, bool iIsAnimation )
	{
		base.Open( iResumeObject, iIsAnimation );

		mSubMenu	= null;
				
 		// Must run before init, because init writes noneString into noneText.
 		AssignLocalizedStrings();
		
		EL_Singleton<GameSystem>.GetInstance().SetPause(true);
		
		init();
		
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
		
        // The GET sound plays only when something was dropped, since init activates noneText for
        // an empty result. It never plays for the dropped-item list subclass.
        if( !(this is Menu_DroppedItemListMenu) && !noneText.gameObject.active )
        {
            SoundPool.PlaySE("GET");
        }
        
        if(TWButton != null)
        {
        	TWButton.SetActiveRecursively(false);
        }
    }
	
	protected virtual void	init()
	{
		
		
		//星の表示
		displayStars();
		
		// A new list is made on every open. Close destroys the previous images, so they do not
		// pile up.
		droppedPartsList  = new List<GameObject>();
		
		
		//ドロップ品の表示
		List<string> droppedPartsIDList = EL_Singleton<GameData>.GetInstance().droppedPartsIdList;
		// Runs before the drop loop, so the special part, if shown, takes the first and leftmost
		// place.
		displaySpecialParts();
		
		if (droppedPartsIDList.Count == 0 && droppedPartsList.Count == 0)
		{
     		noneText.gameObject.SetActiveRecursively( true );
			noneText.Text	= noneString;
			
			return;
		}
		noneText.gameObject.SetActiveRecursively( false );
		
		if (droppedPartsIDList.Count != 0)
		{
			foreach(string partsId in droppedPartsIDList)
			{

				//パーツデータの生成とパーツスプライトへのセット
				AbstractPartsData partsData = BattleLogic.detectPartsDataFromPartsId( partsId );
				BattleLogic.savePartsStatus2NewlyOpened(partsData);
				GameObject partsImage = (GameObject)Instantiate( enemyPartsImagePrefab );
				partsImage.GetComponent<BattleEnemyParts>().setPartsData(partsData, false);
				partsImage.GetComponent<BattleEnemyParts>().displayParts(partsData);
	
				partsImage.transform.parent	= partsParent;
				
				droppedPartsList.Add( partsImage );
				
				
			}
		}
		placeDroppedPartsInOrder();
	}
	
	protected virtual void displaySpecialParts()
	{
		// A null, empty or "0" specialparts value means the stage has no special part.
		if (GameData.currentStageData.specialparts != null && GameData.currentStageData.specialparts != string.Empty && GameData.currentStageData.specialparts != "0")
		{
			AbstractPartsData specialPartData = BattleLogic.detectPartsDataFromPartsId( GameData.currentStageData.specialparts );
			
			// While the tutorial is unfinished, the special part is shown on every clear.
			// Afterwards it is shown only while its collect status is COLLECT_STATUS_NONE. Both
			// branches build it the same way, passing true to setPartsData where normal drops pass
			// false.
			if (GameData.GetTutorialStatus() != GameData.TUTORIALSTATUS_FINISHED)
			{
				GameObject partsImage = (GameObject)Instantiate( enemyPartsImagePrefab );
				BattleEnemyParts partsBattleEnemyParts = partsImage.GetComponent<BattleEnemyParts>() ;
				partsBattleEnemyParts.setPartsData(specialPartData, true);
				partsBattleEnemyParts.displayParts(specialPartData);
	
				partsBattleEnemyParts.transform.parent	= partsParent;
				
				droppedPartsList.Add( partsImage );
				
				
				BattleLogic.savePartsStatus2NewlyOpened(specialPartData);
				
				// Replaces the image's texture with the part's icon, found from the texture
				// directory of its parts type plus its icon name.
				string partsPath = AbstractPartsData.getTextureDirectory(specialPartData.getPartsType()) + specialPartData.getPartsIconName();
				Util.changeTexture(partsBattleEnemyParts.imageUIButtonObject, partsPath);
			}
			else if(specialPartData.getCollectStatus() == AbstractPartsData.COLLECT_STATUS_NONE)
			{
				GameObject partsImage = (GameObject)Instantiate( enemyPartsImagePrefab );
				BattleEnemyParts partsBattleEnemyParts = partsImage.GetComponent<BattleEnemyParts>() ;
				partsBattleEnemyParts.setPartsData(specialPartData, true);
				partsBattleEnemyParts.displayParts(specialPartData);
	
				partsBattleEnemyParts.transform.parent	= partsParent;
				
				droppedPartsList.Add( partsImage );
				
				
				BattleLogic.savePartsStatus2NewlyOpened(specialPartData);
				
				string partsPath = AbstractPartsData.getTextureDirectory(specialPartData.getPartsType()) + specialPartData.getPartsIconName();
				Util.changeTexture(partsBattleEnemyParts.imageUIButtonObject, partsPath);
			}
		}
	}
	
	
	/// <summary>
	/// Centers the row on x = 0, using the first item's width for the start offset. For example,
	/// three parts 60 wide with the margin of 10 start at -(70 * 2) / 2 = -70 and sit at -70, 0 and
	/// 70. Every item gets z = -10.
	/// </summary>
	protected void	placeDroppedPartsInOrder(  )
	{
		
		int itemCount				= droppedPartsList.Count;
		float partsWidth			= 0.0f;
		if ( itemCount > 0)
		{
			partsWidth					= droppedPartsList[0].GetComponent<BattleEnemyParts>().getWidth();
		}
		float firstPostion			= -(partsWidth + HORIZONTAL_MARGIN) * (float)(itemCount-1) / 2.0f;
		for( int i = 0; i < itemCount; i ++ )
		{
			GameObject item 	= droppedPartsList[ i ];
			partsWidth			= item.GetComponent<BattleEnemyParts>().getWidth();
		
			float partsPostion	= firstPostion + (partsWidth + HORIZONTAL_MARGIN) * (float) i ;
			
			item.transform.localPosition = new Vector3( partsPostion, 0.0f, -10.0f);
		
		}
		
	}
	
	protected void displayStars()
	{
		// Menus without star objects skip both the display and the save below.
		if(starObject1 == null && starObject2 == null && starObject3 == null)
		{
			return;
		}
		int star = StageStarLogic.getInstance().getStar();

		// A star count of 3 or 2 lights that many stars. Any other value, 0 included, lights one.
		if (star == 3)
		{
			starObject1.active = true;
			starObject2.active = true;
			starObject3.active = true;
		}
		else if (star == 2)
		{
			starObject1.active = true;
			starObject2.active = true;
			starObject3.active = false;
		}
		else
		{
			starObject1.active = true;
			starObject2.active = false;
			starObject3.active = false;
		}
		
		// Also stores the star count on the current stage and saves the stage status, so calling
		// this writes data as well as showing it.
		GameData.currentStageData.setStarNum(star);
		EL_Singleton<GameData>.GetInstance().saveStageStatus(GameData.currentStageData);
	}
	
	
	/// <summary>
	/// Removes only children that carry BattleEnemyParts, which are the part images built in init.
	/// Other children of the parent stay in place.
	/// </summary>
	private void destroyItems(Transform transform)
	{
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in transform)
		{
			if (child.GetComponent<BattleEnemyParts>() != null)
			{
				children.Add(child.gameObject);
			}
		}
		children.ForEach(child => Destroy(child));
	}


	public override void Close( bool iIsAnimation )
	{
		if (mSubMenu != null)
		{
			mSubMenu.Close( true );
			mSubMenu	= null;
		}
		
		base.Close( iIsAnimation );
		
		destroyBlackBg();
		destroyItems(partsParent);
	}

	protected virtual void	AssignLocalizedStrings()
	{
		noneString = GameString.GetString( "NoDropItems" );

		// The Facebook and Twitter labels are optional and are skipped when not assigned.
		if (FBButtonText != null)
		{
			FBButtonText.Text		= GameString.GetString("FBTWText");
		}
		if (TWButtonText != null )                     
		{                                              
			TWButtonText.Text		= GameString.GetString("FBTWText");
		}
	}
	
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton )
	{
		bool isHavingControl		= false;
		
		if (iButton.name == SCREENTAPBUTTON 
			||iButton.name == BACK_BUTTON){
			OnMenuButtonPressedBackbutton();
		}else if(iButton.name == FACEBOOK_BUTTON) {
			postFacebookText();
		}else if(iButton.name == TWITTER_BUTTON) {
			postTwitterText();
		}

		return isHavingControl ;
	}
	
	private bool	OnMenuButtonPressedBackbutton()
	{
		bool isHavingControl		= false;

		// The menu closes before the next one opens. CurrentMode is set before the slot window
		// opens, because that window's Open builds a SimpleSlot that reads CurrentMode to choose
		// its odds and background.
		Close( true );
		
		SoundPool.PlaySE( "SELECT" );
		SoundPool.PlayBGM( "MENU" );
		
		if (GameData.GetTutorialStatus() != GameData.TUTORIALSTATUS_FINISHED)
		{
			GUIManager.OpenMenu("MainMenu", null, true, false );
		}else {
			EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_SLOT, AnalyticsDefine.EVENT_SLOT_BATTLE, string.Empty, 0);
			
			SimpleSlot.CurrentMode = SimpleSlot.ModeInfo.BattleAfter ;
			GUIManager.OpenMenu(Menu_SlotWindow.WindowName, null, true, false );
		}

		return isHavingControl ;
	}

	public override void OnBackButton()
	{
		base.OnBackButton();
		OnMenuButtonPressedBackbutton();
	}

	private void postFacebookText()
	{
		string postText = getFacebookTwitterText();
		
		// A black screen instance is placed at z -260 under fbBackGround, and the screen is forced
		// to portrait before posting.
		GameObject fbBG = Instantiate(FBTWBlackScreen) as GameObject;
		fbBG.transform.position = new Vector3(0f,0f,-260f);
		fbBG.name = "fbtwblackbackground";
		fbBG.transform.parent = fbBackGround.transform;		 
		Screen.orientation = ScreenOrientation.Portrait;
		
		// The analytics event is tracked only when the callback reports success.
		EL_Singleton<FacebookSDKManager>.GetInstance().PostFacebookText(GameString.GetString("GameTitle"), postText, Util.FacebookImageURL, delegate(bool result){ 
				if(result){
					EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_FACEBOOK, AnalyticsDefine.EVENT_FACEBOOK_POST_STAGECLEAR, string.Empty, 0);
				}
		});
		
	}
	
	private void postTwitterText()
	{
		string postText = getFacebookTwitterText();
		
		GameObject twBG = Instantiate(FBTWBlackScreen) as GameObject;
		twBG.transform.position = new Vector3(0f, 0f, -260f);
		twBG.name = "fbtwblackbackground" ;
	    twBG.transform.parent = fbBackGround.transform;	
	    Screen.orientation = ScreenOrientation.Portrait ;
				
		SocialManager.PostFeedTwitter(postText);
	}
	
	private string getFacebookTwitterText()
	{
		string postFormat = GameString.GetString("FacebookTwitterText");
		// The format gets the 1-based stage position, the boss name, the stars as "n/3" and the
		// name of the player's weapon parts. For example, position 4 with two stars gives 5 and
		// "2/3".
		int stageNum = (EL_Singleton<StageDataList>.GetInstance()).getStagePos(GameData.currentStageData.stage_id) + 1;
		string bossName = EL_Singleton<EnemyDataList>.GetInstance().getEnemyDataById(GameData.currentStageData.getBossId()).getName();
		int starNum = GameData.currentStageData.getStarNum();
		string stars = starNum + "/3";
		string partsName = EL_Singleton<WeaponDataList>.GetInstance().getParts(GameData.currentPlayerData.weaponparts_id).getName();
		
		string postText = string.Format(
		postFormat,
		stageNum,
		bossName,stars, 
		partsName);
		Debug.Log(postText);
		return postText;
	}
	
	private void OnUpgrade( Menu iMenu )
	{
	}
	
	protected override		void Update()
	{
		
		base.Update();
		// Once more than 2 s of Time.time have passed since the last one, this runs a generation-0
		// collection. It runs before the control check, so it happens whether or not the menu has
		// control.
		if ( Time.time - mGcTimer > 2.0f ) {
		    System.GC.Collect(0);
		    mGcTimer	= Time.time;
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
				
	protected override void OnClose(Menu iMenu)
	{
		// Forgets the sub menu when it is the one closing, so Close will not close it a second
		// time.
		if( mSubMenu == iMenu )
		{
			mSubMenu	= null;
		}
		base.OnClose( iMenu );
	}
	
}
