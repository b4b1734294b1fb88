/*
 * Keeps the game's runtime state in static fields and one singleton instance, and mirrors it to
 * PlayerPrefs. The coin, boost, drop and BP counters are clamped in memory and written only by
 * Save. Sound settings and one-time flags write through as soon as they change. Stage progress and
 * part collection status are keyed by stage id or part prefix. On first run they are seeded so
 * that the first entry is open or selected. Start calls init, which runs Load, loads player "0",
 * seeds the first part of each list and clears the boost/drop used flags. Fight results go into
 * fightStatus at index crntFight and are tallied by GetBattleResult. The daily present check gets
 * a cached UTC time from NTPManager and reports its result through a callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



//slot_n: 0-3の番号
/// <summary>Game data.</summary>
public class GameData : EL_Singleton<GameData>
{
    #region const変数定義

    public static int TOTAL_BATTLES = 3;
    public const int MAJOR_VERSION = 0;
    public const int MINOR_VERSION = 1;
    /// <summary>
    /// New and Delete accept only slot numbers 0 to SLOT_MAX-1 (0-3). Any other number returns
    /// early without touching PlayerPrefs.
    /// </summary>
    public const int SLOT_MAX = 4;
    public const int STAGE_MAX = 300;
    /// <summary>
    /// These are the caps applied by the Set* methods through Mathf.Clamp, and Add* goes through
    /// Set*. For example, coin 995 plus AddCoin(10) stores 999, and a negative sum stores 0. Load,
    /// LoadCoin and LoadBP assign stored values directly, without this clamp.
    /// </summary>
    public const int COIN_MAX = 999;
    public const int BOOST_MAX = 999;
    public const int DROP_MAX = 999;
    public const int BP_MAX = 999;
    public const int RETRY_MAX = 99999;
    /// <summary>
    /// This is the length of fightStatus. GetBattleResult counts only FIGHT_WON and FIGHT_LOST
    /// entries. Any other value, including the default 0 for an unrecorded fight, counts as
    /// neither.
    /// </summary>
    public const int FIGHT_NUM = 3;
    public const int FIGHT_WON = 1;
    public const int FIGHT_LOST = 2;
    public const int FIGHT_DRAW = 3;
    /// <summary>
    /// These are part type codes for getDataPartsArray. HEAD is never matched explicitly: it
    /// reaches the head list through the default branch, as does any unknown code.
    /// </summary>
    private const int PARTSLIST_HEAD = 0;
    private const int PARTSLIST_BODY = 1;
    private const int PARTSLIST_ARM = 2;
    private const int PARTSLIST_LEG = 3;
    private const int PARTSLIST_WEAPON = 4;
    public const int NEWMOREGAMES_DEBUG = -1;
    public const int NEWMOREGAMES_NONE = 0;
    public const int NEWMOREGAMES_NEW = 1;
    /// <summary>
    /// Tutorial progress is stored under TUTORIAL_FORMAT. GetTutorialStatus returns NOTFINISHED
    /// when nothing has been saved.
    /// </summary>
    public const int TUTORIALSTATUS_NOTFINISHED = 0;
    public const int TUTORIALSTATUS_UITUTORIAL1 = 1;
    public const int TUTORIALSTATUS_BATTLETUTORIAL = 2;
    public const int TUTORIALSTATUS_UITUTORIAL2 = 3;
    public const int TUTORIALSTATUS_FINISHED = 4;
    /// <summary>
    /// Both names are aliases of TUTORIALSTATUS_FINISHED, so comparing against any of the three
    /// gives the same result.
    /// </summary>
    public const int TUTORIAL_DISABLED = TUTORIALSTATUS_FINISHED;
    public const int TUTO_FINISH = TUTORIALSTATUS_FINISHED;
    /// <summary>
    /// These values are assigned to bootType only inside the LoadDailyPresentStatus callback. Until
    /// that callback runs, bootType keeps its previous value, which at start is 0, the same as
    /// BOOTTYPE_NOCONNECT.
    /// </summary>
    public const int BOOTTYPE_NOCONNECT = 0; // NTPでサーバーから日時を取得できない時
    public const int BOOTTYPE_FIRST = 1;     // 最初の起動した時
    public const int BOOTTYPE_CONTINUOUS = 2;// 日付変わらない連続に起動した時

    // PlayerPrefsのKEY
    private const string KEY_MAJOR_VERSION = "MajorVersion";
    private const string KEY_MINOR_VERSION = "MinorVersion";
    /// <summary>
    /// These suffixes go through the slot helpers, which put the slot number in front; for example,
    /// slot 2 with SLOT_ENABLED uses key "2Enabled". SLOT_COIN, SLOT_BOOST, SLOT_DROP and SLOT_BP
    /// are instead used as bare keys by Save and Load, so those values have no slot prefix.
    /// </summary>
    private const string SLOT_ENABLED = "Enabled";
    private const string SLOT_STAGE = "Stage";
    private const string SLOT_COIN = "Coin";
    private const string SLOT_BOOST = "Boost";
    private const string SLOT_DROP = "Drop";
    private const string SLOT_BP = "BP";
    private const string SLOT_RETRY_COUNT = "Retry";
    private const string SLOT_WEAPON_ID = "Weapon";
    private const string SLOT_SUB_WEAPON_ID_FORMAT = "SubWeapon_{0:000}";
    private const string SLOT_WEAPON_FORMAT = "Weapon_{0:000}_";
    private const string SLOT_SUB_WEAPON_FORMAT = "SubWeapon_{0:000}_";
    private const string SLOT_SKILL_FORMAT = "Skill_{0:000}_";
    /// <summary>
    /// Each prefix is joined with a stage_id, giving every stage three keys:
    /// StageStatus_&lt;id&gt;, StageStar_&lt;id&gt; and StageClear_&lt;id&gt;.
    /// </summary>
    private const string STAGE_STATUS_FORMAT = "StageStatus_";
    private const string STAGE_STAR_FORMAT = "StageStar_";
    private const string STAGE_CLEAR_FORMAT = "StageClear_";
    /// <summary>
    /// Player keys take the form PlayerStatus_&lt;id&gt;_&lt;field&gt;, for example
    /// PlayerStatus_0_Hp for the player that init loads.
    /// </summary>
    private const string PLAYER_STATUS_FORMAT = "PlayerStatus_";
    private const string PLAYER_STATUS_HP = "Hp";
    private const string PLAYER_STATUS_ATK = "Atk";
    private const string PLAYER_STATUS_DEF = "Def";
    private const string PLAYER_STATUS_BARRIER = "Barrier";
    private const string PLAYER_STATUS_HEADPARTS = "Head";
    private const string PLAYER_STATUS_BODYPARTS = "Body";
    private const string PLAYER_STATUS_ARMPARTS = "Arm";
    private const string PLAYER_STATUS_LEGPARTS = "Leg";
    private const string PLAYER_STATUS_WEAPON = "Weapon";
    private const string KEY_UNLOCKED = "Unlocked";
    private const string KEY_PURCHASED = "Purchased";
    private const string KEY_LEVEL = "Level";
    /// <summary>
    /// These settings are stored as 1 or 0. When a key is absent, Load turns BGM and SE on and
    /// vibration off.
    /// </summary>
    private const string SYSTEM_USE_BGM = "UseBGM";
    private const string SYSTEM_USE_SE = "UseSE";
    private const string SYSTEM_USE_VIBE = "UseVIBE";

    /// <summary>
    /// The time is saved with DateTime.ToString() and read back with DateTime.Parse, and both use
    /// the current culture's format.
    /// </summary>
    private const string BOOT_SERVER_TIME = "BootServerTime";      // 起動する時のサーバー時刻
    private const string DAILY_PRESENT_SLOT = "DailyPresent";      // プレゼントDialogを出し用flg
    private const string DAILY_PRESENT_FIRST = "DailyPresentFirst";// 最初プレゼントをもらったらflg
    private const string ENDING_ACHIEVED = "EndingAchieved";       // エンディングにたっしたかflg
    private const string REVIEW_REQUESTED = "ReviewRequested";     // レビュー依頼したかflg
    private const string TUTORIAL_FORMAT = "TutorialStatus";       // チュートリアル状態
    private const string PARTSLIST_CURRENTPAGE = "PartsListCurrentPage";       // パーツリストのページの位置
    private const string WEAPONLIST_CURRENTPAGE = "WeaponListCurrentPage";       // 武器リストのページの位置
    private const string STAGELIST_CURRENTPAGE = "StageListCurrentPage";       // ステージリストのページの位置

    /// <summary>
    /// The value is stored and returned as an opaque string; nothing here parses it.
    /// </summary>
    private const string COINUP_DATETIME = "CoinUpDate";        // コインがもらえる日時
    private const string OPENING_PLAYED = "OpeningPlayed";
    private const string DAILY_PRESENTS_GIVEN = "DailyPresentsGivien";  // プレゼントをもらえます日斯
    private const string AUTO_LOGIN_GAMECENTER = "AUTO_LOGIN_GAMECENTER";  // 自動にGameCenterログインを行う
    private const string FIRST_USE_BOOST = "FIRST_USE_BOOST";         // はじめBOOSTを表示
    private const string FIRST_USE_DROP = "FIRST_USE_DROP";         // はじめDROPを表示
    private const string FIRST_FACEBOOK_POST_NEWS = "FIRST_FACEBOOK_POST_NEWS";      // はじめnews feedsを配信する
    private const string FIRST_FACEBOOK_POST_MENU = "FIRST_FACEBOOK_POST_MENU";      // はじめmenu feedsを配信する
    private const string FIRST_FACEBOOK_LOGIN = "FIRST_FACEBOOK_LOGIN";      // はじめログインチェック

    // データ
    public StageDataList stageDataList;
    /// <summary>
    /// loadPartsStatus reaches these serialized lists through getDataPartsArray. init instead reads
    /// each list from its own EL_Singleton instance.
    /// </summary>
    public HeadPartsDataList headPartsDataList;
    public BodyPartsDataList bodyPartsDataList;
    public ArmPartsDataList armPartsDataList;
    public LegPartsDataList legPartsDataList;
    public WeaponDataList weaponDataList;

    // 途中メモリに記録
    public static PlayerData currentPlayerData;
    public static EnemyData currentEnemyData;
    /// <summary>
    /// This field is static, so every instance shares it, even though GetStage and SetStage are
    /// instance methods.
    /// </summary>
    public static StageData currentStageData; //CurrentStageIndex
    /// <summary>
    /// Initialize creates this array and initFights recreates it with all zeros. setFightResult
    /// writes into it at index crntFight.
    /// </summary>
    public int[] fightStatus;
    /// <summary>
    /// This index must stay below FIGHT_NUM whenever setFightResult is called, or the array access
    /// throws. initFights resets it to 0, and incrementFight raises it by one with no upper limit.
    /// </summary>
    public int crntFight;
    public int crntBattle;
    /// <summary>
    /// Initialize creates this list. initDroppedList clears the same list instead of replacing it,
    /// so a reference obtained earlier from getDroppedItemList also sees it emptied.
    /// </summary>
    public List<string> droppedPartsIdList;
    /// <summary>
    /// The counters live only in memory until Save writes them. Changes made through Set or Add are
    /// lost unless Save runs afterwards.
    /// </summary>
    private static int sCoin;
    private static int sBoost;
    private static int sDrop;
    private static int sBP;    
    /// <summary>
    /// These per-run flags are reset by initBoostAndDrops and are never written to PlayerPrefs.
    /// </summary>
    private static bool isBoostUsed;
    private static bool isDropUsed;
    public bool isDamageSelf;
    public bool is3Battles = false;
    public bool isSuperPower = false;
    /// <summary>
    /// GetTutorialStatus refreshes this cache from PlayerPrefs on every call.
    /// </summary>
    private static int tutorialStatus;
    
    /// <summary>
    /// This mirrors DAILY_PRESENT_SLOT. LoadDailyPresentStatus and SetDailyPresentFlag both write
    /// it.
    /// </summary>
    private static bool sIsDailyPresentSlot;

    /// <summary>
    /// The Get/SetViewing*ListPage methods work on PlayerPrefs directly; they neither read nor
    /// write these fields.
    /// </summary>
    public static int viewingPartsListPage;

    public static int viewingWeaponListPage;

    public static int viewingStageListPage;

    public static int bootType;
    #endregion
    /// <summary>
    /// The slot-helper overloads that take no slot argument use this value. Initialize sets it to 0
    /// and New changes it.
    /// </summary>
    private static int     sCurrentSlot;  // 現在ゲームスロット
    /// <summary>
    /// The retry count is kept only in memory; neither Save nor Load touches it.
    /// </summary>
    private static int     sRetry;        // リトライ保持変数
    /// <summary>
    /// This stays true until Load reads the stored setting.
    /// </summary>
    private static bool    sUseBGM        = true;
    private static bool    sUseSE         = true;
    private static bool    sUseVIBE;
    /// <summary>
    /// Initialize refreshes this from Native.IsAdsRemoved, and so does each IsAdsRemoved call. A
    /// value set through setIsAdRemoved therefore lasts only until the next such call.
    /// </summary>
    private static bool    sIsAdsRemoved;
    private static string  sServerTime;        // 記録したのサーバーの日時
    private static bool    sIsEndingAchieved;  // エンディングflg
    private static bool    sIsReviewed;        // レビュー依頼したか
    private static bool    sAutoLogin;         // GameCenter自動ログインを行うflg、ゲームはじめでGameCenter上でログインを見る必要があります。
    private static bool    sFirstUseBoost;
    private static bool    sFirstUseDrop;
    private static bool	   sFirstFacebookPostNews = false;
    private static bool	   sFirstFacebookLogin = false;

    /// <summary>
    /// EnemySelectLogic is asked on every read, and a null array counts as zero enemies.
    /// </summary>
    public static int CurrentStageEnemyNum {
        get {
            EnemyData[] lstEnemyData = EnemySelectLogic.getInstance().getStageEnemyArray ();
            if (lstEnemyData == null)
                return 0;
            return lstEnemyData.Length;
        }
    }

    /// <summary>
    /// This reads key "&lt;slot&gt;Enabled", so a slot that was never written reads as disabled.
    /// Unlike New and Delete, it does no range check.
    /// </summary>
    public static bool IsEnabled (int iSlot)
    {
        return GetSlotBool (iSlot, SLOT_ENABLED, false);
    }

    /// <summary>コインを指定する.</summary>
    /// <param name="iCoin">指定コイン.</param>
    public static void SetCoin (int iCoin)
    {
        sCoin = Mathf.Clamp (iCoin, 0, COIN_MAX);
    }
    /// <summary>コイン取得.</summary>
    /// <returns>現在コイン.</returns>
    public static int GetCoin ()
    {
        return sCoin;
    }
    /// <summary>コインを増やす.</summary>
    /// <param name="iCoin">追加コイン.</param>
    public static void AddCoin (int iCoin)
    {
        // Example: with coin 10, AddCoin(-25) sums to -15, which SetCoin clamps to 0.
        SetCoin (GetCoin () + iCoin);
    }
    /// <summary>ゲームシステムを呼ばずにセーブからコインだけロードする.</summary>
    /// <returns>保存からロードしたコイン.</returns>
    public static int LoadCoin ()
    {
        // This reads the unprefixed coin key with default 0. Load instead defaults to the
        // configured start-up coin count.
        sCoin = PlayerPrefs.GetInt (SLOT_COIN);
        return sCoin;
    }
    /// <summary>BPを設定する.</summary>
    /// <param name="iBP">指定BP.</param>
    public static void SetBP (int iBP)
    {
        sBP = Mathf.Clamp (iBP, 0, BP_MAX);
    }
    /// <summary>BPを取得する.</summary>
    /// <returns>現在BP.</returns>
    public static int GetBP ()
    {
        return sBP;
    }
    /// <summary>BPを増やす.</summary>
    /// <param name="iBP">追加BP</param>
    public static void AddBP (int iBP)
    {
        // Example: with BP 990, AddBP(20) sums to 1010, which is stored as 999.
        SetBP (GetBP () + iBP);
    }
    /// <summary>ゲームシステムを呼ばずにセーブからBPだけロードする.</summary>
    /// <returns>保存からロードしたBP.</returns>
    public static int LoadBP ()
    {
        // An absent key loads as 0, and BP_MAX is not applied.
        sBP = PlayerPrefs.GetInt (SLOT_BP);
        return sBP;
    }
    public static void SetBoost (int iBoost)
    {
        sBoost = Mathf.Clamp (iBoost, 0, BOOST_MAX);
    }

    public static int GetBoost ()
    {
        return sBoost;
    }

    public static void AddBoost (int iBoost)
    {
        SetBoost (GetBoost () + iBoost);
    }

    public static bool getIsBoostUsed ()
    {
        return isBoostUsed;
    }

    public static void setIsBoostUsed (bool isBoostUsed)
    {
        // The class name is needed here because the parameter shadows the static field of the same
        // name.
        GameData.isBoostUsed = isBoostUsed;
    }

    public static void SetDrop (int iDrop)
    {
        sDrop = Mathf.Clamp (iDrop, 0, DROP_MAX);
    }

    public static int GetDrop ()
    {
        return sDrop;
    }

    public static void AddDrop (int iDrop)
    {
        SetDrop (GetDrop () + iDrop);
    }

    public static bool getIsDropUsed ()
    {
        return isDropUsed;
    }

    public static void setIsDropUsed (bool isDropUsed)
    {
        // The class name is needed for the same reason: the parameter shadows the static field.
        GameData.isDropUsed = isDropUsed;
    }

    /// <summary>リトライの設定.</summary>
    /// <param name="iRetry">指定リトライ. 99999以下まで有効です。</param>
    public static void SetRetry (int iRetry)
    {
        sRetry = Mathf.Clamp (iRetry, 0, RETRY_MAX);
    }
    /// <summary>リトライを取得する.</summary>
    /// <returns>現在リトライ.</returns>
    public static int GetRetry ()
    {
        return sRetry;
    }
    /// <summary>リトライを増やす.</summary>
    /// <param name="iRetry">追加リトライ.</param>
    public static void AddRetry (int iRetry)
    {
        SetRetry (GetRetry () + iRetry);
    }

    public static void SetCoinUpDate (string datetime)
    {
        // The value is set but PlayerPrefs.Save is not called. It reaches disk on a later Save, or
        // when Unity writes pending PlayerPrefs on a normal quit.
        PlayerPrefs.SetString (COINUP_DATETIME, datetime);
    }
    
    public static string GetCoinUpDate ()
    {
        // Returns string.Empty when no value has been set.
        return PlayerPrefs.GetString (COINUP_DATETIME, string.Empty);
    }

	public static void SetDailyPresentNum(int num){
        // Like SetCoinUpDate, this doesn't call PlayerPrefs.Save.
        PlayerPrefs.SetInt (DAILY_PRESENTS_GIVEN, num);
	}
	
	public static int GetDailyPresentNum() {        
		return PlayerPrefs.GetInt (DAILY_PRESENTS_GIVEN, 0);
	}

    public static bool GetUseSE()
    {
        return sUseSE;
    }

    public static void SetUseSE(bool use)
    {
        sUseSE = use;
        // The cache and the PlayerPrefs value change together, but PlayerPrefs.Save is not called,
        // so the change reaches disk with the next flush.
        PlayerPrefs.SetInt (SYSTEM_USE_SE, sUseSE ? 1 : 0);
    }

    public static bool GetUseBGM()
    {
        return sUseBGM;
    }

    public static void SetUseBGM(bool use)
    {
        sUseBGM = use;
        PlayerPrefs.SetInt (SYSTEM_USE_BGM, sUseBGM ? 1 : 0);
    }

    public static bool GetUseVIBE()
    {
        return sUseVIBE;
    }

    public static void SetUseVIBE(bool use)
    {
        sUseVIBE = use;
        PlayerPrefs.SetInt (SYSTEM_USE_VIBE, sUseVIBE ? 1 : 0);
    }

    public static bool IsAdsRemoved ()
    {	
		// The native layer is queried on every call and its answer overwrites the cache; the
		// if/else just copies bResult.
		bool bResult = Native.IsAdsRemoved ();
		if (bResult) {
			sIsAdsRemoved = true;
		} else {
			sIsAdsRemoved = false;
		}
        return sIsAdsRemoved;
    }
    
    public static void setIsAdRemoved(bool flag){
    	sIsAdsRemoved = flag;
    }

    public static void SetViewingPartsListPage (int page)
    {
        // The page index is stored as given, with no check and no flush. The matching getter
        // returns 0 when nothing has been stored.
        PlayerPrefs.SetInt (PARTSLIST_CURRENTPAGE, page);
    }

    public static int GetViewingPartsListPage ()
    {        
        return PlayerPrefs.GetInt (PARTSLIST_CURRENTPAGE, 0);
    }

    public static void SetViewingWeaponListPage (int page)
    {
        PlayerPrefs.SetInt (WEAPONLIST_CURRENTPAGE, page);
    }

    public static int GetViewingWeaponListPage ()
    {        
        return PlayerPrefs.GetInt (WEAPONLIST_CURRENTPAGE, 0);
    }

    public static void SetViewingStageListPage (int page)
    {
        PlayerPrefs.SetInt (STAGELIST_CURRENTPAGE, page);
    }

    public static int GetViewingStageListPage ()
    {        
        return PlayerPrefs.GetInt (STAGELIST_CURRENTPAGE, 0);
    }

    public void initStageStatus ()
    {        
        // The loop seeds only stages that have no saved status, so existing progress is kept. On a
        // fresh install stageArray[0] becomes IS_OPEN and every other stage IS_CLOSE, each with 0
        // stars and not cleared.
        for (int i = 0; i < stageDataList.stageArray.Length; i++) {
            StageData stageData = stageDataList.stageArray [i];
            string key = STAGE_STATUS_FORMAT + stageData.stage_id;
            string keyStar = STAGE_STAR_FORMAT + stageData.stage_id;
            string keyClear = STAGE_CLEAR_FORMAT + stageData.stage_id;
            // GetInt returns -1 when the key is absent, so a stored status below 0 is treated the
            // same as a missing one.
            if (PlayerPrefs.GetInt (key, -1) < 0) {
                // The position in stageArray decides which stage starts open, not the stage_id.
                if (i == 0) {
                    PlayerPrefs.SetInt (key, StageData.IS_OPEN);
                } else {
                    PlayerPrefs.SetInt (key, StageData.IS_CLOSE);
                }
                PlayerPrefs.SetInt (keyStar, 0);   // star num
                PlayerPrefs.SetInt (keyClear, 0);
            }
        }

        // PlayerPrefs.Save runs once after the loop rather than once per key.
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// Writes all three keys for one stage, then flushes. The clear flag is stored as 1 or 0, and
    /// loadStageStatus treats only 1 as cleared.
    /// </summary>
    public void saveStageStatus (StageData stageData)
    {
        string key = STAGE_STATUS_FORMAT + stageData.stage_id;
        PlayerPrefs.SetInt (key, stageData.getPlayStatus ());
        
        string keyStar = STAGE_STAR_FORMAT + stageData.stage_id;
        PlayerPrefs.SetInt (keyStar, stageData.getStarNum ());
        
        string keyClear = STAGE_CLEAR_FORMAT + stageData.stage_id;
        if (stageData.IsCleared ()) {
            PlayerPrefs.SetInt (keyClear, 1);
        } else {
            PlayerPrefs.SetInt (keyClear, 0);
        }
        PlayerPrefs.Save ();
    }

    public void loadStageStatus ()
    {
        // Every stage in stageArray is overwritten from PlayerPrefs, and absent keys read as 0 for
        // both status and stars. Run initStageStatus first so that unseeded stages get IS_OPEN or
        // IS_CLOSE instead of 0.
        for (int i = 0; i < stageDataList.stageArray.Length; i++) {
            StageData stageData = stageDataList.stageArray [i];
            string key = STAGE_STATUS_FORMAT + stageData.stage_id;
            int status = PlayerPrefs.GetInt (key);
            stageData.setPlayStatus (status);
            
            string keyStar = STAGE_STAR_FORMAT + stageData.stage_id;
            int starNum = PlayerPrefs.GetInt (keyStar);
            stageData.setStarNum (starNum);
            
            string keyClear = STAGE_CLEAR_FORMAT + stageData.stage_id;
            int intClear = PlayerPrefs.GetInt (keyClear, 0);
            // Any stored value other than 1 loads as not cleared.
            if (intClear == 1) {
                stageData.SetCleared (true);
            } else {
                stageData.SetCleared (false);
            }
        }
    }
    
    public StageData GetStage ()
    {
        return currentStageData;
    }
    
    public void SetStage (StageData stageData)
    {
        currentStageData = stageData;
    }

    /// <summary>
    /// The array comes from getDataPartsArray, so an unknown partsType falls back to head parts. A
    /// part with no stored status is seeded (index 0 SELECTED, the rest DROPPED) and the seed is
    /// written; a part that has a stored status is loaded as it is. PlayerPrefs.Save runs once at
    /// the end.
    /// </summary>
    public void loadPartsStatus (int partsType)
    {        
        AbstractPartsData[] partsArray = getDataPartsArray (partsType);
        for (int i = 0; i < partsArray.Length; i++) {
            AbstractPartsData partsData = partsArray [i];
            string prefix = partsData.getPrefix ();
            if (PlayerPrefs.GetInt (prefix, -1) < 0) {
                if (i == 0) {
                    partsData.setCollectStatus ((int)AbstractPartsData.COLLECT_STATUS.SELECTED);
                } else {
                    partsData.setCollectStatus ((int)AbstractPartsData.COLLECT_STATUS.DROPPED);
                }
                // Writing the seed means that on the next call this part takes the else branch and
                // loads the stored value.
                PlayerPrefs.SetInt (prefix, partsData.getCollectStatus ());
            } else {
                partsData.setCollectStatus (PlayerPrefs.GetInt (prefix));
            }
        }
        PlayerPrefs.Save ();
    }
    
    public void savePartsStatus (AbstractPartsData partsData)
    {
        // The part's own prefix is the whole PlayerPrefs key, with no slot or type added.
        string prefix = partsData.getPrefix ();
        PlayerPrefs.SetInt (prefix, partsData.getCollectStatus ());
        PlayerPrefs.Save ();
    }

    private AbstractPartsData[] getDataPartsArray (int partsType)
    {
        switch (partsType) {
        case PARTSLIST_BODY:
            return this.bodyPartsDataList.dataArray;
        case PARTSLIST_ARM:
            return this.armPartsDataList.dataArray;
        case PARTSLIST_LEG:
            return this.legPartsDataList.dataArray;  
        case PARTSLIST_WEAPON:
            return this.weaponDataList.dataArray;
        default:
            return this.headPartsDataList.dataArray;
        }
    }

    /// <summary>
    /// When nothing is stored, this returns 0 and leaves partsData unchanged. Otherwise it applies
    /// the stored status to partsData and returns it. The key is read twice: first with -1 to
    /// detect absence, then for the value.
    /// </summary>
    public static int loadPartsStatusFromSaved (AbstractPartsData partsData)
    {
        if (PlayerPrefs.GetInt (partsData.getPrefix (), -1) < 0) {
            return 0;
        }
        int status = PlayerPrefs.GetInt (partsData.getPrefix ());
        partsData.setCollectStatus (status);
        return status;
    }

    /// <summary>エンディングにたったしたか.</summary>
    /// <returns><c>true</c>, 達成したflg, <c>false</c> otherwise.</returns>
    public static bool GetEndingAchieved ()
    {
        return sIsEndingAchieved;
    }
    
    /// <summary>
    /// currentPlayerData must already be set, for example by LoadPlayerData during init. Stats and
    /// part ids are written under PlayerStatus_&lt;id&gt;_ and then flushed.
    /// </summary>
    public static void SavePlayerData ()
    {
        string prefix = PLAYER_STATUS_FORMAT + GameData.currentPlayerData.id + "_";
        PlayerPrefs.SetInt (prefix + PLAYER_STATUS_HP, GameData.currentPlayerData.hp);
        PlayerPrefs.SetInt (prefix + PLAYER_STATUS_ATK, GameData.currentPlayerData.atk);
        PlayerPrefs.SetInt (prefix + PLAYER_STATUS_DEF, GameData.currentPlayerData.def);
        PlayerPrefs.SetInt (prefix + PLAYER_STATUS_BARRIER, GameData.currentPlayerData.barrier);
        PlayerPrefs.SetString (prefix + PLAYER_STATUS_HEADPARTS, GameData.currentPlayerData.headparts_id);
        PlayerPrefs.SetString (prefix + PLAYER_STATUS_BODYPARTS, GameData.currentPlayerData.bodyparts_id);
        PlayerPrefs.SetString (prefix + PLAYER_STATUS_ARMPARTS, GameData.currentPlayerData.armparts_id);
        PlayerPrefs.SetString (prefix + PLAYER_STATUS_LEGPARTS, GameData.currentPlayerData.legparts_id);
        PlayerPrefs.SetString (prefix + PLAYER_STATUS_WEAPON, GameData.currentPlayerData.weaponparts_id);
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// A fresh PlayerData is built for id, and only the five part ids are read, each with a fixed
    /// default id when absent. The hp, atk, def and barrier values that SavePlayerData writes are
    /// not read here. setEquipments runs only after all five ids have been assigned.
    /// </summary>
    public static void LoadPlayerData (string id)
    {
        string prefix = PLAYER_STATUS_FORMAT + id + "_";
        GameData.currentPlayerData = new PlayerData (id);
        GameData.currentPlayerData.headparts_id = PlayerPrefs.GetString (prefix + PLAYER_STATUS_HEADPARTS, "P_head0000");
        GameData.currentPlayerData.bodyparts_id = PlayerPrefs.GetString (prefix + PLAYER_STATUS_BODYPARTS, "P_body0000");
        GameData.currentPlayerData.armparts_id = PlayerPrefs.GetString (prefix + PLAYER_STATUS_ARMPARTS, "P_arm0000");
        GameData.currentPlayerData.legparts_id = PlayerPrefs.GetString (prefix + PLAYER_STATUS_LEGPARTS, "P_leg0000");
        GameData.currentPlayerData.weaponparts_id = PlayerPrefs.GetString (prefix + PLAYER_STATUS_WEAPON, "Long00");
        GameData.currentPlayerData.setEquipments ();
    }
    
    // FightStatus管理

    public void initFights ()
    {
        // The new array is all zeros, so every fight starts unrecorded.
        this.fightStatus = new int[FIGHT_NUM];
        crntFight = 0;
    }

    public void setFightResult (int status)
    {
        // Precondition: crntFight < FIGHT_NUM. Writing to the same index again replaces the
        // earlier result.
        this.fightStatus [crntFight] = status;
    }
    
    public void incrementFight ()
    {
        this.crntFight++;
    }

    public int getBattleWinCheckNum ()
    {
    	// This fixed number is the win threshold that GetBattleResult uses.
    	return 2;
    }

    /// <summary>
    /// Equal win and loss counts return FIGHT_DRAW first. Otherwise 2 or more wins return FIGHT_WON
    /// and anything else returns FIGHT_LOST. Examples: won 2, lost 1 gives WON; won 1, lost 1 with
    /// one fight unrecorded gives DRAW; won 1, lost 0 gives LOST; 0 and 0 gives DRAW.
    /// </summary>
    public int GetBattleResult ()
    {
        int winnCheckNum = getBattleWinCheckNum ();
        int won = 0;
        int lost = 0;
        // The counts come from the singleton's array, not from this instance's own fightStatus.
        int[] arrFightStatus = GameData.GetInstance ().fightStatus;
        for (int i = 0; i < GameData.FIGHT_NUM; i++) {
            int fightStatus = arrFightStatus [i];
            if (fightStatus == GameData.FIGHT_WON)
                won ++;
            else if (fightStatus == GameData.FIGHT_LOST)
                lost ++;
        }

        //確認
        Debug.Log("won: " + won + " lost: " + lost);

        if (won == lost) {
            return GameData.FIGHT_DRAW;
        } else if (won >= winnCheckNum) {
            return GameData.FIGHT_WON;
        } else {
            return GameData.FIGHT_LOST;
        }
    }

    public int GetBattleWon ()
    {
        int won = 0;
        int[] arrFightStatus = GameData.GetInstance ().fightStatus;
        for (int i = 0; i < GameData.FIGHT_NUM; i++) {
            int fightStatus = arrFightStatus [i];
            if (fightStatus == GameData.FIGHT_WON)
                won ++;
        }

        //確認
        Debug.Log("won: " + won);

        return won;
    }

    public int GetBattleLost ()
    {
        int lost = 0;
        int[] arrFightStatus = GameData.GetInstance ().fightStatus;
        for (int i = 0; i < GameData.FIGHT_NUM; i++) {
            int fightStatus = arrFightStatus [i];
            if (fightStatus == GameData.FIGHT_LOST)
                lost ++;
        }

        //確認
        Debug.Log("lost: " + lost);
        
        return lost;
    }

    /// <summary>
    /// Gets the current enemy data.
    /// Must have called setCurrentEnemyData before.
    /// </summary>
    /// <returns>The current enemy data.</returns>
    public EnemyData getCurrentEnemyData ()
    {
        return GameData.currentEnemyData;        
    }

    public void setCurrentEnemyData (EnemyData enemyData)
    {
        GameData.currentEnemyData = enemyData;        
    }

    public void initDroppedList ()
    {
        this.droppedPartsIdList.Clear ();
    }

    public void setDroppedItem (string parts_id)
    {
        // Duplicates are kept, so the list holds every drop in the order it was added.
        this.droppedPartsIdList.Add (parts_id);
    }

    public List<string> getDroppedItemList ()
    {
        return droppedPartsIdList;
    }

    /// <summary>チュートリアル状態を読んでくる.</summary>
    /// <returns>現在チュートリアル状態.</returns>
    public static int GetTutorialStatus ()
    {
        // PlayerPrefs is read on every call and the cache is refreshed; an unset key reads as
        // NOTFINISHED.
        tutorialStatus = PlayerPrefs.GetInt (TUTORIAL_FORMAT, TUTORIALSTATUS_NOTFINISHED);
        return tutorialStatus;
    }

    /// <summary>チュートリアル状態を記録する.</summary>
    /// <param name="status">記録状態.</param>
    public static void SetTutorialStatus (int status)
    {
        tutorialStatus = status;
        // Unlike SetEndingAchieved, this does not call PlayerPrefs.Save.
        PlayerPrefs.SetInt (TUTORIAL_FORMAT, tutorialStatus);
    }

    public static void SetEndingAchieved (bool flag)
    {
        sIsEndingAchieved = flag;
        PlayerPrefs.SetInt (ENDING_ACHIEVED, flag ? 1 : 0);
        PlayerPrefs.Save ();
    }

    public static bool IsReviewed ()
    {
        return sIsReviewed;
    }
    
    public static void SetReviewed (bool flag)
    {
        sIsReviewed = flag;
        PlayerPrefs.SetInt (REVIEW_REQUESTED, flag ? 1 : 0);
        PlayerPrefs.Save ();
    }
    
    /**
     * 機能未実装だったので調整できません
     */    
    public static bool New (int iSlot)
    {
        // Slots out of range and slots already marked enabled are rejected with false. Otherwise
        // Load refreshes the in-memory state, the current slot switches to iSlot, Save writes the
        // counters, and the method returns true.
        if (iSlot < 0) { //エラー（スロット番号の範囲）
            return false;
        }
        if (iSlot >= SLOT_MAX) { //エラー（スロット番号の範囲）
            return false;
        }
        if (IsEnabled (iSlot)) { //エラー（ゲーム中のスロットを潰そうとした）
            return false;
        }
        Load ();            // 目についたのでロードしてあげる
        sCurrentSlot = iSlot; //スロット変数を切り替えて
        Save (false);       // 保存する
        return true;
    }

    public static void Delete (int iSlot)
    {
        // Out-of-range slots return silently. A valid slot only has its Enabled flag set to 0 and
        // flushed; any other stored value is left in place.
        if (iSlot < 0) { //エラー（スロット番号の範囲）
            return;
        }
        if (iSlot >= SLOT_MAX) { //エラー（スロット番号の範囲）
            return;
        }
        
        SetSlotBool (iSlot, SLOT_ENABLED, false);
        PlayerPrefs.Save ();
    }

    /**
     * 機能未実装だったので調整できません
     */  
    public static void Save (bool iKeepSlot = false)
    {
        // The four counters are written under keys with no slot prefix, then flushed. Retry,
        // settings and flags are not written here.
        Debug.Log ("Saving: " + sCoin + ", " + sBoost + ", " + sDrop);
        PlayerPrefs.SetInt (SLOT_COIN, sCoin);
        PlayerPrefs.SetInt (SLOT_BOOST, sBoost);
        PlayerPrefs.SetInt (SLOT_DROP, sDrop);
        PlayerPrefs.SetInt (SLOT_BP, sBP);

        PlayerPrefs.Save ();
    }

    /**
     * 機能未実装だったので調整できません
     */  
    public static bool Load ()
    {	        		
        // Coin falls back to the start-up coin count from ConfigManager when no coin is stored,
        // while boost, drop and BP fall back to 0. Values are taken as stored, without the Set*
        // clamps.
        sCoin = PlayerPrefs.GetInt (SLOT_COIN, EL_Singleton<ConfigManager>.GetInstance ().Conf.StartUp.StartUpCoinNumber);
        sBoost = PlayerPrefs.GetInt (SLOT_BOOST);
        sDrop = PlayerPrefs.GetInt (SLOT_DROP);
        sBP = PlayerPrefs.GetInt (SLOT_BP);

		// Each flag reads as true only when the stored int is exactly 1. The defaults turn BGM, SE
		// and auto login on and leave the rest off.
		sUseBGM = (PlayerPrefs.GetInt (SYSTEM_USE_BGM, 1) == 1);
		sUseSE = (PlayerPrefs.GetInt (SYSTEM_USE_SE, 1) == 1);
		sUseVIBE = (PlayerPrefs.GetInt (SYSTEM_USE_VIBE, 0) == 1);
		sAutoLogin = (PlayerPrefs.GetInt (AUTO_LOGIN_GAMECENTER, 1) == 1);
		sFirstUseBoost = (PlayerPrefs.GetInt (FIRST_USE_BOOST, 0) == 1);
		sFirstUseDrop = (PlayerPrefs.GetInt (FIRST_USE_DROP, 0) == 1);
		sFirstFacebookLogin = (PlayerPrefs.GetInt (FIRST_FACEBOOK_LOGIN, 0) == 1);
		sFirstFacebookPostNews = (PlayerPrefs.GetInt (FIRST_FACEBOOK_POST_NEWS, 0) == 1);

		return false;
    }
    
    protected override void Initialize ()
    {
        // Counters start at zero in memory. The ending and review flags are read here because Load
        // does not read them.
        sCurrentSlot = 0;
        sCoin = 0;
        sRetry = 0;
        sIsAdsRemoved = Native.IsAdsRemoved ();
        sIsEndingAchieved = PlayerPrefs.GetInt (ENDING_ACHIEVED, 0) == 1;
        sIsReviewed = PlayerPrefs.GetInt (REVIEW_REQUESTED, 0) == 1;
        this.fightStatus = new int[FIGHT_NUM];
        this.droppedPartsIdList = new List<string> ();
    }

    void Start ()
    {
        // Start hands all loading to init.
        init ();
    }

    public void init ()
    {
        // Order matters. Load fills the counters and flags, LoadPlayerData("0") sets
        // currentPlayerData, then the first entry of each parts list is marked SELECTED if it has
        // no stored status, and finally the boost/drop used flags are cleared. Each list must have
        // at least one entry, or dataArray[0] throws.
        Load ();
        LoadPlayerData ("0");
        initialPartsInit (EL_Singleton<HeadPartsDataList>.GetInstance ().dataArray [0]);
        initialPartsInit (EL_Singleton<BodyPartsDataList>.GetInstance ().dataArray [0]);
        initialPartsInit (EL_Singleton<ArmPartsDataList>.GetInstance ().dataArray [0]);
        initialPartsInit (EL_Singleton<LegPartsDataList>.GetInstance ().dataArray [0]);
        initialPartsInit (EL_Singleton<WeaponDataList>.GetInstance ().dataArray [0]);
        GameData.initBoostAndDrops ();
    }
    
    private void initialPartsInit (AbstractPartsData partsData)
    {        
        // Only parts with no stored status are touched. A part with any stored status, even
        // DROPPED, keeps it.
        if (PlayerPrefs.GetInt (partsData.getPrefix (), -1) < 0) {
            partsData.setCollectStatus ((int)AbstractPartsData.COLLECT_STATUS.SELECTED);
            GameData.GetInstance ().savePartsStatus (partsData);
        }
    }

    public static void initBoostAndDrops ()
    {
        //使用しているかのflg値を余儀なくする
        GameData.isBoostUsed = false;
        GameData.isDropUsed = false;
    }
    
    /// <summary>初めの起動しているかの調べ.</summary>
    /// <returns><c>true</c>, 最初の起動しているかflg, <c>false</c> otherwise.</returns>
    public static bool isVeryFirstBoot ()
    {
        // The first-boot state is consumed on read. The first call ever returns true and records
        // OPENING_PLAYED, and every later call returns false until resetAll. Callers should call
        // it once and keep the result.
        if (PlayerPrefs.GetInt (OPENING_PLAYED, -1) < 0) {
            PlayerPrefs.SetInt (OPENING_PLAYED, 1);
            PlayerPrefs.Save ();
            return true;
        }
        
        return false;
    }
    
    /// <summary> サーバーの日時を引き出して、プレゼント案内するか判断するメソッド </summary>
    /// <param name="handler">処理済みコールバック. パラメタは、プレゼント案内はtrueかどうか。</param>
    public static void LoadDailyPresentStatus (Action<bool> handler = null)
    {
        // The result is delivered through handler, possibly after this method returns. bootType
        // and sIsDailyPresentSlot are only current once the callback has run.
        EL_Singleton<NTPManager>.GetInstance ().GetUtcNowFromCache ((cacheResult, cacheUtcNow) => {
            // The stored flag defaults to 1, so a missing key means a present is pending.
            sIsDailyPresentSlot = (PlayerPrefs.GetInt (DAILY_PRESENT_SLOT, 1) == 1);
            bool result = false;
            DateTime utcNow = cacheUtcNow;
            // If the cache has no time, no present is offered and nothing is written.
            if (cacheResult == false) {
                result = false;
                bootType = GameData.BOOTTYPE_NOCONNECT;
            } else {
                string serverDateTime = PlayerPrefs.GetString (BOOT_SERVER_TIME, string.Empty);
                // On the first successful check the current time is recorded, the flag is raised
                // and true is reported.
                if (serverDateTime.Equals (string.Empty)) {
                    result = true;
                    PlayerPrefs.SetString (BOOT_SERVER_TIME, utcNow.ToString ());
                    PlayerPrefs.SetInt (DAILY_PRESENT_SLOT, 1);
                    sIsDailyPresentSlot = true;
                    bootType = GameData.BOOTTYPE_FIRST;
                } else { // 既に起動しているので、もう一度サーバーから起動時間を貰い、それと比べる
                    DateTime bootUtcNow = DateTime.Parse (serverDateTime);
                    // A present is offered when the day, month or year of now is greater than that
                    // of the stored boot time. Example: stored Day=5 and now Day=6 in the same
                    // month and year; 6 > 5, so result is true and the stored time moves to now.
                    if (utcNow.Day > bootUtcNow.Day || utcNow.Month > bootUtcNow.Month || utcNow.Year > bootUtcNow.Year) {
                        result = true;
                        PlayerPrefs.SetString (BOOT_SERVER_TIME, utcNow.ToString ());
                        PlayerPrefs.SetInt (DAILY_PRESENT_SLOT, 1);
                        sIsDailyPresentSlot = true;
                    }
                    // This is set on every later successful check, whether or not a present was
                    // offered.
                    bootType = GameData.BOOTTYPE_CONTINUOUS;
                }
                PlayerPrefs.Save ();
            }

            if (handler != null) {
                handler (result);
            }
        });
    }
    
    /// <summary>すげ放つ本日プレゼント得たのかflg.</summary>
    /// <returns><c>true</c>, 本日のプレゼントもらったflg, <c>false</c>, otherwise.</returns>
    public static bool GetDailyPresentFlag ()
    {
        // Non-release builds always report true. Release builds return the cached flag, which is
        // only current after LoadDailyPresentStatus or SetDailyPresentFlag has run.
        if (!Property.release)
            return true;
        return sIsDailyPresentSlot;
    }
    
    /// <summary>今日のプレゼント付与状態.</summary>
    /// <param name="flag">今日の付与flg.</param>
    public static void SetDailyPresentFlag (bool flag)
    {
        // The flag is persisted and flushed. LoadDailyPresentStatus sets it back to true when it
        // detects a new day.
        sIsDailyPresentSlot = flag;
        PlayerPrefs.SetInt (DAILY_PRESENT_SLOT, sIsDailyPresentSlot ? 1 : 0);
        PlayerPrefs.Save ();
    }
    
    /// <summary>自動でGameCenterログインを行うflg.</summary>
    public static bool IsAutoLoginGameCenter {
        get {
            return sAutoLogin;
        }
    }

    public static void SetAutoLoginGameCenter (bool auto)
    {
        // PlayerPrefs is written only when the value actually changes, so repeated calls with the
        // same value skip the flush.
        if (auto != sAutoLogin) {
            sAutoLogin = auto;
            if (auto) {
                PlayerPrefs.SetInt (AUTO_LOGIN_GAMECENTER, 1);
            } else {
                PlayerPrefs.SetInt (AUTO_LOGIN_GAMECENTER, 0);
            }
            PlayerPrefs.Save ();
        }
    }
    
    public bool IsFirstUseBoost {
        get {
            return sFirstUseBoost;
        }
    }

    public void TurnOnFirstUseBoost ()
    {
        // The flag only turns on, and it is written and flushed the first time only. After
        // resetAll the cached true remains until the next Load.
        if (!IsFirstUseBoost) {
            sFirstUseBoost = true;
            PlayerPrefs.SetInt (FIRST_USE_BOOST, 1);
            PlayerPrefs.Save ();
        }
    }

    public bool IsFirstUseDrop {
        get {
            return sFirstUseDrop;
        }
    }

    public void TurnOnFirstUseDrop ()
    {
        // This works the same way as TurnOnFirstUseBoost, but for the drop flag.
        if (!IsFirstUseDrop) {
            sFirstUseDrop = true;
            PlayerPrefs.SetInt (FIRST_USE_DROP, 1);
            PlayerPrefs.Save ();
        }
    }

    public static bool IsFirstFacebookLogin { 
        get {
            return sFirstFacebookLogin;
        }
    }

    public static void TurnOnFirstFacebookLogin (bool save = true)
    {
        // With save=false the flag is set but not flushed, so a caller can batch several writes
        // before one PlayerPrefs.Save.
        if (!IsFirstFacebookLogin) {
            sFirstFacebookLogin = true;
            PlayerPrefs.SetInt (FIRST_FACEBOOK_LOGIN, 1);
            if (save) PlayerPrefs.Save ();
        }
    }

    public static bool IsFirstFacebookPostNews { 
        get {
            return sFirstFacebookPostNews;
        }
    }
    
    public static void TurnOnFirstFacebookPostNews (bool save = true)
    {
        // This works the same way as TurnOnFirstFacebookLogin, including the optional flush.
        if (!IsFirstFacebookPostNews) {
            sFirstFacebookPostNews = true;
            PlayerPrefs.SetInt (FIRST_FACEBOOK_POST_NEWS, 1);
            if (save)
                PlayerPrefs.Save ();
        }
    }
    
    public static void resetAll ()
    {
        // Every PlayerPrefs key is deleted, including settings and stage and parts progress. The
        // static in-memory values are left as they are until Load and the init methods read
        // defaults again.
        PlayerPrefs.DeleteAll ();
    }

    /**
     * 機能未実装だったので調整できません
     */  
    ///////////////////////////////////////////////////////////////////////
    // スロット操作 /////////////////////////////////////////////////////// 
    ///////////////////////////////////////////////////////////////////////
    static private void SetSlotInt (int iSlot, string iKey, int iValue)
    {
        // The key is the slot number followed by the suffix; for example, slot 1 with key "Stage"
        // writes "1Stage".
        PlayerPrefs.SetInt ("" + iSlot + iKey, iValue);
    }

    static private void SetSlotBool (int iSlot, string iKey, bool iValue)
    {
        SetSlotInt (iSlot, iKey, iValue ? 1 : 0);
    }

    static private void SetSlotFloat (int iSlot, string iKey, float iValue)
    {
        PlayerPrefs.SetFloat ("" + iSlot + iKey, iValue);
    }

    static private void SetSlotString (int iSlot, string iKey, string iValue)
    {
        PlayerPrefs.SetString ("" + iSlot + iKey, iValue);
    }

    static private int GetSlotInt (int iSlot, string iKey, int iDefault)
    {
        return PlayerPrefs.GetInt ("" + iSlot + iKey, iDefault);
    }

    static private bool GetSlotBool (int iSlot, string iKey, bool iDefault)
    {
        // Any non-zero stored int reads as true, and a default of true is passed to PlayerPrefs as
        // 1.
        return (GetSlotInt (iSlot, iKey, iDefault ? 1 : 0) != 0);
    }

    static private float GetSlotFloat (int iSlot, string iKey, float iDefault)
    {
        return PlayerPrefs.GetFloat ("" + iSlot + iKey, iDefault);
    }

    static private string GetSlotString (int iSlot, string iKey, string iDefault)
    {
        return PlayerPrefs.GetString ("" + iSlot + iKey, iDefault);
    }

    static private void SetSlotInt (string iKey, int iValue)
    {
        // The overloads without a slot argument use sCurrentSlot, so they follow whichever slot
        // New last switched to, which is 0 after Initialize.
        SetSlotInt (sCurrentSlot, iKey, iValue);
    }

    static private void SetSlotBool (string iKey, bool iValue)
    {
        SetSlotBool (sCurrentSlot, iKey, iValue);
    }

    static private void SetSlotFloat (string iKey, float iValue)
    {
        SetSlotFloat (sCurrentSlot, iKey, iValue);
    }

    static private void SetSlotString (string iKey, string iValue)
    {
        SetSlotString (sCurrentSlot, iKey, iValue);
    }

    static private int GetSlotInt (string iKey, int iDefault)
    {
        return GetSlotInt (sCurrentSlot, iKey, iDefault);
    }

    static private bool GetSlotBool (string iKey, bool iDefault)
    {
        return GetSlotBool (sCurrentSlot, iKey, iDefault);
    }

    static private float GetSlotFloat (string iKey, float iDefault)
    {
        return GetSlotFloat (sCurrentSlot, iKey, iDefault);
    }

    static private string GetSlotString (string iKey, string iDefault)
    {
        return GetSlotString (sCurrentSlot, iKey, iDefault);
    }
}
