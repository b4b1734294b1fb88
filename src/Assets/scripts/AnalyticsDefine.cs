/*
 * String constants for analytics hits, grouped by feature. Each group pairs a category with the
 * action or label names that go with it. Callers pass them to AnalyticsManager.TrackEvent, which
 * percent-encodes them into the ec, ea and el fields of a hit. For example, the video-reward
 * manager sends EVENT_CATEGORY_MOVIE_AD with EVENT_MOVIE_AD_LOAD, which produces
 * ec=MovieAD&ea=Load in the posted line.
 */
using UnityEngine;

public class AnalyticsDefine
{
	#region Application

	/// <summary>
	/// Category and action carry the same text here, as in the AppStart group; only their position
	/// in the TrackEvent call tells them apart.
	/// </summary>
	public static string EVENT_CATEGORY_FIRST_START = "FirstStart";
	/// <summary>
	/// 初回起動.
	/// </summary>
	public static string EVENT_FIRST_START = "FirstStart";
		 
	public static string EVENT_CATEGORY_APP_START = "AppStart";
	/// <summary>
	/// 起動.
	/// </summary>
	public static string EVENT_APP_START = "AppStart";

	#endregion

	#region Tutorial

	public static string EVENT_CATEGORY_TUTORIAL = "Tutorial";
	/// <summary>
	/// 開始
	/// </summary>
	public static string EVENT_TUTORIAL_START = "TutorialStart";
	/// <summary>
	/// 終了
	/// </summary>
	public static string EVENT_TUTORIAL_END = "TutorialEnd";

	#endregion

	#region MovieAD Events

	/// <summary>
	/// Load, LoadFaild, Timeout, Completed and Cancel are the actions the video-reward manager
	/// sends; the Show names record which screen a video was requested from.
	/// </summary>
	public static string EVENT_CATEGORY_MOVIE_AD = "MovieAD";
	/// <summary>
	/// 読み込みに時間がかかった
	/// </summary>
	public static string EVENT_MOVIE_AD_TIMEOUT = "Timeout";
	/// <summary>
	/// 読み込み成功
	/// </summary>
	public static string EVENT_MOVIE_AD_LOAD = "Load";
	/// <summary>
	/// 読み込み失敗
	/// </summary>
	public static string EVENT_MOVIE_AD_LOAD_FAILED = "LoadFaild";
	/// <summary>
	/// 再生成功
	/// </summary>
	public static string EVENT_MOVIE_AD_COMPLETED = "Completed";
	/// <summary>
	/// キャンセル
	/// </summary>
	public static string EVENT_MOVIE_AD_CANCEL = "Cancel";

	/// <summary>
	/// ショップメニューから表示
	/// </summary>
	public static string EVENT_MOVIE_AD_SHOW_SHOPMENU = "ShowShopMenu";
	/// <summary>
	/// メインメニューから表示
	/// </summary>
	public static string EVENT_MOVIE_AD_SHOW_MAIN_MENU = "ShowMainMenu";
	/// <summary>
	/// コンティニューから表示
	/// </summary>
	public static string EVENT_MOVIE_AD_SHOW_CONTINUE = "ShowContinue";
	/// <summary>
	/// ゲーム開始メニューから表示
	/// </summary>
	public static string EVENT_MOVIE_AD_SHOW_START_GAME = "ShowStartGame";
	/// <summary>
	/// 無効なレシートから表示
	/// </summary>
	public static string EVENT_MOVIE_AD_SHOW_INVALID_RECEIPT = "ShowInvalidReceipt";
	/// <summary>
	/// スロットから表示
	/// </summary>
	public static string EVENT_MOVIE_AD_SHOW_SLOT = "ShowSlot";

	#endregion

	#region BattleResult Events

	/// <summary>
	/// Clear, Continue and Failed are label values for this category; Continue is also the text of
	/// the separate Continue category below, and the two share nothing but the string.
	/// </summary>
	public static string EVENT_CATEGORY_BATTLE_RESULT = "BattleResult";
	public static string EVENT_LABEL_BATTLE_CLEAR = "Clear";
	public static string EVENT_LABEL_BATTLE_CONTINUE = "Continue";
	public static string EVENT_LABEL_BATTLE_FAILED = "Failed";
	/// <summary>
	/// All three end in an underscore and are prefixes rather than complete names.
	/// </summary>
	public static string EVENT_BATTLE_CLEAR_STARGE_ID = "ClearStage_";
	public static string EVENT_BATTLE_CONTINUE_STARGE_ID = "ContinueStage_";
	public static string EVENT_BATTLE_FAILED_STARGE_ID = "FailedStage_";

	#endregion

	#region Continue

	public static string EVENT_CATEGORY_CONTINUE = "Continue";
	public static string EVENT_CONTINUE_COIN = "Coin";
	public static string EVENT_CONTINUE_MOVIEAD = "MovieAd";

	#endregion

	#region Item

	public static string EVENT_CATEGORY_ITEM_USE = "ItemUse";
	public static string EVENT_ITEM_USE_BOOST = "Boost";
	public static string EVENT_ITEM_USE_DROP = "Drop";

	#endregion

	#region Shop

	/// <summary>
	/// The Buy category has no action constants of its own in this class.
	/// </summary>
	public static string EVENT_CATEGORY_BUY = "Buy";

	#endregion

	#region Facebook

	public static string EVENT_CATEGORY_FACEBOOK = "Facebook";
	public static string EVENT_FACEBOOK_FIRST_LOGIN = "FirstLogin";
	public static string EVENT_FACEBOOK_FIRST_POST = "FirstPost";
	public static string EVENT_FACEBOOK_POST_STAGECLEAR = "PostStageClear";
	public static string EVENT_FACEBOOK_POST_START_MENU = "PostStartMenu";

	#endregion

	#region News

	public static string EVENT_CATEGORY_NEWS = "News";
	public static string EVENT_NEWS_READ = "Read";
	public static string EVENT_NEWS_OPEN_URL = "OpenURL";

	#endregion // News

	#region Slot

	public static string EVENT_CATEGORY_SLOT = "Slot";
	public static string EVENT_SLOT_MAIN = "MainSlot";
	public static string EVENT_SLOT_BATTLE = "BattleSlot";
	
	#endregion //Slot
}
