/*
 * A gacha entry menu where the player spends BP on a slot spin or earns BP by watching a video ad.
 * Open fills the texts and, when the daily present flag is set, opens "DailyPresentWindow" on top;
 * that popup calls AssignLocalizedStrings here after granting BP. The OK button deducts
 * GachaOneTimePoint, saves, sets the slot mode and switches to "SlotWindow". Without enough BP it
 * shows an OK dialog instead.
 */
using UnityEngine;

/// <summary>
/// ガチャメニュー画面
/// </summary>
public class Menu_GachaMenu : Menu
{
    /// <summary>
    /// ガチャ画面のウィンドウの名前
    /// </summary>
    public const string WindowName = "GachaMenu";

    /// <summary>
    /// スロット開始ボタンのオブジェクトの名前
    /// </summary>
    public const string OK_BUTTON = "OKButton";

    public const string CLOSE_BUTTON = "CloseButton";

    public const string MOVIEAD_BUTTON = "MovieAdButton";

    public SpriteText titleText;

    public SpriteText descText;

    public SpriteText OKButtonText;
    
    public SpriteText bpText;

    public GameObject movieAdButton;
    #region Menu members

    // メニューを開く
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        base.Open(iResumeObject, iIsAnimation);
        
        AssignLocalizedStrings();

        if (GameData.GetDailyPresentFlag()) {
            GUIManager.OpenSecondaryPopUpMenu("DailyPresentWindow", null, true);
        }
    }

    // メニューを閉じる
    public override void Close(bool iIsAnimation)
    {
        base.Close(iIsAnimation);        
    }
    
    public void AssignLocalizedStrings()
    {
        titleText.Text = GameString.GetString("GachaMenuTitle");
        descText.Text = GameString.GetString("GachaMenuDetail");
        OKButtonText.Text = GameString.GetString("SlotButton");
        // The ad button is hidden first and shown again only if MovieAdLimitManager reports
        // ErrorCode.NONE in its callback, so any other code leaves it hidden.
        movieAdButton.SetActive(false);

        // With enough BP the text shows both the current amount and the amount after a spin; for
        // BP 150 and a cost of 100 the format receives 150 and 50. Otherwise only the current BP
        // is shown.
        if (GameData.GetBP() >= EL_Singleton<ConfigManager>.GetInstance().Gacha.GachaOneTimePoint) {
            var bpFormat = GameString.GetString("BPUseResult");
            bpText.Text = string.Format(bpFormat, GameData.GetBP(), GameData.GetBP() - EL_Singleton<ConfigManager>.GetInstance().Gacha.GachaOneTimePoint);
        } else {
            var bpFormat = GameString.GetString("BPNum");
            bpText.Text = string.Format(bpFormat, GameData.GetBP());
        }

        EL_Singleton<MovieAdLimitManager>.GetInstance().EnableMovieAd((MovieAdLimitManager.ErrorCode code) => 
        {
            if (code == MovieAdLimitManager.ErrorCode.NONE) {
                movieAdButton.SetActive(true);
            }
            return;
        });
    }

    // ボタンを押した時のイベント
    protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        bool result = false;

        if (iButton.name == CLOSE_BUTTON) {
            OnBackButton();
        } else if (iButton.name == OK_BUTTON) {

            // BP is checked again at press time because the amount can change after the text was
            // built, for example after an ad reward.
            if (GameData.GetBP() >= EL_Singleton<ConfigManager>.GetInstance().Gacha.GachaOneTimePoint) {
                EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_SLOT, AnalyticsDefine.EVENT_SLOT_MAIN);
                SoundPool.PlaySE("SELECT");

                // BP is deducted and saved before switching menus, and SimpleSlot.CurrentMode is
                // set to MainSlot before SlotWindow opens.
                GameData.SetBP(GameData.GetBP() - EL_Singleton<ConfigManager>.GetInstance().Gacha.GachaOneTimePoint);
                GameData.Save();
                SimpleSlot.CurrentMode = SimpleSlot.ModeInfo.MainSlot;
                GUIManager.CloseMenu(WindowName, null, true, true);
                GUIManager.OpenMenu("SlotWindow", null, true, false);
            } else {
                SoundPool.PlaySE("CANCEL");
                // The dialog handler does nothing, so the gacha menu stays open.
                GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK, GameString.GetString("GachaMenuTitle"), GameString.GetString("BPIsNotEnough"), (Menu_CommonDialog.ResultType dialogResult) =>
                {
                    return;
                });
            }           
        } else if (iButton.name == MOVIEAD_BUTTON) {
            EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_MOVIE_AD, AnalyticsDefine.EVENT_MOVIE_AD_SHOW_SLOT);

            // The reward is granted only when the callback reports completion; BP is then saved,
            // the texts refresh, and an OK dialog reports the amount. Analytics are sent in either
            // case.
            EL_Singleton<AdstirVideoRewardManager>.GetInstance().Show(completed =>
            {
                if (completed) {
                    GameData.AddBP(EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.RewardBP);
                    GameData.Save();
                    AssignLocalizedStrings();
                    GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK,
                        GameString.GetString("MovieAdCoinGetTitle"),
                        string.Format(GameString.GetString("MovieAdCoinGetMessage"), EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.RewardBP));

                }
                EL_Singleton<AnalyticsManager>.GetInstance().Send();
            });
        }
                
        return result;
    }

    public override void OnBackButton()
    {
        base.OnBackButton();      
        // Back closes this menu, opens MainMenu and plays the cancel sound; a CLOSE_BUTTON press
        // also goes through here.
        GUIManager.CloseMenu(WindowName, null, true, false);
        GUIManager.OpenMenu("MainMenu", null, true, true);
        SoundPool.PlaySE("CANCEL");
    }
    #endregion
}
