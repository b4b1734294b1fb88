// The start's scene: mission select, the fight (GameSystem, the two fighters, the HUD), its menus and the ending.
using UnityEngine;

public static partial class Scene
{
	// The HUD sits apart from the arena, seen by its own camera: one unit a pixel, the screen's centre at its origin.
	private static readonly Vector3 HUD_POSITION = new Vector3(1000, 0, 0);

	// The guard button: a square on the screen's lower left (pixels from the centre, and its side).
	private static readonly Vector3 GUARD_BUTTON_POSITION = new Vector3(-300, -150, 0);
	private const float GUARD_BUTTON_SIZE = 120;

	private static void WireBattle(MenuManager iMenuManager)
	{
		GameObject lHud = new GameObject("GameInfo");
		lHud.transform.parent = iMenuManager.transform;
		BuildBattle(Child<GameInfo>(lHud, "GameInfo"));
		BuildEnding();
		BuildOpening();

		Menu_SelectMissionMenu lMission = Menu<Menu_SelectMissionMenu>("MissionSelectMenu");
		GameObject lContainer = Node(Node(lMission, "MissionControlContainer"), "MissionButtonContainer").gameObject;
		lContainer.AddComponent<Animation>();
		lContainer.AddComponent<MissionButtonContainer>();
		lMission.missionButtonContainer = lContainer;
		lMission.missionButtonPrefab = MissionButtonPrefab("missionButtonPrefab");
		lMission.missionButtonPrefabMidBoss = MissionButtonPrefab("missionButtonPrefabMidBoss");
		lMission.missionButtonPrefabBigBoss = MissionButtonPrefab("missionButtonPrefabBigBoss");

		Menu_BattleStartMenu2 lBattleStart = Menu<Menu_BattleStartMenu2>("BattleStartWindow2");
		lBattleStart.enemyFaceImages = Slots(lBattleStart, "EnemyFace0", "EnemyFace1", "EnemyFace2");
		lBattleStart.defeatIcons = Slots(lBattleStart, "DefeatIcon0", "DefeatIcon1", "DefeatIcon2");
		lBattleStart.rareIcons = Slots(lBattleStart, "RareIcon0", "RareIcon1", "RareIcon2");

		// the drop bonus text and the weapon type names show with their images
		Menu_BattleResultMenu lResult = Menu<Menu_BattleResultMenu>("BattleResultWindow");
		lResult.dropAffectedImage = Slots(lResult, "dropAffectedImage")[0];
		lResult.dropAffectedText = Slots<SpriteText>(lResult, "dropAffectedImage/dropAffectedText")[0];
		lResult.slashDef = Slots<BluntSlashDef>(lResult, "SlashDef")[0];
		lResult.bluntDef = Slots<BluntSlashDef>(lResult, "BluntDef")[0];
		lResult.bluntDef.isSlashGrade = false;
		WeaponTypeDisplay lType = Slots<WeaponTypeDisplay>(lResult, "WeaponType")[0];
		lType.typeBlunt = Slots(lType, "typeBlunt")[0];
		lType.typeBluntTxt = Slots<SpriteText>(lType, "typeBlunt/typeBluntTxt")[0];
		lType.typeSlash = Slots(lType, "typeSlash")[0];
		lType.typeSlashTxt = Slots<SpriteText>(lType, "typeSlash/typeSlashTxt")[0];
		lResult.weaponTypeDisp = lType;

		Menu_StageClearMenu lClear = Menu<Menu_StageClearMenu>("StageClearWindow");
		lClear.enemyPartsImagePrefab = EnemyPartsPrefab();
		Menu_DroppedItemListMenu lDropped = Menu<Menu_DroppedItemListMenu>("DroppedItemListWindow");
		lDropped.enemyPartsImagePrefab = lClear.enemyPartsImagePrefab;

		Menu_ContinueMenu lContinue = Menu<Menu_ContinueMenu>("ContinueWindow");
		lContinue.buyButtonObject = Slots(lContinue, "BuyButton")[0];
		lContinue.buyButtonText = Slots<SpriteText>(lContinue, "BuyButton/buyButtonText")[0];
	}

