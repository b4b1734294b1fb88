/*
 * Pop-up menu of weapon categories that sits over the main menu and hands the actual list display
 * to the Menu_MainMenu on its parent window. Opening it localizes the button labels and shows a
 * black backdrop at a fixed depth. Closing it shuts any sub menu first, then the window, then the
 * backdrop. A category press closes the category buttons, asks the main menu to list weapons and
 * then closes this pop-up; while the tutorial is unfinished, only the big sword button gets
 * through. Update also runs a generation-0 garbage collection at most every two seconds.
 */
using UnityEngine;
using System;

public class WeaponCategoryWindow : Menu {
	
	
	public const string BACK_BUTTON			= "BackButton";
	public const string SWORD_LIST 			= "SwordButton";
	public const string BIGSWORD_LIST 			= "BigSwordButton";
	public const string HAMMER_LIST 	= "HammerButton";
	public const string CLUB_LIST = "ClubButton";
	public const string TWINSWORD_LIST = "TwinSwordButton";
	public const string GlOBE_LIST = "GlobeButton";
	private const float BLACKBG_WINDOW_ZPOS 			= -1200;
	
	private GameObject parentWindow;
	private Menu_MainMenu mainMenuObject;
	
	public SpriteText swordButtonText;
	public SpriteText bigSwordButtonText;
	public SpriteText hammerButtonText;
	public SpriteText clubButtonText;
	public SpriteText twinSwordButtonText;
	public SpriteText globeButtonText;
	public SpriteText titleText;
	
	private float mGcTimer = 0.0f;
	private Menu mSubMenu;
	
	/// <summary>
	/// Must be called before any category button is pressed, because the category handlers use the
	/// Menu_MainMenu taken here from parentWindow.
	/// </summary>
	public void setParentWindow(GameObject parentWindow){
		Debug.Log("parentWindow: "+parentWindow);
		this.parentWindow = parentWindow;
		mainMenuObject = parentWindow.GetComponent<Menu_MainMenu>();
	}

	
	override public void Open(GameObject iResumeObject, bool iIsAnimation) {
		
		base.Open(iResumeObject, iIsAnimation);
		
		// Reset on every open so that Close does not try to close a sub menu left over from an
		// earlier session.
		mSubMenu = null;
	
		
		AssignLocalizedStrings();
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
	}
	
	override public void Close(bool iIsAnimation) {
		// The sub menu is closed before the base window so it is not left open after its parent
		// has gone.
		if(mSubMenu != null) {
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		
		base.Close(iIsAnimation);
		destroyBlackBg();
	}
	
	private void AssignLocalizedStrings() {
		swordButtonText.Text 	= GameString.GetString("Sword");
		bigSwordButtonText.Text 	= GameString.GetString("BigSword");
		hammerButtonText.Text 	= GameString.GetString("Hammer");
		clubButtonText.Text = GameString.GetString("Club");
		twinSwordButtonText.Text = GameString.GetString("TwinSword");
		globeButtonText.Text = GameString.GetString("Globe");
		titleText.Text	 		= GameString.GetString("WeaponCategoryWindowTitle");
	}
	
	override protected bool OnMenuButtonPressed(EZGUI_Button iButton) {
		
		bool isValid = false;
		
		if(iButton.name == BACK_BUTTON) {
			// Until the tutorial is finished, every button except big sword returns here before
			// the closing call at the end, so the pop-up stays open.
			if(GameData.GetTutorialStatus() != GameData.TUTO_FINISH){
				return false;
			}
			

			GUIManager.CloseSecondaryPopUpMenu("WeaponCategoryWindow");
		}else if(iButton.name == SWORD_LIST) {
			if(GameData.GetTutorialStatus() != GameData.TUTO_FINISH){
				return false;
			}

			mainMenuObject.animateMenuButtonContainer(mainMenuObject.getPartsCategoryButtonContainer(), Menu_MainMenu.CATEGORYBUTTON_CLOSE);
			mainMenuObject.listParts(PartsListContainer.WEAPON_PARTS_SWORD);
		}else if(iButton.name == BIGSWORD_LIST) {

			// The big sword branch has no tutorial check and also advances the tutorial to its
			// weapon-list step, making it the tutorial's route into the weapon list.
			mainMenuObject.animateMenuButtonContainer(mainMenuObject.getPartsCategoryButtonContainer(), Menu_MainMenu.CATEGORYBUTTON_CLOSE);
			mainMenuObject.listParts(PartsListContainer.WEAPON_PARTS_SWORD);
			EL_Singleton<UITutorial>.GetInstance().goWeaponListTutorial();
		}else if(iButton.name == HAMMER_LIST){
			if(GameData.GetTutorialStatus() != GameData.TUTO_FINISH){
				return false;
			}

			mainMenuObject.animateMenuButtonContainer(mainMenuObject.getPartsCategoryButtonContainer(), Menu_MainMenu.CATEGORYBUTTON_CLOSE);
			mainMenuObject.listParts(PartsListContainer.WEAPON_PARTS_SWORD);
		} else if(iButton.name == CLUB_LIST){
			if(GameData.GetTutorialStatus() != GameData.TUTO_FINISH){
				return false;
			}

			mainMenuObject.animateMenuButtonContainer(mainMenuObject.getPartsCategoryButtonContainer(), Menu_MainMenu.CATEGORYBUTTON_CLOSE);
			mainMenuObject.listParts(PartsListContainer.WEAPON_PARTS_SWORD);
		} else if(iButton.name == TWINSWORD_LIST){
			if(GameData.GetTutorialStatus() != GameData.TUTO_FINISH){
				return false;
			}

			mainMenuObject.animateMenuButtonContainer(mainMenuObject.getPartsCategoryButtonContainer(), Menu_MainMenu.CATEGORYBUTTON_CLOSE);
			mainMenuObject.listParts(PartsListContainer.WEAPON_PARTS_SWORD);
		} else if(iButton.name == GlOBE_LIST){
			if(GameData.GetTutorialStatus() != GameData.TUTO_FINISH){
				return false;
			}

			mainMenuObject.animateMenuButtonContainer(mainMenuObject.getPartsCategoryButtonContainer(), Menu_MainMenu.CATEGORYBUTTON_CLOSE);
			mainMenuObject.listParts(PartsListContainer.WEAPON_PARTS_SWORD);
		}
		
		// Reached by every press the tutorial check did not block, including presses on buttons
		// with other names. isValid is never set, so the method always returns false.
		GUIManager.CloseSecondaryPopUpMenu("WeaponCategoryWindow");
		return isValid;
	}
	
	private void OnUpgrade(Menu iMenu) {
	}
	
	override protected void Update(){
		
		base.Update();
		
				
		// Time.time is in seconds: with the timer last set at 10.0, the next collection runs on
		// the first frame after 12.0.
		if(Time.time - mGcTimer > 2.0f) {
			System.GC.Collect(0);
			mGcTimer = Time.time;
		}
		
		if(!IsControl()) {
			return;
		}
		
		return;
	}
	
	public bool IsHavingSubMenu() {
		return (false);
	}
	
	/////////////////////////////////////////////////////////
	// Menu control
	/////////////////////////////////////////////////////////
	override protected void OnClose(Menu iMenu) {
		// The reference is dropped only when the closing menu is the tracked sub menu, so closing
		// an unrelated menu keeps it.
		if(mSubMenu == iMenu) {
			mSubMenu = null;
		}

		base.OnClose(iMenu);
	}
	
	
	
}
