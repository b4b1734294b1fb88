/*
 * Builds the paged grid of part and weapon buttons on the customize screen and handles paging and
 * the part detail pop-up. init picks the mode from the parts type. In body-part mode each row
 * shows the head, body, arm and leg entries that share one index; in weapon mode the whole grid is
 * filled from the weapon list in order. Paging starts from the back and next buttons or a
 * horizontal swipe and plays an out animation. Update waits for that animation to end, then
 * changes page, rebuilds the buttons, saves the page and plays the matching in animation. Pressing
 * a collected part updates and saves its status and opens a detail window wired back to this
 * container and the parent window.
 */
using UnityEngine;
using System.Collections.Generic;

//
// have to use "OnPressPartsButton" since it is required in original UIButton script
//

public class PartsListContainer : MonoBehaviour, PagingInterface {

	public const int DETAILWINDOW_OPEN = 0;
	public const int DETAILWINDOW_CLOSE = 1;
	public const int WEAPONDETAILWINDOW_Z_POSITION = -750;

	/// <summary>
	/// Parts type codes passed to init. init and saveCurrentlyViewingPage treat only
	/// WEAPON_PARTS_SWORD as weapon mode, while setPageObjects treats only 0 to 3 as body-part
	/// mode.
	/// </summary>
	public const int HEAD_PARTS           = 0;
	public const int BODY_PARTS           = 1;
	public const int ARM_PARTS            = 2;
	public const int LEG_PARTS            = 3;
	public const int WEAPON_PARTS_SWORD   = 4;
	public const int WEAPON_PARTS_BIGSWORD= 5;
	public const int WEAPON_PARTS_HAMMER  = 6;
	public const int WEAPON_PARTS_CLUB    = 7;
	public const int WEAPON_PARTS_TWINSWORD= 8;
	public const int WEAPON_PARTS_GLOBE    = 9;

	private const string PAGEITEMCONTAINER = "PageItemContainer";

	private const int ITEM_X_MAX = 4;
	const float SCALE_MULTIPLIER = 1.0f;

	/// <summary>
	/// Grid cell sizes in local units; getButtonXY steps 93 per column (89 + 4) and 94 per row (90
	/// + 4).
	/// </summary>
	private const int ITEM_WIDTH     = 89;
	private const int ITEM_HEIGHT    = 90;
	private const int VERTICAL_SPACING = 5;
	private static int HORIZONTAL_SPACE = 4;
	private static int VERTICAL_SPACE   = 4;
	
	/// <summary>
	/// Static, so every instance shares it and it holds whatever the last init call set.
	/// </summary>
	private static int ITEMNUM_PER_PAGE;
	
	
	private int partsType;
	
	public GameObject partsDetailWindowPrefab;
	public GameObject partsButtonPrefab;
	
	private GameObject parentWindow;
	
	/// <summary>
	/// Rows per page, 3 or 4, set by initItemPosition; each body-part page shows this many entries
	/// per category.
	/// </summary>
	private int ITEM_Y_MAX;
	private static int HORIZONTAL_INDENT; // 20.9f, using indent since scroll view reposition function is not useable.
	private static int VERTICAL_INDENT;
	const int PAGEPOSITION_WIDTH = 11;
	private static float IPHONE_SCALE_ADJUST = 0.75f;
	
	PagingUtil pagingUtil;
	List<GameObject> currentPartsButtonList;
	
	GameObject[] pagePositionObjects;
	public GameObject pageButtonPrefab;
	
