/*
 * Runs the shop screen: it fills the localized labels and the coin, booster, drop and BP counters
 * on open, then routes touches on each shop area. The coin, booster and drop areas open the
 * ItemBuyWindow popup, tell it which shop type to show and hand it this menu's counter texts. The
 * ad area plays a reward video and grants BP only when the video completes. Back and the device
 * back key return to MainMenu, and Update runs a periodic generation-0 collection.
 */
using UnityEngine;

public class Menu_ShopMenu : Menu
{
	public const string BACK_BUTTON 					= "BackButton";
	public const string ITEMSHOP_COIN 					= "CoinTouchScreen";
	public const string ITEMSHOP_BOOSTER 				= "BoosterTouchScreen";
	public const string ITEMSHOP_DROP 					= "DropTouchScreen";
	public const string ITEMSHOP_REMOVEAD				= "AdTouchScreen";

	public SpriteText shopTitle;
	
	public SpriteText coinNumText;
	public SpriteText boosterNumText;
	public SpriteText dropNumText;
    public SpriteText bpNumText;
	
	public SpriteText coinDescText;
	public SpriteText coinGetText;
	public SpriteText coinTitleText;
	
	public SpriteText boosterDescText;
	public SpriteText boosterGetText;
	public SpriteText boosterTitleText;
	
	public SpriteText dropDescText;
	public SpriteText dropGetText;
	public SpriteText dropTitleText;
	
	public SpriteText adDescText;
	public SpriteText adGetText;
	public SpriteText adTitleText;
	
	public GameObject MovieAdObj;
	
	#region protected methods
	
	private Menu mSubMenu;
	/// <summary>
	/// Clears the sub-menu reference, sets the labels, then pushes the current counts into the four
	/// HUD texts.
	/// </summary>
	public override void Open( GameObject iResumeObject, bool iIsAnimation )
	{	
		base.Open( iResumeObject, iIsAnimation );
		
		mSubMenu = null;
		
		AssignLocalizedStrings();
		
		// HUD
		EL_Singleton<MenuManager>.GetInstance().SetCoinNum(coinNumText);
		EL_Singleton<MenuManager>.GetInstance().SetBoostNum(boosterNumText);
		EL_Singleton<MenuManager>.GetInstance().SetDropNum(dropNumText);
        EL_Singleton<MenuManager>.GetInstance().SetBPNum(bpNumText);
	}
	
	public override void Close(bool iIsAnimation)
	{		
		if ( mSubMenu != null ) {
			mSubMenu.Close( true );
			mSubMenu = null;
		}
		
		base.Close(iIsAnimation);
	}
	
	private void AssignLocalizedStrings()
	{
		shopTitle.Text = GameString.GetString("ShopTitle");
		
		coinDescText.Text = GameString.GetString("ShopCoinDesc");
		coinGetText.Text = GameString.GetString("ShopGet");
		coinTitleText.Text = GameString.GetString("ShopCoinTitle");
		
		boosterDescText.Text = GameString.GetString("ShopBoosterDesc");
		boosterGetText.Text = GameString.GetString("ShopGet");
		boosterTitleText.Text = GameString.GetString("ShopBoosterTitle");
		
		dropDescText.Text = GameString.GetString("ShopDropDesc");
		dropGetText.Text = GameString.GetString("ShopGet");
		dropTitleText.Text = GameString.GetString("ShopDropTitle");
		
		adDescText.Text = GameString.GetString("ShopAdDesc");
		adGetText.Text = GameString.GetString("ShopGet");
		adTitleText.Text = GameString.GetString("ShopAdTitle");
	}
	/// <summary>
	/// Refreshes the coin, booster and drop counters; the BP counter is not touched here.
	/// </summary>
	public void UpdateCoinsText()
	{
		EL_Singleton<MenuManager>.GetInstance().SetCoinNum(coinNumText);
		EL_Singleton<MenuManager>.GetInstance().SetBoostNum(boosterNumText);
		EL_Singleton<MenuManager>.GetInstance().SetDropNum(dropNumText);
	}
	
