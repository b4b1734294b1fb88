/*
 * Starts a battle for the stage behind a pressed MissionButton. OnPressMissionButton stores the
 * button in a static field, then runs startStage at once while the tutorial is unfinished, or
 * opens the coin window otherwise. startStage and saveStageListPageIndex read only that static
 * field, so a button must be stored before either runs.
 */
using UnityEngine;

public class MissionButtonContainer : MonoBehaviour {

	static MissionButton missionButton;

	public void OnPressMissionButton(MissionButton missionButton) {
		// Presses are ignored while this container's own animation is playing.
		if(GetComponent<Animation>().isPlaying)
			return;
		if(GameData.GetTutorialStatus()!=GameData.TUTORIALSTATUS_FINISHED)
		{
			MissionButtonContainer.missionButton = missionButton;
			startStage();
		}
		else
		{
			MissionButtonContainer.missionButton = missionButton;
			GUIManager.OpenSecondaryPopUpMenu("UseCoinFortBattleWindow", null, true);
		}
	}

	public static void startStage(){
		// The stage's battle count replaces TOTAL_BATTLES only when is3Battles is off.
		if(!EL_Singleton<GameData>.GetInstance().is3Battles)
			GameData.TOTAL_BATTLES = missionButton.getStageData().battlenum;

		// Enemies are chosen before drop items because the drops are picked from the resulting
		// enemy array.
		EnemySelectLogic.getInstance().chooseStageEnemies(missionButton.getStageData());
		EnemyData[] enemyArray = EnemySelectLogic.getInstance().getStageEnemyArray();
		DropItemLogic.getInstance().chooseStageDropItems(enemyArray, missionButton.getStageData());
		EL_Singleton<GameData>.GetInstance().SetStage(missionButton.getStageData());
		missionButton.getStageData().setPlayStatus(StageData.IS_PLAYED);
		EL_Singleton<GameData>.GetInstance().saveStageStatus(missionButton.getStageData());
		// The battle counter is reset to 0 before selectNextEnemy reads it, so the first enemy of
		// the stage is selected.
		EL_Singleton<GameData>.GetInstance().crntBattle = 0;
		EnemySelectLogic.getInstance().selectNextEnemy(EL_Singleton<GameData>.GetInstance().crntBattle);
		EL_Singleton<GameData>.GetInstance().initDroppedList();
		EnemySelectLogic.getInstance().initBattle();
		GameData.initBoostAndDrops();
		EL_Singleton<MenuManager>.GetInstance().ResetDroppedItemNum();
		
		// StageStarLogicのインスタンス生成 ステージを開始した時、初期化する。
		StageStarLogic.getInstance().init();

		// ステージ選択画面の表示を保存
		saveStageListPageIndex();
		EL_Singleton<UITutorial>.GetInstance().goBattleTutorial();

		GUIManager.CloseMenu("MissionSelectMenu", null, true, false);		
		GUIManager.OpenMenu("BattleStartWindow2", null, true, false, true);

	}

	private static void saveStageListPageIndex() {
		StageData stageData = missionButton.getStageData();
		int stagePos = EL_Singleton<StageDataList>.GetInstance().getStagePos(stageData.stage_id);
		// Pages hold ten stages, so stage position 23 gives page 2.
		int pageIndex = stagePos / 10;
		GameData.SetViewingStageListPage(pageIndex);
	}	
}