	/// <summary>
	/// Distance in screen pixels from the touch-down point that a swipe must exceed to start a page
	/// change.
	/// </summary>
	private const float TOUCHPAGING_DELTAPOS_THREASHOLD = 60f;
	/// <summary>
	/// Records which of the four paging animations is running. Update moves the sequence on when
	/// that animation stops and returns to PAGINGANIMATION_NONE after the in animation.
	/// </summary>
	private int pagingAnimationStatus;
	public const int PAGINGANIMATION_NONE      = 0;
	public const int PAGINGANIMATION_LEFTOUT   = 1;
	public const int PAGINGANIMATION_LEFTIN    = 2;
	public const int PAGINGANIMATION_RIGHTOUT  = 3;
	public const int PAGINGANIMATION_RIGHTIN   = 4;
	private const float TOUCHPAGING_INITIALVELOCITY_DIVIDE = 10.0f;
	/// <summary>
	/// Limits one swipe to one page change: set to ready on touch-down, to doing-paging once the
	/// threshold is crossed, and cleared on touch-up.
	/// </summary>
	private int pagingStatus = PAGING_READY;
	private bool triggerBounceBack;
	private float vec;
	private float deltaVec;
	private const int PAGING_NONE = 0;
	private const int PAGING_READY = 1;
	private const int PAGING_DOPAGING = 2;
	private const string IPHONE_MODEL = "iPhone";
	
	public Transform partsButtonContainer;
	public Transform partsBackGroundObject;
	public SpriteText pagingText;
	public GameObject headObject;
	public GameObject bodyObject;
	public GameObject armObject;
	public GameObject legObject;
	public SpriteText customizeTitleText;
	public SpriteText headText;
	public SpriteText bodyText;
	public SpriteText armText;
	public SpriteText legText;
	
	
	/// <summary>
	/// Non-null while a detail window instance exists, which blocks swipe paging.
	/// </summary>
	GameObject partsDetailDialog;
	Vector2 downPos;
	
	PartsDetailWindow window;

	void Awake(){
		currentPartsButtonList = new List<GameObject>();
	}
	
	void Start(){
		// Makes the first head part equipped when nothing has been collected for it and saves that
		// status; this needs a non-empty head list.
		HeadPartsData headPartsData = EL_Singleton<HeadPartsDataList>.GetInstance().dataArray[0];
		if(headPartsData.getCollectStatus() == AbstractPartsData.COLLECT_STATUS_NONE){
			headPartsData.setCollectStatus(AbstractPartsData.COLLECT_STATUS_EQUIPPED);
			EL_Singleton<GameData>.GetInstance().savePartsStatus(headPartsData);
		}
	}
	
	/// <summary>
	/// Must be called before any paging or button press, because it creates pagingUtil and sets the
	/// layout.
	/// </summary>
	public void init(int partsType){
		this.partsType = partsType;
		initItemPosition();
		
		pagingUtil = new PagingUtil();
		if(partsType != WEAPON_PARTS_SWORD){
			
			// In body-part mode the page count comes from the head list length alone, with one row
			// per index.
			int itemCount = EL_Singleton<HeadPartsDataList>.GetInstance().dataArray.Length; //numItemsOnPage --> this is count. itemIndex --> index
			// Each row uses one index, so a 3-row page covers 3 indices across all four
			// categories; weapon pages hold ITEM_X_MAX * ITEM_Y_MAX items, for example 4 * 4 = 16.
			ITEMNUM_PER_PAGE = ITEM_Y_MAX;
			pagingUtil.init(itemCount, ITEMNUM_PER_PAGE);
			// Restores the page that saveCurrentlyViewingPage last stored for this mode.
			int viewingPartsPage = GameData.GetViewingPartsListPage();
			Debug.Log("parts list currently viewing page: "+viewingPartsPage);
			pagingUtil.setCurrentPageNumber(viewingPartsPage);
			
			// The category header objects are shown only in body-part mode.
			activateCategories(true);
		}else{
			int itemCount = EL_Singleton<WeaponDataList>.GetInstance().dataArray.Length; //numItemsOnPage --> this is count. itemIndex --> index
			ITEMNUM_PER_PAGE = ITEM_X_MAX * ITEM_Y_MAX;
			pagingUtil.init(itemCount, ITEMNUM_PER_PAGE);
			int viewingWeaponPage = GameData.GetViewingWeaponListPage();
			Debug.Log("weapon list currently viewing page: "+viewingWeaponPage);
			pagingUtil.setCurrentPageNumber(viewingWeaponPage);
			activateCategories(false);
		}
		// Hands this container to the paging helper once the page is set, then shows the helper's
		// page text.
		pagingUtil.UpdateItems(this);
		pagingText.Text = pagingUtil.getPagingText();
		
		localizeStrings();
	}

