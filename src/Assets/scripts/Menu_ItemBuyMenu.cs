/*
 * Runs a popup shop window that sells four quantities of one of three goods: coins, boosters or
 * drops. The caller first calls setShopType, which fills the title and item labels and shows the
 * matching image. setChangingTexts stores the labels that a purchase should update. These labels
 * live in static fields, so the static buy methods can also be called without an instance. Each
 * item button maps to a quantity, each buy method maps that quantity to an ItemShop item id, and
 * requestPurchase is then called with the target label and a format string. The window closes
 * after any item press or a back press. Open shows a black background at z -1200, and Close
 * removes it.
 */
using System;
using UnityEngine;

public class Menu_ItemBuyMenu : Menu {
	public const string BACK_BUTTON = "BackButton";
	public const string SHOPITEM1_BUTTON = "ShopItem1";
	public const string SHOPITEM2_BUTTON = "ShopItem2";
	public const string SHOPITEM3_BUTTON = "ShopItem3";
	public const string SHOPITEM4_BUTTON = "ShopItem4";

	public const int SHOPTYPE_COIN = 0;
	public const int SHOPTYPE_BOOSTER = 1;
	public const int SHOPTYPE_DROP = 2;

	/// <summary>
	/// This is the z position passed to displayBlackBg, placing the dimming background behind this
	/// window.
	/// </summary>
	private const float BLACKBG_WINDOW_ZPOS = -1200;

	public int shopType;
	public SpriteText shopTitle;
	public SpriteText shopItem1Text;
	public SpriteText shopItem2Text;
	public SpriteText shopItem3Text;
	public SpriteText shopItem4Text;
	public SpriteText shopItem2ExtraText;
	public SpriteText shopItem3ExtraText;
	public SpriteText shopItem4ExtraText;

	/// <summary>
	/// These fields are static, so they are shared by every instance and keep the last values set.
	/// setChangingTexts must run before a purchase, or the buy methods use null or stale labels.
	/// </summary>
	private static bool changeOnlyNumber;
	private static SpriteText coinText;
	private static SpriteText boostText;
	private static SpriteText dropText;

	public GameObject coinImageObject;
	public GameObject boosterImageObject;
	public GameObject dropImageObject;

	private float mGcTimer;
	private Menu mSubMenu;

	public override void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		base.Open(iResumeObject, iIsAnimation);
		