	private static void BuildBattle(GameInfo iHud)
	{
		GameSystem lSystem = Root<GameSystem>("GameSystem");
		lSystem.mCamera = Child<Camera>(lSystem.gameObject, "MainCamera");
		lSystem.mPlayer1 = Fighter(lSystem.gameObject, "Player1");
		lSystem.mPlayer2 = Fighter(lSystem.gameObject, "Player2");
		lSystem.mPlayer1.mRival = lSystem.mPlayer2;
		lSystem.mPlayer2.mRival = lSystem.mPlayer1;
		lSystem.mGameInfo = iHud;
		lSystem.mTuto = Child<BattleTutorial>(lSystem.gameObject, "BattleTutorial");
		Child<Controller>(lSystem.gameObject, "Controller");
		lSystem.mAudioSource = new AudioSource[10];
		for (int i = 0; i < lSystem.mAudioSource.Length; i++) {
			lSystem.mAudioSource[i] = Child<AudioSource>(lSystem.gameObject, "SE" + i);
		}
		lSystem.BattleTime = 60;
		lSystem.TIME_UP_FRAME = 60;
		lSystem.RESULT_FRAME = 60;
		lSystem.CNT_MOVE = 30;

		BuildHud(iHud, lSystem);
		BuildTutorial(lSystem.mTuto, iHud, lSystem);
	}

	// The HUD's camera and buttons: the guard button is ray-cast, the others call the fight as the scene wired them.
	private static void BuildHud(GameInfo iHud, GameSystem iSystem)
	{
		iHud.transform.position = HUD_POSITION;
		Camera lCamera = Child<Camera>(iHud.gameObject, "UICamera");
		lCamera.orthographic = true;
		lCamera.orthographicSize = Screen.height / 2;
		lCamera.transform.localPosition = new Vector3(0, 0, -100);
		iHud.mUICamera = lCamera;

		iHud.mGuardButton = Button(iHud, "GuardButton", null, null);
		iHud.mGuardButton.transform.localPosition = GUARD_BUTTON_POSITION;
		iHud.mGuardButton.gameObject.AddComponent<BoxCollider>().size = new Vector3(GUARD_BUTTON_SIZE, GUARD_BUTTON_SIZE, 1);
		iHud.mBSButton = Button(iHud, "BSButton", iSystem, "OnPressedBS");
		Button(iHud, "PauseButton", iSystem, "OnPressedPause");
		Button(iHud, "BoostButton", iSystem, "OnPressedBoost");
		Button(iHud, "DropButton", iSystem, "OnPressedDrop");
		Button(iHud, "SpecialButton", iHud, "OnP1ExPressed");
		// the pause hint shows with its balloon
		iHud.mTuto = Slots<UIButton>(iHud, "mTuto")[0];
		iHud.mTutoText = Slots<SpriteText>(iHud, "mTuto/mTutoText")[0];
	}

	// The battle tutorial's pages (a tap turns them) and the HUD buttons its pointer shows.
	private static void BuildTutorial(BattleTutorial iTuto, GameInfo iHud, GameSystem iSystem)
	{
		iTuto.mCamera = iSystem.mCamera;
		iTuto.mPage1 = Button(iTuto, "mPage1", iTuto, "OnPage1Pressed");
		iTuto.mBg = Button(iTuto, "mBg", iTuto, "OnPage1Pressed");
		iTuto.BSButton = iHud.mBSButton;
		iTuto.GButton = iHud.mGuardButton;
		iTuto.sp = iHud.transform.Find("SpecialButton").GetComponent<UIButton>();
	}

	// The ending: its background is the button that closes it.
	private static void BuildEnding()
	{
		ED lEnding = Root<ED>("ED");
		lEnding.mBG = Button(lEnding, "mBG", lEnding, "OnPressed").gameObject;
	}

