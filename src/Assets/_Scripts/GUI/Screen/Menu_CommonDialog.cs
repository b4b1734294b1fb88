/*
 * Shows a modal message dialog whose buttons depend on DialogTypeId, stores the user's choice in
 * Result, and reports that choice once the close has finished. DialogTypeId and the callbacks must
 * be set before Open, and Open does not fill the title or description texts. Open hides every
 * optional control and then turns on only the ones the type needs. A button press or back press
 * sets Result and asks GUIManager.CloseDialog to close the dialog. FinishClose then calls Handler
 * with Result and afterwards closeHandler, clearing each field first so each callback fires at
 * most once per opening.
 */
using System;
using UnityEngine;

/// <summary>
/// 共通ダイアログ画面
/// </summary>
public class Menu_CommonDialog : Menu
{
    /// <summary>
    /// Chooses the layout in Open: NONE shows no button, OK shows one OK button, TIMER shows a
    /// timer icon and a Cancel button (plus elapsed time outside release builds), and YesNo shows a
    /// Yes and a No button.
    /// </summary>
    public enum DialogType
    {
        NONE,
        OK,
        TIMER,
        YesNo,
    }

    /// <summary>
    /// NONE is what Handler receives when the dialog closes without anything setting Result, for
    /// example when back is pressed on an OK or NONE dialog.
    /// </summary>
    public enum ResultType
    {
        NONE,
        OK,
        Cancel,
        Yes,
        No,
    }

    /// <summary>
    /// ダイアログのウィンドウの名前
    /// </summary>
    public const string WindowName = "CommonDialog";

    /// <summary>
    /// OKボタンのオブジェクトの名前
    /// </summary>
    public const string OK_BUTTON = "OKButton";
    /// <summary>
    /// These names are compared with the pressed button's object name and also serve as the
    /// GameString keys for the button labels.
    /// </summary>
    public const string Cancel_BUTTON = "CancelButton";

    public const string YES_BUTTON = "YesButton";
    public const string NO_BUTTON = "NoButton";

    /// <summary>
    /// Z position for the black backdrop; FinishOpen places the dialog 10 units nearer than the
    /// backdrop's actual z.
    /// </summary>
    private const float BLACKBG_WINDOW_ZPOS = -1400;

    /// <summary>
    /// タイトルの文字
    /// </summary>
    public SpriteText titleText;

    /// <summary>
    /// 説明の文字
    /// </summary>
    public SpriteText descText;

    /// <summary>
    /// 決定ボタンの文字
    /// </summary>
    public SpriteText OKButtonText;
    public SpriteText CancelButtonText;

    /// <summary>
    /// 経過時間テキスト
    /// </summary>
    public SpriteText ElaspedTimeText;

    public SpriteText YesButtonText;
    public SpriteText NoButtonText;

    /// <summary>
    /// 決定ボタンゲームオブジェクト
    /// </summary>
    public GameObject OKButton;

    public GameObject CancelButton;

    public GameObject TimerIcon;

    public GameObject YesButton;
    public GameObject NoButton;

    /// <summary>
    /// Read only in Open and OnBackButton, so it must be set before Open for the layout and the
    /// back behaviour to match.
    /// </summary>
    public DialogType DialogTypeId = DialogType.OK;
    // 結果ハンドラ
    public System.Action<ResultType> Handler;
    public ResultType Result = ResultType.NONE;

    public System.Action closeHandler;

    // 経過時間
    private float ElaspedTimeSec;

    // 経過時間更新
    private float updateTimer;

    #region Menu members

    // メニューを開く
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        Debug.Log("Menu_CommonDialog.Open : "+descText.Text);

        base.Open(iResumeObject, iIsAnimation);
        
        AssignLocalizedStrings();
        Result = ResultType.NONE;

