/*
 * Maps in-app product IDs to the in-game goods and amounts they grant, and runs purchases through
 * the Prime31Manager singleton. A purchase first stores the caller's SpriteText and format string
 * in static fields. The Buy callback then credits GameData, saves, rewrites that text with the new
 * total and reports to analytics. A receipt error instead offers a reward video, and a completed
 * view grants coins. Product IDs are the bundle identifier plus a short suffix, so they depend on
 * Property.BundleIndex.
 */
using UnityEngine;
using Prime31;
 
/**
 * ゲーム内アイテムの種類と値段
 */
public class ItemShop : EL_Singleton<ItemShop>
{
	/** ゲーム内アイテムの定義 */
	public static string ITEM_COIN1	= GetItemID("coin1");
	/// <summary>
	/// These IDs, like ITEM_COIN1 above, are computed once by static initializers when ItemShop is
	/// first used, so changing Property.BundleIndex afterwards leaves them as they were.
	/// </summary>
	public static string ITEM_COIN2	= GetItemID("coin2");
	public static string ITEM_COIN3	= GetItemID("coin3");
	public static string ITEM_COIN4	= GetItemID("coin4");
	
	public static string ITEM_BOOST1	= GetItemID("booster1");
	public static string ITEM_BOOST2	= GetItemID("booster2");
	public static string ITEM_BOOST3	= GetItemID("booster3");
	public static string ITEM_BOOST4	= GetItemID("booster4");
	
	public static string ITEM_DROP1	= GetItemID("drop1");
	public static string ITEM_DROP2	= GetItemID("drop2");
	public static string ITEM_DROP3	= GetItemID("drop3");
	public static string ITEM_DROP4	= GetItemID("drop4");
	
	/// <summary>
	/// These are the amounts addInsert adds for each product, matched by suffix number: ITEM_COIN3
	/// grants COIN_3, which is 20 coins.
	/// </summary>
	public const int COIN_1 = 3;
	public const int COIN_2 = 10;
	public const int COIN_3 = 20;
	public const int COIN_4 = 60;
	
	public const int BOOSTER_1 = 3;
	public const int BOOSTER_2 = 10;
	public const int BOOSTER_3 = 20;
	public const int BOOSTER_4 = 60;
	
	public const int DROP_1 = 1;
	public const int DROP_2 = 3;
	public const int DROP_3 = 6;
	public const int DROP_4 = 16;
	
	/// <summary>
	/// These fields are shared by every purchase and overwritten by each requestPurchaseU call, so
	/// a callback always writes into the text of the most recent caller.
	/// </summary>
	private static SpriteText itemText;
	private static string format;

	public static void requestPurchase (SpriteText itemText, string productId, string format)
	{
		// Static entry point that forwards to the singleton instance.
		EL_Singleton<ItemShop>.GetInstance().requestPurchaseU(itemText, productId, format);
	}

