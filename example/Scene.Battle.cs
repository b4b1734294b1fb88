// The start's scene: mission select, the fight (GameSystem, the two fighters, the HUD), its menus and the ending.
using UnityEngine;

public static partial class Scene
{
	private static void WireBattle(MenuManager iMenuManager)
	{
		GameObject lHud = new GameObject("GameInfo");
		lHud.transform.parent = iMenuManager.transform;
		BuildBattle(Child<GameInfo>(lHud, "GameInfo"));
		Root<ED>("ED");

		Menu_BattleStartMenu2 lBattleStart = Menu<Menu_BattleStartMenu2>("BattleStartWindow2");
		lBattleStart.enemyFaceImages = Slots(lBattleStart, "EnemyFace0", "EnemyFace1", "EnemyFace2");
		lBattleStart.defeatIcons = Slots(lBattleStart, "DefeatIcon0", "DefeatIcon1", "DefeatIcon2");
		lBattleStart.rareIcons = Slots(lBattleStart, "RareIcon0", "RareIcon1", "RareIcon2");
	}

	private static void BuildBattle(GameInfo iHud)
	{
		GameSystem lSystem = Root<GameSystem>("GameSystem");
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
	}

	private static PlayerManager Fighter(GameObject iParent, string iName)
	{
		PlayerManager lPlayer = Child<PlayerManager>(iParent, iName);
		lPlayer.mModel = new GameObject("Model");
		lPlayer.mModel.transform.parent = lPlayer.transform;
		lPlayer.mParts = new Transform[] { Point(lPlayer, "High", 1.6f), Point(lPlayer, "Middle", 1.0f) };
		lPlayer.HitEffectPoint = new Transform[] { Point(lPlayer, "HitHigh", 1.6f), Point(lPlayer, "HitMiddle", 1.0f) };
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
