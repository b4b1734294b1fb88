/*
 * Holds global build and runtime settings. The static constructor calls init, which switches to
 * release values (save version, analytics, production API) when release is true.
 */
using UnityEngine;

public static class Property {

    public const int VersionCode = 17;
    public const bool ShowPolicy = true;
    
    public static bool release = true;
    public static string Version = "2.0";
	public static int BundleIndex = 4;
	public static int LanguageIndex = 4;
    public static string SAVE_VERSION = "0";
	public static bool analytics = false;
	public static bool logging = false;
	public static string logfile = "fighting.log";
    public static bool skipOP = false;
	public static int autoSelectSaveSlot = 2;
    public static bool auto = false;
    public static float autoTimeScale = 1.0f;
    public const bool StartMenuKtbAd = false;
    public const int MAX_BUNDLES = 4;
    public static string DEVELOPMENT_API_URL = "https://stg.api.game.example/";
	public static string PRODUCTION_API_URL = "https://api.game.example/";
	public static string ApiUrl = DEVELOPMENT_API_URL;
    public static string PolicyURL = "https://api.game.example/other/privacy_policy_br_idn.txt";

	public static string[] languages = new string[] {
		"JP", "EN", "KR", "CN", "ID"
	};
	
	public static string[] extendIdentifiers = new string[] {
		"jp.brarovik.fighting",
		"jp.brarovik.enfighting",
		"jp.brarovik.krfighting",
		"jp.brarovik.cnfighting",
		"jp.brarovik.fightingidnx",
	};
	
	/// <summary>
	/// Selects an entry by BundleIndex, which must stay within 0 to 4 for the five entries; an
	/// index of 4 returns the last one.
	/// </summary>
	public static string BundleIdentifier
	{
		get
		{
			return extendIdentifiers[BundleIndex];
		}
	}
    
	static Property()
	{
		init();
	}
	
	/// <summary>
	/// Runs after all static field initializers, so ApiUrl first holds the development address and
	/// is replaced here only when release is true.
	/// </summary>
	public static void init()
	{
		if(release) {
			SAVE_VERSION = "9999";
			skipOP = false;
			auto = false;
			analytics = true;
			logging = false;
			ApiUrl = PRODUCTION_API_URL;
		}
    }
}