	public void requestPurchaseU (SpriteText itemText, string productId, string format)
	{
		Debug.Log("requestPurchace: 1");
		ItemShop.itemText = itemText;
		ItemShop.format = format;
		Debug.Log("requestPurchace: productId: " + productId);
		// The captured productId, not the callback's pid argument, decides what is credited and
		// tracked.
		EL_Singleton<Prime31Manager>.GetInstance().Buy(productId, delegate(Prime31Manager.Result result, string pid, string transactionId) {
			if(result == Prime31Manager.Result.Success)
			{
				// Goods are credited and saved before tracking, and GetCategory and GetPriceJPY
				// supply the category and price string reported for the transaction.
				addItem(productId);
				EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_BUY, productId, string.Empty, 0);
				EL_Singleton<AnalyticsManager>.GetInstance().TrackECommerce(transactionId, productId, GetCategory(productId), GetPriceJPY(productId));
			}
			else if(result == Prime31Manager.Result.ErrorReceipt)
			{
				EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_MOVIE_AD, AnalyticsDefine.EVENT_MOVIE_AD_SHOW_INVALID_RECEIPT, string.Empty, 0);
				// Only a completed view adds the configured coin count, saves and shows the coin
				// total in the stored text, whatever product was requested. Analytics are sent
				// whether or not the video completed.
				EL_Singleton<AdstirVideoRewardManager>.GetInstance().Show( delegate(bool completed) {
					if(completed)
					{
						GameData.AddCoin(EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.RewardCoinNum);
						GameData.Save();
						updateItemNumber(GameData.GetCoin());
						
						GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK,
											  GameString.GetString("MovieAdCoinGetTitle"),
											  string.Format(GameString.GetString("MovieAdCoinGetMessage"), EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.RewardCoinNum),
											  null);
					}
					EL_Singleton<AnalyticsManager>.GetInstance().Send();
				});
			}
			else if (result == Prime31Manager.Result.Cancel) 
			{
			}
			else if (result == Prime31Manager.Result.ErrorNetworkDisable) 
			{
				// A lost network only shows a dialog with an empty result handler, and nothing is
				// retried.
				GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK,
									  GameString.GetString("NoNetworkTitle"),
									  GameString.GetString("NoNetworkDetail"),
									  delegate(Menu_CommonDialog.ResultType r){});
									  
			}
			else if (result == Prime31Manager.Result.ErrorSystem) 
			{
				GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK,
									  "ERROR", "SYSTEM ERROR",
									  delegate(Menu_CommonDialog.ResultType r){});
									  
			}
		});
		Debug.Log("requestPurchace: 3");
	}
	
	public static void requestPurchaseAdremove ()
	{
	}
	
	/// <summary>
	/// Credits the amount for a known product ID, refreshes the stored text with the new total of
	/// that resource, then saves. For example, ITEM_BOOST2 adds 10 boosts and shows the boost
	/// total. Null, empty or unknown IDs return before Save, so nothing changes.
	/// </summary>
	private static void addItem(string productId)
	{
		if (string.IsNullOrEmpty(productId)) return;
		
		if (productId == ITEM_COIN1) {
			GameData.AddCoin(COIN_1);
			updateItemNumber(GameData.GetCoin());
		} else if (productId == ITEM_COIN2) {
			GameData.AddCoin(COIN_2);
			updateItemNumber(GameData.GetCoin());
		} else if (productId == ITEM_COIN3) {
			GameData.AddCoin(COIN_3);
			updateItemNumber(GameData.GetCoin());
		} else if (productId == ITEM_COIN4) {
			GameData.AddCoin(COIN_4);
			updateItemNumber(GameData.GetCoin());
		} else if (productId == ITEM_BOOST1) {
			GameData.AddBoost(BOOSTER_1);
			updateItemNumber(GameData.GetBoost());
		} else if (productId == ITEM_BOOST2) {
			GameData.AddBoost(BOOSTER_2);
			updateItemNumber(GameData.GetBoost());
		} else if (productId == ITEM_BOOST3) {
			GameData.AddBoost(BOOSTER_3);
			updateItemNumber(GameData.GetBoost());
		} else if (productId == ITEM_BOOST4) {
			GameData.AddBoost(BOOSTER_4);
			updateItemNumber(GameData.GetBoost());
		} else if (productId == ITEM_DROP1) {
			GameData.AddDrop(DROP_1);
			updateItemNumber(GameData.GetDrop());
		} else if (productId == ITEM_DROP2) {
			GameData.AddDrop(DROP_2);
			updateItemNumber(GameData.GetDrop());
		} else if (productId == ITEM_DROP3) {
			GameData.AddDrop(DROP_3);
			updateItemNumber(GameData.GetDrop());
		} else if (productId == ITEM_DROP4) {
			GameData.AddDrop(DROP_4);
			updateItemNumber(GameData.GetDrop());
		} else {
			return;
		}
		GameData.Save();
	}
	
	/// <summary>
	/// Puts total into the stored format string, so a format of "x{0}" with total 13 gives "x13".
	/// It does nothing while no text is stored.
	/// </summary>
	private static void updateItemNumber(int total) {
		if(itemText != null) {
			itemText.Text = string.Format(format, total);
		}
	}

	protected override void Initialize()
	{
		Debug.Log("ItemShop Initialize: ");
	}

	/// <summary>
	/// Joins the bundle identifier and the short ID with a dot, so "coin1" becomes the identifier
	/// followed by ".coin1".
	/// </summary>
	private static string GetItemID(string shortId)
	{
		return Property.BundleIdentifier + "." + shortId;
	}

	/// <summary>
	/// Returns the price string reported to analytics for each product. All three families share
	/// the same four tiers, and unknown, null or empty IDs give "0".
	/// </summary>
	public static string GetPriceJPY(string productId)
	{
		if (string.IsNullOrEmpty(productId)) return "0";

		if (productId == ITEM_COIN1) {
			return "24.39";
		} else if (productId == ITEM_COIN2) {
			return "60.97";
		} else if (productId == ITEM_COIN3) {
			return "109.75";
		} else if (productId == ITEM_COIN4) {
			return "268.29";
		} else if (productId == ITEM_BOOST1) {
			return "24.39";
		} else if (productId == ITEM_BOOST2) {
			return "60.97";
		} else if (productId == ITEM_BOOST3) {
			return "109.75";
		} else if (productId == ITEM_BOOST4) {
			return "268.29";
		} else if (productId == ITEM_DROP1) {
			return "24.39";
		} else if (productId == ITEM_DROP2) {
			return "60.97";
		} else if (productId == ITEM_DROP3) {
			return "109.75";
		} else if (productId == ITEM_DROP4) {
			return "268.29";
		}

		return "0";
	}

	/// <summary>
	/// Groups products into "coin", "boost" or "drop" by ID. Anything else, including null or
	/// empty, gives an empty string.
	/// </summary>
	public static string GetCategory(string productId)
	{
		if (string.IsNullOrEmpty(productId)) return string.Empty;

		if (productId == ITEM_COIN1 || productId == ITEM_COIN2 || productId == ITEM_COIN3 || productId == ITEM_COIN4) {
			return "coin";
		} else if (productId == ITEM_BOOST1 || productId == ITEM_BOOST2 || productId == ITEM_BOOST3 || productId == ITEM_BOOST4) {
			return "boost";
		} else if (productId == ITEM_DROP1 || productId == ITEM_DROP2 || productId == ITEM_DROP3 || productId == ITEM_DROP4) {
			return "drop";
		}

		return string.Empty;
	}
}
