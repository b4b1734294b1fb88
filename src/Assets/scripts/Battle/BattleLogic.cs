/*
 * Decides the outcome of each battle and stage through one lazily created instance held in a
 * static field. FightWon and FightLost record each fight in GameData and StageStarLogic. Once the
 * fight count reaches the battle's win-check number, CheckBattleResult pauses the game and
 * branches. A lost battle goes to the continue menu. A won battle either shows the per-battle drop
 * result and prepares the next enemy or, after the stage's last enemy, saves the clear, opens the
 * next stage and shows stage results. Drops come from DropItemLogic and enemies from
 * EnemySelectLogic, both indexed by GameData.crntBattle.
 */
using UnityEngine;

public class BattleLogic
{
	/// <summary>
	/// Created on the first getInstance call and reused after that; the public constructor still
	/// allows separate instances to be made.
	/// </summary>
	private static BattleLogic battleLogic;
	/// <summary>
	/// Set to true by enableNextStage when it opens the stage after position 4, or after position 1
	/// outside release builds; nothing in this class clears it.
	/// </summary>
	public bool GO_REVIEW;
	/// <summary>
	/// Copies of GameData's boost and drop flags, taken on each won battle and read when the stage
	/// finishes to turn on the first-use records.
	/// </summary>
	private bool usedBoost=false;
	private bool usedDrop=false;
	
	public BattleLogic()
	{
	}
	
	public static BattleLogic getInstance(){
		if(battleLogic == null){
			battleLogic = new BattleLogic();
		}
		
		return battleLogic;
		
	}
	
	/// <summary>
	/// Resets the captured boost and drop flags so a new run does not carry values from the
	/// previous one.
	/// </summary>
	public void InitBeforeStartBattle(){
		usedBoost = false;
		usedDrop = false;
	}
	
	/// <summary>
	/// Order matters: the result and the incremented fight count must be stored before the check
	/// below, because CheckBattleResult reads both from GameData.
	/// </summary>
	public void FightWon(){
		Debug.Log("Fight Won");
		EL_Singleton<GameData>.GetInstance().setFightResult(GameData.FIGHT_WON);
		EL_Singleton<GameData>.GetInstance().incrementFight();
		
		//StageStarLogic save result for calculating stars
		StageStarLogic.getInstance().setFightWonResult();
		
		// The battle is checked only once enough fights have been played. For example, with a
		// win-check number of 3 the first two fights only record stats.
		if(EL_Singleton<GameData>.GetInstance().crntFight >= EL_Singleton<GameData>.GetInstance().getBattleWinCheckNum()){
			CheckBattleResult();
		}
	}
	
	/// <summary>
	/// Mirrors FightWon, except that StageStarLogic records zero remaining HP for this fight.
	/// </summary>
	public void FightLost(){
		Debug.Log("Fight Lost");
		EL_Singleton<GameData>.GetInstance().setFightResult(GameData.FIGHT_LOST);
		EL_Singleton<GameData>.GetInstance().incrementFight();
		
		//Set the damage amount for star calculation
		StageStarLogic.getInstance().setFightLostResult();
		
		
		if(EL_Singleton<GameData>.GetInstance().crntFight >= EL_Singleton<GameData>.GetInstance().getBattleWinCheckNum()){
			CheckBattleResult();
		}



	}
	