	// The opening demo on its own stage: its camera, a fighter of the default parts and three sounds.
	private static void BuildOpening()
	{
		OP lOpening = Root<OP>("OP");
		lOpening.mPlayer = Child<PlayerManager>(lOpening.gameObject, "mPlayer");
		lOpening.mAudioSource = new AudioSource[3];
		for (int i = 0; i < lOpening.mAudioSource.Length; i++) {
			lOpening.mAudioSource[i] = Child<AudioSource>(lOpening.gameObject, "SE" + i);
		}
	}

	private static UIButton Button(Component iOwner, string iName, MonoBehaviour iScript, string iMethod)
	{
		UIButton lButton = Child<UIButton>(iOwner.gameObject, iName);
		lButton.scriptWithMethodToInvoke = iScript;
		lButton.methodToInvoke = iMethod ?? "";
		return lButton;
	}

	// A mission button prefab: its stage number, boss face, stars and NEW icon; a press goes up to the container.
	private static GameObject MissionButtonPrefab(string iName)
	{
		GameObject lPrefab = (GameObject)Resources.Load("prefab/" + iName);
		MissionButton lButton = lPrefab.AddComponent<MissionButton>();
		lPrefab.AddComponent<UIButton>();
		lPrefab.AddComponent<MissionButtonOnPress>().missionButton = lButton;
		lButton.stageText = Child<SpriteText>(lPrefab, "stageText");
		lButton.bossImage = Child<UIButton>(lPrefab, "bossImage").gameObject;
		lButton.bossImage.AddComponent<Renderer>();
		Component lStars = Node(lPrefab.transform, "starContainer");
		lButton.starContainerObject = lStars.gameObject;
		lButton.star1Object = Node(lStars, "star1").gameObject;
		lButton.star2Object = Node(lStars, "star2").gameObject;
		lButton.star3Object = Node(lStars, "star3").gameObject;
		lButton.newObject = Child<Animation>(lPrefab, "newIcon").gameObject;
		return lPrefab;
	}

	// A dropped part's icon on the stage-clear and dropped-parts windows.
	private static GameObject EnemyPartsPrefab()
	{
		GameObject lPrefab = (GameObject)Resources.Load("prefab/enemyPartsImagePrefab");
		BattleEnemyParts lParts = lPrefab.AddComponent<BattleEnemyParts>();
		lParts.dropUsedPopupObject = Child<Animation>(lPrefab, "dropUsedPopupObject").gameObject;
		lParts.dropUsedText = Child<SpriteText>(lParts.dropUsedPopupObject, "dropUsedText");
		return lPrefab;
	}

	private static PlayerManager Fighter(GameObject iParent, string iName)
	{
		PlayerManager lPlayer = Child<PlayerManager>(iParent, iName);
		lPlayer.mModel = new GameObject("Model");
		lPlayer.mModel.transform.parent = lPlayer.transform;
		// the high and middle targets one hit box (1.2 high) apart
		lPlayer.mParts = new Transform[] { Point(lPlayer, "High", 1.8f), Point(lPlayer, "Middle", 0.6f) };
		lPlayer.HitEffectPoint = new Transform[] { Point(lPlayer, "HitHigh", 1.8f), Point(lPlayer, "HitMiddle", 0.6f) };
		lPlayer.mHitEffect = new GameObject[9];
		for (int i = 0; i < lPlayer.mHitEffect.Length; i++) {
			lPlayer.mHitEffect[i] = new GameObject("HitEffect" + i);
			lPlayer.mHitEffect[i].transform.parent = lPlayer.transform;
		}
		return lPlayer;
	}

	private static Transform Point(PlayerManager iPlayer, string iName, float iHeight)
	{
		Transform lPoint = new GameObject(iName).transform;
		lPoint.parent = iPlayer.transform;
		lPoint.localPosition = new Vector3(0, iHeight, 0);
		return lPoint;
	}

}
