/*
 * Base for menu windows built on EL_Window. It keeps at most one child menu, an enabled flag that
 * gates input, and a pipeline that handles one button press at a time through the static
 * GUIManager.ButtonFlag. A press must pass IsControl and a clear flag. It then sets the flag,
 * plays a two-step press animation in a coroutine, hands the button to the overridable
 * OnMenuButtonPressed, and clears the flag. Closing a menu closes its child first and re-enables
 * input. With DisableOnClose, the object is activated on Open and deactivated in FinishClose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(EZGUI_Controller))]
public class Menu : EL_Window
{
    public bool DisableOnClose = false;

    public bool CloseOnPressBack = true;

    public GameObject blackBgWindowPrefab;

    protected GameObject blackBgWindowObject;

    private bool isDisplayingAlert = false;

    private bool mIsEnabled;

    private Menu mChild;

    /// <summary>
    /// With DisableOnClose, the hierarchy was deactivated by FinishClose, so it must be reactivated
    /// before base.Open runs.
    /// </summary>
    public virtual void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        if (DisableOnClose)
        {
            gameObject.SetActiveRecursively(true);
        }

        base.Open(iResumeObject, iIsAnimation);
        isDisplayingAlert = true;
    }

    /// <summary>
    /// The child is closed and dropped before this menu closes, and input is re-enabled, so the
    /// next Open starts with no child and accepts presses.
    /// </summary>
    public override void Close(bool iIsAnimation)
    {
        if (mChild != null)
        {
            mChild.Close(iIsAnimation);
            mChild = null;
            SetEnabled(true);
        }

        base.Close(iIsAnimation);

        isDisplayingAlert = false;
    }

    protected override void Update()
    {
        base.Update();
    }

    public virtual void OnBackButton()
    {
        Debug.Log("OnBackButton : " + gameObject.name);
    }

    /// <summary>
    /// Input counts only when this menu's own flag and the base window both allow it.
    /// </summary>
    public override bool IsControl()
    {
        return mIsEnabled && base.IsControl();
    }

    public void SetEnabled(bool iIsEnabled)
    {
        mIsEnabled = iIsEnabled;
    }

    public bool IsEnabled()
    {
        return mIsEnabled;
    }

    /// <summary>
    /// Keeps a single child: any current child is closed first, then the new one opens with this
    /// object passed as its resume object.
    /// </summary>
    public void BootChild(Menu iMenu, bool iIsAnimation)
    {
        if (mChild != null)
        {
            mChild.Close(null, iIsAnimation);
        }

        mChild = iMenu;
        mChild.Open(gameObject, iIsAnimation);
    }

    protected override void FinishClose()
    {
        if (DisableOnClose)
        {
            gameObject.SetActiveRecursively(false);
        }
    }

    protected virtual bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        bool lResult = false;

        string lButtonName = iButton.name;

        if (lButtonName != null)
        {
            switch (lButtonName)
            {
                case ANIMATION_SUFFIX_CLOSE:
                  Close(true);
                  lResult = true;
                  break;
            }
        }

        return lResult;
    }

    protected virtual void OnOpen(Menu iMenu)
    {
    }

    protected virtual void OnOpened(Menu iMenu)
    {
    }

    protected virtual void OnClose(Menu iMenu)
    {
    }

    /// <summary>
    /// Only the current child is matched; once it reports closed, the reference is dropped and
    /// input returns to this menu.
    /// </summary>
    protected virtual void OnClosed(Menu iMenu)
    {
        if (mChild == iMenu)
        {
            mChild = null;
            SetEnabled(true);
        }
    }

    /// <summary>
    /// Returns the text after the prefix, for example "Stage12" with "Stage" gives "12". Returns
    /// null when the string does not start with the prefix or equals it exactly, because the length
    /// must be strictly greater. Both arguments must be non-null.
    /// </summary>
    protected static string GetValueFromPrefix(string iString, string iPrefix)
    {
        if (iString.Length > iPrefix.Length && iString.Substring(0, iPrefix.Length) == iPrefix)
        {
            return iString.Substring(iPrefix.Length);
        }
        return null;
    }

    protected override void Awake()
    {
        base.Awake();

        mIsEnabled = true;
        mChild = null;
    }

    /// <summary>
    /// The flag is shared by all menus, so while one press animation runs, any other press is
    /// dropped, not queued.
    /// </summary>
    private void OnButtonPressed(EZGUI_Button iButton)
    {
        if (!IsControl())
        {
            //処理しない
            return;
        }

        if (GUIManager.ButtonFlag)
            return;

        Debug.Log("Menu OnButtonPressed : " + iButton.name);

        //入力反応を切る
        GUIManager.ButtonFlag = true;

        StartCoroutine(dispathchButtonAnimation(iButton));
    }

    /// <summary>
    /// Waits for the duration returned by the first animation step, starts the second step, runs
    /// the handler, and releases the flag last.
    /// </summary>
    private IEnumerator dispathchButtonAnimation(EZGUI_Button iButton)
    {
        float wait = GUIManager.addButtonPressAnimation01(iButton.gameObject);
        yield return new WaitForSeconds(wait);
        GUIManager.addButtonPressAnimation02(iButton.gameObject);

        OnMenuButtonPressed(iButton);

        GUIManager.ButtonFlag = false;
    }

    /// <summary>
    /// Reuses one backdrop per menu and sizes it to three times the screen, for example 1280x720
    /// gives 3840x2160.
    /// </summary>
    public void displayBlackBg(float zpos)
    {
        if (blackBgWindowObject == null)
            blackBgWindowObject = (GameObject)Instantiate(blackBgWindowPrefab);

        blackBgWindowObject.transform.position = new Vector3(0, 0, zpos);

        Debug.Log("displayBlackBg : " + Screen.width * 3f + " , " + Screen.height * 3f);

        blackBgWindowObject.GetComponent<UIButton>().SetSize(Screen.width * 3, Screen.height * 3);
    }

    /// <summary>
    /// Unity's null comparison treats a destroyed object as null, so a later displayBlackBg creates
    /// a fresh backdrop.
    /// </summary>
    public void destroyBlackBg()
    {
        if (blackBgWindowObject != null)
            Destroy(blackBgWindowObject);
    }

    public bool getIsDisplayingAlert()
    {
        return isDisplayingAlert;
    }
}