	/// <summary>
	/// Pauses before branching so that no further fights run while a result window or the continue
	/// menu is open; any result other than won or lost resumes play in the final branch.
	/// </summary>
	private void CheckBattleResult(){
		if(!EL_Singleton<GameSystem>.GetInstance().IsOnPause()){
			EL_Singleton<GameSystem>.GetInstance().SetPause(true);
		}

		Debug.Log("current battle num: "+EL_Singleton<GameData>.GetInstance().crntBattle);
	  	int result = EL_Singleton<GameData>.GetInstance().GetBattleResult();
		if(result == GameData.FIGHT_WON){
			
			// Captured before the boost flag is cleared below, so the final-battle branch sees the
			// flag as it stood when this battle was won.
			usedBoost = GameData.getIsBoostUsed();
			usedDrop = GameData.getIsDropUsed();

			EL_Singleton<GameSystem>.GetInstance().SetPause(true);

			// crntBattle is zero-based. With 5 enemies, battles 0 to 3 take this branch and battle
			// 4 finishes the stage.
			if(EL_Singleton<GameData>.GetInstance().crntBattle+1 < GameData.CurrentStageEnemyNum){
				Debug.Log("battle finished!!");
				//check if used the boost
				if(GameData.getIsBoostUsed()){
					GameData.setIsBoostUsed(false);
				}
				displayResult();
			}else {
				Debug.Log("stage finished!!");

				StageData crntstggData = EL_Singleton<GameData>.GetInstance().GetStage();
				// The clear is saved only the first time, so replaying an already cleared stage
				// writes nothing here.
				if(!crntstggData.IsCleared()){
					Debug.Log("save stage cleared : "+crntstggData.stage_id);
					crntstggData.SetCleared(true);
					EL_Singleton<GameData>.GetInstance().saveStageStatus(crntstggData);
				} 
				
				if(usedBoost){
					EL_Singleton<GameData>.GetInstance().TurnOnFirstUseBoost();
				}
				if(usedDrop){
					EL_Singleton<GameData>.GetInstance().TurnOnFirstUseDrop();
				}
				
				EL_Singleton<GameCenterManager>.GetInstance().NeedAchievementCheck = true;

				EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_BATTLE_RESULT, 
				                                                        AnalyticsDefine.EVENT_BATTLE_CLEAR_STARGE_ID + GameData.currentStageData.stage_id, 
				                                                        AnalyticsDefine.EVENT_LABEL_BATTLE_CLEAR, 
				                                                        0);


				// Runs after the clear is saved and the analytics event is sent; doStageResults
				// opens the next stage and picks which result window appears.
				doStageResults();
			}
		}else if(result == GameData.FIGHT_LOST){
			EL_Singleton<GameSystem>.GetInstance().SetPause(true);
			SoundPool.StopBGM();
			Debug.Log("lost the battle!");
			// Hands control to the continue menu and leaves the battle counters unchanged.
			EL_Singleton<MenuManager>.GetInstance().Continue();	
			EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_BATTLE_RESULT, 
			                                                        AnalyticsDefine.EVENT_BATTLE_FAILED_STARGE_ID + EL_Singleton<GameData>.GetInstance().GetStage().stage_id,
			                                                        AnalyticsDefine.EVENT_LABEL_BATTLE_FAILED, 
			                                                        0);

		}else {
			EL_Singleton<GameSystem>.GetInstance().SetPause(false);
		}


	}
	
	
	/// <summary>
	/// Chooses the window after a won battle that is not the last. A new drop opens the battle
	/// result window. Without a drop, a player who owns every part of this enemy sees the all-items
	/// notice. Otherwise the next enemy is prepared here and the next battle's start window opens.
	/// </summary>
	private void displayResult(){
		
		if(getDropItems()){
			GUIManager.OpenMenu ("BattleResultWindow", null,true,false,true);
		}else {
			Debug.Log ("no drops!");
			if(checkPlayerHasAllEnemyItems()){
				Debug.Log ("has all items");
				Menu_ItemUsedMenu.OpenHasAllEnemyItems(Menu_ItemUsedMenu.BATTLE_CLEAR);
			}else {
				Debug.Log ("has some items");
				initForNextBattle();

				GUIManager.OpenMenu("BattleStartWindow2",null,true,false,true);
				
			}
		}
	}

	/// <summary>
	/// Returns true only for a part the player has not collected that is not already in GameData's
	/// dropped list, and records it there, so a second call for the same battle returns false. When
	/// the drop item was used, this battle's candidate replaces the random pick, so a battle that
	/// was not picked for a drop can still give one.
	/// </summary>
	private bool getDropItems(){
		AbstractPartsData dropPartsData = DropItemLogic.getInstance().getDropParts(EL_Singleton<GameData>.GetInstance().crntBattle);
		if(GameData.getIsDropUsed()){
			dropPartsData = DropItemLogic.getInstance().getDropPartsFromAllPossibilities(EL_Singleton<GameData>.GetInstance().crntBattle);
		}

		if(dropPartsData != null) {

			AbstractPartsData existingPartsData =  detectPartsDataFromPartsId(dropPartsData.id);
			if(existingPartsData.getCollectStatus() == AbstractPartsData.COLLECT_STATUS_NONE 
			   && !EL_Singleton<GameData>.GetInstance().getDroppedItemList().Contains(dropPartsData.id)){
				EL_Singleton<GameData>.GetInstance().setDroppedItem(dropPartsData.id);
				return true;
			}
		} 
		return false;
	}
	
	/// <summary>
	/// Order matters: crntBattle is incremented before selectNextEnemy uses it as an index into the
	/// stage's enemy array, and initBattle attaches GameData.currentEnemyData, which
	/// selectNextEnemy has just set.
	/// </summary>
	public void initForNextBattle(){
		EL_Singleton<MenuManager>.GetInstance().ResetWonButtons();

		//select next Enemy
		EL_Singleton<GameData>.GetInstance().crntBattle++;
		EnemySelectLogic.getInstance().selectNextEnemy(EL_Singleton<GameData>.GetInstance().crntBattle);
		
		//initialize for next battle
		EnemySelectLogic.getInstance ().initBattle ();
		
	}
	
	//  Display the drop item when getting all items in the stage
	//  If beating all enemies in the stage and getting only one or three items, Show the stage result but item's left.
	private void doStageResults(){
				
		// Runs before any result window opens, so the next stage, or the ED object on the last
		// stage, is already handled whichever window appears.
		enableNextStage();

		EL_Singleton<MenuManager>.GetInstance().ResetWonButtons();
		
		if(getDropItems()){
			GUIManager.OpenMenu ("BattleResultWindow", null,true,false,true);
		}else {
			// Position of the current stage in the stage array, looked up by id; it shows whether
			// a next stage exists.
			int crntStagePos = (int)EL_Singleton<StageDataList>.GetInstance().getIdArrayPosHash()[GameData.currentStageData.stage_id];
			//open the stage results
			//if this time it got all items in the stage.
			if(checkPlayerHasAllEnemyItems() 
			   && crntStagePos+1 < EL_Singleton<StageDataList>.GetInstance().stageArray.Length 
			   && EL_Singleton<GameData>.GetInstance().crntFight<GameData.FIGHT_NUM){

				// The all-items notice appears only when the player owns every part of the last
				// enemy, a next stage exists and fewer than GameData.FIGHT_NUM fights were
				// counted; otherwise the stage clear window opens.
				Menu_ItemUsedMenu.OpenHasAllEnemyItems(Menu_ItemUsedMenu.STAGE_CLEAR);
			}else {
				GUIManager.OpenMenu ("StageClearWindow", null,true,false,true);
			}
		}
	}
	

	
	/// <summary>
	/// Moves a part from not collected to newly collected and saves it; parts in any other status
	/// are left alone, so a second call saves nothing.
	/// </summary>
	public static void savePartsStatus2NewlyOpened(AbstractPartsData partsData){
		if(partsData.getCollectStatus() == AbstractPartsData.COLLECT_STATUS_NONE){
			//save the newly opened flag
			partsData.setCollectStatus(AbstractPartsData.COLLECT_STATUS_NEW);
			EL_Singleton<GameData>.GetInstance().savePartsStatus(partsData);
		}
	}
	
	/// <summary>
	/// Picks the data list by substring, checked in the order head, body, arm, leg, so an id
	/// containing both "body" and "arm" resolves to the body list; an id with none of them goes to
	/// the weapon list. The collect status is then replaced with the saved one, so callers see the
	/// saved state.
	/// </summary>
	public static AbstractPartsData detectPartsDataFromPartsId(string partsId){
		AbstractPartsData returnPartsData=null;
		//judge each parts by id. 
		if(partsId.IndexOf("head")>=0){
			returnPartsData = EL_Singleton<HeadPartsDataList>.GetInstance().getParts(partsId);
		}else if(partsId.IndexOf("body")>=0){
			returnPartsData = EL_Singleton<BodyPartsDataList>.GetInstance().getParts(partsId);
		}else if(partsId.IndexOf("arm")>=0){
			returnPartsData = EL_Singleton<ArmPartsDataList>.GetInstance().getParts(partsId);
		}else if(partsId.IndexOf("leg")>=0){
			returnPartsData = EL_Singleton<LegPartsDataList>.GetInstance().getParts(partsId);
		}else{
			returnPartsData = EL_Singleton<WeaponDataList>.GetInstance().getParts(partsId);
			
		}
		
		int playerKnownPartsStatus=GameData.loadPartsStatusFromSaved(returnPartsData);
		returnPartsData.setCollectStatus(playerKnownPartsStatus);

		return returnPartsData;
	}
	
	
	private void enableNextStage(){
		
		// when the next stage has not been opened, then
		// check: if this is the last one or not
		// 		  if this is not the last one, enable the next one.
		//			by if the next one has not been achieved to discover.
		if(GameData.GetTutorialStatus() != GameData.TUTORIALSTATUS_FINISHED){
			//do not enable the next stage until the user finish the tutorial
			return;
		}
		
		// The last stage has position length-1, for example 9 of 10. Clearing it opens no stage;
		// instead it activates the ED object if that object is inactive and calls AttachThank on
		// each such clear.
		StageData crntStageData = EL_Singleton<GameData>.GetInstance().GetStage();
		int crntStagePos = (int)EL_Singleton<StageDataList>.GetInstance().getIdArrayPosHash()[crntStageData.stage_id];
		if(crntStagePos+1 == EL_Singleton<StageDataList>.GetInstance().stageArray.Length){
			
			//this is the last one.
			//Activate the ED menu when it has not been activted.
			
			if(!EL_Singleton<ED>.GetInstance().gameObject.active){
				EL_Singleton<ED>.GetInstance().gameObject.SetActiveRecursively(true);
			}
			
			EL_Singleton<ED>.GetInstance().AttachThank();
			
		}else {
			
			StageData nextStageData = EL_Singleton<StageDataList>.GetInstance().stageArray[crntStagePos+1];
			// Only a next stage that is still closed is opened, so the review flag, the save and
			// the page index happen once per stage.
			if(nextStageData.getPlayStatus() == StageData.IS_CLOSE){
				if(!Property.release && crntStagePos == 1){
					GO_REVIEW = true;
				}
				
				if(crntStagePos == 4){
					GO_REVIEW = true;
				}

				//this is first time to open the next stage. set the status
				nextStageData.setPlayStatus(StageData.IS_OPEN);
				EL_Singleton<GameData>.GetInstance().saveStageStatus(nextStageData);
				saveNextStagePageIndex(nextStageData);
			}
			
		}
	}
	
	//Save the next Stage's page number
	//So that, When entering the stage selection menu, the list is already showing the new one(No need to search and turn the page)
	private void saveNextStagePageIndex(StageData nextStage){
		// Integer division by 10 gives the page. For example, position 23 lands on page 2 and
		// position 9 on page 0.
		int nextStagePos = EL_Singleton<StageDataList>.GetInstance().getStagePos(nextStage.stage_id);
		int nextPageIndex = nextStagePos / 10;
		
		GameData.SetViewingStageListPage(nextPageIndex);	
	}
	
	
	
	/// <summary>
	/// Resolves each of the current enemy's five parts, weapon included, with its saved status, and
	/// returns true only when none is still uncollected.
	/// </summary>
	public bool checkPlayerHasAllEnemyItems(){
		AbstractPartsData headpart = detectPartsDataFromPartsId(GameData.currentEnemyData.headparts_id);
		AbstractPartsData bodypart = detectPartsDataFromPartsId(GameData.currentEnemyData.bodyparts_id);
		AbstractPartsData armpart = detectPartsDataFromPartsId(GameData.currentEnemyData.armparts_id);
		AbstractPartsData legpart = detectPartsDataFromPartsId(GameData.currentEnemyData.legparts_id);
		AbstractPartsData weapon = detectPartsDataFromPartsId(GameData.currentEnemyData.weapon.id);
		
		if(headpart.getCollectStatus() != AbstractPartsData.COLLECT_STATUS_NONE
		   && bodypart.getCollectStatus() != AbstractPartsData.COLLECT_STATUS_NONE
		   && armpart.getCollectStatus() != AbstractPartsData.COLLECT_STATUS_NONE
		   && legpart.getCollectStatus() != AbstractPartsData.COLLECT_STATUS_NONE
		   && weapon.getCollectStatus() != AbstractPartsData.COLLECT_STATUS_NONE){
			return true;
		}
		return false;
	}
}
