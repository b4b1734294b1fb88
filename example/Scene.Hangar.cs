// The start's scene: the main menu, the parts and weapon lists and the first-play tutorial.
using UnityEngine;

public static partial class Scene
{
	private static void WireHangar()
	{
		Menu_MainMenu lMain = Menu<Menu_MainMenu>("MainMenu");
		// the debug button is shown with its object; the balloon's text is on the balloon
		lMain.debugModeObject = Node(lMain, "DebugMode").gameObject;
		lMain.balloonMissionButtonObj = Slots(lMain, "balloonMissionButtonObj")[0];
		lMain.balloonMissionButtonText = Slots<SpriteText>(lMain, "balloonMissionButtonObj/Text")[0];
		lMain.partsListContainerPrefab = PartsList();

		UITutorial lTutorial = Root<UITutorial>("UITutorial");
		// each page of the tutorial has a button that leads to the next step
		lTutorial.tutorialStartObject = TutorialPage(lTutorial, "tutorialStartObject", "tutorialStartWindowTouched");
		lTutorial.tutorialEnd1Object = TutorialPage(lTutorial, "tutorialEnd1Object", "goDisplayCoinPresent");
		lTutorial.tutorialDispCoinPresentObject = TutorialPage(lTutorial, "tutorialDispCoinPresentObject", "goDisplayBoosterPresent");
		lTutorial.tutorialDispBoosterPresentObject = TutorialPage(lTutorial, "tutorialDispBoosterPresentObject", "goDisplayDropPresent");
		lTutorial.tutorialDispDropPresentObject = TutorialPage(lTutorial, "tutorialDispDropPresentObject", "goBack2Main1");
		lTutorial.presentTitleText = Slots<SpriteText>(lTutorial, "tutorialEnd1Object/presentTitleText")[0];
		SpriteText[] lCoin = Slots<SpriteText>(lTutorial, "tutorialDispCoinPresentObject/coinText", "tutorialDispCoinPresentObject/coinDescText");
		lTutorial.coinText = lCoin[0];
		lTutorial.coinDescText = lCoin[1];
		SpriteText[] lBooster = Slots<SpriteText>(lTutorial, "tutorialDispBoosterPresentObject/boosterText", "tutorialDispBoosterPresentObject/boosterDescText");
		lTutorial.boosterText = lBooster[0];
		lTutorial.boosterDescText = lBooster[1];
		SpriteText[] lDrop = Slots<SpriteText>(lTutorial, "tutorialDispDropPresentObject/dropText", "tutorialDispDropPresentObject/dropDescText");
		lTutorial.dropText = lDrop[0];
		lTutorial.dropDescText = lDrop[1];
		// the presents are counted on the main menu's coin status
		SpriteText[] lStatus = Slots<SpriteText>(lMain, "CoinStatus/CoinBg/Text", "CoinStatus/BoostBg/Text", "CoinStatus/DropBg/Text");
		lTutorial.coinStatusText = lStatus[0];
		lTutorial.boosterStatusText = lStatus[1];
		lTutorial.dropStatusText = lStatus[2];
	}

	private static GameObject TutorialPage(UITutorial iTutorial, string iName, string iNext)
	{
		UIButton lButton = Slots<UIButton>(iTutorial, iName + "/Button")[0];
		lButton.scriptWithMethodToInvoke = iTutorial;
		lButton.methodToInvoke = iNext;
		return lButton.transform.parent.gameObject;
	}