	private void activateCategories(bool activate){
		headObject.SetActiveRecursively(activate);
		bodyObject.SetActiveRecursively(activate);
		armObject.SetActiveRecursively(activate);
		legObject.SetActiveRecursively(activate);
	}
	
	public void initItemPosition(){
		HORIZONTAL_INDENT = 29;
		// Removing ads frees room for a fourth row. With 4 rows the indent is (89 * 4) / 2 - 97.9
		// = 80.1, truncated to 80. With 3 rows it is 133.5 - 59.333332 = 74.166668, truncated to
		// 74.
		if(GameData.IsAdsRemoved() == true){
			ITEM_Y_MAX = 4;
			VERTICAL_INDENT=(int)((ITEM_WIDTH * ITEM_Y_MAX)/2.0f - 97.9f);
		}else{
			ITEM_Y_MAX = 3;
			VERTICAL_INDENT=(int)((ITEM_WIDTH * ITEM_Y_MAX)/2.0f - 59.333332f);
		}
	}
	
	public void localizeStrings(){
		headText.Text = GameString.GetString("PartsListHeadCategoryTitle");
		bodyText.Text = GameString.GetString("PartsListBodyCategoryTitle");
		armText.Text  = GameString.GetString("PartsListArmCategoryTitle");
		legText.Text  = GameString.GetString("PartsListLegCategoryTitle");
		if(partsType != WEAPON_PARTS_SWORD){
			customizeTitleText.Text = GameString.GetString("PartsCustomizeTitle");
		}else{
			customizeTitleText.Text = GameString.GetString("WeaponCustomizeTitle");
		}
	}
	
	public void OnPressPartsBackNextButton(UIButton uiButton){

		if(uiButton.name == "BackButton"){
			
			// Button paging is disabled until the tutorial is finished, the same as swiping in
			// Update.
			if(GameData.GetTutorialStatus() != GameData.TUTO_FINISH){
				return;
			}

			SoundPool.PlaySE("SELECT");
			// Back slides the grid right, and Update then moves one page back; Next slides it left
			// and moves one page forward.
			rightOutAnimation();
		}else if(uiButton.name == "NextButton"){
			if(GameData.GetTutorialStatus() != GameData.TUTO_FINISH){
				return;
			}

			SoundPool.PlaySE("SELECT");
			leftOutAnimation();
		}
	}
	
	private void leftOutAnimation(){
		partsButtonContainer.GetComponent<Animation>().Play("LeftOut");
		pagingAnimationStatus = PAGINGANIMATION_LEFTOUT;
	}

	private void leftInAnimation(){
		partsButtonContainer.GetComponent<Animation>().Play("LeftIn");
		pagingAnimationStatus = PAGINGANIMATION_LEFTIN;
	}

	private void rightOutAnimation(){
		partsButtonContainer.GetComponent<Animation>().Play("RightOut");
		pagingAnimationStatus = PAGINGANIMATION_RIGHTOUT;
	}

	private void rightInAnimation(){
		partsButtonContainer.GetComponent<Animation>().Play("RightIn");
		pagingAnimationStatus = PAGINGANIMATION_RIGHTIN;
	}

