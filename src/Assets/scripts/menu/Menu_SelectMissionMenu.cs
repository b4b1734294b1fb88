/*
 * Shows the mission-select screen: a grid of up to ten mission buttons per page (five across, two
 * down), a row of page markers, a page counter and coin, boost and drop counts. Open unlocks stage
 * 0 on the first visit. It then builds a PagingUtil over the total stage count and hands itself
 * over as the PagingInterface, so the current page can be laid out. A page change runs as a
 * two-step animation state machine in Update: an out clip plays, and when it stops the page index
 * moves, the buttons are rebuilt and the matching in clip plays. The Next and Back buttons or a
 * horizontal swipe start the out step, and all paging is locked until the tutorial is finished.
 */
using UnityEngine;
using System;

public class Menu_SelectMissionMenu : Menu , PagingInterface
{
	public const string BACK2MAIN_BUTTON = "Back2MainButton";
	public const string BACK_BUTTON = "BackButton";
	public const string NEXT_BUTTON = "NextButton";
	public const string MISSION_BUTTON = "MissionButton";
	/// <summary>
	/// Grid size per page; Open multiplies these, so a page holds 5 × 2 = 10 mission buttons.
	/// </summary>
	private const int MISSION_X_MAX = 5;
	private const int MISSION_Y_MAX = 2;
	
	private const string MISSIONBUTTONCONTAINER = "MissionControlContainer/MissionButtonContainer";
	private const string MISSIONBUTTONPRESSED_METHOD = "OnPressMissionButton";
	
	/// <summary>
	/// Kept static and not const because Awake overwrites HORIZONTAL_INDENT and VERTICAL_INDENT
	/// from the screen and item sizes below.
	/// </summary>
	private static float HORIZONTAL_INDENT = 10;
	private static float VERTICAL_INDENT = 100;
	private static float HORIZONTAL_SPACING = 15;
	private static float VERTICAL_SPACING = 25;

	/// <summary>
	/// Design-space sizes in pixels that Awake and getMissionButtonXY use to center the grid on an
	/// 800 × 480 screen.
	/// </summary>
	private const int SCREEN_WIDTH = 800;
	private const int SCREEN_HEIGHT = 480;
	private const int ITEM_WIDTH = 125; 
	private const int ITEM_HEIGHT = 127;
	
	private const float IPHONE_SCALE_ADJUST = 0.8f;
	
	/// <summary>
	/// Integer division makes this 11, and page markers are spaced 2 × 11 = 22 apart.
	/// </summary>
	private const int PAGEPOSITION_WIDTH = 22/2;
	
	/// <summary>
	/// Values of pagingAnimationStatus; Update walks LEFTOUT then RIGHTIN for the next page, and
	/// RIGHTOUT then LEFTIN for the previous one.
	/// </summary>
	public const int PAGINGANIMATION_NONE = 0;
	public const int PAGINGANIMATION_LEFTOUT = 1;
	public const int PAGINGANIMATION_LEFTIN = 2;
	public const int PAGINGANIMATION_RIGHTOUT = 3;
	public const int PAGINGANIMATION_RIGHTIN = 4;
	/// <summary>
	/// A drag must move more than 60 pixels horizontally from the touch-down point before a page
	/// change starts.
	/// </summary>
	const float TOUCHPAGING_DELTAPOS_THREASHOLD = 60;
	const float TOUCHPAGING_INITIALVELOCITY_DIVIDE = 20f;
	
	const float BLACKBG_WINDOW_ZPOS =-405f;
	
	/// <summary>
	/// Touch paging states: READY lets a drag start paging, DOPAGING blocks further page changes
	/// for the rest of that touch, and NONE follows a release.
	/// </summary>
	const int PAGING_NONE = 0;
	const int PAGING_READY = 1;
	const int PAGING_DOPAGING = 2;
	
	private Menu mSubMenu;
	
