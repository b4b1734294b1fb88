/*
 * Shows the part most recently added to the dropped-item list, then sends play on to either the
 * next battle or the stage-clear window. Open pauses the game and loads the dropped part. It fills
 * the name and stat texts, and shows either the slash/blunt defence widgets or the weapon-type
 * display depending on the part type. It also marks the part when a drop item was in use. The Next
 * button and the back button share one handler. That handler closes this menu and compares the
 * battle counter with the stage's enemy count to pick the next window.
 */
using UnityEngine;

public class Menu_BattleResultMenu : Menu
{
	public const string NEXTBUTTON = "NextButton";
	
	//Blackbgのwindowのzpos
	private const float BLACKBG_WINDOW_ZPOS = -150;
	
	/// <summary>
	/// Set only by getLastlyDroppedItem. When the drop list is empty it keeps whatever it held
	/// before, which is null before any drop has been read.
	/// </summary>
	private AbstractPartsData droppedPartsData;
	
	public GameObject partsImage;
	public GameObject dropAffectedImage;
	
	public SpriteText partsDataNameText;
	public SpriteText hpText;
	public SpriteText atkText;
	public SpriteText defText;
	public SpriteText barrierText;
	
	public SpriteText NextText;
	public SpriteText	dropAffectedText;
	
	public BluntSlashDef slashDef;
	public BluntSlashDef bluntDef;
	public WeaponTypeDisplay weaponTypeDisp;
	
    /// <summary>
    /// Time.time of the last forced collection. It starts at 0, so the first collection happens
    /// once Time.time passes 2 seconds.
    /// </summary>
    private float mGcTimer;
    /// <summary>
    /// Child menu closed together with this one. It is cleared on Open, on Close, and when the
    /// child reports its own closing through OnClose.
    /// </summary>
    private Menu mSubMenu = null;
	
	
	public Menu_BattleResultMenu()
    {
    }
	
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        base.Open(iResumeObject, iIsAnimation);
        mSubMenu = null;
		
        EL_Singleton<GameSystem>.GetInstance().SetPause(true);
		
		// Must run before the next calls, because they all read droppedPartsData.
		getLastlyDroppedItem();
		AssignLocalizedStrings();
		slashDef.setPartsData(droppedPartsData);
		bluntDef.setPartsData(droppedPartsData);
		
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
		
		decideWeaponType();
		
		//ドロップ率上昇効果を表示
		if(GameData.getIsDropUsed())
		{
			dropAffectedImage.SetActiveRecursively(true);
			// Records on the part data itself whether a drop-rate item was active when it was
			// obtained.
			droppedPartsData.setGivenByDropItem(true);
		}
		else
		{
			dropAffectedImage.SetActiveRecursively(false);
			droppedPartsData.setGivenByDropItem(false);
		}
		