	void Update(){
	
		if(GameData.GetTutorialStatus() != GameData.TUTO_FINISH){
			return;
		}

		checkPagingByTouch();
		
		// The page changes only after the out animation has finished, so the contents are swapped
		// between the out and in animations.
		if(pagingAnimationStatus != PAGINGANIMATION_NONE &&
			partsButtonContainer.GetComponent<Animation>().isPlaying == false &&
			pagingUtil != null){
			
			switch (pagingAnimationStatus) {
				case PAGINGANIMATION_LEFTOUT: //touch start - left swipin //step 1
					// Left out means forward: change page by +1, rebuild, update the text, save
					// the page, then slide the new page in from the right.
					pagingUtil.changePage(1);
					pagingUtil.UpdateItems(this);
					pagingText.Text = pagingUtil.getPagingText();

					saveCurrentlyViewingPage();
					rightInAnimation();
					break;
				case PAGINGANIMATION_RIGHTIN: //step 4
					// The in animation has ended, so the sequence is done and new paging is
					// accepted.
					pagingAnimationStatus = PAGINGANIMATION_NONE;
					deltaVec = 0.0f;
					break;
				case PAGINGANIMATION_RIGHTOUT: //touch start - right swipin //step 1
					pagingUtil.changePage(-1);
					pagingUtil.UpdateItems(this);
					pagingText.Text = pagingUtil.getPagingText();
					
					saveCurrentlyViewingPage();
					leftInAnimation();
					break;
				case PAGINGANIMATION_LEFTIN: //step 4
					pagingAnimationStatus = PAGINGANIMATION_NONE;
					deltaVec = 0.0f;
					break;
				default:
					break;
			}
		}
	}

	public void OnPressPartsButton(UIButton uiButton){
		
		Debug.Log("partslistcontainer OnPressPartsButton");
		// Presses during a paging animation are ignored because the buttons are about to be
		// replaced.
		if(partsButtonContainer.GetComponent<Animation>().isPlaying == true){
			return;
		}
		
		
		
		PartsButton partsButton = uiButton.GetComponent<PartsButton>();
		
		AbstractPartsData partsData = partsButton.partsButtonParent.getPartsData();
		
		Debug.Log("partsData: "+partsData.id+", status: "+partsData.getCollectStatus());
		// Presses on parts not yet collected are ignored silently, before the select sound plays.
		if(partsData.getCollectStatus() == AbstractPartsData.COLLECT_STATUS_NONE){
			return;
		}
		SoundPool.PlaySE("SELECT");
		// During the tutorial, presses are blocked at the weapon-menu and weapon-equipped steps;
		// at other steps only the part with id Wknife00 opens.
		if(GameData.GetTutorialStatus() != GameData.TUTO_FINISH && EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_SELECTWEAPONMENU){
			return;
		}
		if(GameData.GetTutorialStatus() != GameData.TUTO_FINISH && EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_WEAPONEQUIPTED){
			return;
		}
		
		if(GameData.GetTutorialStatus() != GameData.TUTO_FINISH && partsData.id != "Wknife00"){
			return;
		}
		
		
		// Opening a part replaces a NEW status with equipped or collected, on the button and in
		// saved data.
		checkPartsCollectStatus(partsData, partsButton);
		
		partsDetailDialog = (GameObject)Instantiate(partsDetailWindowPrefab);
		window = partsDetailDialog.transform.Find("PartsDetailWindow").GetComponent<PartsDetailWindow>();
		
		animateDetailWindowContainer(partsDetailDialog, DETAILWINDOW_OPEN);
		
		window.setPartsListContainer(gameObject);
		window.setPartsButton(uiButton);
		window.setParentWindow(parentWindow);
		window.updateDifferences();
		// Clearing the field on close stops OnMenuButtonPressedBackbutton from forwarding back
		// presses to this window.
		window.CloseHandler = delegate {
				window = null;
		};
		
		EL_Singleton<UITutorial>.GetInstance().goWeaponEquiptTutorial();
	}
	
	private void checkPartsCollectStatus(AbstractPartsData partsData, PartsButton partsButton){
		// Equipped status comes from the current player's loadout rather than the stored status,
		// and the result is saved right away.
		if(GameData.currentPlayerData.checkForEquipped(partsData) == true){
			partsData.setCollectStatus(AbstractPartsData.COLLECT_STATUS_EQUIPPED);
			partsButton.partsButtonParent.activateEquippedButton();
		}else{
			partsData.setCollectStatus(AbstractPartsData.COLLECT_STATUS_COLLECTED);
			partsButton.partsButtonParent.activateOpenButton();
		}

		EL_Singleton<GameData>.GetInstance().savePartsStatus(partsData);
	}
	