		mSubMenu = null;
		AssignLocalizedStrings ();
		displayBlackBg (BLACKBG_WINDOW_ZPOS);
	}

	/// <summary>
	/// Only 1 (booster) and 2 (drop) pick those shops; any other value, 0 included, sets up the
	/// coin shop.
	/// </summary>
	public void setShopType(int type){
		shopType = type;
		switch (shopType) {
		case SHOPTYPE_BOOSTER:
			initBoosterShop ();
			break;
		case SHOPTYPE_DROP:
			initDropShop ();
			break;
		default:
			initCoinShop ();
			break;
		}
	}

	public void setChangingTexts(SpriteText coinText,SpriteText boostText,SpriteText dropText,bool changeOnlyNumber = false){
		Menu_ItemBuyMenu.coinText = coinText;
		Menu_ItemBuyMenu.boostText = boostText;
		Menu_ItemBuyMenu.dropText = dropText;
		Menu_ItemBuyMenu.changeOnlyNumber = changeOnlyNumber;
	}
	
	public override void Close(bool iIsAnimation)
	{
		if (mSubMenu != null) {
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		
		base.Close(iIsAnimation);
		
		destroyBlackBg ();
	}

	private void AssignLocalizedStrings(){
	}

	/// <summary>
	/// Item 1 has no extra label. The extra labels for items 2 to 4 read the keys Item1Extra to
	/// Item3Extra. Exactly one of the three image objects is left active.
	/// </summary>
	private void initCoinShop(){
		shopTitle.Text = GameString.GetString ("ItemShopCoinTitle");
		shopItem1Text.Text = GameString.GetString ("ItemShopCoin_Item1");
		shopItem2Text.Text = GameString.GetString ("ItemShopCoin_Item2");
		shopItem3Text.Text = GameString.GetString ("ItemShopCoin_Item3");
		shopItem4Text.Text = GameString.GetString ("ItemShopCoin_Item4");
		shopItem2ExtraText.Text = GameString.GetString ("ItemShopCoin_Item1Extra");
		shopItem3ExtraText.Text = GameString.GetString ("ItemShopCoin_Item2Extra");
		shopItem4ExtraText.Text = GameString.GetString ("ItemShopCoin_Item3Extra");

		coinImageObject.SetActiveRecursively (true);
		boosterImageObject.SetActiveRecursively (false);
		dropImageObject.SetActiveRecursively (false);
	}

	private void initBoosterShop(){
		shopTitle.Text = GameString.GetString ("ItemShopBoosterTitle");
		shopItem1Text.Text = GameString.GetString ("ItemShopBooster_Item1");
		shopItem2Text.Text = GameString.GetString ("ItemShopBooster_Item2");
		shopItem3Text.Text = GameString.GetString ("ItemShopBooster_Item3");
		shopItem4Text.Text = GameString.GetString ("ItemShopBooster_Item4");
		shopItem2ExtraText.Text = GameString.GetString ("ItemShopBooster_Item1Extra");
		shopItem3ExtraText.Text = GameString.GetString ("ItemShopBooster_Item2Extra");
		shopItem4ExtraText.Text = GameString.GetString ("ItemShopBooster_Item3Extra");

		coinImageObject.SetActiveRecursively (false);
		boosterImageObject.SetActiveRecursively (true);
		dropImageObject.SetActiveRecursively (false);
	}

	private void initDropShop(){
		shopTitle.Text = GameString.GetString ("ItemShopDropTitle");
		shopItem1Text.Text = GameString.GetString ("ItemShopDrop_Item1");
		shopItem2Text.Text = GameString.GetString ("ItemShopDrop_Item2");
		shopItem3Text.Text = GameString.GetString ("ItemShopDrop_Item3");
		shopItem4Text.Text = GameString.GetString ("ItemShopDrop_Item4");
		shopItem2ExtraText.Text = GameString.GetString ("ItemShopDrop_Item1Extra");
		shopItem3ExtraText.Text = GameString.GetString ("ItemShopDrop_Item2Extra");
		shopItem4ExtraText.Text = GameString.GetString ("ItemShopDrop_Item3Extra");

		coinImageObject.SetActiveRecursively (false);
		boosterImageObject.SetActiveRecursively (false);
		dropImageObject.SetActiveRecursively (true);
	}

	/// <summary>
	/// This returns false for every button. An item press plays the select sound, starts the
	/// purchase request and then closes the popup at once. Names that match no button are ignored.
	/// </summary>
	protected override bool OnMenuButtonPressed(EZGUI_Button iButton) {
		bool ret = false;

		if(iButton.name == BACK_BUTTON) {
			OnMenuButtonPressedBackbutton();
		} else if(iButton.name == SHOPITEM1_BUTTON) {
			SoundPool.PlaySE("SELECT");
			onShopItem1Pressed();
			GUIManager.CloseSecondaryPopUpMenu("ItemBuyWindow", null, true);
		} else if(iButton.name == SHOPITEM2_BUTTON) {
			SoundPool.PlaySE("SELECT");
			onShopItem2Pressed();
			GUIManager.CloseSecondaryPopUpMenu("ItemBuyWindow", null, true);
		} else if(iButton.name == SHOPITEM3_BUTTON) {
			SoundPool.PlaySE("SELECT");
			onShopItem3Pressed();
			GUIManager.CloseSecondaryPopUpMenu("ItemBuyWindow", null, true);
		} else if(iButton.name == SHOPITEM4_BUTTON) {
			SoundPool.PlaySE("SELECT");
			onShopItem4Pressed();
			GUIManager.CloseSecondaryPopUpMenu("ItemBuyWindow", null, true);
		}
		
		return ret;
	}
	
	private bool OnMenuButtonPressedBackbutton() {
		bool ret = false;
		SoundPool.PlaySE ("CANCEL");
		GUIManager.CloseSecondaryPopUpMenu ("ItemBuyWindow", null,true);
		return ret;
	}
	
	public override void OnBackButton() {
		base.OnBackButton();
		OnMenuButtonPressedBackbutton ();
	}

	/// <summary>
	/// Button-to-quantity table: coins and boosters use 3, 10, 20 and 60, and drops use 1, 3, 6 and
	/// 16. Any shopType other than coin or booster is treated as drop here. These numbers must
	/// match the cases in the buy methods.
	/// </summary>
	private void onShopItem1Pressed(){
		if (shopType == SHOPTYPE_COIN) {
			buyCoin (3);
		} else if (shopType == SHOPTYPE_BOOSTER) {
			buyBooster(3);
		} else {
			buyDrop(1);
		}
	}
	
	private void onShopItem2Pressed(){
		if (shopType == SHOPTYPE_COIN) {
			buyCoin (10);
		} else if (shopType == SHOPTYPE_BOOSTER) {
			buyBooster(10);
		} else {
			buyDrop(3);
		}
	}

	private void onShopItem3Pressed(){
		if (shopType == SHOPTYPE_COIN) {
			buyCoin (20);
		} else if (shopType == SHOPTYPE_BOOSTER) {
			buyBooster(20);
		} else {
			buyDrop(6);
		}
	}
	
	private void onShopItem4Pressed(){
		if (shopType == SHOPTYPE_COIN) {
			buyCoin (60);
		} else if (shopType == SHOPTYPE_BOOSTER) {
			buyBooster(60);
		} else {
			buyDrop(16);
		}
	}

	/// <summary>
	/// A quantity that matches no case leaves itemid empty, so no request is made. For example,
	/// buyCoin(10) picks ITEM_COIN2 and updates coinText, using the format string from
	/// "ZeroFillNum" when changeOnlyNumber is set and from "BoosterAndDropNum" otherwise.
	/// </summary>
	public static void buyCoin(int num){
		string itemid = string.Empty;
		switch (num) {
		case 3:
			itemid = ItemShop.ITEM_COIN1;
			break;
		case 10:
			itemid = ItemShop.ITEM_COIN2;
			break;
		case 20:
			itemid = ItemShop.ITEM_COIN3;
			break;
		case 60:
			itemid = ItemShop.ITEM_COIN4;
			break;
		default:
			break;
		}
		if (!string.IsNullOrEmpty (itemid)) {
			if(changeOnlyNumber){
				ItemShop.requestPurchase (coinText,itemid,GameString.GetString("ZeroFillNum"));
			}else{
				ItemShop.requestPurchase (coinText,itemid,GameString.GetString("BoosterAndDropNum"));
			}
		}
	}
	
	/// <summary>
	/// This follows the same mapping and format choice as buyCoin, but uses the booster ids and
	/// boostText.
	/// </summary>
	public static void buyBooster(int num){
		string itemid = string.Empty;
		switch (num) {
		case 3:
			itemid = ItemShop.ITEM_BOOST1;
			break;
		case 10:
			itemid = ItemShop.ITEM_BOOST2;
			break;
		case 20:
			itemid = ItemShop.ITEM_BOOST3;
			break;
		case 60:
			itemid = ItemShop.ITEM_BOOST4;
			break;
		default:
			break;
		}
		if (!string.IsNullOrEmpty (itemid)) {
			if(changeOnlyNumber){
				ItemShop.requestPurchase (boostText,itemid,GameString.GetString("ZeroFillNum"));
			}else{
				ItemShop.requestPurchase (boostText,itemid,GameString.GetString("BoosterAndDropNum"));
			}
		}
	}

	/// <summary>
	/// The drop quantities 1, 3, 6 and 16 map to ITEM_DROP1 through ITEM_DROP4, and the purchase
	/// updates dropText.
	/// </summary>
	public static void buyDrop(int num){
		string itemid = string.Empty;
		switch (num) {
		case 1:
			itemid = ItemShop.ITEM_DROP1;
			break;
		case 3:
			itemid = ItemShop.ITEM_DROP2;
			break;
		case 6:
			itemid = ItemShop.ITEM_DROP3;
			break;
		case 16:
			itemid = ItemShop.ITEM_DROP4;
			break;
		default:
			break;
		}
		if (!string.IsNullOrEmpty (itemid)) {
			if(changeOnlyNumber){
				ItemShop.requestPurchase (dropText,itemid,GameString.GetString("ZeroFillNum"));
			}else{
				ItemShop.requestPurchase (dropText,itemid,GameString.GetString("BoosterAndDropNum"));
			}
		}
	}
	
	private void OnUpgrade(Menu iMenu) {
	}
	
	protected override void Update() {
		base.Update();
		if(Time.time - mGcTimer > 2.0f) {
			GC.Collect(0);
			mGcTimer = Time.time;
		}
		
		if(!IsControl())
			return;
	}
	
	public bool IsHavingSubMenu() {
		return false;
	}
	
	/// <summary>
	/// The stored sub-menu reference is cleared only when the menu being closed is that same
	/// sub-menu.
	/// </summary>
	protected override void OnClose(Menu iMenu) {
		if(mSubMenu == iMenu)
			mSubMenu = null;
		
		base.OnClose(iMenu);
	}
}
