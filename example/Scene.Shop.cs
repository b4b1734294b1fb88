// The start's scene: the shop, the gacha and its slot, the daily present, the debug menu and the ads.
using UnityEngine;

public static partial class Scene
{
	private static void WireShop()
	{
		Menu_DailyPresentMenu lPresent = Menu<Menu_DailyPresentMenu>("DailyPresentWindow");
		lPresent.ShopMenu = Menu<Menu_ShopMenu>("ShopMenu");
		lPresent.GachaMenu = Menu<Menu_GachaMenu>("GachaMenu");

		Menu_SlotWindow lSlot = Menu<Menu_SlotWindow>("SlotWindow");
		lSlot.SlotSets = Slots<SlotSet>(lSlot, "SlotSet0", "SlotSet1", "SlotSet2");

		// the video buttons are shown and hidden with the objects that hold them
		Menu_GachaMenu lGacha = Menu<Menu_GachaMenu>("GachaMenu");
		lGacha.movieAdButton = Slots(lGacha, "MovieAdButton")[0];
		Menu_AlertMenu lAlert = Menu<Menu_AlertMenu>("AlertWindow");
		lAlert.movieAdButtonObj = Slots(lAlert, "MovieAdButton")[0];

		// the free-coin counter on the main menu: its video offer is the main menu's "MovieAdButton"; it counts the
		// coins on the main menu's coin status
		Menu_MainMenu lMain = Menu<Menu_MainMenu>("MainMenu");
		CoinCountUpControl lCoinCount = Node(lMain, "coinCountUpControlObject").gameObject.AddComponent<CoinCountUpControl>();
		lCoinCount.coinCounterPrefab = CoinCounterPrefab();
		lCoinCount.mainMenuCoinText = Slots<SpriteText>(lMain, "CoinStatus/CoinBg/Text")[0];
		lMain.coinCountUpControlObject = lCoinCount.gameObject;

		// the stage clear's posts: the Twitter button is its object; a post shows the black screen that a tap closes
		Menu_StageClearMenu lClear = Menu<Menu_StageClearMenu>("StageClearWindow");
		lClear.FBButton = Slots(lClear, "FacebookButton")[0];
		lClear.TWButton = Slots(lClear, "TwitterButton")[0];
		lClear.FBButtonText = Slots<SpriteText>(lClear, "FacebookButton/Text")[0];
		lClear.TWButtonText = Slots<SpriteText>(lClear, "TwitterButton/Text")[0];
		lClear.FBTWBlackScreen = (GameObject)Resources.Load("prefab/FBTWBlackScreen");
		lClear.FBTWBlackScreen.AddComponent<FBTWBackButtonController>();
	}

	// The counter's prefab, an inactive object of its own: its clone's button looks up its parents for the main
	// menu's controller, and the clone of a blank prefab would give it one of its own.
	private static GameObject CoinCounterPrefab()
	{
		GameObject lPrefab = new GameObject("coinCounterPrefab");
		lPrefab.SetActive(false);
		CoinCounter lCounter = lPrefab.AddComponent<CoinCounter>();
		lCounter.coinCounterText = Child<SpriteText>(lPrefab, "coinCounterText");
		lCounter.movieADText = Child<SpriteText>(lPrefab, "movieADText");
		lCounter.MovieAdButtonObj = Child<UIButton>(lPrefab, "MovieAdButton").gameObject;
		return lPrefab;
	}
}