	// The parts list prefab: category titles over its columns, back/next buttons, the parts button and detail window prefabs.
	private static GameObject PartsList()
	{
		GameObject lPrefab = (GameObject)Resources.Load("prefab/PartsListContainer");
		PartsListContainer lList = lPrefab.AddComponent<PartsListContainer>();
		GameObject[] lCategories = Slots(lList, "headObject", "bodyObject", "armObject", "legObject");
		lList.headObject = lCategories[0];
		lList.bodyObject = lCategories[1];
		lList.armObject = lCategories[2];
		lList.legObject = lCategories[3];
		SpriteText[] lTitles = Slots<SpriteText>(lList, "headObject/headText", "bodyObject/bodyText", "armObject/armText", "legObject/legText");
		lList.headText = lTitles[0];
		lList.bodyText = lTitles[1];
		lList.armText = lTitles[2];
		lList.legText = lTitles[3];
		foreach (UIButton lButton in Slots<UIButton>(lList, "BackButton", "NextButton")) {
			lButton.gameObject.AddComponent<PartsBackNextButton>();
		}
		lList.partsButtonPrefab = PartsButton();
		lList.partsDetailWindowPrefab = PartsDetailWindow();
		return lPrefab;
	}

	// A parts button: the NEW icon and the equipped mark on their buttons.
	private static GameObject PartsButton()
	{
		GameObject lPrefab = (GameObject)Resources.Load("prefab/PartsButton");
		PartsButtonParent lButton = lPrefab.AddComponent<PartsButtonParent>();
		lButton.newIconText = Slots<SpriteText>(lButton, "newButton/NewIcon/newIconText")[0];
		lButton.newButton = Slots(lButton, "newButton")[0];
		lButton.equippedIconText = Slots<SpriteText>(lButton, "equippedButton/equippedIconText")[0];
		lButton.equippedButton = Slots(lButton, "equippedButton")[0];
		lPrefab.AddComponent<PartsButtonIcon>();
		return lPrefab;
	}

	// The detail window under its background (closing the window destroys the background), with its
	// grades, weapon type and buttons.
	private static GameObject PartsDetailWindow()
	{
		GameObject lPrefab = (GameObject)Resources.Load("prefab/PartsDetailDialog");
		PartsDetailWindow lWindow = Child<PartsDetailWindow>(lPrefab, "PartsDetailWindow");
		lWindow.menuBackground = lPrefab;
		lWindow.slashDefObject = Grades(lWindow, "slashDefObject", true);
		lWindow.bluntDefObject = Grades(lWindow, "bluntDefObject", false);
		WeaponTypeDisplay lType = Slots<WeaponTypeDisplay>(lWindow, "weaponTypeObject")[0];
		lType.typeSlashTxt = Slots<SpriteText>(lType, "typeSlash/typeSlashTxt")[0];
		lType.typeSlash = Slots(lType, "typeSlash")[0];
		lType.typeBluntTxt = Slots<SpriteText>(lType, "typeBlunt/typeBluntTxt")[0];
		lType.typeBlunt = Slots(lType, "typeBlunt")[0];
		lWindow.weaponTypeObject = lType.gameObject;
		lWindow.equipButtonText = Slots<SpriteText>(lWindow, "EquipButton/equipButtonText")[0];
		foreach (GameObject lButton in Slots(lWindow, "EquipButton", "BackButton")) {
			lButton.AddComponent<PartsDetailWindowButtons>();
		}
		return lPrefab;
	}

	// Grades A to E, each shown by its letter.
	private static BluntSlashDef Grades(Component iWindow, string iName, bool iIsSlash)
	{
		BluntSlashDef lDef = Slots<BluntSlashDef>(iWindow, iName)[0];
		lDef.isSlashGrade = iIsSlash;
		GameObject[] lGrades = Slots(lDef, "A", "B", "C", "D", "E");
		for (int i = 0; i < lGrades.Length; i++) {
			Slots<SpriteText>(lGrades[i].transform, "Text")[0].Text = lGrades[i].name;
		}
		lDef.gradeAObject = lGrades[0];
		lDef.gradeBObject = lGrades[1];
		lDef.gradeCObject = lGrades[2];
		lDef.gradeDObject = lGrades[3];
		lDef.gradeEObject = lGrades[4];
		return lDef;
	}
}

// The parts' icons are absent art: a parts button takes the name of the icon it shows, so that a tap can name the part.
public class PartsButtonIcon : MonoBehaviour
{
	private void Start()
	{
		name = GetComponent<PartsButtonParent>().getPartsData().getPartsIconName();
	}
}
