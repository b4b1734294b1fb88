/*
 * Shows the stage-progress window before each battle. It displays the stage number, a "V.S."
 * title, the drop-used animation, and three enemy slots with faces, defeat marks, rarity icons and
 * a "right here" marker. For the first stage in the list, or a stage with one enemy, only slot 2
 * (the boss slot) gets a face, and the marker sits on it. Otherwise faces come from the stage
 * enemy array, and marker movement and defeat marks follow crntBattle. Rarity icons come from the
 * encounter's ratios. Tapping or back closes the window and starts play. Both layouts show a black
 * background that Close removes.
 */
using UnityEngine;

public class Menu_BattleStartMenu2 : Menu
{
	private const float BLACKBG_WINDOW_ZPOS = -150;
	/// <summary>
	/// Encounter ratios at or below this value mark an enemy as rare; for example, 3 shows the icon
	/// and 10 hides it.
	/// </summary>
	private const int RARELITY_RATIO = 5;
	
	public GameObject stageNum_hundreds;
	public GameObject stageNum_tenth;
	public GameObject stageNum_ones;
	
	public SpriteText StageTitleText;
	
	/// <summary>
	/// Slot arrays are indexed 0 to 2 by battle order, and index 2 is the boss slot.
	/// </summary>
	public GameObject[] enemyFaceImages;
	
	public GameObject[] defeatIcons;
	public GameObject[] rareIcons;
	public GameObject rightHereIconImage;
	
	public GameObject dropUsedImage;
	
    private float mGcTimer;
    private Menu mSubMenu = null;
	
	
	public Menu_BattleStartMenu2()
    {
    }
	
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        base.Open(iResumeObject, iIsAnimation);
        mSubMenu = null;
		
		//初期化処理
		AssignLocalizedStrings();
		
		// Without a drop item the animation is stopped once and hidden. With one it is shown and
		// held on its last frame with ClampForever.
		if(!GameData.getIsDropUsed())
		{
			//drop_usedの演出を隠す
			dropUsedImage.GetComponent<Animation>().wrapMode = WrapMode.Once;
			dropUsedImage.GetComponent<Animation>().Stop();
			dropUsedImage.SetActiveRecursively(false);	
		}
		else
		{
			//ドロップ使用時は表示
			dropUsedImage.SetActiveRecursively(true);
			dropUsedImage.GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
			dropUsedImage.GetComponent<Animation>().Play();	
		}
		
		//前の戦闘へと移動するicon
		rightHereIconImage.GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
		// The idle marker animation loops on its last frame until blendAnimation layers it under a
		// movement clip.
		rightHereIconImage.GetComponent<Animation>().Play("newIconAnimation");
		
		setStageNumber();
		
		Debug.Log("GameData.CurrentStageEnemyNum = " + GameData.CurrentStageEnemyNum);
		EnemyData [] enemyArray = EnemySelectLogic.getInstance().getStageEnemyArray();
		
		// Cleared first so the title stays empty when there is no current enemy or its name is
		// empty.
		StageTitleText.Text = string.Empty;
		if(GameData.currentEnemyData != null && !string.IsNullOrEmpty( GameData.currentEnemyData.getName() ) )
		{
			StageTitleText.Text = "V.S. " + GameData.currentEnemyData.getName();
		}
		