        // Everything is hidden first so that controls enabled for an earlier dialog type do not
        // stay visible.
        OKButton.SetActive(false);
        TimerIcon.SetActive(false);
        CancelButton.SetActive(false);
        ElaspedTimeText.Text = "00:00";
        ElaspedTimeText.gameObject.SetActive(false);
        ElaspedTimeSec = 0;
        YesButton.SetActive(false);
        NoButton.SetActive(false);
        switch (DialogTypeId) {
        case DialogType.NONE:
           Result = ResultType.NONE;
           break;
        case DialogType.OK:
           OKButton.SetActive(true);
           break;
        case DialogType.TIMER:
            TimerIcon.SetActive(true);
            CancelButton.SetActive(true);
            // The elapsed time text is shown only when Property.release is false; Update keeps
            // counting the time either way.
            if (!Property.release) {
                ElaspedTimeText.gameObject.SetActive(true);
            }
            break;

        case DialogType.YesNo:
            YesButton.SetActive(true);
            NoButton.SetActive(true);
            break;
        }
    }

    protected override void FinishOpen()
    {
        this.displayBlackBg(BLACKBG_WINDOW_ZPOS);
        //黒背景がある場合、メニューは常にその背景よりZ軸10手前に表示される。
        Vector3 backZ = this.blackBgWindowObject.transform.position;
        Vector3 pos = this.gameObject.transform.position;
        // Keeps x and y but sets z 10 less than the backdrop's z, which puts the dialog in front
        // of it.
        this.transform.position = new Vector3(pos.x, pos.y, backZ.z - 10f);

        base.FinishOpen();
    }

    // メニューを閉じる
    public override void Close(bool iIsAnimation) {
        base.Close(iIsAnimation);
        
        destroyBlackBg();
        TimerIcon.SetActive(false);
    }
    
    private void AssignLocalizedStrings()
    {
        OKButtonText.Text = GameString.GetString(OK_BUTTON);
        CancelButtonText.Text = GameString.GetString(Cancel_BUTTON);
        YesButtonText.Text = GameString.GetString(YES_BUTTON);
        NoButtonText.Text = GameString.GetString(NO_BUTTON);
    }

    // ボタンを押した時のイベント
    protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        bool result = false;

        if (iButton.name == OK_BUTTON) {
            SoundPool.PlaySE("SELECT");
            Result = ResultType.OK;
            // This only requests the close; Handler sees Result later, from FinishClose.
            GUIManager.CloseDialog();
        } else if (iButton.name == Cancel_BUTTON) {
            SoundPool.PlaySE("CANCEL");
            Result = ResultType.Cancel;
            GUIManager.CloseDialog();
        } else if (iButton.name == YES_BUTTON) {
            SoundPool.PlaySE("SELECT");
            Result = ResultType.Yes;
            GUIManager.CloseDialog();
        } else if (iButton.name == NO_BUTTON) {
            SoundPool.PlaySE("CANCEL");
            Result = ResultType.No;
            GUIManager.CloseDialog();
        }
                
        return result;
    }
    
   public override void OnBackButton() {
        base.OnBackButton();

        // Back closes only TIMER dialogs (as Cancel) and YesNo dialogs (as No); OK and NONE
        // dialogs stay open and Result is unchanged.
        switch(DialogTypeId) {
        case DialogType.TIMER:
            SoundPool.PlaySE("CANCEL");
            Result = ResultType.Cancel;
            GUIManager.CloseDialog();
            break;
        case DialogType.YesNo:
            SoundPool.PlaySE("CANCEL");
            Result = ResultType.No;
            GUIManager.CloseDialog();
            break;
        }

    }

    protected override void Update()
    {
        base.Update();

        if (IsControl())
        {
            // 時間を設定する
            updateTimer += Time.deltaTime;
            ElaspedTimeSec += Time.deltaTime;
            // The text is rebuilt once the accumulator passes one second, as minutes:seconds of
            // the total; for 125.3 seconds it shows 02:05. Resetting to 0 drops the overshoot, so
            // refreshes fall slightly behind whole seconds.
            if (updateTimer > 1) {
                if (ElaspedTimeText.gameObject.activeSelf) {
                    ElaspedTimeText.Text = string.Format("{0:00}:{1:00}",
                        Mathf.FloorToInt(ElaspedTimeSec / 60),
                        Mathf.FloorToInt(ElaspedTimeSec % 60));
                }
                updateTimer = 0;
            }
        }
    }

    protected override void FinishClose() {
        base.FinishClose();
        Debug.Log("Menu_CommonDialog.FinishClose : " + descText.Text);

        if (Handler != null) {
            // Copying and clearing the field before the call means that a handler which assigns a
            // new Handler, for example by opening another dialog, keeps it instead of having it
            // wiped.
            var handler = Handler;
            Handler = null;
            handler(Result);
        }

        if (closeHandler != null) {
            var handler = closeHandler;
            closeHandler = null;
            handler();
        }
    }
 

    #endregion
}