		SoundPool.PlaySE("GET");
    }
	
	public void getLastlyDroppedItem()
	{
		System.Collections.Generic.List<string> pastDropItems = EL_Singleton<GameData>.GetInstance().getDroppedItemList();
		
		if(pastDropItems.Count > 0)
		{
			// The newest drop is the last list entry; with three ids the index is 2. The icon path
			// is the part type's texture directory joined with its icon name.
			droppedPartsData = BattleLogic.detectPartsDataFromPartsId(pastDropItems[pastDropItems.Count-1]);
			
			string textureDir = AbstractPartsData.getTextureDirectory(droppedPartsData.getPartsType()) + droppedPartsData.getPartsIconName();
			Util.changeTexture(partsImage, textureDir);
		}
	}

    public override void Close(bool iIsAnimation)
    {
        // The child is closed before this menu, and the black background is removed only after
        // base.Close.
        if (mSubMenu != null)
        {
            mSubMenu.Close(true);
            mSubMenu = null;
        }

        base.Close(iIsAnimation);
		destroyBlackBg();
    }

    private void AssignLocalizedStrings()
    {
		partsDataNameText.Text = droppedPartsData.getName();
		
		// The localised string is used as a format with {0} for the value; for example, "HP {0}"
		// with hp 120 gives "HP 120".
		statusTextUpdate(hpText, GameString.GetString("PartsHP"), droppedPartsData.hp);
		statusTextUpdate(atkText, GameString.GetString("PartsATK"), droppedPartsData.atk);
		statusTextUpdate(defText, GameString.GetString("PartsDEF"), droppedPartsData.def);
		statusTextUpdate(barrierText, GameString.GetString("PartsBAR"), droppedPartsData.barrier);
		
		NextText.Text = GameString.GetString(NEXTBUTTON);
		
		dropAffectedText.Text = GameString.GetString("DropAffectedText");
    }
	
	
	private void statusTextUpdate(SpriteText stext, string format, int val)
	{
		stext.Text = string.Format(format, val);
	}
	
    protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        bool result = false;

        // Only the Next button is handled, and the result is always false.
        if (iButton.name == NEXTBUTTON)
        {
            OnMenuButtonPressedNextButton();
        }
		
        return result;
    }

    private bool OnMenuButtonPressedNextButton()
    {
		bool result = false;
		Close(true);
		SoundPool.PlaySE("SELECT");
		
		//Loopが最終回なのかの判定を行う
		if(EL_Singleton<GameData>.GetInstance().crntBattle + 1 < GameData.CurrentStageEnemyNum)
		{
			// Battle state is reset before the start window opens, so that window reads the next
			// battle's data.
			BattleLogic.getInstance().initForNextBattle();
			//次の戦闘へ!!!
			GUIManager.OpenMenu("BattleStartWindow2", null, true, false, true);

		}
		else
		{
			//"Stage Clear!!"ウィンドウを表示
			GUIManager.OpenMenu("StageClearWindow", null, true, false, true);
		}
		
		return result;
    }
	
	public override void OnBackButton()
	{
		// The back button acts exactly like pressing Next.
		base.OnBackButton();
		
		OnMenuButtonPressedNextButton();
	}
	
	
	/// <summary>
	/// Non-weapon parts show the slash and blunt defence widgets and hide the weapon display.
	/// Weapon parts hide the defence widgets and pass the part, cast to WeaponData, to the weapon
	/// display.
	/// </summary>
	private void decideWeaponType()
	{
		if(droppedPartsData.getPartsType() != AbstractPartsData.PARTS_TYPE.WEAPON)
		{
			slashDef.gameObject.SetActiveRecursively(true);
			bluntDef.gameObject.SetActiveRecursively(true);
			
			slashDef.setPartsData(droppedPartsData);
			bluntDef.setPartsData(droppedPartsData);
			
			weaponTypeDisp.gameObject.SetActiveRecursively(false);
		}	
		else
		{
			slashDef.gameObject.SetActiveRecursively(false);
			bluntDef.gameObject.SetActiveRecursively(false);
			
			//widht, height調整等は全てweaponTypeDispのスクリプト側で行う
			weaponTypeDisp.GetComponent<WeaponTypeDisplay>().setWeaponType((WeaponData)droppedPartsData);
		}
	}
	

    private void OnUpgrade(Menu iMenu)
    {
    }

    protected override void Update()
    {
        base.Update();
		
        // Forces a generation-0 garbage collection about every 2 seconds while the menu updates.
        if (Time.time - mGcTimer > 2.0f)
        {
            System.GC.Collect(0);
            mGcTimer = Time.time;
        }
		
        if (!IsControl())
            return;
    }

    public bool IsHavingSubMenu()
    {
        return false;
    }

    protected override void OnClose(Menu iMenu)
    {
        // Drops the reference only when the closing menu is the tracked child.
        if (mSubMenu == iMenu)
            mSubMenu = null;

        base.OnClose(iMenu);
    }
}