		//1面スタートの文
		if(EL_Singleton<StageDataList>.GetInstance().getStagePos(GameData.currentStageData.stage_id) == 0 || GameData.CurrentStageEnemyNum == 1)
		{
			stage1Start();
			
			displayBlackBg(BLACKBG_WINDOW_ZPOS);
		}
		else
		{
			// The marker is reset to the first slot before moveRightHereIcon decides whether to
			// animate it forward.
			rightHereIconImage.transform.localPosition = new Vector3(-112, -134, 0);
			
			initEnemyFaces();
			moveRightHereIcon();
			
			detectRareItem();
			detectDefeatStage();
			
			displayBlackBg(BLACKBG_WINDOW_ZPOS);
			// Background music is stopped only in the multi-enemy layout.
			SoundPool.StopBGM();
		}
			
    }

    public override void Close(bool iIsAnimation)
    {
        if (mSubMenu != null)
        {
            mSubMenu.Close(true);
            mSubMenu = null;
        }
			
		// Here the black background is removed before base.Close, unlike the result menu's order.
		destroyBlackBg();
        base.Close(iIsAnimation);
    }

    private void AssignLocalizedStrings()
    {
    }
	
	private void setStageNumber()
	{	
		StageData stage_data = EL_Singleton<GameData>.GetInstance().GetStage();
		int stage_enormous_num = EL_Singleton<StageDataList>.GetInstance().getStagePos(stage_data.stage_id);
		
		string stage_string_triple = string.Format("{0:000}", stage_enormous_num+1);
		
		int stage_num_100 = System.Convert.ToInt32(new string(stage_string_triple[0], 1));
		int stage_num_10 = System.Convert.ToInt32(new string(stage_string_triple[1],1));
		int stage_num_1 = System.Convert.ToInt32(new string(stage_string_triple[2],1));		
		
		//3桁の数字を与える
		stageNum_hundreds.GetComponent<NumberImage>().setNumberImage(stage_num_100);
		stageNum_tenth.GetComponent<NumberImage>().setNumberImage(stage_num_10);
		stageNum_ones.GetComponent<NumberImage>().setNumberImage(stage_num_1);
	}
	
	/// <summary>
	/// Writes one face per enemy, so enemyFaceImages needs at least as many entries as the stage
	/// enemy array.
	/// </summary>
	private void initEnemyFaces()
	{	
		EnemyData [] enemyArray = EnemySelectLogic.getInstance().getStageEnemyArray();
		
		for(int i=0; i < enemyArray.Length; i++)
		{
			EnemyData enemyData = enemyArray[i];
			
			string textureDir = AbstractPartsData.getTextureDirectory(enemyData.head.getPartsType()) + enemyData.head.getPartsIconName();
			Util.changeTexture( enemyFaceImages[i], textureDir);	
		}
	}
	
	/// <summary>
	/// crntBattle 2 or more plays gotoStage3; crntBattle 1 plays gotoStage2. crntBattle 0 leaves
	/// the marker at the first-slot position.
	/// </summary>
	private void moveRightHereIcon()
	{
		if(EL_Singleton<GameData>.GetInstance().crntBattle > 1)
		{
			//right here!ウィンドウの移動アニメーションを初期化
			rightHereIconImage.GetComponent<Animation>().wrapMode = WrapMode.Once;
			// Must run before Play: Play stops other clips on the same layer, and moving the idle
			// clip to layer 5 keeps it running, blended with the movement clip.
			blendAnimation();
			rightHereIconImage.GetComponent<Animation>().Play("gotoStage3");
		}
		else if(EL_Singleton<GameData>.GetInstance().crntBattle > 0)
		{
			//right here!ウィンドウの移動アニメーションを初期化
			rightHereIconImage.GetComponent<Animation>().wrapMode = WrapMode.Once;
			//アニメーションのブレンディングと移動処理
			blendAnimation();
			rightHereIconImage.GetComponent<Animation>().Play("gotoStage2");	
		}
	}
	
	
	private void blendAnimation()
	{
		// Layer 5 separates the idle clip from the movement clips, which are played without a
		// layer change.
		rightHereIconImage.GetComponent<Animation>()["newIconAnimation"].layer = 5;
		rightHereIconImage.GetComponent<Animation>()["newIconAnimation"].wrapMode = WrapMode.ClampForever;
		rightHereIconImage.GetComponent<Animation>()["newIconAnimation"].blendMode = AnimationBlendMode.Blend;
		// Limits the idle clip's mixing to the marker's own transform.
		rightHereIconImage.GetComponent<Animation>()["newIconAnimation"].AddMixingTransform(rightHereIconImage.transform);
		rightHereIconImage.GetComponent<Animation>()["newIconAnimation"].enabled = true;
	}
	
	
	//敵のレアリティを調べて表示するかどうかを決定
	private void detectRareItem()
	{
		string enemyEncounterId = GameData.currentStageData.enemy_encounter;
		EnemyEncounter encounterData = EL_Singleton<EnemyEncounterList>.GetInstance().getEnemyEncounterById(enemyEncounterId);
		
		EnemyData [] enemyArray = EnemySelectLogic.getInstance().getStageEnemyArray();
		
		// The last enemy is skipped here; with 3 enemies only indices 0 and 1 use encounter
		// ratios.
		for(int i=0; i < enemyArray.Length-1; i++)
		{
			EnemyData enemyData = enemyArray[i];
			// The ratio is looked up by enemy id in the stage's encounter data.
			int rareRatio = encounterData.getEnemyRarelityRatio(enemyData.id);
						
			activateRarelityIcons(rareRatio, i);
		}
		
		//ボス情報の代入
		activateRarelityIcons(999, 2);
	}
	
	private void detectDefeatStage()
	{
		// Only the slot just beaten plays the defeat animation. Earlier slots are reset to time 0,
		// identity rotation and unit scale, then stopped. Slot 2 is never marked.
		if(EL_Singleton<GameData>.GetInstance().crntBattle > 1)
		{
			defeatIcons[0].SetActiveRecursively(true);
			defeatIcons[0].GetComponent<Animation>()["defeatAnimation"].time = 0;
			defeatIcons[0].transform.rotation = Quaternion.identity;
			defeatIcons[0].transform.localScale = new Vector3(1, 1, 1);
			defeatIcons[0].GetComponent<Animation>().Stop();
			
			defeatIcons[1].SetActiveRecursively(true);
			defeatIcons[1].GetComponent<Animation>().wrapMode = WrapMode.Once;
			defeatIcons[1].GetComponent<Animation>()["defeatAnimation"].time = 0;
			defeatIcons[1].GetComponent<Animation>().Play("defeatAnimation");
			
			defeatIcons[2].SetActiveRecursively(false);
		}
		else if(EL_Singleton<GameData>.GetInstance().crntBattle > 0)
		{
			defeatIcons[0].SetActiveRecursively(true);
			defeatIcons[0].GetComponent<Animation>().wrapMode = WrapMode.Once;
			defeatIcons[0].GetComponent<Animation>()["defeatAnimation"].time = 0;
			defeatIcons[0].GetComponent<Animation>().Play("defeatAnimation");
			
			defeatIcons[1].SetActiveRecursively(false);
			defeatIcons[2].SetActiveRecursively(false);
		}
		else
		{
			defeatIcons[0].SetActiveRecursively(false);
			defeatIcons[1].SetActiveRecursively(false);
			defeatIcons[2].SetActiveRecursively(false);
		}
	}
	
	
	private void activateRarelityIcons(int rarelity, int stageIndex)
	{
		//rarelityかどうか調べる
		if(rarelity <= RARELITY_RATIO)
		{
			rareIcons[stageIndex].SetActiveRecursively(true);	
		}
		else
		{
			rareIcons[stageIndex].SetActiveRecursively(false);
		}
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
		Close(true);
		// ゲーム開始
		EL_Singleton<GameSystem>.GetInstance().PlayGame();
		
		return result;
    }
	
	public override void OnBackButton()
	{
		base.OnBackButton();
		
		// Back behaves like tapping the screen and starts play.
		OnMenuButtonPressedScreenTapButton();
	}
	
	private void stage1Start()
	{
		// In the single-enemy layout the current enemy always fills the boss slot, index 2.
		string textureDir = AbstractPartsData.getTextureDirectory(GameData.currentEnemyData.head.getPartsType()) + GameData.currentEnemyData.head.getPartsIconName();
		Util.changeTexture(enemyFaceImages[2], textureDir);
		
		// Slots 0 and 1 are shown as defeated so only the boss slot appears open.
		defeatIcons[0].SetActiveRecursively(true);
		defeatIcons[1].SetActiveRecursively(true);
		defeatIcons[2].SetActiveRecursively(false);
		
		// All three rare icons are hidden; rarity is not checked in this layout.
		for(int i=0; i < 3; i++)
		{
			rareIcons[i].SetActiveRecursively(false);
		}
		
		//ボスのTransformを置き換え
		rightHereIconImage.transform.localPosition = new Vector3(194, -134, -10);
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