	public GameObject missionButtonPrefab;
	public GameObject missionButtonPrefabMidBoss;
	public GameObject missionButtonPrefabBigBoss;
	
	public GameObject pageButtonPrefab;
	
	public GameObject missionButtonContainer;
	
	private PagingUtil pagingUtil;
	
	GameObject[]	pagePositionObjects;
	
	int pagingStatus = PAGING_READY;
	
	int pagingAnimationStatus; //0 nothing, 1 leftout, 2 leftIn, 3 rightout, 4 rightin
	
	
    bool triggerBounceBack;
	/// <summary>
	/// Per-frame step by which bounceBacktoZero moves the button container toward x = 0.
	/// </summary>
	float vec;
	/// <summary>
	/// Last horizontal touch delta; cleared when an in animation finishes.
	/// </summary>
	float deltaVec;
	
	public SpriteText titleText;
	
	public SpriteText stagePageText;
	
	/// <summary>
	/// Screen position where the current touch began, used to measure drag distance.
	/// </summary>
	private Vector2 downPos;
	
	public override void Open( GameObject iResumeObject, bool iIsAnimation )
	{
		base.Open ( iResumeObject, iIsAnimation );
		
		mSubMenu = null;
		
		AssignLocalizedStrings ();
		
		// 初めてこの画面を見る時は、ステージ0を明示的に解放する
		StageData stageData = EL_Singleton<StageDataList>.GetInstance().stageArray[0];
		// A closed stage 0 is opened and the change is saved, so the first visit always has a
		// playable stage; later visits find it open and skip the save.
		if ( stageData.getPlayStatus() == StageData.IS_CLOSE)
		{
			stageData.setPlayStatus(StageData.IS_OPEN);
			EL_Singleton<GameData>.GetInstance().saveStageStatus( stageData );
		}
		
		// ページング初期化
		pagingUtil =  new PagingUtil();
		// Page size is the full grid of 10 buttons; the helper gets the total stage count and this
		// size, then returns to the page the player last viewed.
		int missionButtonNum = MISSION_X_MAX*MISSION_Y_MAX;
		pagingUtil.init(EL_Singleton<StageDataList>.GetInstance().getTotalStageNum(), missionButtonNum);
		int currentPageNumber = GameData.GetViewingStageListPage();
		pagingUtil.setCurrentPageNumber( currentPageNumber );
		// Passes this menu to the paging helper as its PagingInterface so the current page's items
		// can be laid out.
		pagingUtil.UpdateItems( this );
		
		// 総ページ数の表示
		stagePageText.Text = pagingUtil.getPagingText();
		
		// HUD
		SpriteText cointTxt = transform.Find("CoinStatus/CoinBg/Text").GetComponent<SpriteText>();
		SpriteText boostTxt = transform.Find("CoinStatus/BoostBg/Text").GetComponent<SpriteText>();
		SpriteText dropTxt = transform.Find("CoinStatus/DropBg/Text").GetComponent<SpriteText>();
		EL_Singleton<MenuManager>.GetInstance().SetCoinNum(cointTxt);
		EL_Singleton<MenuManager>.GetInstance().SetBoostNum(boostTxt);
		EL_Singleton<MenuManager>.GetInstance().SetDropNum(dropTxt);
	}
	
