/*
 * Drives the main menu's hangar through GameSession's text commands (wait, tap, swipe, key,
 * screen) and checks three things: the printed screen lines, the PlayerPrefs save keys, and live
 * scene objects. These cover the counters, the robot, the parts and weapon lists, the detail
 * dialog and the first-play tutorial. Each test builds its own session inside a using block, seeds
 * the save, and taps through menus by GameObject path. Tests that change the static
 * Property.release put it back to true in a finally block, because statics outlive the session and
 * the assembly runs tests one at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HangarTests
{
	/// <summary>
	/// Paths are joined with a part or weapon name and a child name to form tap targets and
	/// expected screen lines.
	/// </summary>
	private const string MAIN = "GUI/MainMenu/";
	private const string LIST = "GUI/MainMenu/PartsListContainer(Clone)/";
	private const string PARTS = "GUI/MainMenu/PartsListContainer(Clone)/partsButtonContainer/";
	/// <summary>
	/// The detail dialog is looked up from the scene root, not under GUI/.
	/// </summary>
	private const string DETAIL = "PartsDetailDialog(Clone)/PartsDetailWindow/";

	// A returning player (tutorial done, policy accepted) whose save also holds "key=value" entries, at the main menu.
	private static GameSession Hangar(params string[] iSaved)
	{
		// The session is built before any pref is written, so its constructor's Host.Reset and
		// Scene.Build run first and the seeded values are in place before the start tap.
		GameSession lGame = new GameSession();
		// A finished tutorial and an accepted policy send the start tap straight to the main menu;
		// a new save instead gets the policy dialog and the tutorial's start button, as the
		// tutorial tests below show.
		PlayerPrefs.SetInt("TutorialStatus", GameData.TUTORIALSTATUS_FINISHED);
		PlayerPrefs.SetInt("policyok", 1);
		// Written after the defaults, so a test's entries can override them; SetPrefs stores
		// "Drop=1" as an int and "PlayerStatus_0_Head=P_head0002" as a string.
		GameSession.SetPrefs(iSaved);
		// The 30 frames let the title settle before its start button is tapped.
		lGame.Run("wait 30", "tap GUI/StartMenu/StartButton");
		return lGame;
	}

	private static bool IsOpen(string iMenu)
	{
		return GUIManager.GetMenu(iMenu).IsOpen();
	}

	private static Menu_MainMenu MainMenu()
	{
		return (Menu_MainMenu)GUIManager.GetMenu("MainMenu");
	}

	private static UITutorial Tutorial()
	{
		return EL_Singleton<UITutorial>.GetInstance();
	}

	// The robot on the main menu: its part models and their textures, by name.
	private static string Robot()
	{
		List<string> lNames = new List<string>();
		// Passing true includes inactive renderers as well. Each renderer adds its parent's name
		// and then its texture's name, so a part reads as a pair such as "Model_head02(Clone)
		// Tex_head02".
		foreach (Renderer lMesh in GameObject.Find(MAIN + "CustomizeGear/PlayerModelParent/ModelUI").GetComponentsInChildren<Renderer>(true)) {
			lNames.Add(lMesh.transform.parent.name);
			// A renderer with no material or texture adds only the model name, which is why the
			// hammer is asserted as "Model_hammer00" alone.
			if (lMesh.sharedMaterial != null && lMesh.sharedMaterial.mainTexture != null) {
				lNames.Add(lMesh.sharedMaterial.mainTexture.name);
			}
		}
		return string.Join(" ", lNames);
	}

	// The parts on the list's page, in order.
	private static string Page()
	{
		List<string> lNames = new List<string>();
		// Enumerating a Transform yields its direct children in sibling order, so the string gives
		// the page's buttons as laid out.
		foreach (Transform lButton in GameObject.Find(LIST + "partsButtonContainer").transform) {
			lNames.Add(lButton.name);
		}
		return string.Join(" ", lNames);
	}

	private static int DetailWindows()
	{
		// FindObjectsOfType skips inactive objects, so 0 means no detail window is showing.
		return Object.FindObjectsOfType<PartsDetailWindow>().Length;
	}

	// J8: the counts, the stats and the robot of the equipped parts; no debug button in a release; back to the title
	[Fact]
	public void TheMainMenuShowsTheSaveAndTheRobotAndGoesBackToTheTitle()
	{
		using (GameSession lGame = Hangar("Coin=7", "Boost=2", "Drop=1", "BP=30", "PlayerStatus_0_Head=P_head0002", "PlayerStatus_0_Weapon=Hammer00")) {
			// Run returns everything both commands printed, so the screen dump and the tap's "not
			// shown" line for the hidden debug button both land in lScreen.
			string lScreen = lGame.Run("screen", "tap " + MAIN + "DebugMode/DebugButton");

			// Counters are zero-padded to three digits: Coin=7 shows as "007".
			Assert.Contains(MAIN + "CoinStatus/CoinBg/Text: 007\n", lScreen);
			Assert.Contains(MAIN + "CoinStatus/BoostBg/Text: 002\n", lScreen);
			Assert.Contains(MAIN + "CoinStatus/DropBg/Text: 001\n", lScreen);
			Assert.Contains(MAIN + "CoinStatus/BPBg/Text: 030\n", lScreen);
			// Stat values carry a colour tag before the number; the totals come from the equipped
			// parts and weapon.
			Assert.Contains(MAIN + "CustomizeGear/PlayerStatusBg/HPImage/PlayerHP: [#2f0202]420\n", lScreen);
			Assert.Contains(MAIN + "CustomizeGear/PlayerStatusBg/ATKImage/PlayerATK: [#2f0202]130\n", lScreen);
			Assert.Contains(MAIN + "CustomizeGear/PlayerStatusBg/DEFImage/PlayerDEF: [#2f0202]44\n", lScreen);
			Assert.Contains(MAIN + "CustomizeGear/PlayerStatusBg/BARImage/PlayerBAR: [#2f0202]210\n", lScreen);
			Assert.Contains("not shown: " + MAIN + "DebugMode/DebugButton", lScreen);
			string lRobot = Robot();
			// The saved head P_head0002 shows as model head02, while the body, with no key saved,
			// stays body00.
			Assert.Contains("Model_head02(Clone) Tex_head02", lRobot);
			Assert.Contains("Model_body00(Clone) Tex_body00", lRobot);
			Assert.Contains("Model_hammer00", lRobot);

			lGame.Run("tap " + MAIN + "BackMenuButton");
			Assert.True(IsOpen("StartMenu"));
			// Escape on the main menu goes back to the title just as the back button does.
			lGame.Run("tap GUI/StartMenu/StartButton", "key escape");
			Assert.True(IsOpen("StartMenu"));
			Assert.False(IsOpen("MainMenu"));
		}
	}

	// J8: a NEW badge for any unseen part or weapon of the save; the debug button when not a release
	[Theory]
	[InlineData("HeadParts_P_head0003=2", false, false, true)]
	[InlineData("LegParts_P_leg0005=1", true, false, true)]
	[InlineData("WeaponData_Glove00=1", false, true, false)]
	public void TheBadgesShowUnseenPartsAndTheDebugButtonIsForDebugBuilds(string iSaved, bool iPartsNew, bool iWeaponNew, bool iRelease)
	{
		// Set before Hangar, so the main menu is built under the chosen build type.
		Property.release = iRelease;
		try {
			using (GameSession lGame = Hangar(iSaved)) {
				// In this data, a save value of 1 lights a badge and 2 does not. The leg at 1
				// lights the parts badge, the glove at 1 lights the weapon badge, and the head at
				// 2 lights neither.
				Assert.Equal(iPartsNew, MainMenu().partsNewIcon.activeSelf);
				Assert.Equal(iWeaponNew, MainMenu().weaponNewIcon.activeSelf);

				lGame.Run("tap " + MAIN + "DebugMode/DebugButton");
				// The debug menu opens only when the build is not a release.
				Assert.Equal(!iRelease, IsOpen("DebugMenu"));
			}
		} finally {
			Property.release = true;
		}
	}

	// J9: a NEW part is marked seen and shown in detail, then equipped: saved, stats and robot updated; a locked part does nothing
	[Fact]
	public void APartIsSeenShownAndEquippedFromThePartsList()
	{
		using (GameSession lGame = Hangar("HeadParts_P_head0001=1")) {
			// P_head0002 has no save key, so its tap must open no detail window, which is checked
			// below.
			string lScreen = lGame.Run("tap " + MAIN + "PartsCustButton", "tap " + PARTS + "P_head0002/touchDetectButton", "screen");
			// A page holds twelve buttons, ordered by index and then by type (head, body, arm,
			// leg), so page one covers indices 0 to 2.
			Assert.Equal("P_head0000 P_body0000 P_arm0000 P_leg0000 P_head0001 P_body0001 P_arm0001 P_leg0001 P_head0002 P_body0002 P_arm0002 P_leg0002", Page());
			Assert.Contains(PARTS + "P_head0001/newButton/NewIcon/newIconText: NEW\n", lScreen);
			Assert.Contains(PARTS + "P_head0000/equippedButton/equippedIconText: E\n", lScreen);
			Assert.Equal(0, DetailWindows());

			lScreen = lGame.Run("tap " + PARTS + "P_head0001/touchDetectButton", "screen");
			// Opening a NEW part saves it as collected and drops its badge before the detail is
			// shown.
			Assert.Equal(AbstractPartsData.COLLECT_STATUS_COLLECTED, PlayerPrefs.GetInt("HeadParts_P_head0001"));
			Assert.DoesNotContain("newIconText", lScreen);
			Assert.Contains(DETAIL + "partsTitleText: Scout Head\n", lScreen);
			// The changed value is shown in red after the current one: 400 -> 410. An unchanged
			// ATK prints without a colour.
			Assert.Contains(DETAIL + "HPDifferenceText: [#3B2213]400 -> [#FF0000]410\n", lScreen);
			Assert.Contains(DETAIL + "ATKDifferenceText: [#3B2213]100 -> 100\n", lScreen);
			Assert.Contains(DETAIL + "slashDefObject/B/Text: B\n", lScreen);
			Assert.Contains(DETAIL + "bluntDefObject/C/Text: C\n", lScreen);

			// Equipping closes the detail and moves the equipped status from head0000 to head0001.
			// It also saves the head name and the new HP of 410.
			lScreen = lGame.Run("tap " + DETAIL + "EquipButton", "screen");
			Assert.Equal(0, DetailWindows());
			Assert.Equal(AbstractPartsData.COLLECT_STATUS_COLLECTED, PlayerPrefs.GetInt("HeadParts_P_head0000"));
			Assert.Equal(AbstractPartsData.COLLECT_STATUS_EQUIPPED, PlayerPrefs.GetInt("HeadParts_P_head0001"));
			Assert.Equal("P_head0001", PlayerPrefs.GetString("PlayerStatus_0_Head"));
			Assert.Equal(410, PlayerPrefs.GetInt("PlayerStatus_0_Hp"));
			Assert.Contains(MAIN + "CustomizeGear/PlayerStatusBg/HPImage/PlayerHP: [#2f0202]410\n", lScreen);
			Assert.Contains(PARTS + "P_head0001/equippedButton/equippedIconText: E\n", lScreen);
			Assert.DoesNotContain("P_head0000/equippedButton", lScreen);
			Assert.Contains("Model_head01(Clone) Tex_head01", Robot());
			Assert.DoesNotContain("Model_head00", Robot());
		}
	}

	// J9: equipping a part swaps the equipped part of its own type only, under each type's save keys
	[Theory]
	[InlineData("BodyParts_", "P_body", "Body")]
	[InlineData("ArmParts_", "P_arm", "Arm")]
	[InlineData("LegParts_", "P_leg", "Leg")]
	public void EquippingSwapsThePartOfItsOwnType(string iPrefix, string iPart, string iType)
	{
		// A value of 2 makes the part collected without a badge, so it can be opened and equipped
		// at once.
		using (GameSession lGame = Hangar(iPrefix + iPart + "0002=2")) {
			lGame.Run("tap " + MAIN + "PartsCustButton", "tap " + PARTS + iPart + "0002/touchDetectButton", "tap " + DETAIL + "EquipButton");

			Assert.Equal(AbstractPartsData.COLLECT_STATUS_COLLECTED, PlayerPrefs.GetInt(iPrefix + iPart + "0000"));
			Assert.Equal(AbstractPartsData.COLLECT_STATUS_EQUIPPED, PlayerPrefs.GetInt(iPrefix + iPart + "0002"));
			Assert.Equal(iPart + "0002", PlayerPrefs.GetString("PlayerStatus_0_" + iType));
			// The other types keep their defaults: the head stays P_head0000 and the weapon stays
			// Long00.
			Assert.Equal(AbstractPartsData.COLLECT_STATUS_EQUIPPED, PlayerPrefs.GetInt("HeadParts_P_head0000"));
			Assert.Equal("P_head0000", PlayerPrefs.GetString("PlayerStatus_0_Head"));
			Assert.Equal("Long00", PlayerPrefs.GetString("PlayerStatus_0_Weapon"));
			// For example, "P_arm" becomes "Tex_arm", and the robot must show "Tex_arm02".
			Assert.Contains(iPart.Replace("P_", "Tex_") + "02", Robot());
		}
	}

	// J9: the pages turn by the buttons and by a swipe on the list's half of the screen, wrap round, and are kept
	[Fact]
	public void PartsPagesTurnByButtonsAndSwipeWrapRoundAndAreKept()
	{
		using (GameSession lGame = Hangar()) {
			// The saved page is a 0-based index, while pagingText is 1-based: index 1 prints
			// "2/2".
			lGame.Run("tap " + MAIN + "PartsCustButton", "tap " + LIST + "NextButton");
			Assert.Equal("P_head0003 P_body0003 P_arm0003 P_leg0003 P_head0004 P_body0004 P_arm0004 P_leg0004 P_head0005 P_body0005 P_arm0005 P_leg0005", Page());
			Assert.Equal(1, PlayerPrefs.GetInt("PartsListCurrentPage"));

			// A further Next wraps from the last page to "1/2", and Back wraps the other way to
			// "2/2".
			Assert.Contains(LIST + "pagingText: 1/2\n", lGame.Run("tap " + LIST + "NextButton", "screen"));
			Assert.Contains(LIST + "pagingText: 2/2\n", lGame.Run("tap " + LIST + "BackButton", "screen"));
			// A leftward swipe from x=700 to x=500 turns to the next page. The swipe from 100 to
			// 300 lies outside the list's half and does nothing. The rightward swipe from 500 to
			// 700 turns back, wrapping from 1/2 to 2/2.
			Assert.Contains(LIST + "pagingText: 1/2\n", lGame.Run("swipe 700 240 500 240", "screen"));
			Assert.Contains(LIST + "pagingText: 1/2\n", lGame.Run("swipe 100 240 300 240", "screen"));
			Assert.Contains(LIST + "pagingText: 2/2\n", lGame.Run("swipe 500 240 700 240", "screen"));
			Assert.Equal(1, PlayerPrefs.GetInt("PartsListCurrentPage"));

			// Reopening the list starts on the kept index 1, whose first button is P_head0003.
			lGame.Run("tap " + MAIN + "BackMenuButton", "wait 5", "tap " + MAIN + "PartsCustButton");
			Assert.StartsWith("P_head0003 ", Page());
		}
	}

	// Paging over no items stays on the first page, whichever way it turns and whatever page is asked for
	[Fact]
	public void PagingOverNoItemsStaysOnTheFirstPage()
	{
		PagingUtil lPaging = new PagingUtil();
		lPaging.init(0, 3);
		lPaging.changePage(1);
		lPaging.changePage(-1);
		lPaging.setCurrentPageNumber(-1);
		// Nothing is asserted before the last call, so the test also requires that none of these
		// calls throws on an empty list.
		Assert.Equal(0, lPaging.getCurrentPage());
	}

	// J9: slash and blunt grades: A under 90, B under 100, C under 110, D under 120
	[Theory]
	[InlineData("HeadParts_P_head0003", 1, "B", "D")]
	[InlineData("LegParts_P_leg0004", 1, "D", "B")]
	public void TheDetailGradesSlashAndBluntDefence(string iKey, int iPage, string iSlash, string iBlunt)
	{
		// The saved page index 1 makes the list open on the second page, where the index 3 to 5
		// parts sit.
		using (GameSession lGame = Hangar(iKey + "=2", "PartsListCurrentPage=" + iPage)) {
			// The button name is the key after its first underscore: "HeadParts_P_head0003" gives
			// "P_head0003".
			string lScreen = lGame.Run("tap " + MAIN + "PartsCustButton", "tap " + PARTS + iKey.Substring(iKey.IndexOf('_') + 1) + "/touchDetectButton", "screen");

			Assert.Contains(DETAIL + "slashDefObject/" + iSlash + "/Text: " + iSlash + "\n", lScreen);
			Assert.Contains(DETAIL + "bluntDefObject/" + iBlunt + "/Text: " + iBlunt + "\n", lScreen);
			// Exactly two grade objects appear: one slash and one blunt.
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(lScreen, "DefObject/").Count);
		}
	}

	// J10: the weapon list shows each weapon's type; the detail closes by its back button; equip saves and rebuilds
	[Fact]
	public void AWeaponIsShownByTypeAndEquippedFromTheWeaponList()
	{
		using (GameSession lGame = Hangar("WeaponData_Hammer00=2", "WeaponData_Wknife00=1")) {
			string lScreen = lGame.Run("tap " + MAIN + "WeaponCustButton", "tap " + PARTS + "Hammer00/touchDetectButton", "screen");
			// All six weapons fit one page, so Next later leaves pagingText at "1/1".
			Assert.Equal("Long00 Wknife00 Great00 Hammer00 Club00 Glove00", Page());
			Assert.Contains(LIST + "customizeTitleText: Weapon Customize\n", lScreen);
			Assert.DoesNotContain("headText", lScreen);
			Assert.Contains(DETAIL + "partsTitleText: War Hammer\n", lScreen);
			Assert.Contains(DETAIL + "weaponTypeObject/typeBlunt/typeBluntTxt: Blunt\n", lScreen);
			Assert.DoesNotContain("typeSlashTxt", lScreen);
			// Weapons show a type instead of defence grades, so no DefObject line may appear.
			Assert.DoesNotContain("DefObject", lScreen);
			Assert.Contains(DETAIL + "ATKDifferenceText: [#3B2213]100 -> [#FF0000]130\n", lScreen);

			lGame.Run("tap " + DETAIL + "BackButton");
			Assert.Equal(0, DetailWindows());

			// The knife is a NEW weapon (value 1) and is tapped, printed and equipped in one run.
			// Next on a single page still writes the page key.
			lScreen = lGame.Run("tap " + PARTS + "Wknife00/touchDetectButton", "screen", "tap " + DETAIL + "EquipButton", "tap " + LIST + "NextButton", "screen");
			Assert.Contains(DETAIL + "weaponTypeObject/typeSlash/typeSlashTxt: Slash\n", lScreen);
			Assert.Equal(AbstractPartsData.COLLECT_STATUS_COLLECTED, PlayerPrefs.GetInt("WeaponData_Long00"));
			Assert.Equal(AbstractPartsData.COLLECT_STATUS_EQUIPPED, PlayerPrefs.GetInt("WeaponData_Wknife00"));
			Assert.Equal("Wknife00", PlayerPrefs.GetString("PlayerStatus_0_Weapon"));
			// With the knife equipped, ATK drops to 95, down from the 100 of the default Long00.
			Assert.Contains(MAIN + "CustomizeGear/PlayerStatusBg/ATKImage/PlayerATK: [#2f0202]95\n", lScreen);
			Assert.Contains(LIST + "pagingText: 1/1\n", lScreen);
			Assert.True(PlayerPrefs.HasKey("WeaponListCurrentPage"));
			Assert.Contains("Model_twinsword00", Robot());
		}
	}

	// J11: a new save is guided to the first fight, then (after it) to equip the knife, given the presents, and finishes
	[Fact]
	public void TheFirstPlayIsGuidedToTheFightThenToTheKnifeAndTheTutorialFinishes()
	{
		// With no prefs seeded, the start tap leads to the policy dialog and then to the
		// tutorial's start button.
		using (GameSession lGame = new GameSession()) {
			lGame.Run("wait 30", "tap GUI/StartMenu/StartButton", "tap GUI/PolicyDialog/OKButton", "tap UITutorial/tutorialStartObject/Button");
			Assert.Equal(UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU, Tutorial().getCurrentTutorial());
			Assert.Equal(new Vector3(338f, 115f, -1300f), Tutorial().pointerObject.transform.localPosition);

			lGame.Run("tap " + MAIN + "MissionButton");
			Assert.True(IsOpen("MissionSelectMenu"));
			Assert.Equal(UITutorial.TUTORIALSTATUS_SELECTMISSIONBUTTON, Tutorial().getCurrentTutorial());

			// the first fight (the missions' part) leaves the knife NEW and goes back to the main menu
			Tutorial().goBattleTutorial();
			BattleLogic.savePartsStatus2NewlyOpened(EL_Singleton<WeaponDataList>.GetInstance().getParts("Wknife00"));
			GUIManager.CloseMenu("MissionSelectMenu", null, true, true);
			GUIManager.OpenMenu("MainMenu", null, true, false);
			// The 30 frames let the reopened main menu finish opening before its weapon button is
			// tapped.
			lGame.Run("wait 30", "tap " + MAIN + "WeaponCustButton");
			Assert.Equal(UITutorial.TUTORIALSTATUS_WEAPONLISTMENU, Tutorial().getCurrentTutorial());

			lGame.Run("tap " + PARTS + "Wknife00/touchDetectButton", "tap " + DETAIL + "EquipButton");
			// Equipping the knife moves the tutorial on to its first end step.
			Assert.Equal(UITutorial.TUTORIALSTATUS_END1, Tutorial().getCurrentTutorial());
			Assert.Equal("Wknife00", PlayerPrefs.GetString("PlayerStatus_0_Weapon"));

			// Each present dialog is closed in turn. Afterwards the counters read 10 coins, 3
			// boosts and 3 drops.
			string lScreen = lGame.Run("tap UITutorial/tutorialEnd1Object/Button", "tap UITutorial/tutorialDispCoinPresentObject/Button",
				"tap UITutorial/tutorialDispBoosterPresentObject/Button", "tap UITutorial/tutorialDispDropPresentObject/Button", "screen");
			Assert.Contains(MAIN + "CoinStatus/CoinBg/Text: 010\n", lScreen);
			Assert.Contains(MAIN + "CoinStatus/BoostBg/Text: 003\n", lScreen);
			Assert.Contains(MAIN + "CoinStatus/DropBg/Text: 003\n", lScreen);
			Assert.Equal(new Vector3(100f, 157f, -1300f), Tutorial().pointerObject.transform.localPosition);

			lGame.Run("tap " + MAIN + "BackMenuButton");
			// Only leaving by the back button finishes the tutorial and saves the first stage as
			// open.
			Assert.Equal(GameData.TUTORIALSTATUS_FINISHED, PlayerPrefs.GetInt("TutorialStatus"));
			Assert.Equal(10, PlayerPrefs.GetInt("Coin"));
			Assert.Equal(3, PlayerPrefs.GetInt("Boost"));
			Assert.Equal(3, PlayerPrefs.GetInt("Drop"));
			Assert.Equal(StageData.IS_OPEN, PlayerPrefs.GetInt("StageStatus_S0001"));
			Assert.True(MainMenu().dailyPresentsObject.activeSelf);
			Assert.Null(Object.FindObjectOfType<PartsListContainer>());
		}
	}

	// J11: each step refuses the main menu's buttons it does not point at
	[Theory]
	[InlineData(UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU, "ShopButton")]
	[InlineData(UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU, "WeaponCustButton")]
	[InlineData(UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU, "PartsCustButton")]
	[InlineData(UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU, "PlusButton")]
	[InlineData(UITutorial.TUTORIALSTATUS_BATTLETUTORIAL, "MissionButton")]
	[InlineData(UITutorial.TUTORIALSTATUS_BATTLETUTORIAL, "ShopButton")]
	[InlineData(UITutorial.TUTORIALSTATUS_BATTLETUTORIAL, "BackMenuButton")]
	public void EachTutorialStepRefusesTheButtonsItDoesNotPointAt(int iStep, string iButton)
	{
		using (GameSession lGame = new GameSession()) {
			lGame.Run("wait 30", "tap GUI/StartMenu/StartButton", "tap GUI/PolicyDialog/OKButton", "tap UITutorial/tutorialStartObject/Button");
			if (iStep == UITutorial.TUTORIALSTATUS_BATTLETUTORIAL) {
				// The battle step has no button path from the menu here, so it is reached by
				// calling the tutorial directly.
				Tutorial().goBattleTutorial();
			}
			lGame.Run("tap " + MAIN + iButton);

			// A refused tap leaves the main menu open, opens no parts list, and keeps the tutorial
			// on the same step.
			Assert.True(IsOpen("MainMenu"));
			Assert.Null(Object.FindObjectOfType<PartsListContainer>());
			Assert.Equal(iStep, Tutorial().getCurrentTutorial());
		}
	}

	// J11: in the tutorial's weapon list the pages stay and only the knife opens, once
	[Fact]
	public void TheTutorialsWeaponListOpensOnlyTheKnifeOnce()
	{
		using (GameSession lGame = new GameSession()) {
			PlayerPrefs.SetInt("policyok", 1);
			PlayerPrefs.SetInt("WeaponData_Wknife00", AbstractPartsData.COLLECT_STATUS_NEW);
			PlayerPrefs.SetInt("WeaponData_Hammer00", AbstractPartsData.COLLECT_STATUS_COLLECTED);
			lGame.Run("wait 30", "tap GUI/StartMenu/StartButton", "tap UITutorial/tutorialStartObject/Button");
			Tutorial().goBattleTutorial();
			// Next and the swipe are ignored in this step, so no page key is saved. The collected
			// hammer's tap opens no detail either.
			lGame.Run("tap " + MAIN + "WeaponCustButton", "tap " + LIST + "NextButton", "swipe 700 240 500 240", "tap " + PARTS + "Hammer00/touchDetectButton");
			Assert.False(PlayerPrefs.HasKey("WeaponListCurrentPage"));
			Assert.Equal(0, DetailWindows());

			// The second tap on the knife must not open a second window, so the count stays at 1.
			lGame.Run("tap " + PARTS + "Wknife00/touchDetectButton", "tap " + PARTS + "Wknife00/touchDetectButton");
			Assert.Equal(1, DetailWindows());
			Assert.Equal(UITutorial.TUTORIALSTATUS_WEAPONEQUIPTED, Tutorial().getCurrentTutorial());
		}
	}
}
