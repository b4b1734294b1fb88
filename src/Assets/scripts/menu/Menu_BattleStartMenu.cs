/*
 * Shows the pre-battle screen: the three-digit stage number, the current battle out of
 * GameData.TOTAL_BATTLES, the current enemy's five parts and its face icon. Open also stops and
 * hides the drop-used animation. Tapping the screen or pressing back closes the menu and starts
 * play through GameSystem.PlayGame.
 */
using UnityEngine;

public class Menu_BattleStartMenu : Menu
{
	public GameObject battleNum_crnt;
	public GameObject battleNum_total;
	public GameObject slash;
	public GameObject stageNum_hundreds;
	public GameObject stageNum_tenth;
	public GameObject stageNum_ones;
	
	public GameObject enemyHeadParts;
	public GameObject enemyBodyParts;
	public GameObject enemyArmParts;
	public GameObject enemyLegParts;
	public GameObject enemyWeaponParts;
	
	public GameObject enemyFaceImageObject;
	
	public GameObject dropUsedImage;
	
    private float mGcTimer;
    private Menu mSubMenu = null;
	
	
	public Menu_BattleStartMenu()
    {
    }
	
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        base.Open(iResumeObject, iIsAnimation);
        mSubMenu = null;
		
		//初期化処理
		AssignLocalizedStrings();
		setStageNumber();
		
		//"/"の数字を設定
		slash.GetComponent<NumberImage>().setSlash(); 
		
		// crntBattle is zero-based, so the first battle shows as 1.
		int crnt_battle_num = EL_Singleton<GameData>.GetInstance().crntBattle + 1;
		
		battleNum_crnt.GetComponent<NumberImage>().setNumberImage(crnt_battle_num);
		// The total comes from the fixed constant, not from the stage's enemy count.
		battleNum_total.GetComponent<NumberImage>().setNumberImage(GameData.TOTAL_BATTLES);
		
		//敵のステータスのボタンを初期化
		initEnemyPartsButtons();
		
		//drop_usedの演出を隠す
		dropUsedImage.GetComponent<Animation>().wrapMode = WrapMode.Once;
		// The animation is stopped and its object deactivated so none of it is visible on this
		// screen.
		dropUsedImage.GetComponent<Animation>().Stop();
		dropUsedImage.SetActiveRecursively(false);
    }

    public override void Close(bool iIsAnimation)
    {
        if (mSubMenu != null)
        {
            mSubMenu.Close(true);
            mSubMenu = null;
        }

        base.Close(iIsAnimation);
    }

    private void AssignLocalizedStrings()
    {
    }
	
	/// <summary>
	/// Converts the zero-based stage position to a 1-based number and splits it into three digits.
	/// Position 6 formats as "007", giving 0, 0, 7. A value of 1000 or more formats to four
	/// characters, and only the first three are shown.
	/// </summary>
	private void setStageNumber()
	{	
		StageData stage_data = EL_Singleton<GameData>.GetInstance().GetStage();
		int stage_enormous_num = EL_Singleton<StageDataList>.GetInstance().getStagePos(stage_data.stage_id);
		
		string stage_string_triple = string.Format("{0:000}", stage_enormous_num+1);
		
		// new string(c, 1) makes a one-character string, which Convert.ToInt32 parses as a single
		// digit.
		int stage_num_100 = System.Convert.ToInt32(new string(stage_string_triple[0], 1));
		int stage_num_10 = System.Convert.ToInt32(new string(stage_string_triple[1],1));
		int stage_num_1 = System.Convert.ToInt32(new string(stage_string_triple[2],1));		
		
		//3桁の数字を与える
		stageNum_hundreds.GetComponent<NumberImage>().setNumberImage(stage_num_100);
		stageNum_tenth.GetComponent<NumberImage>().setNumberImage(stage_num_10);
		stageNum_ones.GetComponent<NumberImage>().setNumberImage(stage_num_1);
	}
	
	private void initEnemyPartsButtons()
	{
		// Each enemy slot object gets the matching part from the current enemy data.
		enemyHeadParts.GetComponent<BattleEnemyParts>().setPartsData(GameData.currentEnemyData.head);
		enemyBodyParts.GetComponent<BattleEnemyParts>().setPartsData(GameData.currentEnemyData.body);
		enemyArmParts.GetComponent<BattleEnemyParts>().setPartsData(GameData.currentEnemyData.arm);
		enemyLegParts.GetComponent<BattleEnemyParts>().setPartsData(GameData.currentEnemyData.leg);
		enemyWeaponParts.GetComponent<BattleEnemyParts>().setPartsData(GameData.currentEnemyData.weapon);
		
		
		// The enemy's face image is the icon of its head part.
		string textureDir = AbstractPartsData.getTextureDirectory(GameData.currentEnemyData.head.getPartsType()) + GameData.currentEnemyData.head.getPartsIconName();
		Util.changeTexture(enemyFaceImageObject, textureDir);
	}
	
    protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        bool result = false;
		
		// Only ScreenTapButton is handled, and the result is always false.
		if (iButton.name == "ScreenTapButton")
		{
			OnMenuButtonPressedScreenTapButton();
		}
		
        return result;
    }

    private bool OnMenuButtonPressedScreenTapButton()
    {
		bool result = false;
		// The menu closes before play starts.
		Close(true);
		// ゲーム開始
		EL_Singleton<GameSystem>.GetInstance().PlayGame();
		
		return result;
    }
	
	public override void OnBackButton()
	{
		base.OnBackButton();
		
		// Back behaves like tapping the screen, so it also starts the game.
		OnMenuButtonPressedScreenTapButton();
	}
	
	
	private void OnUpgrade(Menu iMenu)
    {
    }

    protected override void Update()
    {
        base.Update();
		
        // Forces a generation-0 collection about every 2 seconds.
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
        // Clears the child reference only when that child is the menu closing.
        if (mSubMenu == iMenu)
            mSubMenu = null;

        base.OnClose(iMenu);
    }
}