	/// <summary>
	/// Turns each literal backslash followed by n into a real line break at that spot.
	/// </summary>
	private string replaceReturn(string txt){
		return txt.Replace("\\n","\n");
	}
	
	/// <summary>
	/// Only Back sets the result; the shop areas open a popup or the video and return false.
	/// </summary>
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton )
	{
		bool		result = false;
		
		if ( iButton.name == BACK_BUTTON )
		{
			result = OnMenuButtonPressedBackbutton();
		} else if ( iButton.name == ITEMSHOP_COIN )
		{
			SoundPool.PlaySE("SELECT");
			// The popup is opened first, then fetched by name to set its shop type and the three
			// counter texts it is given, passed along with true.
			GUIManager.OpenSecondaryPopUpMenu( "ItemBuyWindow",null, true );
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_COIN);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(coinNumText, boosterNumText, dropNumText, true);
		} else if ( iButton.name == ITEMSHOP_BOOSTER )
		{
			SoundPool.PlaySE("SELECT");
			GUIManager.OpenSecondaryPopUpMenu( "ItemBuyWindow",null, true );
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_BOOSTER);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(coinNumText, boosterNumText, dropNumText, true);
		} else if ( iButton.name == ITEMSHOP_DROP )
		{
			SoundPool.PlaySE("SELECT");
			GUIManager.OpenSecondaryPopUpMenu( "ItemBuyWindow",null, true );
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_DROP);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(coinNumText, boosterNumText, dropNumText, true);
		} else if ( iButton.name == ITEMSHOP_REMOVEAD ) // ADSTIR リワード動画
		{
			// Logs the ad-show event before the video starts; the callback later calls Send
			// whether or not the video was completed.
			EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent (AnalyticsDefine.EVENT_CATEGORY_MOVIE_AD, AnalyticsDefine.EVENT_MOVIE_AD_SHOW_SHOPMENU, string.Empty, 0);
			EL_Singleton<AdstirVideoRewardManager>.GetInstance().Show(
				(bool completed) => {
					// Only a completed video grants the BP amount from config, saves, refreshes
					// the BP counter and shows a dialog with that same amount.
					if(completed){
						GameData.AddBP( EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.RewardBP );
						GameData.Save( false );
						EL_Singleton<MenuManager>.GetInstance().SetBPNum(bpNumText);
						GUIManager.OpenDialog( Menu_CommonDialog.DialogType.OK,
						                      GameString.GetString( "MovieAdCoinGetTitle" ),
						                      string.Format(GameString.GetString( "MovieAdCoinGetMessage" ),EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.RewardBP),
						                      null);
					}
					EL_Singleton<AnalyticsManager>.GetInstance().Send();
				}
			);
		}
		
		return result;
	}
	
	private bool OnMenuButtonPressedBackbutton()
	{
		bool		result = false;

		SoundPool.PlaySE("CANCEL");
		
		// Closes this menu by name through GUIManager before opening MainMenu.
		GUIManager.CloseMenu( "ShopMenu", null, true, false );
		GUIManager.OpenMenu( "MainMenu", null, true, true );
		
		return result;
	}
	
	public override void OnBackButton()
	{
		base.OnBackButton();
		OnMenuButtonPressedBackbutton();
	}
	
	void OnUpgrade( Menu iMenu )
	{
	}
	
	
	float mGcTimer;
	protected override void Update ()
	{
		base.Update ();
		// Runs a generation-0 collection at most every 2 seconds of game time, whether or not this
		// menu has control.
		if ( Time.time - mGcTimer > 2.0f ) {
			System.GC.Collect(0);
			mGcTimer = Time.time;
		}
		if ( IsControl() == false ) {
			return;
		}
	}
	
	public bool IsHavingSubMenu()
	{
		return false;
	}
	
	/// <summary>
	/// Drops the sub-menu reference when that menu reports closing, so Close does not close it
	/// again.
	/// </summary>
	protected override void OnClose( Menu iMenu )
	{
		if ( mSubMenu == iMenu ) {
			mSubMenu = null;
		}
		
		base.OnClose( iMenu );
	}
	#endregion
}
