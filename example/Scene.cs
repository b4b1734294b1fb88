// The start's scene: the top level of the absent Unity scene, built in code.
// One object per manager the game looks up, the GUIManager object "GUI" with one child per menu,
// the fighters under GameSystem, the data lists filled from Resources/data, and the few wirings
// the scene held (one file per part of the game). The rest of the scene and its art are blank
// placeholders made by the stand-in.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	// Root objects in the order they wake and start.
	private static readonly List<GameObject> sRoots = new List<GameObject>();

	private static readonly Dictionary<string, Menu> sMenus = new Dictionary<string, Menu>();

	// The menus under "GUI", as the code opens them.
	public static readonly string[] MenuNames = {
		"StartMenu", "PolicyDialog", "MainMenu", "HelpMenu", "OptionMenu", "RecommendAppMenu",
		"MissionSelectMenu", "GachaMenu", "ShopMenu", "DebugMenu", "SlotWindow", "BattleStartWindow2",
		"BattleResultWindow", "StageClearWindow", "ContinueWindow", "PauseMenu", "UseCoinFortBattleWindow",
		"AlertWindow", "ItemBuyWindow", "ItemUsedWindow", "DroppedItemListWindow", "ContinueConfirmWindow",
		"DailyPresentWindow", "WeaponCategoryWindow", "Tips", "WorldMenu", "CommonDialog", "WebViewDialog",
	};

	// SoundPool ids the code plays.
	private static readonly string[] sSEs = { "ROUND", "READY", "ACTION", "TIMEUP", "WIN", "EXCELLENT", "KO", "SELECT", "CANCEL", "GET", "GETITEM", "EQUIP" };
	private static readonly string[] sBGMs = { "BATTLE", "BOSS1", "BOSS2", "CLEAR", "MENU" };

	/// <summary>
	/// Builds the scene and wakes it; its scripts start with the first frame.
	/// </summary>
	public static void Build(int iNtpPort)
	{
		sRoots.Clear();
		sMenus.Clear();

		Root<GameManager>("GameManager");
		Root<ConfigManager>("ConfigManager");
		Root<GameString>("GameString");
		BuildSoundPool();

		StageDataList lStages = List<StageDataList>();
		HeadPartsDataList lHeads = List<HeadPartsDataList>();
		BodyPartsDataList lBodies = List<BodyPartsDataList>();
		ArmPartsDataList lArms = List<ArmPartsDataList>();
		LegPartsDataList lLegs = List<LegPartsDataList>();
		WeaponDataList lWeapons = List<WeaponDataList>();
		List<EnemyDataList>();
		List<EnemyEncounterList>();
		List<WeaponEncounterList>();
		BlankModels(lHeads, lBodies, lArms, lLegs);

		GameData lGameData = Root<GameData>("GameData");
		lGameData.stageDataList = lStages;
		lGameData.headPartsDataList = lHeads;
		lGameData.bodyPartsDataList = lBodies;
		lGameData.armPartsDataList = lArms;
		lGameData.legPartsDataList = lLegs;
		lGameData.weaponDataList = lWeapons;

		NTPManager lNtp = Root<NTPManager>("NTPManager");
		lNtp.NtpHost = "127.0.0.1";
		lNtp.NtpPort = iNtpPort;

		Root<NetworkManager>("NetworkManager");
		Root<MovieAdLimitManager>("MovieAdLimitManager");
		Root<AchievementManager>("AchievementManager");
		Root<GameCenterManager>("GameCenterManager");
		Root<FacebookSDKManager>("FacebookSDKManager");
		Root<AnalyticsManager>("AnalyticsManager");
		Root<AdstirAdManager>("AdstirAdManager");
		Root<AdstirVideoRewardManager>("AdstirVideoRewardManager");
		Root<Prime31Manager>("Prime31Manager");
		Root<ItemShop>("ItemShop");

		GUIManager lGui = Root<GUIManager>("GUI");
		foreach (string lName in MenuNames) {
			sMenus.Add(lName, AddMenu(lGui.gameObject, lName));
		}
		MenuManager lMenuManager = Root<MenuManager>("MenuManager");

		WireTitle();
		WireHangar();
		WireBattle(lMenuManager);
		WireShop();

		// MenuManager opens the title: it starts after GUIManager and GameData
		sRoots.Remove(lMenuManager.gameObject);
		sRoots.Add(lMenuManager.gameObject);

		foreach (GameObject lRoot in sRoots) {
			lRoot.SetActive(true);
		}

		// fields the scene left empty, which the stand-in filled as they woke: the dropped-parts list has no stars
		Menu_DroppedItemListMenu lDropped = Menu<Menu_DroppedItemListMenu>("DroppedItemListWindow");
		lDropped.starObject1 = lDropped.starObject2 = lDropped.starObject3 = null;
	}

	private static T Menu<T>(string iName) where T : Menu
	{
		return (T)sMenus[iName];
	}

	private static void BuildSoundPool()
	{
		SoundPool lPool = Root<SoundPool>("SoundPool");
		lPool.Sounds = Sounds(sSEs, true);
		lPool.BGMs = Sounds(sBGMs, false);
	}

	// Blank sound prefabs: an AudioSource, and for a sound effect the OneShotSE that ends it.
	private static SoundPool.SoundKeyValuePair[] Sounds(string[] iIDs, bool iIsSE)
	{
		SoundPool.SoundKeyValuePair[] lPairs = new SoundPool.SoundKeyValuePair[iIDs.Length];
		for (int i = 0; i < iIDs.Length; i++) {
			GameObject lPrefab = (GameObject)Resources.Load("sound/" + iIDs[i]);
			lPrefab.AddComponent<AudioSource>();
			if (iIsSE) {
				lPrefab.AddComponent<OneShotSE>();
			}
			lPairs[i] = new SoundPool.SoundKeyValuePair();
			lPairs[i].ID = iIDs[i];
			lPairs[i].Object = lPrefab;
		}
		return lPairs;
	}

	private static Menu AddMenu(GameObject iGui, string iName)
	{
		GameObject lObject = new GameObject(iName);
		lObject.transform.parent = iGui.transform;
		Menu lMenu = (Menu)lObject.AddComponent(MenuType(iName));
		lMenu.DisableOnClose = true;
		return lMenu;
	}

	private static System.Type MenuType(string iName)
	{
		switch (iName) {
		case "StartMenu": return typeof(Menu_StartMenu);
		case "PolicyDialog": return typeof(Menu_PolicyDialog);
		case "MainMenu": return typeof(Menu_MainMenu);
		case "HelpMenu": return typeof(Menu_HelpMenu);
		case "OptionMenu": return typeof(Menu_OptionMenu);
		case "RecommendAppMenu": return typeof(Menu_RecommendApp);
		case "MissionSelectMenu": return typeof(Menu_SelectMissionMenu);
		case "GachaMenu": return typeof(Menu_GachaMenu);
		case "ShopMenu": return typeof(Menu_ShopMenu);
		case "DebugMenu": return typeof(Menu_DebugMenu);
		case "SlotWindow": return typeof(Menu_SlotWindow);
		case "BattleStartWindow2": return typeof(Menu_BattleStartMenu2);
		case "BattleResultWindow": return typeof(Menu_BattleResultMenu);
		case "StageClearWindow": return typeof(Menu_StageClearMenu);
		case "ContinueWindow": return typeof(Menu_ContinueMenu);
		case "PauseMenu": return typeof(Menu_PauseMenu);
		case "UseCoinFortBattleWindow": return typeof(Menu_UseCoinForBattleWindow);
		case "AlertWindow": return typeof(Menu_AlertMenu);
		case "ItemBuyWindow": return typeof(Menu_ItemBuyMenu);
		case "ItemUsedWindow": return typeof(Menu_ItemUsedMenu);
		case "DroppedItemListWindow": return typeof(Menu_DroppedItemListMenu);
		case "ContinueConfirmWindow": return typeof(Menu_ContinueConfirmMenu);
		case "DailyPresentWindow": return typeof(Menu_DailyPresentMenu);
		case "WeaponCategoryWindow": return typeof(WeaponCategoryWindow);
		case "Tips": return typeof(Tips);
		case "WorldMenu": return typeof(Menu_WorldMenu);
		case "CommonDialog": return typeof(Menu_CommonDialog);
		default: return typeof(Menu_WebViewDialog);
		}
	}

	// The parts' models are absent art: blank models with the renderers the code retextures.
	private static void BlankModels(HeadPartsDataList iHeads, BodyPartsDataList iBodies, ArmPartsDataList iArms, LegPartsDataList iLegs)
	{
		List<string> lIds = new List<string>();
		foreach (HeadPartsData lHead in iHeads.dataArray) {
			lIds.Add(lHead.headmodel_id);
		}
		foreach (BodyPartsData lBody in iBodies.dataArray) {
			lIds.AddRange(new[] { lBody.bodymodel_id, lBody.bodydownmodel_id });
		}
		foreach (ArmPartsData lArm in iArms.dataArray) {
			lIds.AddRange(new[] { lArm.shouldermodel_id, lArm.armmodel_id, lArm.handmodel_id });
		}
		foreach (LegPartsData lLeg in iLegs.dataArray) {
			lIds.AddRange(new[] { lLeg.legmodel_id, lLeg.anklemodel_id, lLeg.footmodel_id });
		}
		foreach (string lId in lIds) {
			foreach (string lSide in new[] { lId, lId.Replace("Left", "Right") }) {
				GameObject lModel = (GameObject)Resources.Load("parts/" + lSide);
				while (lModel.transform.childCount < 4) {
					Child<Renderer>(lModel, "Mesh" + lModel.transform.childCount);
				}
			}
		}
	}

	// A data list filled from Resources/data/<list>.json before it wakes.
	private static T List<T>() where T : Component
	{
		T lList = Root<T>(typeof(T).Name);
		TextAsset lJson = (TextAsset)Resources.Load("data/" + typeof(T).Name);
		JsonUtility.FromJsonOverwrite(lJson.text, lList);
		return lList;
	}

	private static T Root<T>(string iName) where T : Component
	{
		GameObject lObject = new GameObject(iName);
		lObject.SetActive(false);
		sRoots.Add(lObject);
		return lObject.AddComponent<T>();
	}

	private static T Child<T>(GameObject iParent, string iName) where T : Component
	{
		GameObject lObject = new GameObject(iName);
		lObject.transform.parent = iParent.transform;
		return lObject.AddComponent<T>();
	}
	// A plain object of the scene under the owner.
	private static Component Node(Component iOwner, string iName)
	{
		GameObject lObject = new GameObject(iName);
		lObject.transform.parent = iOwner.transform;
		return lObject.transform;
	}

	// Scene objects at paths under the owner, made as placeholders of the absent scene.
	private static GameObject[] Slots(Component iOwner, params string[] iPaths)
	{
		GameObject[] lSlots = new GameObject[iPaths.Length];
		for (int i = 0; i < iPaths.Length; i++) {
			lSlots[i] = iOwner.transform.Find(iPaths[i]).gameObject;
		}
		return lSlots;
	}

	private static T[] Slots<T>(Component iOwner, params string[] iPaths) where T : Component
	{
		GameObject[] lObjects = Slots(iOwner, iPaths);
		T[] lSlots = new T[lObjects.Length];
		for (int i = 0; i < lObjects.Length; i++) {
			lSlots[i] = lObjects[i].GetComponent<T>();
		}
		return lSlots;
	}
}