	public void animateDetailWindowContainer(GameObject detailWindow, int openOrClose){
		Animation detailWindowAnimation = detailWindow.GetComponent<Animation>();
		if(openOrClose == DETAILWINDOW_OPEN){
			detailWindowAnimation.Play("DroppedPartsListMenu_Open");
		}else{
			detailWindowAnimation.Play("DroppedPartsListMenu_Close");
		}
	}
	
	public bool OnMenuButtonPressedBackbutton(){
		// Returns true when an open detail window took the back press, so the caller should not
		// handle it further.
		if(window != null){

			window.OnMenuButtonPressedBackbutton();
			return true;
		}
		
		return false;
	}
	
	public void initPagePositions()
	{
		int pageCount = pagingUtil.getPageCount();
		pagePositionObjects = new GameObject[pageCount];
		// Places the indicators 22 apart around a centre. For 3 pages the start is -(3 * 11) / 2 -
		// 11 = -27.5, giving x values of 195, 217 and 239; with 3 rows y is -5 - 135 = -140.
		float horizontalCenter = -(pageCount * PAGEPOSITION_WIDTH) / 2f - 11;
		for(int i = 0; i < pageCount; i ++){
			GameObject pagePositionObj = (GameObject)Instantiate(pageButtonPrefab);
			float x = horizontalCenter + i * PAGEPOSITION_WIDTH* 2 + 222.5f;
			float y = -5 - ITEM_HEIGHT * ITEM_Y_MAX/2f;
			pagePositionObj.transform.parent = transform;
			pagePositionObj.transform.localPosition = new Vector3(x, y, 0);
			Transform current = pagePositionObj.transform.Find("PageButtonOn");
			current.gameObject.active = false;
			pagePositionObjects[i] = pagePositionObj;
		}
		// Expects at least one page; the first indicator starts lit whatever the current page is.
		pagePositionObjects[0].transform.Find("PageButtonOn").gameObject.active = true;
	}
	
	protected void setPagePosition(int page)
	{
		// Clears every indicator first so that only the one at page stays lit; page must be a
		// valid index.
		for(int i = 0; i < pagePositionObjects.Length; i ++)
		{
			Transform current = pagePositionObjects[i].transform.Find("PageButtonOn");
			current.gameObject.active = false;
		}
		Transform currentPageIndicator = pagePositionObjects[page].transform.Find("PageButtonOn");
		currentPageIndicator.gameObject.active = true;
	}
	
	public void UpdateItems(int itemIndex, int itemNumberPerPage){

	}
	
	public void setPageObjects(){
		// The list and the existing buttons are cleared before rebuilding, so
		// getCurrentPartsButtonList holds only the current page.
		currentPartsButtonList.Clear();
		destroyItems(partsButtonContainer);
		switch(partsType){
			case HEAD_PARTS:
			case BODY_PARTS:
			case ARM_PARTS:
			case LEG_PARTS:
				setPartsObjectsOnPage();
				break;
			default:
				setWeaponObjectsOnPage();
				break;
		}
	}
	