	/// <summary>
	/// Destroys the old markers under StagePages, creates one marker per page centered around x = 0
	/// at y = -127 - 25 = -152, and lights only the first. Example with 3 pages: leftPos = -(3 ×
	/// 22) / 2 - 11 = -44, which puts markers at -44, -22 and 0.
	/// </summary>
	protected void initPagePositions()
	{
		
		destroyChildButtons(transform.Find ("MissionControlContainer/StagePages"));
		
		int pagenum = pagingUtil.getPageCount();
		
		pagePositionObjects= new GameObject[pagenum];		
		float leftPos = -(pagenum * PAGEPOSITION_WIDTH * 2) / 2f - PAGEPOSITION_WIDTH;
		for ( int i=0; i<pagenum; i++ ) {
			GameObject pagePositionObj = (GameObject)GameObject.Instantiate( pageButtonPrefab);
			float xpos = leftPos+  i*PAGEPOSITION_WIDTH*2;
			float ypos = -ITEM_HEIGHT - VERTICAL_SPACING;
			pagePositionObj.transform.parent = transform.Find ("MissionControlContainer/StagePages");
			
			pagePositionObj.transform.localPosition = new Vector3( xpos,ypos,0);
			Transform pageButtonOn = pagePositionObj.transform.Find("PageButtonOn");
			pageButtonOn.gameObject.SetActiveRecursively(false);
			
			pagePositionObjects[i]=pagePositionObj;
			
		}
		pagePositionObjects[0].transform.Find("PageButtonOn").gameObject.active = true;
		
	}
	
	/// <summary>
	/// Turns every marker's on state off, then lights only the marker for the given zero-based
	/// page, which must be below the marker count.
	/// </summary>
	protected void setPagePosition(int page)
	{
		
		for ( int i=0; i<pagePositionObjects.Length;i++ ) {
			pagePositionObjects[i].transform.Find("PageButtonOn").gameObject.SetActiveRecursively(false);
		}
		
		pagePositionObjects[page].transform.Find("PageButtonOn").gameObject.active = true;
		
	}
	
	/// <summary>
	/// Closes any tracked sub-menu first so it does not stay open after this menu closes.
	/// </summary>
	public override void Close( bool iIsAnimation )
	{		
		if ( mSubMenu != null ) {
			mSubMenu.Close ( true );
			mSubMenu = null;
		}
		
		base.Close ( iIsAnimation );
	}
	
	private void AssignLocalizedStrings()
	{
		titleText.Text = GameString.GetString("MissionSelectTitle");
	}
	
