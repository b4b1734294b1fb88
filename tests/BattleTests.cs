using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class BattleTests
{
	private const string MISSIONS = "GUI/MissionSelectMenu/MissionControlContainer/MissionButtonContainer";
	/// <summary>
	/// Ends in "/" so that a button name can be appended directly.
	/// </summary>
	private const string HUD = "MenuManager/GameInfo/GameInfo/";
	/// <summary>
	/// A count is appended after the trailing space, as in "hold 100 90 30".
	/// </summary>
	private const string HOLD_GUARD = "hold 100 90 ";
	private const string START = "tap GUI/BattleStartWindow2/ScreenTapButton";

	// A boot with these saved values ("Key=1", "Key=text"); the policy is accepted, the tutorial finished unless given.
	private static GameSession Boot(params string[] iPrefs)
	{
		GameSession lGame = new GameSession();
		// These defaults go in before SetPrefs, so a given "TutorialStatus=0" replaces the 4. The
		// boot ends on the mission select page.
		PlayerPrefs.SetInt("policyok", 1);
		PlayerPrefs.SetInt("TutorialStatus", 4);
		GameSession.SetPrefs(iPrefs);
		lGame.Run("wait 30", "tap GUI/StartMenu/StartButton", "wait 30", "tap GUI/MainMenu/MissionButton", "wait 30");
		return lGame;
	}

	/// <summary>
	/// Looked up on every use, so each session's own GameSystem is found.
	/// </summary>
	private static GameSystem Battle { get { return EL_Singleton<GameSystem>.GetInstance(); } }
	private static GameData Data { get { return EL_Singleton<GameData>.GetInstance(); } }

	private static bool IsOpen(string iMenu)
	{
		return GUIManager.GetMenu(iMenu).IsOpen();
	}

	// The mission button at this place of the page, pressed as the runner's tap presses a button.
	private static void PressMission(int iIndex)
	{
		// Presses the button directly instead of tapping it. The 15 frames let the press take
		// effect before the caller checks anything.
		GameObject.Find(MISSIONS).transform.GetChild(iIndex).GetComponent<UIButton>().Press();
		Host.Step(15);
	}

	// Pays with a coin for the mission at that place, taps the start window and waits for "ACTION".
	private static void StartMission(GameSession iGame, int iIndex)
	{
		PressMission(iIndex);
		iGame.Run("tap GUI/UseCoinFortBattleWindow/OKButtonCoin", "wait 10", START);
		UntilFight();
	}

	private static void UntilFight()
	{
		// Waits for mode 1 or 5, which the tests treat as the fight running. The 400-frame cap
		// stops a stuck game from hanging the test; the next assert then fails instead.
		for (int i = 0; i < 400 && Battle.GetMode() != 1 && Battle.GetMode() != 5; i++) {
			Host.Step();
		}
	}

	private static void Until(Func<bool> iDone, int iFrames)
	{
		// Runs at most iFrames frames and never fails by itself. A timeout only shows in the
		// caller's next assert.
		for (int i = 0; i < iFrames && !iDone(); i++) {
			Host.Step();
		}
	}

	// Where the rival's high (0) or middle (1) part is on the screen, moved by world units.
	private static Vector3 Pixel(int iPart, float iDx = 0, float iDy = 0)
	{
		// The offsets are in world units along x and y. WorldToScreenPoint turns the point into
		// pixels; the z it gives is not used by Touch.
		Vector3 lPoint = Battle.mPlayer2.mParts[iPart].position + new Vector3(iDx, iDy, 0);
		return Battle.mCamera.WorldToScreenPoint(lPoint);
	}

	private static string Touch(int iPart, float iDx = 0, float iDy = 0)
	{
		Vector3 lPixel = Pixel(iPart, iDx, iDy);
		// F0 rounds to whole pixels, e.g. 412.6 gives "413".
		return string.Format("touch {0:F0} {1:F0}", lPixel.x, lPixel.y);
	}

	private static string Swipe(int iPart, float iLength)
	{
		// The swipe is horizontal and centred on the part. A length of 2.5 runs from x-1.25 to
		// x+1.25 in world units.
		Vector3 lFrom = Pixel(iPart, -iLength / 2), lTo = Pixel(iPart, iLength / 2);
		return string.Format("swipe {0:F0} {1:F0} {2:F0} {3:F0}", lFrom.x, lFrom.y, lTo.x, lTo.y);
	}

	// With the debug menu's super power a touch that lands knocks the rival out.
	private static void WinFight(GameSession iGame)
	{
		UntilFight();
		Data.isSuperPower = true;
		// Touches alternate between the high and the middle part. At most 20 are made, and the
		// loop stops once the rival's HP reaches 0.
		for (int i = 0; i < 20 && Battle.mPlayer2.GetHp() > 0; i++) {
			iGame.Run(Touch(i % 2));
		}
		Until(() => Battle.GetMode() == 0 || Battle.IsOnPause(), 400);
		Host.Step(10);
		// The flag is switched off again so that later fights in the same test are not won by it.
		Data.isSuperPower = false;
	}

	// With the debug menu's damage-self, the pause button knocks the player out (and a second press resumes).
	private static void LoseFight(GameSession iGame)
	{
		UntilFight();
		Data.isDamageSelf = true;
		// The first press knocks the player out through damage-self; the second one resumes.
		iGame.Run("tap " + HUD + "PauseButton", "tap " + HUD + "PauseButton");
		Until(() => Battle.GetMode() == 0 || Battle.IsOnPause(), 400);
		Host.Step(10);
		Data.isDamageSelf = false;
	}

	// From a won battle's window (the dropped part, or all parts owned) to the next enemy's fight.
	private static void NextEnemy(GameSession iGame)
	{
		iGame.Run("tap GUI/BattleResultWindow/NextButton", "tap GUI/ItemUsedWindow/OKButton", START);
		UntilFight();
	}

	private static GameObject Child(GameObject iParent, string iName)
	{
		// Looks only at direct children and returns the first name match, or null.
		foreach (Transform lChild in iParent.transform) {
			if (lChild.name == iName) {
				return lChild.gameObject;
			}
		}
		return null;
	}

	// J12: the stage marks by the saved status, paging, a locked stage refused, an open one paid and started.
	[Fact]
	public void MissionSelectShowsTheStagesAndAPaidStageStarts()
	{
		// Stage 0 is cleared with two stars and stage 1 is open but not played. Stages with no
		// saved status stay locked.
		using (GameSession lGame = Boot("StageStatus_S0000=2", "StageStar_S0000=2", "StageClear_S0000=1", "StageStatus_S0001=1")) {
			Transform lPage = GameObject.Find(MISSIONS).transform;
			MissionButton lCleared = lPage.GetChild(0).GetComponent<MissionButton>();
			MissionButton lNew = lPage.GetChild(1).GetComponent<MissionButton>();
			MissionButton lLocked = lPage.GetChild(2).GetComponent<MissionButton>();
			Assert.True(lCleared.star2Object.activeInHierarchy && !lCleared.star3Object.activeInHierarchy);
			Assert.True(lNew.newObject.activeInHierarchy && !lNew.starContainerObject.activeInHierarchy);
			// A locked stage's boss image is darkened: its red channel is 0.
			Assert.Equal(0f, lLocked.bossImage.GetComponent<UIButton>().Color.r);
			Assert.Equal("P_head0002", lLocked.bossImage.GetComponent<Renderer>().material.mainTexture.name);
			Assert.Equal("missionButtonPrefabMidBoss(Clone)", lPage.GetChild(4).name);
			Assert.Equal("missionButtonPrefabBigBoss(Clone)", lPage.GetChild(9).name);

			// The list has two pages. The swipe from right to left on page 2 brings page 1 back.
			Assert.Contains("stagePageText: 2/2", lGame.Run("tap GUI/MissionSelectMenu/NextButton", "screen"));
			Assert.Contains("stagePageText: 1/2", lGame.Run("swipe 600 240 300 240", "screen"));
			// A locked stage opens no payment window.
			PressMission(2);
			Assert.False(IsOpen("UseCoinFortBattleWindow"));

			PressMission(1);
			// The text shows the coins before and after paying: the default 5 becomes 4.
			Assert.Contains("coinText: Coins: 5 -> 4", lGame.Run("screen"));
			string lScreen = lGame.Run("tap GUI/UseCoinFortBattleWindow/OKButtonCoin", "screen");
			Assert.Equal(4, PlayerPrefs.GetInt("Coin"));
			// Paying turns the stage's status from 1 into 2.
			Assert.Equal(2, PlayerPrefs.GetInt("StageStatus_S0001"));
			Assert.Contains("open: BattleStartWindow2\n", lScreen);
			Assert.Contains("StageTitleText: V.S. " + GameData.currentEnemyData.getName() + "\n", lScreen);
			EnemyData[] lEnemies = EnemySelectLogic.getInstance().getStageEnemyArray();
			Menu_BattleStartMenu2 lStart = (Menu_BattleStartMenu2)GUIManager.GetMenu("BattleStartWindow2");
			for (int i = 0; i < 3; i++) {
				Assert.Equal(lEnemies[i].headparts_id, lStart.enemyFaceImages[i].GetComponent<Renderer>().material.mainTexture.name);
				Assert.False(lStart.defeatIcons[i].activeSelf);
			}
			Assert.Equal("E0008", lEnemies[2].id);
			Assert.False(lStart.rareIcons[2].activeSelf);
		}
	}

	// J12: how the stage is paid for: coin, BP, nothing while the tutorial runs, or the message.
	[Theory]
	[InlineData(4, 1, 0, "OKButtonCoin", 0, 0, null)]
	[InlineData(4, 0, 10, "OKButtonBP", 0, 0, null)]
	[InlineData(4, 0, 10, "OKButtonCoin", 0, 10, "Not enough coins.")]
	[InlineData(4, 1, 9, "OKButtonBP", 1, 9, "Not enough BP.")]
	[InlineData(0, 0, 0, "OKButtonCoin", 0, 0, null)]
	public void AStageCostsACoinOrBPOutsideTheTutorial(int iTutorial, int iCoin, int iBP, string iButton, int iCoinAfter, int iBPAfter, string iMessage)
	{
		// The columns are: tutorial status, coins, BP, button, coins after, BP after, message. The
		// BP rows show a price of 10 BP: 10 becomes 0, while 9 is refused. With tutorial status 0
		// the stage starts with nothing paid.
		using (GameSession lGame = Boot("TutorialStatus=" + iTutorial, "StageStatus_S0001=1", "Coin=" + iCoin, "BP=" + iBP)) {
			PressMission(1);
			string lScreen = lGame.Run("tap GUI/UseCoinFortBattleWindow/" + iButton, "screen");
			Assert.Equal(iMessage == null, IsOpen("BattleStartWindow2"));
			Assert.Equal(iCoinAfter, GameData.GetCoin());
			Assert.Equal(iBPAfter, GameData.GetBP());
			if (iMessage != null) {
				Assert.Contains("descText: " + iMessage, lScreen);
			}
		}
	}

	// J13: the first boot plays the opening demo to its end (a touch does not cut it), a later boot ends it at a touch.
	[Fact]
	public void TheOpeningPlaysOnceAndALaterBootSkipsItWithATouch()
	{
		// A unique temp file lets both sessions share the saved prefs without touching other
		// tests. The finally deletes it even when an assert fails.
		string lPrefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		try {
			using (GameSession lGame = new GameSession(lPrefs)) {
				OP lOpening = Resources.FindObjectsOfTypeAll<OP>()[0];
				// This touch, in the first boot, must not cut the demo.
				lGame.Run("wait 60", "touch 400 240");
				Until(() => lOpening.mPlayer.gameObject.activeSelf, 300);
				Assert.NotNull(Child(lOpening.mPlayer.mModel, "sword(Clone)"));
				// Assert.NotNull and Assert.Null check the reference only. The == overload is what
				// sees a destroyed object as null.
				Assert.True(lOpening != null);
				Until(() => lOpening == null, 100);
				Assert.True(lOpening == null);
				Assert.Contains("open: PolicyDialog\n", lGame.Run("tap GUI/StartMenu/StartButton", "screen"));
			}
			using (GameSession lGame = new GameSession(lPrefs)) {
				OP lOpening = Resources.FindObjectsOfTypeAll<OP>()[0];
				lGame.Run("wait 30");
				Assert.True(lOpening != null);
				lGame.Run("touch 400 240");
				Assert.True(lOpening == null);
			}
		} finally {
			File.Delete(lPrefs);
		}
	}

	// J14: the special waits for a full gauge; a touch on the rival's high part is a light cut there, a swipe over its
	// middle a strong one; the guard button held guards (its gauge drains, then regrows), the back-step button steps
	// back; a knock-out at full HP ends the fight with "excellent" and the won marker; the HUD shows the time.
	[Fact]
	public void TouchesAttackTheHudGuardsAndStepsAndAKnockOutWinsTheFight()
	{
		using (GameSession lGame = Boot()) {
			StartMission(lGame, 0);
			lGame.Run("tap " + HUD + "SpecialButton");
			// The gauge is not full yet, so the special button must leave the mode at 1.
			Assert.Equal(1, Battle.GetMode());
			GameObject[] lEffects = Battle.mPlayer2.mHitEffect;
			lGame.Run(Touch(0), "wait 20");
			Assert.True(lEffects[0].activeSelf && !lEffects[1].activeSelf);
			Assert.Equal("HitHigh", lEffects[0].transform.parent.name);
			lGame.Run(Swipe(1, 2.5f), "wait 30");
			Assert.True(lEffects[1].activeSelf);
			Assert.Equal("HitMiddle", lEffects[1].transform.parent.name);

			PlayerManager lPlayer = Battle.mPlayer1;
			lGame.Run(HOLD_GUARD + "30");
			// Thirty frames of guarding drain at least 10 from the gauge but do not empty it. The
			// following 60 frames refill it to the maximum.
			Assert.InRange(lPlayer.GetGuardGauge(), 1, lPlayer.GetMaxGuardGauge() - 10);
			lGame.Run("wait 60");
			Assert.Equal(lPlayer.GetMaxGuardGauge(), lPlayer.GetGuardGauge());
			float lX = lPlayer.transform.position.x;
			lGame.Run("tap " + HUD + "BSButton");
			// The back step must move the player more than 1.5 world units to the left.
			Assert.True(lPlayer.transform.position.x < lX - 1.5f);
			Assert.Contains("GameInfo/GameTime: [#2f0202]", lGame.Run("screen"));

			WinFight(lGame);
			Assert.NotNull(Child(Battle.gameObject, "excellent(Clone)"));
			Assert.True(GameObject.Find(HUD + "P1_Won/Won").activeSelf);
			Assert.False(GameObject.Find(HUD + "P2_Won/Won").activeSelf);
		}
	}

	// J15: the first fight is the battle tutorial: each page or action moves it on, the rival stays passive and the
	// clock stands; the fights then end by knock-out, the stage is cleared and the tutorial goes back to the main menu.
	[Fact]
	public void TheBattleTutorialTakesEachStepByItsActionAndReturnsToTheMainMenu()
	{
		using (GameSession lGame = Boot("TutorialStatus=0")) {
			PressMission(0);
			lGame.Run(START);
			UntilFight();
			BattleTutorial lTutorial = Battle.mTuto;
			// The order matters: step i is taken when the tutorial is in mode i. After the ninth
			// step it stands at MODE_SPECIAL.
			string[][] lSteps = {
				new[] { "tap GameSystem/BattleTutorial/mPage1" }, new[] { Touch(0), "wait 20" }, new[] { Swipe(0, 2.5f), "wait 50" },
				new[] { Touch(1), "wait 30" }, new[] { Swipe(1, 2.5f), "wait 40" }, new[] { "tap GameSystem/BattleTutorial/mBg" },
				new[] { "tap " + HUD + "BSButton" }, new[] { HOLD_GUARD + "10" }, new[] { "tap GameSystem/BattleTutorial/mBg" },
			};
			for (int i = 0; i < lSteps.Length; i++) {
				Assert.Equal(i, lTutorial.GetMode());
				lGame.Run(lSteps[i]);
			}
			Assert.Equal(BattleTutorial.MODE_SPECIAL, lTutorial.GetMode());
			lGame.Run("tap " + HUD + "SpecialButton");
			// While the special plays the mode is 6; it then goes to 5.
			Until(() => Battle.GetMode() != 6, 100);
			Assert.Equal(5, Battle.GetMode());
			Until(() => lTutorial.GetMode() == BattleTutorial.MODE_END, 600);
			UntilFight();
			Assert.Contains("mText1: That is all! Now beat the enemy!", lGame.Run("screen"));
			lGame.Run("tap GameSystem/BattleTutorial/mBg", "tap GameSystem/BattleTutorial/mBg");
			Assert.Equal(BattleTutorial.MODE_PLAY, lTutorial.GetMode());
			// Up to 30 strong cuts end the fight. Full HP and a clock still at 60 show that the
			// rival stayed passive and the clock stood.
			for (int i = 0; i < 30 && !Battle.IsOnPause(); i++) {
				UntilFight();
				lGame.Run(Swipe(0, 2.5f), "wait 40");
			}
			Assert.Equal(Battle.mPlayer1.GetMaxHp(), Battle.mPlayer1.GetHp());
			Assert.Contains("GameTime: [#2f0202]60", lGame.Run("screen"));
			Assert.Equal(1, PlayerPrefs.GetInt("StageClear_S0000"));

			lGame.Run("tap GUI/BattleResultWindow/NextButton", "tap GUI/StageClearWindow/ScreenTapButton");
			Assert.True(IsOpen("MainMenu"));
			Assert.Equal(1, PlayerPrefs.GetInt("WeaponData_Wknife00"));
			Assert.Equal(0, GameData.GetTutorialStatus());
		}
	}

	// J16: the pause menu by button or back key: a boost used from it (saved), then the HUD's drop button (saved) and
	// boost button (now the special, without end); the dropped-parts list, buying (unpaid: nothing), resume, give up.
	[Fact]
	public void ItemsAndThePauseMenuWorkInAFight()
	{
		using (GameSession lGame = Boot("Boost=2", "Drop=1")) {
			StartMission(lGame, 0);
			lGame.Run("tap " + HUD + "PauseButton", "tap GUI/PauseMenu/BoostUse");
			Assert.True(Battle.IsOnPause());
			Assert.Contains("descText: Booster activated!", lGame.Run("tap GUI/AlertWindow/OKButton", "screen"));
			Assert.Equal(1, PlayerPrefs.GetInt("Boost"));
			lGame.Run("tap GUI/ItemUsedWindow/OKButton", "tap GUI/PauseMenu/BackButton");
			Assert.False(Battle.IsOnPause());

			lGame.Run("tap " + HUD + "DropButton", "tap " + HUD + "BoostButton");
			Assert.Equal(0, PlayerPrefs.GetInt("Drop"));
			Assert.True(GameData.getIsDropUsed());
			Assert.Equal(6, Battle.GetMode());
			UntilFight();
			Assert.Equal(100, Battle.mPlayer1.GetEx());
			Assert.Equal(1, GameData.GetBoost());

			lGame.Run("key escape", "tap GUI/PauseMenu/PartsListButton");
			Assert.Contains("noneText: No parts dropped.", lGame.Run("screen"));
			lGame.Run("tap GUI/DroppedItemListWindow/ScreenTapButton", "tap GUI/PauseMenu/PartsListButton", "key escape");
			Assert.StartsWith("open: PauseMenu\n", lGame.Run("screen"));
			lGame.Run("tap GUI/PauseMenu/BoostBuy", "tap GUI/ItemBuyWindow/ShopItem1");
			Assert.Equal(1, GameData.GetBoost());
			lGame.Run("tap GUI/CommonDialog/OKButton", "tap GUI/PauseMenu/GiveUpButton", "tap GUI/AlertWindow/OKButton");
			Assert.True(IsOpen("MainMenu"));
			Assert.False(IsOpen("PauseMenu"));
		}
	}

	// J17: won and lost is a draw, so a third fight follows; two wins beat an enemy and the next one comes; the last
	// one beaten clears the stage, saved, and opens the next stage on the list, saved with its page.
	[Fact]
	public void ADrawGoesToAThirdFightAndBeatingTheLastEnemyClearsTheStage()
	{
		using (GameSession lGame = Boot("StageStatus_S0010=1")) {
			// Stage S0010 is the first button on the second page.
			lGame.Run("tap GUI/MissionSelectMenu/NextButton");
			StartMission(lGame, 0);
			WinFight(lGame);
			LoseFight(lGame);
			Assert.False(Battle.IsOnPause());
			UntilFight();
			// One win and one loss give a third fight; crntFight counts from 0, so it is 2.
			Assert.Equal(2, Data.crntFight);
			WinFight(lGame);
			lGame.Run("tap GUI/BattleResultWindow/NextButton");
			Menu_BattleStartMenu2 lStart = (Menu_BattleStartMenu2)GUIManager.GetMenu("BattleStartWindow2");
			Assert.True(lStart.defeatIcons[0].activeSelf && !lStart.defeatIcons[1].activeSelf);
			NextEnemy(lGame);
			Assert.Equal(1, Data.crntBattle);
			Assert.False(GameObject.Find(HUD + "P1_Won/Won").activeSelf);
			WinFight(lGame);
			WinFight(lGame);
			NextEnemy(lGame);
			WinFight(lGame);
			// The clear is saved only after the very last fight of the stage.
			Assert.Equal(0, PlayerPrefs.GetInt("StageClear_S0010"));
			WinFight(lGame);
			Until(() => Battle.IsOnPause(), 200);
			Assert.Equal(1, PlayerPrefs.GetInt("StageClear_S0010"));
			Assert.Equal(1, PlayerPrefs.GetInt("StageStatus_S0011"));
			// The saved page counts from 0, so 1 is the second page.
			Assert.Equal(1, PlayerPrefs.GetInt("StageListCurrentPage"));
		}
	}

	// J18: the beaten enemy's one part the player lacks drops: its name, stats and defence grades; "Next" goes on.
	[Fact]
	public void TheBattleResultShowsTheDroppedPart()
	{
		// The body part is already owned, so the drop is the head.
		using (GameSession lGame = Boot("BodyParts_P_body0001=2")) {
			StartMission(lGame, 0);
			WinFight(lGame);
			WinFight(lGame);
			string lScreen = lGame.Run("screen");
			Assert.Contains("open: BattleResultWindow\n", lScreen);
			Assert.Contains("partsDataNameText: Scout Head\n", lScreen);
			Assert.Contains("hpText: HP 110\n", lScreen);
			Assert.Contains("defText: DEF 12\n", lScreen);
			Assert.Contains("barrierText: BAR 55\n", lScreen);
			Menu_BattleResultMenu lResult = (Menu_BattleResultMenu)GUIManager.GetMenu("BattleResultWindow");
			Assert.True(lResult.slashDef.gradeBObject.activeInHierarchy && lResult.bluntDef.gradeCObject.activeInHierarchy);
			Assert.False(lResult.weaponTypeDisp.gameObject.activeInHierarchy);
			Assert.Contains("open: StageClearWindow\n", lGame.Run("tap GUI/BattleResultWindow/NextButton", "screen"));
		}
	}

	// J18: a dropped weapon shows its weapon type in place of the grades, also after a part.
	[Fact]
	public void TheBattleResultShowsAWeaponsTypeAfterAPart()
	{
		using (GameSession lGame = Boot()) {
			StartMission(lGame, 0);
			// Opening the window with a part first and then a weapon checks that the grades shown
			// for the part are hidden again. The wait of one frame lets the first opening draw.
			Data.setDroppedItem("P_head0001");
			GUIManager.OpenMenu("BattleResultWindow", null, false, false);
			lGame.Run("wait 1");
			GUIManager.CloseMenu("BattleResultWindow", null, false, false);
			Data.setDroppedItem("Wknife00");
			GUIManager.OpenMenu("BattleResultWindow", null, false, false);
			string lScreen = lGame.Run("screen");
			Assert.Contains("typeSlashTxt: Slash\n", lScreen);
			Assert.DoesNotContain("typeBluntTxt", lScreen);
			Assert.False(((Menu_BattleResultMenu)GUIManager.GetMenu("BattleResultWindow")).slashDef.gameObject.activeInHierarchy);
		}
	}

	// J19: a stage won without a continue and at full HP gets three stars, saved; every dropped part and the stage's
	// special part are saved as NEW; a tap goes on to the after-battle slot.
	[Fact]
	public void TheStageClearSavesStarsAndPartsThenGoesToTheSlot()
	{
		using (GameSession lGame = Boot("StageStatus_S0004=1")) {
			StartMission(lGame, 4);
			// There are three enemies, each beaten by two wins. There is no NextEnemy after the
			// third.
			for (int i = 0; i < 3; i++) {
				WinFight(lGame);
				WinFight(lGame);
				if (i < 2) {
					NextEnemy(lGame);
				}
			}
			List<string> lDropped = new List<string>(Data.droppedPartsIdList);
			lGame.Run("tap GUI/BattleResultWindow/NextButton", "tap GUI/ItemUsedWindow/OKButton");
			Assert.True(IsOpen("StageClearWindow"));
			Assert.Equal(3, PlayerPrefs.GetInt("StageStar_S0004"));
			Assert.Equal(1, PlayerPrefs.GetInt("HeadParts_P_head0005"));
			Assert.NotEmpty(lDropped);
			foreach (string lPart in lDropped) {
				Assert.Equal(1, GameData.loadPartsStatusFromSaved(BattleLogic.detectPartsDataFromPartsId(lPart)));
			}
			lGame.Run("tap GUI/StageClearWindow/ScreenTapButton");
			Assert.True(IsOpen("SlotWindow"));
		}
	}

	// J20: a lost battle offers to continue: a coin (asked, saved) or BP (saved) replays the same enemy from fight one;
	// without coins the buy button shows and the coin button alerts; giving up, confirmed, goes to the main menu.
	[Fact]
	public void AContinueReplaysTheSameEnemyForACoinOrBPOrGivesUp()
	{
		using (GameSession lGame = Boot("StageStatus_S0001=1", "Coin=2", "BP=10")) {
			StartMission(lGame, 1);
			EnemyData lEnemy = GameData.currentEnemyData;
			LoseFight(lGame);
			LoseFight(lGame);
			Menu_ContinueMenu lContinue = (Menu_ContinueMenu)GUIManager.GetMenu("ContinueWindow");
			Assert.True(lContinue.IsOpen());
			Assert.False(lContinue.buyButtonObject.activeInHierarchy);
			// The coin continue asks for confirmation. Coins go from 2, less 1 for the stage, less
			// 1 for the continue, to 0.
			lGame.Run("tap GUI/ContinueWindow/UseButton", "tap GUI/AlertWindow/OKButton");
			Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
			Assert.True(IsOpen("BattleStartWindow2"));
			Assert.Same(lEnemy, GameData.currentEnemyData);
			Assert.Equal(0, Data.crntFight);
			Assert.False(GameObject.Find(HUD + "P2_Won/Won").activeSelf);

			lGame.Run(START);
			LoseFight(lGame);
			LoseFight(lGame);
			Assert.True(lContinue.buyButtonObject.activeInHierarchy);
			Assert.Contains("titleText: No Coins\n", lGame.Run("tap GUI/ContinueWindow/UseButton", "screen"));
			lGame.Run("tap GUI/AlertWindow/CancelButton", "tap GUI/ContinueWindow/BuyButton");
			Assert.True(IsOpen("ItemBuyWindow"));
			lGame.Run("tap GUI/ItemBuyWindow/BackButton", "tap GUI/ContinueWindow/BPButton");
			// The 10 BP go to the continue, which leaves 0 for the third loss, hence "Not enough
			// BP.".
			Assert.Equal(0, PlayerPrefs.GetInt("BP"));
			Assert.True(IsOpen("BattleStartWindow2"));

			lGame.Run(START);
			LoseFight(lGame);
			LoseFight(lGame);
			Assert.Contains("descText: Not enough BP.\n", lGame.Run("tap GUI/ContinueWindow/BPButton", "screen"));
			lGame.Run("tap GUI/CommonDialog/OKButton", "tap GUI/ContinueWindow/GiveUpButton", "tap GUI/ContinueConfirmWindow/GiveUpYesButton");
			Assert.True(IsOpen("MainMenu"));
			Assert.False(IsOpen("ContinueWindow"));
		}
	}

	// J21: beating the last stage shows the ending; its button closes it.
	[Fact]
	public void ClearingTheLastStageShowsTheEndingAndItsButtonClosesIt()
	{
		// The last stage, S0011, is the second button on the second page.
		using (GameSession lGame = Boot("StageStatus_S0010=2", "StageStatus_S0011=1", "StageListCurrentPage=1")) {
			StartMission(lGame, 1);
			ED lEnding = EL_Singleton<ED>.GetInstance();
			for (int i = 0; i < 3; i++) {
				Assert.False(lEnding.mThank.activeInHierarchy);
				WinFight(lGame);
				WinFight(lGame);
				if (i < 2) {
					NextEnemy(lGame);
				}
			}
			Assert.True(lEnding.mBG.activeInHierarchy && lEnding.mThank.activeInHierarchy);
			lGame.Run("tap ED/mBG");
			Assert.False(lEnding.gameObject.activeInHierarchy);
		}
	}

	// J22: after a stage clear the main menu checks the achievements: the third stage cleared is kept in PlayerPrefs,
	// and reported only when signed in.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AClearedStageIsAnAchievementReportedOnlyWhenSignedIn(bool iSignedIn)
	{
		using (GameSession lGame = Boot("StageStatus_S0002=1")) {
			Host.SocialAuthenticated = iSignedIn;
			StartMission(lGame, 2);
			for (int i = 0; i < 3; i++) {
				WinFight(lGame);
				WinFight(lGame);
				NextEnemy(lGame);
			}
			// The wait of 300 frames gives the slot time to finish before its OK button.
			lGame.Run("tap GUI/StageClearWindow/ScreenTapButton", "wait 300", "tap GUI/SlotWindow/OKButton");
			Assert.True(IsOpen("MainMenu"));
			Assert.Equal(1, PlayerPrefs.GetInt("Achievement_" + AchievementDefine.STAGE_CLEAR_003));
			Assert.Equal(0, PlayerPrefs.GetInt("Achievement_" + AchievementDefine.STAGE_CLEAR_010));
			Assert.Equal(iSignedIn, Host.ReportedAchievements.ContainsKey(AchievementDefine.STAGE_CLEAR_003));
		}
	}

	// The hit boxes: a touch within 1.5 across and 0.6 up or down of a part is a light attack there, a drag longer
	// than 1.5 over it a strong one; a shorter drag is a touch where it ends; elsewhere nothing. (effect -1: no hit)
	[Theory]
	[InlineData(0, 0f, 0f, 0f, 0)]
	[InlineData(1, 0f, 0f, 0f, 0)]
	[InlineData(0, 1.7f, 0f, 0f, -1)]
	[InlineData(0, 0f, 0.7f, 0f, -1)]
	[InlineData(0, 0f, 0f, 2.5f, 1)]
	[InlineData(1, 0f, 0f, 2.5f, 1)]
	[InlineData(1, 0f, 0f, 1.2f, 0)]
	public void ATouchOrDragOnAPartAttacksItLightOrStrong(int iPart, float iDx, float iDy, float iDrag, int iEffect)
	{
		using (GameSession lGame = Boot()) {
			StartMission(lGame, 0);
			GameObject[] lEffects = Battle.mPlayer2.mHitEffect;
			int lHp = Battle.mPlayer2.GetHp();
			// In the drag row with 1.2, the drag is shorter than 1.5, so it counts as a touch
			// where it ends: 0.6 right of the middle part, inside its 1.5. The 1.7 across and 0.7
			// up rows fall outside the box.
			lGame.Run(iDrag > 0 ? Swipe(iPart, iDrag) : Touch(iPart, iDx, iDy), "wait 30");
			// A miss leaves the rival's HP unchanged, and a hit must change it.
			Assert.Equal(iEffect < 0, lHp == Battle.mPlayer2.GetHp());
			if (iEffect >= 0) {
				Assert.True(lEffects[iEffect].activeSelf && !lEffects[1 - iEffect].activeSelf);
				Assert.Same(Battle.mPlayer2.HitEffectPoint[iPart], lEffects[iEffect].transform.parent);
			}
		}
	}

	// Damage types: (atk - def/2) x the art's % x the rival's slash or blunt defence % (here 97 and 102); a "depend"
	// art (the big sword's) takes the attacker's weapon attribute.
	[Theory]
	[InlineData("Long00", 52)]
	[InlineData("Hammer00", 82)]
	[InlineData("Great00", 74)]
	public void ALightHighHitDamagesByTheArtAndTheRivalsSlashOrBluntDefence(string iWeapon, int iDamage)
	{
		using (GameSession lGame = Boot("PlayerStatus_0_Weapon=" + iWeapon)) {
			StartMission(lGame, 0);
			int lHp = Battle.mPlayer2.GetHp();
			lGame.Run(Touch(0), "wait 30");
			Assert.Equal(iDamage, lHp - Battle.mPlayer2.GetHp());
		}
	}

	// A guarded hit wears the guard gauge, not HP, and stuns for its frames; a worn-out gauge breaks the guard:
	// dizzy for 90 frames, the gauge refilled. A hit takes HP and fills both EX gauges (the taker's twice as fast).
	[Fact]
	public void AGuardedHitWearsTheGaugeAndAGuardBreakDizzies()
	{
		using (GameSession lGame = Boot()) {
			StartMission(lGame, 0);
			PlayerManager lRival = Battle.mPlayer2;
			int lHp = lRival.GetHp(), lMax = lRival.GetMaxGuardGauge();
			lRival.SetGuard(ArtData.up);
			// A 40-point guarded hit leaves lMax - 40 on the gauge and stuns for 8 frames. So
			// after 9 frames the rival is idle.
			lRival.AddGuard(40, 8, ArtData.up);
			Assert.Equal(Consts.STATE_GUARD_SUCCESS, lRival.GetState());
			Assert.Equal(lMax - 40, lRival.GetGuardGauge());
			Assert.Equal(lHp, lRival.GetHp());
			lGame.Run("wait 9");
			Assert.Equal(Consts.STATE_IDLE, lRival.GetState());

			// A hit as large as the whole gauge empties it: the guard breaks and the gauge is
			// refilled.
			lRival.AddGuard(lMax, 8, ArtData.up);
			Assert.Equal(Consts.STATE_CRASH, lRival.GetState());
			Assert.Equal(lMax, lRival.GetGuardGauge());
			// Crash is still on at 85 frames and gone by 91, so its end lies in that window.
			lGame.Run("wait 85");
			Assert.Equal(Consts.STATE_CRASH, lRival.GetState());
			lGame.Run("wait 6");
			Assert.Equal(Consts.STATE_IDLE, lRival.GetState());

			// Both EX values are integer shares of max HP. With a max HP of 500, for example, the
			// rival gains 75*100/500 = 15 and the taker 75*200/500 = 30.
			lRival.AddDamage(100, 100, ArtData.up, 10, 10, ArtData.slash, 100);
			Assert.Equal(lHp - 75, lRival.GetHp());
			Assert.Equal(75 * 100 / lRival.GetMaxHp(), lRival.mRival.GetEx());
			Assert.Equal(75 * 200 / lRival.GetMaxHp(), lRival.GetEx());
		}
	}

	// A hit stuns short (under 15 frames: "Stun1"), long ("Stun2"), or at 999 knocks down; each ends in its time.
	[Theory]
	[InlineData(10, Consts.STATE_STUN1, 10)]
	[InlineData(20, Consts.STATE_STUN2, 20)]
	[InlineData(999, Consts.STATE_DOWN, 70)]
	public void AHitStunsOrKnocksDownForItsTime(int iStun, int iState, int iFrames)
	{
		using (GameSession lGame = Boot()) {
			StartMission(lGame, 0);
			PlayerManager lRival = Battle.mPlayer2;
			lRival.AddDamage(100, 100, ArtData.up, iStun, iStun, ArtData.slash, 100);
			// The state is checked 3 frames before its end and 1 frame after it. For a stun of 10,
			// that is still stunned at 7 and idle at 11.
			lGame.Run("wait " + (iFrames - 3));
			Assert.Equal(iState, lRival.GetState());
			lGame.Run("wait 4");
			Assert.Equal(Consts.STATE_IDLE, lRival.GetState());
		}
	}

	// How a fight ends: a knock-out by a player at full HP is "excellent", else "KO"; a knocked-out player "lose",
	// also when both are knocked out at once; at time-up the higher HP share wins ("win"), an equal one loses ("lose").
	[Theory]
	[InlineData(100, 0, true, "KO", 1)]
	[InlineData(99999, 0, false, "lose", 2)]
	[InlineData(99999, 99999, false, "lose", 2)]
	[InlineData(0, 100, false, "win", 1)]
	[InlineData(0, 0, false, "lose", 2)]
	public void AFightEndsByKnockOutOrTimeUp(int iPlayerDamage, int iRivalDamage, bool iKnockOut, string iMessage, int iResult)
	{
		using (GameSession lGame = Boot()) {
			StartMission(lGame, 0);
			if (iPlayerDamage > 0) {
				Battle.mPlayer1.AddDamage(iPlayerDamage, 100, ArtData.up, 10, 10, ArtData.slash, 100);
			}
			if (iRivalDamage > 0) {
				Battle.mPlayer2.AddDamage(iRivalDamage, 100, ArtData.up, 10, 10, ArtData.slash, 100);
			}
			Data.isSuperPower = true;
			for (int i = 0; iKnockOut && i < 20 && Battle.mPlayer2.GetHp() > 0; i++) {
				lGame.Run(Touch(i % 2));
			}
			// The 4000 frames also cover the rows that end by time-up. fightStatus[0] then holds
			// the first fight's result.
			Until(() => Data.crntFight == 1, 4000);
			Assert.NotNull(Child(Battle.gameObject, iMessage + "(Clone)"));
			Assert.Equal(iResult, Data.fightStatus[0]);
		}
	}

	// Best of three: two wins or two losses decide, one of each is a draw (a third fight).
	[Theory]
	[InlineData(1, 1, GameData.FIGHT_WON)]
	[InlineData(2, 2, GameData.FIGHT_LOST)]
	[InlineData(1, 2, GameData.FIGHT_DRAW)]
	public void TwoFightsOfThreeDecideABattle(int iFirst, int iSecond, int iResult)
	{
		using (GameSession lGame = new GameSession()) {
			lGame.Run("wait 1");
			// The third entry 0 stands for a fight not yet fought.
			Data.fightStatus = new[] { iFirst, iSecond, 0 };
			Assert.Equal(iResult, Data.GetBattleResult());
		}
	}

	// Stars: three for every fight won (two per enemy), one at full HP and half the HP kept on average (on the first
	// stage: its two fights and the average alone); two without a continue; one after a continue.
	[Theory]
	[InlineData(0, "60 60", 0, 3)]
	[InlineData(1, "100 60 60 60 60 60", 0, 3)]
	[InlineData(1, "60 60 60 60 60 60", 0, 2)]
	[InlineData(1, "100 0 100 100 100 100 100", 0, 2)]
	[InlineData(1, "100 100 100 100 100 100", 1, 1)]
	public void StarsFollowTheFightsAndContinues(int iStage, string iFights, int iContinues, int iStars)
	{
		using (GameSession lGame = Boot("StageStatus_S0001=1")) {
			StartMission(lGame, iStage);
			StageStarLogic lStars = StageStarLogic.getInstance();
			PlayerManager lPlayer = Battle.mPlayer1;
			// Each entry is the percentage of HP kept in one fight; "0" stands for a lost fight.
			foreach (string lKept in iFights.Split(' ')) {
				// init() restores the player before each fight, so every entry starts from full
				// HP.
				lPlayer.init();
				if (lKept == "0") {
					lStars.setFightLostResult();
					continue;
				}
				// the default parts take a hit's damage less 20 (half their defence 40), at 100 % defence
				int lLost = lPlayer.GetMaxHp() * (100 - int.Parse(lKept)) / 100;
				if (lLost > 0) {
					lPlayer.AddDamage(lLost + 20, 100, ArtData.up, 10, 10, ArtData.slash, 100);
				}
				lStars.setFightWonResult();
			}
			for (int i = 0; i < iContinues; i++) {
				lStars.setContinueResult();
			}
			Assert.Equal(iStars, lStars.getStar());
		}
	}

	// Drop planning: an enemy drops one part the player lacks; a weapon only once the tutorial is finished.
	[Theory]
	[InlineData(4, "HeadParts_P_head0002 BodyParts_P_body0002 ArmParts_P_arm0002 LegParts_P_leg0002", "Great00")]
	[InlineData(0, "HeadParts_P_head0002 BodyParts_P_body0002 ArmParts_P_arm0002 LegParts_P_leg0002", null)]
	[InlineData(4, "BodyParts_P_body0002 ArmParts_P_arm0002 LegParts_P_leg0002 WeaponData_Great00", "P_head0002")]
	[InlineData(4, "HeadParts_P_head0002 BodyParts_P_body0002 ArmParts_P_arm0002 LegParts_P_leg0002 WeaponData_Great00", null)]
	public void AnEnemyDropsAPartThePlayerLacks(int iTutorial, string iOwned, string iDrop)
	{
		using (GameSession lGame = Boot("TutorialStatus=" + iTutorial)) {
			foreach (string lKey in iOwned.Split(' ')) {
				// The value 2 marks an owned part or weapon.
				PlayerPrefs.SetInt(lKey, 2);
			}
			EnemyData lEnemy = EL_Singleton<EnemyDataList>.GetInstance().selectData("E0008");
			lEnemy.setEquipments(EL_Singleton<WeaponDataList>.GetInstance().getParts("Great00"));
			DropItemLogic.getInstance().chooseStageDropItems(new[] { lEnemy }, EL_Singleton<StageDataList>.GetInstance().stageArray[1]);
			AbstractPartsData lPlanned = DropItemLogic.getInstance().getDropPartsFromAllPossibilities(0);
			Assert.Equal(iDrop, lPlanned == null ? null : lPlanned.id);
		}
	}

	// Weighted draws reach every weighted entry, the last one too, and none of no weight: enemies, their weapons, dice.
	[Fact]
	public void WeightedDrawsReachEveryWeightedEntryAndNoOther()
	{
		using (GameSession lGame = new GameSession()) {
			lGame.Run("wait 1");
			// This value is static and is set before the draws below, which read it.
			GameData.TOTAL_BATTLES = 3;
			// The third enemy has weight 0, so it must never be drawn.
			EL_Singleton<EnemyEncounterList>.GetInstance().getEnemyEncounterById("EE0000").ratioArray = new[] { 1, 1, 0 };
			EL_Singleton<WeaponEncounterList>.GetInstance().selectWeaponEncounter("WE0001").ratioArray = new[] { 1, 1 };
			SortedSet<string> lDrawn = new SortedSet<string>(StringComparer.Ordinal);
			// Forty draws make a miss of a weight-1 entry out of two very unlikely: 2 x 0.5^40.
			for (int i = 0; i < 40; i++) {
				EnemySelectLogic.getInstance().chooseStageEnemies(EL_Singleton<StageDataList>.GetInstance().stageArray[1]);
				EnemyData lEnemy = EnemySelectLogic.getInstance().getStageEnemyArray()[0];
				lDrawn.Add(lEnemy.id);
				lDrawn.Add(lEnemy.weapon.id);
				// The face of weight 0 must never come up, so only "dice 1" may appear.
				lDrawn.Add("dice " + Util.dice(new[] { 0, 1 }));
			}
			Assert.Equal(new[] { "E0001", "E0002", "Long00", "Wknife00", "dice 1" }, lDrawn);
		}
	}

	// The rival's hits add its enemy attack to its weapon's: a big one knocks the player out at one hit.
	[Fact]
	public void TheRivalsHitsAddTheEnemysAttack()
	{
		using (GameSession lGame = Boot()) {
			foreach (EnemyData lEnemy in EL_Singleton<EnemyDataList>.GetInstance().dataArray) {
				// The enemy data is changed before the mission is started, so the rival chosen for
				// it uses the changed value.
				lEnemy.atk = 100000;
			}
			StartMission(lGame, 0);
			Battle.mPlayer2.SetAttack(0, 0);
			Until(() => Battle.mPlayer1.GetHp() < Battle.mPlayer1.GetMaxHp(), 100);
			Assert.Equal(0, Battle.mPlayer1.GetHp());
		}
	}

	// A map asked for takes the arena's place under the battle system.
	[Fact]
	public void SetMapPutsTheMapInTheArenasPlace()
	{
		using (GameSession lGame = new GameSession()) {
			lGame.Run("wait 1");
			GameObject lArena = Battle.mMap;
			Battle.SetMap(1);
			Assert.NotSame(lArena, Battle.mMap);
			Assert.Same(Battle.transform, Battle.mMap.transform.parent);
		}
	}

	// An encounter of one enemy gives that enemy.
	[Fact]
	public void AnEncounterOfOneEnemyGivesThatEnemy()
	{
		using (GameSession lGame = Boot("StageStatus_S0003=1")) {
			EnemyEncounter lEncounter = EL_Singleton<EnemyEncounterList>.GetInstance().getEnemyEncounterById("EE0001");
			lEncounter.enemyIdArray = new[] { "E0004" };
			lEncounter.ratioArray = new[] { 100 };
			PressMission(3);
			Assert.Contains("StageTitleText: V.S. Steel Lancer\n", lGame.Run("tap GUI/UseCoinFortBattleWindow/OKButtonCoin", "screen"));
		}
	}

	// The enemy fights by itself: it beats an idle player in two fights.
	[Fact]
	public void TheEnemyAttacksAndBeatsAnIdlePlayer()
	{
		using (GameSession lGame = Boot()) {
			StartMission(lGame, 0);
			Until(() => Data.crntFight == 2, 2000);
			Assert.Equal(new[] { GameData.FIGHT_LOST, GameData.FIGHT_LOST }, new[] { Data.fightStatus[0], Data.fightStatus[1] });
			Assert.NotNull(Child(Battle.gameObject, "lose(Clone)"));
			Assert.True(IsOpen("ContinueWindow"));
		}
	}

	// A part is planned to drop in one battle only: three enemies lacking the same two parts plan each part once.
	[Fact]
	public void APartIsPlannedForOneBattleOnly()
	{
		using (GameSession lGame = Boot("WeaponData_Wknife00=2")) {
			EnemyData lEnemy = EL_Singleton<EnemyDataList>.GetInstance().selectData("E0002");
			lEnemy.setEquipments(EL_Singleton<WeaponDataList>.GetInstance().getParts("Wknife00"));
			DropItemLogic lDrops = DropItemLogic.getInstance();
			// The same enemy is used three times. There are only two lacking parts, so the third
			// battle gets none.
			lDrops.chooseStageDropItems(new[] { lEnemy, lEnemy, lEnemy }, EL_Singleton<StageDataList>.GetInstance().stageArray[1]);
			List<string> lPlanned = new List<string> { lDrops.getDropPartsFromAllPossibilities(0).id, lDrops.getDropPartsFromAllPossibilities(1).id };
			lPlanned.Sort();
			Assert.Equal(new[] { "P_body0002", "P_leg0001" }, lPlanned.ToArray());
			Assert.Null(lDrops.getDropPartsFromAllPossibilities(2));
		}
	}
}