	private void setPartsObjectsOnPage(){
		int i = 0, page=0; //i is index
		for(int height=0; height<ITEM_Y_MAX; height++){
			// pagingUtil maps the row number to a list index, and the four columns take that index
			// from the head, body, arm and leg lists in turn.
			int index = pagingUtil.getIndex(i);
			for(int width = 0; width < ITEM_X_MAX; width ++){

				// Only the head list length is checked, so the body, arm and leg lists need at
				// least as many entries as the head list.
				if(index < EL_Singleton<HeadPartsDataList>.GetInstance().dataArray.Length){
					
					AbstractPartsData partsData = null;
					switch(width){
					case 0:
	    					partsData = EL_Singleton<HeadPartsDataList>.GetInstance().dataArray[index];
						break;
					case 1:
						partsData = EL_Singleton<BodyPartsDataList>.GetInstance().dataArray[index];
						break;
					case 2:
						partsData = EL_Singleton<ArmPartsDataList>.GetInstance().dataArray[index];
						break;
					case 3:
						partsData = EL_Singleton<LegPartsDataList>.GetInstance().dataArray[index];
						break;
					}
					
					// A null entry leaves its cell empty; the remaining columns of the row are
					// still filled.
					if(partsData == null){
						continue;
					}
					

					GameObject partsButtonObject = getPartsButton(partsData);

					
					partsButtonObject.transform.localScale = new Vector3(1,1,1);
					currentPartsButtonList.Add(partsButtonObject);
					partsButtonObject.transform.parent = partsButtonContainer;
					// Example with 4 rows: column 2, row 1 gives x = 29 + 93 * 2 = 215 and y = 80
					// - 94 = -14.
					float[] buttonXY = getButtonXY(width, height, page);
					partsButtonObject.gameObject.transform.localPosition = new Vector3(buttonXY[0], buttonXY[1], -30);
				}
				
			}
			page++;
			i++;
		}
	}
	private void setWeaponObjectsOnPage(){
		AbstractPartsData[] partsDataArray = EL_Singleton<WeaponDataList>.GetInstance().dataArray;
		
		int i = 0, j=0;
		int totalItemCount = 0;
		for(int height=0; height<ITEM_Y_MAX; height++){
			for(int width = 0; width < ITEM_X_MAX; width ++){
				totalItemCount++;
				
				
				// i counts buttons already placed on this page, and pagingUtil turns it into the
				// next weapon index.
				int index = pagingUtil.getIndex(i);
				
				// Past the end of the list the rest of this row is skipped; later rows also stop
				// at once because i no longer advances.
				if(index < partsDataArray.Length){
					
					Debug.Log("partsDataArray[realindex]: "+partsDataArray[index].id+", getCollectStatus(): "+ partsDataArray[index].getCollectStatus());
					GameObject partsButtonObject = getPartsButton(partsDataArray[index]);
					
					partsButtonObject.transform.localScale = new Vector3(1,1,1);
					
					
					currentPartsButtonList.Add(partsButtonObject);
					
					partsButtonObject.transform.parent = partsButtonContainer;
					float[] buttonXY = getButtonXY(width, height, j);
					partsButtonObject.gameObject.transform.localPosition = new Vector3(buttonXY[0], buttonXY[1], -30);

					i++;	
				}else{
					break;
				}
				
			}

			j++; //if we skip, it will get floaty
		}
	}
	