	/// <summary>
	/// Dispatches by button name. Next and Back only start the out animation; the actual page
	/// change happens in Update once that clip stops.
	/// </summary>
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton )
	{
		bool		result = false;
		
		if ( iButton.name == BACK2MAIN_BUTTON )
		{
			result = OnMenuButtonPressedBackbutton();
		} else if ( iButton.name == NEXT_BUTTON )
		{
			
			// チュートリアル中はスキップ不可にする
			if( GameData.GetTutorialStatus() != GameData.TUTORIALSTATUS_FINISHED ){
				return false;
			}
			
			SoundPool.PlaySE("SELECT");
			
			// Next slides the grid out to the left; Update then advances one page and slides the
			// new page in from the right.
			leftOutAnimation();
		} else if (iButton.name == BACK_BUTTON)
		{
			
			// チュートリアル中はスキップ不可にする
			if( GameData.GetTutorialStatus() != GameData.TUTORIALSTATUS_FINISHED ){
				return false;
			}
			
			SoundPool.PlaySE("SELECT");
			
			// Back mirrors Next: slide out to the right, go back one page, slide in from the left.
			rightOutAnimation();
		}
		
		return result;
	}
	
	/// <summary>
	/// Plays the cancel sound, closes this menu and opens MainMenu; during the tutorial it does
	/// nothing and returns false.
	/// </summary>
	private bool OnMenuButtonPressedBackbutton()
	{
		bool		result = false;
		
		// チュートリアル中はスキップ不可にする
		if( GameData.GetTutorialStatus() != GameData.TUTORIALSTATUS_FINISHED ){
			return false;
		}
		
		SoundPool.PlaySE("CANCEL");
		
		Close( true );
		GUIManager.OpenMenu( "MainMenu", null, true, true );
		
		return result;
	}
	
	/// <summary>
	/// The device back key takes the same path as the Back2Main button, tutorial lock included.
	/// </summary>
	public override void OnBackButton()
	{
		base.OnBackButton();
		OnMenuButtonPressedBackbutton();
	}
	
	/// <summary>
	/// Each of these four plays the named clip on the button container and records the step, so
	/// Update can react when the clip stops.
	/// </summary>
	void leftOutAnimation()
	{
		missionButtonContainer.GetComponent<Animation>().Play("LeftOut");
		pagingAnimationStatus =  PAGINGANIMATION_LEFTOUT;
	}
	void leftInAnimation()
	{
		missionButtonContainer.GetComponent<Animation>().Play("LeftIn");
		pagingAnimationStatus =  PAGINGANIMATION_LEFTIN;
	}
	void rightOutAnimation()
	{
		missionButtonContainer.GetComponent<Animation>().Play("RightOut");
		pagingAnimationStatus =  PAGINGANIMATION_RIGHTOUT;
	}
	void rightInAnimation()
	{
		missionButtonContainer.GetComponent<Animation>().Play("RightIn");
		pagingAnimationStatus =  PAGINGANIMATION_RIGHTIN;
	}
	
	void OnUpgrade( Menu iMenu )
	{
	}
	
	float mGcTimer;
	
	protected override void Update()
	{
		base.Update();
		// Runs a generation-0 garbage collection at most once every 2 seconds of game time; it
		// sits before the control check, so it runs even while this menu lacks control.
		if ( Time.time - mGcTimer > 2.0f ) {
			System.GC.Collect(0);
			mGcTimer = Time.time;
		}
		if ( IsControl() == false ) {
			return;
		}
		
		// チュートリアル中はスキップさせない　
		if( GameData.GetTutorialStatus() != GameData.TUTORIALSTATUS_FINISHED ){
			return;
		}
		
		Menu AlertMenu = GUIManager.GetMenu( "AlertWindow" ).GetComponent< Menu_AlertMenu >();
		// Touch paging is ignored while the alert window is displaying an alert.
		checkPagingByTouch( AlertMenu.getIsDisplayingAlert() );
		
		// バウンスバック
		bounceBacktoZero();
		
		// ページング・アニメーション
		if( pagingAnimationStatus!=PAGINGANIMATION_NONE && !missionButtonContainer.GetComponent<Animation>().isPlaying && pagingUtil!=null ){
			switch(pagingAnimationStatus){
				case PAGINGANIMATION_LEFTOUT: // 左
					// Left-out finished: move forward one page, rebuild the buttons and the
					// counter, then bring the new page in from the right.
					pagingUtil.changePage(1);
					pagingUtil.UpdateItems(this);
					stagePageText.Text = pagingUtil.getPagingText();
					rightInAnimation();
					break;
				case PAGINGANIMATION_RIGHTIN: // 右
					// An in clip finishing ends the cycle and returns to NONE, so a new page
					// change can start.
					pagingAnimationStatus = PAGINGANIMATION_NONE;
					deltaVec = 0;
					break;
				case PAGINGANIMATION_RIGHTOUT: // 右
					// Right-out finished: move back one page, rebuild, then bring the page in from
					// the left.
					pagingUtil.changePage(-1);
					pagingUtil.UpdateItems(this);
					stagePageText.Text = pagingUtil.getPagingText();
					leftInAnimation();
					break;
				case PAGINGANIMATION_LEFTIN: // 左
					pagingAnimationStatus = PAGINGANIMATION_NONE;
					deltaVec = 0;
					break;
			}
		}
	}
	
	/// <summary>
	/// Centers the grid on the design screen. Example: (125 + 15) × 5 = 700 and 800 - 700 = 100, so
	/// HORIZONTAL_INDENT = 100 / 2 + 10 = 60. Likewise (127 + 25) × 2 = 304 and 480 - 304 = 176, so
	/// VERTICAL_INDENT = 176 / 2 + 10 = 98.
	/// </summary>
	new protected void Awake()
	{
		base.Awake ();
		
		float indentX = (ITEM_WIDTH + HORIZONTAL_SPACING) * MISSION_X_MAX;
		indentX = SCREEN_WIDTH - indentX;
		HORIZONTAL_INDENT = indentX / 2 + 10;
		
		float indentY = (ITEM_HEIGHT + VERTICAL_SPACING) * MISSION_Y_MAX;
		indentY = SCREEN_HEIGHT - indentY;
		VERTICAL_INDENT = indentY / 2 + 10;
	}
	
	public bool IsHavingSubMenu()
	{
		return false;
	}
	
	/// <summary>
	/// Forgets the tracked sub-menu when that menu reports closing, so Close does not close it a
	/// second time.
	/// </summary>
	protected override void OnClose( Menu iMenu )
	{
		if ( mSubMenu == iMenu ) {
			mSubMenu = null;
		}
		
		base.OnClose( iMenu );
	}
	
	/// <summary>
	/// Turns a single-finger horizontal drag into at most one page change per touch.
	/// </summary>
	private void checkPagingByTouch(bool isDisplayingAlert)
	{
		if ( isDisplayingAlert ) return;
		
		EL_InputManager.Touch touch;
		if ( ! EL_InputManager.GetTouch( out touch ) ) {
			return;
		}
		// マルチタッチの時は、操作をスキップ
		if (Input.touchCount > 1) {
		    return;
		}
		
		// タッチダウンの時
		if(touch.phase == TouchPhase.Began){
			// Touch-down records the start point and re-arms paging.
			downPos = touch.position;
			triggerBounceBack =false;
			pagingStatus = PAGING_READY;
		// ムーブしている時のみ
		} else if(touch.phase == TouchPhase.Moved){
			
			deltaVec = touch.deltaPosition.x;
			
			// delta is the total distance since touch-down. Example: down at x = 300 and now at x
			// = 230 gives delta = -70, which is below -60, so a leftward drag starts the next-page
			// animation.
			float delta = touch.position.x - downPos.x;
			// 準備中の時 (READY)
			if(pagingStatus==PAGING_READY){
				if(delta<-TOUCHPAGING_DELTAPOS_THREASHOLD){
					
					leftOutAnimation();
					
					// Switching to DOPAGING stops the rest of this drag from starting another page
					// change.
					pagingStatus = PAGING_DOPAGING;						
				}else if(delta>TOUCHPAGING_DELTAPOS_THREASHOLD){
					
					rightOutAnimation();
					
					pagingStatus = PAGING_DOPAGING;						
				}
			}
		// 指を離したとき (ページング)
		} else if(touch.phase == TouchPhase.Ended){
			// Release leaves the state at NONE; only the next touch-down returns it to READY.
			pagingStatus = PAGING_NONE;
			downPos = Vector2.zero;
		}
		
	}
	
	/// <summary>
	/// While triggerBounceBack is set, slides the container's x toward 0 by vec each frame and
	/// snaps it to the origin once x reaches or crosses 0. Example: x = -25 with vec = 10 gives
	/// -15, then -5, then 5, which snaps to zero. The snap also sets y and z to 0.
	/// </summary>
	void bounceBacktoZero(){
		if(triggerBounceBack){
			
			float xpos = missionButtonContainer.transform.localPosition.x;
			float ypos = missionButtonContainer.transform.localPosition.y;
			float zpos =  missionButtonContainer.transform.localPosition.z;
			if(missionButtonContainer.transform.localPosition.x<0){
				missionButtonContainer.transform.localPosition =  new Vector3( xpos +  vec, ypos,  zpos );
				if(missionButtonContainer.transform.localPosition.x >= 0){
					triggerBounceBack = false; 
					missionButtonContainer.transform.localPosition =  Vector3.zero;
				}
			}else if(missionButtonContainer.transform.localPosition.x>0){
				missionButtonContainer.transform.localPosition =  new Vector3( xpos -  vec, ypos,  zpos );
				if(missionButtonContainer.transform.localPosition.x <= 0  ){
					triggerBounceBack = false; 
					missionButtonContainer.transform.localPosition =  Vector3.zero;
				}
			}
			
		}
	}
	
	
	#region Paging interface
	
	// Paging Interface
	public void UpdateItems(int itemIndex, int itemNumberPerPage)
	{
		
	}
	
	// ページにミッションボタンをセット
	public void setPageObjects()
	{
		// Clears the previous page's buttons before placing new ones.
		destroyChildButtons( missionButtonContainer.transform );
		
		// 配置したボタンの数
		int buttonCount = 0;
		// カンマ差し込みの数
		int commaCount = 0;
		
		// ステージ数をループ
		for ( int yy=0; yy<MISSION_Y_MAX; yy++ ) {
			for ( int xx=0; xx<MISSION_X_MAX; xx++ ) {
				// buttonCount counts placed buttons in row-major order; the paging helper turns
				// that slot number into a stage index.
				int realindex = pagingUtil.getIndex( buttonCount );
				// Past the last stage, break leaves only the current row. The next row tries the
				// same index again, since buttonCount did not grow, and breaks at once, so a
				// partial last page simply ends early.
				if( realindex < EL_Singleton<StageDataList>.GetInstance().stageArray.Length ){
					GameObject missionButton = checkMissionButtonDesign(realindex);
					missionButton.transform.parent = missionButtonContainer.transform;
					float[] pos = getMissionButtonXY(xx, yy, commaCount);
					missionButton.gameObject.transform.localPosition = new Vector3(pos[0], pos[1], -30);
					
					// 情報をアサインする
					missionButton.GetComponent<MissionButton>().setStageData( EL_Singleton<StageDataList>.GetInstance().stageArray[realindex] );
					
					buttonCount++;
				}else{
					break;
				}
			}
			// commaCount grows once per row, so it always equals yy when passed on.
			commaCount++;
		}
	}
	
	/// <summary>
	/// Picks the prefab from the stage's boss ids; an id counts as set when it is non-null, not
	/// empty and not "0". The checks run in order and a later match replaces btn, so big boss wins
	/// over mid boss, which wins over plain boss. With no id set, btn stays null.
	/// </summary>
	private GameObject checkMissionButtonDesign(int realindex){
		StageData sd = EL_Singleton<StageDataList>.GetInstance().stageArray[realindex];
		
		GameObject btn = null;
		
		// ステージのボスタイプの判別
		if( sd.boss_id!=null && sd.boss_id != "0" && sd.boss_id != String.Empty ) btn = (GameObject) GameObject.Instantiate(missionButtonPrefab);
		if( sd.bossMid_id!=null && sd.bossMid_id != "0" && sd.bossMid_id != String.Empty ) btn = (GameObject) GameObject.Instantiate(missionButtonPrefabMidBoss);
		if( sd.bossBig_id!=null && sd.bossBig_id != "0" && sd.bossBig_id != String.Empty ) btn = (GameObject) GameObject.Instantiate(missionButtonPrefabBigBoss);
		
		return btn;
	}
	
	// ミッションボタンの位置を計算する
	private float[] getMissionButtonXY(int xpos, int ypos, int height){
		float[] ret = new float[2];
		
		ret[0] = (ITEM_WIDTH + HORIZONTAL_SPACING)*xpos - SCREEN_WIDTH/2 + HORIZONTAL_INDENT;
		ret[1] = (ITEM_HEIGHT + VERTICAL_SPACING)*-ypos + SCREEN_HEIGHT/2 - VERTICAL_INDENT;
		return ret;
	}
	
	/// <summary>
	/// Gathers the non-null children into a list first and then destroys each, so destruction
	/// starts only after the Transform enumeration has finished.
	/// </summary>
	private void destroyChildButtons(Transform transform){
		System.Collections.Generic.List<GameObject> children = new System.Collections.Generic.List<GameObject>();
		foreach ( Transform child in transform ) {
			if ( child != null ) {
				children.Add( child.gameObject );
			}
		}
		children.ForEach((child) => {
			Destroy( child );
		});
	}
	
	#endregion
	
}
