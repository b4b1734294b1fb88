/*	ゲームの設定値 (Resources/data/Config.json から読み込む)
 */
using System;
using UnityEngine;

public class ConfigManager : EL_Singleton<ConfigManager>
{
	/// <summary>
	/// 設定ファイルのパス (Resources 以下)
	/// </summary>
	private const string CONFIG_PATH = "data/Config";

	#region Config Data
	[Serializable]
	public class ConfData
	{
		public BPConf BP = new BPConf();
		public StartUpConf StartUp = new StartUpConf();
		public MovieAdConf MovieAd = new MovieAdConf();
		public CoinIntervalConf CoinInterval = new CoinIntervalConf();
		public NewsConf News = new NewsConf();
	}

	/// <summary>
	/// BP の消費量と付与量
	/// </summary>
	[Serializable]
	public class BPConf
	{
		public int OnePlay;					// 1プレイ(開始/コンティニュー)に必要なBP
		public int SlotRewardBP;			// スロットのBP当たり
		public int DailyBonusBP;			// デイリープレゼントのBP
	}

	/// <summary>
	/// 初回起動・チュートリアルの付与量
	/// </summary>
	[Serializable]
	public class StartUpConf
	{
		public int StartUpCoinNumber;		// 初回起動時のコイン
		public int FacebookFirstLogin;		// Facebook初回ログインのコイン
		public int TutorialBonusCoin;		// チュートリアルで加算するコイン
		public int TutorialBonusBoost;		// チュートリアルで設定するブースター数
		public int TutorialBonusDrop;		// チュートリアルで設定するドロップ数
	}

	/// <summary>
	/// 動画広告の報酬と制限
	/// </summary>
	[Serializable]
	public class MovieAdConf
	{
		public int RewardCoinNum;			// 報酬コイン
		public int RewardBP;				// 報酬BP
		public int ShowIntervalSec;			// 視聴間隔(秒)
		public int MaxShowCountInDay;		// 1日の視聴上限
	}

	/// <summary>
	/// コインの時間回復
	/// </summary>
	[Serializable]
	public class CoinIntervalConf
	{
		public int CoinUpSpanms;			// 1枚回復するまでの時間(ミリ秒)
		public bool RetryNTPAtAddCoin;		// 回復時にNTPで時刻を取り直す
	}

	/// <summary>
	/// お知らせ
	/// </summary>
	[Serializable]
	public class NewsConf
	{
		public int NewsNumberAndroid;		// お知らせの番号 (既読管理)
		public string NewsUrlAndroid;		// お知らせのURL
	}

	/// <summary>
	/// ガチャ
	/// </summary>
	[Serializable]
	public class GachaData
	{
		public int GachaOneTimePoint;		// 1回に必要なBP
	}

	/// <summary>
	/// 設定ファイルの形
	/// </summary>
	[Serializable]
	private class ConfigFile
	{
		public ConfData Conf = new ConfData();
		public GachaData Gacha = new GachaData();
	}
	#endregion

	public ConfData Conf = new ConfData();
	public GachaData Gacha = new GachaData();

	#region EL_Singleton implementation
	protected override void Initialize()
	{
		TextAsset ta = Resources.Load(CONFIG_PATH) as TextAsset;
		ConfigFile file = new ConfigFile();
		JsonUtility.FromJsonOverwrite(ta.text, file);

		Conf = file.Conf;
		Gacha = file.Gacha;
	}
	#endregion
}