	private void destroyItems(Transform transform)
	{
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in transform)
		{
			// Only children that carry PartsButtonParent are destroyed, so other children of the
			// container stay; they are gathered first and destroyed after the loop over the
			// transform.
			if(child.GetComponent<PartsButtonParent>() != null){
				children.Add(child.gameObject);
			}
		} 
		children.ForEach(child => Destroy(child));
	}
	
	private float[] getButtonXY(int xpos, int ypos, int height){
		
		float[] buttonXY = new float[2];
		buttonXY[0] = HORIZONTAL_INDENT + ((ITEM_WIDTH + HORIZONTAL_SPACE) * xpos);
		buttonXY[1] = VERTICAL_INDENT - ((ITEM_HEIGHT + VERTICAL_SPACE) * ypos);
		return buttonXY;
	}
	
	private void saveCurrentlyViewingPage(){
		// Body parts and weapons keep separate saved pages, so switching modes restores each
		// mode's own page in init.
		if(partsType != WEAPON_PARTS_SWORD){
			GameData.SetViewingPartsListPage(pagingUtil.getCurrentPage());
		}else{
			GameData.SetViewingWeaponListPage(pagingUtil.getCurrentPage());
		}
	}
	
	private GameObject getPartsButton(AbstractPartsData partsData){

		// The button state comes from the saved status: NEW, EQUIPPED and COLLECTED each get their
		// own look, and any other value shows as locked.
		int savedPartsStatus = GameData.loadPartsStatusFromSaved(partsData);
		
		GameObject partsButtonObject = null;
        switch (savedPartsStatus) {
			case AbstractPartsData.COLLECT_STATUS_NEW:
				partsButtonObject = (GameObject)Instantiate(partsButtonPrefab);
				partsButtonObject.GetComponent<PartsButtonParent>().activateNewButton();
				break;
			case AbstractPartsData.COLLECT_STATUS_EQUIPPED:
				partsButtonObject = (GameObject)Instantiate(partsButtonPrefab);
				partsButtonObject.GetComponent<PartsButtonParent>().activateEquippedButton();
				break;
			case AbstractPartsData.COLLECT_STATUS_COLLECTED:
				partsButtonObject = (GameObject)Instantiate(partsButtonPrefab);
				partsButtonObject.GetComponent<PartsButtonParent>().activateOpenButton();
				break;
			default:
				partsButtonObject = (GameObject)Instantiate(partsButtonPrefab);
				partsButtonObject.GetComponent<PartsButtonParent>().activateLockedButton();
				break;
        }
		partsButtonObject.GetComponent<PartsButtonParent>().setPartsData(partsData);
		
		return partsButtonObject;
		
	}
	
	
	
	private void checkPagingByTouch(){

		// Swipes are ignored while a detail window exists, when more than one finger is down, and
		// on the left half of the screen.
		if(partsDetailDialog != null){
			return;
		}
		
		EL_InputManager.Touch touch;
		if(EL_InputManager.GetTouch(out touch) == false){
			return;
		}
		
		if(Input.touchCount>1)
		{
			return;
		}
		if(touch.position.x < Screen.width/2f)
		{			
			return;
		}
		if(touch.phase == TouchPhase.Began)
		{			
			downPos = touch.position;
			
			triggerBounceBack = false;
			pagingStatus = PAGING_READY;
		}
		else if(touch.phase == TouchPhase.Moved)
		{
			deltaVec = touch.deltaPosition.x;

			// Measured from the touch-down point, not per frame: starting at x 700 and moving to
			// 630 gives -70, past -60, so the grid slides left and the page moves forward.
			float nowCursorDelta = touch.position.x - downPos.x;
			
			if(pagingStatus == PAGING_READY){
				if(nowCursorDelta < -TOUCHPAGING_DELTAPOS_THREASHOLD){
					leftOutAnimation();
					
					pagingStatus = PAGING_DOPAGING;
				}else if(nowCursorDelta > TOUCHPAGING_DELTAPOS_THREASHOLD){
					rightOutAnimation();
					
					pagingStatus = PAGING_DOPAGING;
				}
			}
		}
		else if(touch.phase == TouchPhase.Ended)
		{	
			
			// Touch-up clears the state, so a new swipe needs a fresh touch-down before it can
			// change page.
			pagingStatus = PAGING_NONE;
			downPos = Vector2.zero;
		}
	}
	
	/// <summary>
	/// While triggerBounceBack is set, each call moves the container vec units toward x = 0 and
	/// snaps the whole local position to zero once it reaches or crosses zero.
	/// </summary>
	private void bounceBacktoZero(){
		if(triggerBounceBack == false){
			return;
		}
		
		float xpos = partsButtonContainer.transform.localPosition.x;
		float ypos = partsButtonContainer.transform.localPosition.y;
		float zpos = partsButtonContainer.transform.localPosition.z;
		
		if(partsButtonContainer.transform.localPosition.x < 0){
			partsButtonContainer.transform.localPosition = new Vector3(xpos+vec, ypos, zpos);
			if(partsButtonContainer.transform.localPosition.x >= 0){
				
				triggerBounceBack = false;
				partsButtonContainer.transform.localPosition = Vector3.zero;
			}
		} else if(partsButtonContainer.transform.localPosition.x > 0) {
			partsButtonContainer.transform.localPosition = new Vector3(xpos-vec, ypos, zpos);
			if(partsButtonContainer.transform.localPosition.x <= 0){
				
				triggerBounceBack = false;
				partsButtonContainer.transform.localPosition = Vector3.zero;
			}
		}
		
	}
	
	public List<GameObject> getCurrentPartsButtonList(){
		return currentPartsButtonList;
	}
	
	public GameObject getParentWindow(){
		return parentWindow;
	}
	
	public void setPanretWindow(GameObject parentWindow){
		this.parentWindow = parentWindow;
	}
	
}
