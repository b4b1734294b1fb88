/*
 * Drives the in-game HUD from GameSystem state each time DoUpdate is called. It scales the HP and
 * guard bars and rotates the EX dials, showing a ready marker and effect at full charge. It also
 * refreshes the timer text only when the value changes and shows or hides the drop-used image.
 * UpdateButton raycasts the current touch through the UI camera to detect the guard button being
 * held, and tints it to match. The other methods tint buttons, swap face textures, forward the
 * player 1 EX press to GameSystem, and remove the pause tutorial, recording this in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//画面上のボタンを管理するクラス
public class GameInfo : MonoBehaviour
{
    public UIButton P1_Gauge;
    public UIButton P2_Gauge;
    public UIButton P1_EX;
    public GameObject P1EX_OK;
    public UIButton P2_EX;
    public GameObject P2EX_OK;
    public SpriteText GameTime;
    public SpriteText Message;
    public UIButton mGuardButton;
    public UIButton mBSButton;
    public Camera mUICamera;
    public UIButton P1_Guard;
    public UIButton P2_Guard;
    public UIButton P1_Face;
    public UIButton P2_Face;
    public GameObject mEffect1;
    public GameObject mEffect2;
    public UIButton mTuto;
    public SpriteText mTutoText;

    public SpriteText guardLeftText;
    public SpriteText guardRightText;

    public GameObject dropUsedImage;

    [SerializeField]
    private Renderer m_GuardRenderer;
    [SerializeField]
    private Renderer m_BackStepRenderer;
    [SerializeField]
    private Renderer m_BoostRenderer;
    [SerializeField]
    private Renderer m_DropRenderer;

    private int mesId;
    private int messageCnt;

    private GameSystem gs;
    /// <summary>
    /// Last timer value written; it starts at 0, so a first reading of 0 leaves the text as it is.
    /// </summary>
    private int time_bk;
    private float life1_bk;
    private float life2_bk;
    private bool tuto = true;

    /// <summary>
    /// Dark tint for unavailable buttons; the idle tint is Color.gray and the pressed tint is
    /// white.
    /// </summary>
    private Color colorDisable = new Color(0.3f, 0.3f, 0.3f);

    // Use this for initialization
    void Start()
    {
        gs = GameSystem.GetInstance();
        mEffect1.SetActive(false);
        mTutoText.Text = GameString.GetString("TutoPause");
        mTuto.gameObject.SetActiveRecursively(false);
    }

    public void init()
    {
        Localize();
    }

    public void Localize()
    {
        guardLeftText.Text = GameString.GetString("Guard");
        guardRightText.Text = GameString.GetString("Guard");
    }

    public void DoUpdate()
    {
        // Re-fetched here so DoUpdate does not depend on Start having already run.
        gs = GameSystem.GetInstance();

        float hp = gs.mPlayer1.GetHp();
        float max_hp = gs.mPlayer1.GetMaxHp();
        // The scale is the fraction of HP lost: 30 of 100 gives 0.7. A max of 0 makes the float
        // division non-finite.
        float x = 1 - (hp / max_hp);
        P1_Gauge.transform.localScale = new Vector3(x, 1, 1);

        hp = gs.mPlayer2.GetHp();
        max_hp = gs.mPlayer2.GetMaxHp();
        x = 1 - (hp / max_hp);
        P2_Gauge.transform.localScale = new Vector3(x, 1, 1);

        float ex = gs.mPlayer1.GetEx();
        float csat = ex / 100f;
        // EX is read on a 0–100 scale: 50 gives 32.25 degrees and 100 gives 64.5 degrees.
        float cang = 64.5f * csat;	// 129*(csat/2)
        P1_EX.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, cang));
        // Full charge enables the ready marker and effect; the active checks skip redundant
        // activation calls on later frames.
        if (csat >= 1.0f)
        {
            if (P1EX_OK.active == false)
            {
                P1EX_OK.SetActiveRecursively(true);
            }
            if (mEffect1.activeSelf == false)
            {
                mEffect1.SetActive(true);
            }
        }
        else
        {
            if (P1EX_OK.active == true)
            {
                P1EX_OK.SetActiveRecursively(false);
            }
            if (mEffect1.activeSelf == true)
            {
                mEffect1.SetActive(false);
            }
        }

        ex = gs.mPlayer2.GetEx();
        float csat2 = ex / 100f;
        // The negative angle makes player 2's dial turn opposite to player 1's.
        float cang2 = -64.5f * csat2;	// -129*(csat2/2)
        P2_EX.transform.localRotation = Quaternion.identity;
        P2_EX.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, cang2));
        if (csat2 >= 1.0f)
        {
            if (P2EX_OK.active == false)
            {
                P2EX_OK.SetActiveRecursively(true);
            }
            if (mEffect2.activeSelf == false)
            {
                mEffect2.SetActive(true);
            }
        }
        else
        {
            if (P2EX_OK.active == true)
            {
                P2EX_OK.SetActiveRecursively(false);
            }
            if (mEffect2.activeSelf == true)
            {
                mEffect2.SetActive(false);
            }
        }

        ex = gs.mPlayer1.GetGuardGauge();
        // Same lost-fraction scaling as the HP bars, applied to the guard gauge.
        x = 1 - (ex / gs.mPlayer1.GetMaxGuardGauge());
        P1_Guard.transform.localScale = new Vector3(x, 1, 1);

        ex = gs.mPlayer2.GetGuardGauge();
        x = 1 - (ex / gs.mPlayer2.GetMaxGuardGauge());
        P2_Guard.transform.localScale = new Vector3(x, 1, 1);

        int tt = gs.GetGameTime();
        if (time_bk != tt)
        {
            // Pads to two digits after the markup prefix, so 7 gives "[#2f0202]07" and 12 gives
            // "[#2f0202]12".
            if (tt < 10)
            {
                GameTime.Text = "[#2f0202]0" + tt.ToString();
            }
            else
            {
                GameTime.Text = "[#2f0202]" + tt.ToString();
            }
        }
        time_bk = tt;

        if (GameData.getIsDropUsed())
        {
            // The null check lets scenes without this image work; the looping animation starts
            // only on the frame the image becomes active.
            if (dropUsedImage != null && !dropUsedImage.activeSelf)
            {
                dropUsedImage.SetActive(true);
                dropUsedImage.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                dropUsedImage.GetComponent<Animation>().Play();
            }
        }
        else if (dropUsedImage != null && dropUsedImage.activeSelf)
        {
            dropUsedImage.SetActive(false);
        }
    }

    /// <summary>
    /// Acts only while the tutorial exists and is active. Clearing mTuto makes later calls return
    /// at once, and TUTO_PAUSE is stored as 1 in PlayerPrefs.
    /// </summary>
    public void RemoveTuto()
    {
        if (mTuto == null)
        {
            return;
        }
        if (!mTuto.gameObject.active)
        {
            return;
        }
        UnityEngine.Object.Destroy(mTuto.gameObject);
        mTuto = null;
        PlayerPrefs.SetInt("TUTO_PAUSE", 1);
    }

    /// <summary>
    /// Returns 1 only when a began, moved or stationary touch's nearest raycast hit is the guard
    /// button; otherwise it returns 0. Ended or cancelled touches return 0 without changing the
    /// tint.
    /// </summary>
    public int UpdateButton()
    {
        int ret = 0;
        EL_InputManager.Touch t;
        if (EL_InputManager.GetTouch(out t))
        {
            if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)
            {
                // Casts from the touch's screen position through the UI camera, so only colliders
                // seen by that camera are tested.
                Ray r = mUICamera.ScreenPointToRay(new Vector3(t.position.x, t.position.y, 0));
                RaycastHit rh;
                if (Physics.Raycast(r, out rh))
                {
                    if (rh.transform.gameObject == mGuardButton.gameObject)
                    {
                        SetGuardButton(true);
                        return 1;
                    }
                    SetGuardButton(false);
                }
                else
                {
                    SetGuardButton(false);
                }
            }
        }
        else
        {
            SetGuardButton(false);
        }
        return ret;
    }

    public void SetFace(string path, int plaeyer)
    {
        // A value of 1 selects player 1's face; any other value selects player 2's.
        if (plaeyer == 1)
        {
            Util.changeTexture(P1_Face.gameObject, path);
        }
        else
        {
            Util.changeTexture(P2_Face.gameObject, path);
        }
    }

    public void OnP1ExPressed()
    {
        // gs is assigned in Start and DoUpdate; it is null if neither has run yet.
        gs.OnP1ExPressed();
    }

    #region ButtonTintCoroutine
    public void TintBSButton()
    {
        StartCoroutine(_TintButton(m_BackStepRenderer));
    }

    public void TintBoostButton()
    {
        StartCoroutine(_TintButton(m_BoostRenderer));
    }

    public void TintDropButton()
    {
        // Passing true makes the drop button settle on the disabled tint after the flash.
        StartCoroutine(_TintButton(m_DropRenderer, true));
    }

    /// <summary>
    /// Flashes white at 90% scale for 0.2 scaled seconds, then restores full scale and either the
    /// gray or the disabled tint.
    /// </summary>
    private IEnumerator _TintButton(Renderer renderer, bool afterDisable = false)
    {
        renderer.material.color = Color.white;
        renderer.gameObject.transform.localScale = Vector3.one * 0.9f;
        yield return new WaitForSeconds(0.2f);
        if (afterDisable)
        {
            renderer.material.color = colorDisable;
        }
        else
        {
            renderer.material.color = Color.gray;
        }
        renderer.gameObject.transform.localScale = Vector3.one;
    }

    public void SetGuardButton(bool iPressed)
    {
        if (iPressed)
        {
            m_GuardRenderer.material.color = Color.white;
        }
        else
        {
            m_GuardRenderer.material.color = Color.gray;
        }
    }

    /// <summary>
    /// Enabled shows the normal gray tint; disabled shows the darker colorDisable.
    /// </summary>
    public void SetDropButtonEnabledColor(bool enable)
    {
        if (enable)
        {
            m_DropRenderer.material.color = Color.gray;
        }
        else
        {
            m_DropRenderer.material.color = colorDisable;
        }
    }

    public void SetBoostButtonEnabledColor(bool enable)
    {
        if (enable)
        {
            m_BoostRenderer.material.color = Color.gray;
        }
        else
        {
            m_BoostRenderer.material.color = colorDisable;
        }
    }
    #endregion
}
