/*
 * Chooses the enemies and their weapons for a stage up front, then hands them out one battle at a
 * time. chooseStageEnemies fills GameData.TOTAL_BATTLES slots. Every slot but the last is drawn
 * from the stage's weighted encounter table and the last from its boss fields. Each enemy is
 * equipped with a weapon from its own weighted weapon table. selectNextEnemy then copies one slot
 * into GameData, and initBattle attaches that enemy to the game system, so selectNextEnemy must
 * run first.
 */
using UnityEngine;

public class EnemySelectLogic {
	
	private static EnemySelectLogic logic;
	
	/// <summary>
	/// One enemy per battle index, filled by chooseStageEnemies.
	/// </summary>
	private EnemyData[] stageEnemyArray;

	public EnemySelectLogic()
	{
	}
	
	public static EnemySelectLogic getInstance(){
		if(logic == null){
			logic = new EnemySelectLogic ();
		}
		
		return logic;
	}


	/// <summary>
	/// Returns null when the encounter id is unknown or defines no enemies; a single entry is
	/// returned without a random draw.
	/// </summary>
	private EnemyData selectEnemyData(StageData stageData){
		string enemyEncounterId = stageData.enemy_encounter;

Debug.Log("enemyEncounterId: " + enemyEncounterId);

		EnemyEncounterList listOperation = EL_Singleton<EnemyEncounterList>.GetInstance();
		EnemyEncounter encountedEnemy = listOperation.selectEnemyEncounter(enemyEncounterId);
		if(encountedEnemy == null){
Debug.Log("No enemyEncounterId: " + enemyEncounterId);
			return null;
		}
		int totalRatio = encountedEnemy.getTotalRatio();
		int totalDefined = encountedEnemy.getTotalDefined();
		
		if(totalDefined == 0){
Debug.Log("No enemyEncounter is defined!!");
			return null;
		}else if(totalDefined == 1) {
			EnemyEncounter enemyEncounterToUse = encountedEnemy;
Debug.Log("Selected EnemyId: " + enemyEncounterToUse.enemyIdArray[0]);
			return EL_Singleton<EnemyDataList>.GetInstance().selectData(enemyEncounterToUse.enemyIdArray[0]);
		}

		// Cumulative weighted pick. With ratios 3, 5 and 2 and a total of 10, rnd 0 to 2 picks the
		// first id, 3 to 7 the second and 8 to 9 the third. If no range contains rnd, the id stays
		// empty and null is returned.
		int rnd = Random.Range(0, totalRatio);
		
		string selectedEnemyId=string.Empty;
		int crntValue=0;
		for(int i=0;i<totalDefined;i++) {
			int currentEncounterVal = encountedEnemy.ratioArray[i]+crntValue;
			
			if(rnd >= crntValue && rnd < currentEncounterVal) {
				selectedEnemyId = encountedEnemy.enemyIdArray[i];
				break;
			}
			
			crntValue = currentEncounterVal;
		}
Debug.Log("selectedEnemyId: " + selectedEnemyId);
		
		if(selectedEnemyId != string.Empty){
			return EL_Singleton<EnemyDataList>.GetInstance().selectData(selectedEnemyId);
		}

		return null;
	}
	
	/// <summary>
	/// Prefers bossBig_id, then bossMid_id, treating null, empty or "0" as absent, and otherwise
	/// falls back to boss_id.
	/// </summary>
	private EnemyData selectStageBoss(StageData stageData){
		if(stageData.bossBig_id != null && stageData.bossBig_id != string.Empty && stageData.bossBig_id != "0"){
Debug.Log ("Big Boss selected! " + stageData.bossBig_id);
			return EL_Singleton<EnemyDataList>.GetInstance().selectData(stageData.bossBig_id);
		}
		 if(stageData.bossMid_id != null && stageData.bossMid_id != string.Empty && stageData.bossMid_id != "0"){
Debug.Log ("Mid Boss selected! " + stageData.bossMid_id);
			return EL_Singleton<EnemyDataList>.GetInstance().selectData(stageData.bossMid_id);
		}
Debug.Log ("normal Boss selected! " + stageData.boss_id);
		return EL_Singleton<EnemyDataList>.GetInstance().selectData(stageData.boss_id);
	}
	
	
	/// <summary>
	/// Uses the same weighted scheme as selectEnemyData, applied to the enemy's weapon encounter
	/// table.
	/// </summary>
	private WeaponData selectWeaponData(EnemyData enemyData){
		
		string weaponEncounterId = enemyData.weapon_encounter;
		
		WeaponEncounterList listOperation = EL_Singleton<WeaponEncounterList>.GetInstance();
		WeaponEncounter encountedWeapons = listOperation.selectWeaponEncounter(weaponEncounterId);
		if(encountedWeapons == null){
Debug.Log("No weaponEncounterId: " + weaponEncounterId);
			return null;
		}

		int totalRatio = encountedWeapons.getTotalRatio();
		int totalDefined = encountedWeapons.getTotalDefined();
Debug.Log("weaponEncounterId: " + weaponEncounterId);
Debug.Log("weapon total ratio: " + totalRatio + ", " + totalDefined);
		if(totalDefined == 0){
Debug.Log("No weaponEncounter is defined!!");
			return null;
		}else if(totalDefined == 1) {
			WeaponEncounter weaponEncounterToUse = listOperation.selectWeaponEncounter (weaponEncounterId);
Debug.Log ("only 1 defined. " + weaponEncounterToUse.id + ", " + weaponEncounterToUse.weaponIdArray[0]);

			return EL_Singleton<WeaponDataList>.GetInstance().selectData(weaponEncounterToUse.weaponIdArray[0]);
		}
		
		int rnd = Random.Range(0, totalRatio);
		
		string selectedWeaponId=string.Empty;
		int crntVal=0;
		for(int i=0;i<totalDefined;i++) {
			int currentEncounterVal = encountedWeapons.ratioArray[i]+crntVal;
Debug.Log("weaponEncounter: " + encountedWeapons.weaponIdArray[i] + ", prefEncVal: " + crntVal + ", crntEncVal: " + currentEncounterVal + ", rnd: " + rnd);

			if(rnd >= crntVal && rnd < currentEncounterVal) {
				selectedWeaponId = encountedWeapons.weaponIdArray[i];
				break;
			}
			
			crntVal = currentEncounterVal;
		}
		
Debug.Log("Selected weaponId: " + selectedWeaponId);
		if(selectedWeaponId != string.Empty){
			return EL_Singleton<WeaponDataList>.GetInstance().selectData(selectedWeaponId);
		}

		return null;
	}
	
	
	/// <summary>
	/// battleNum indexes the array built by chooseStageEnemies, so that method must have run for
	/// the current stage.
	/// </summary>
	public void selectNextEnemy(int battleNum){
		EnemyData enemyForBattle = stageEnemyArray[battleNum];

Debug.Log("selectNextEnemy: " + EL_Singleton<GameData>.GetInstance().crntBattle + ", " + enemyForBattle.id);

		EL_Singleton<GameData>.GetInstance().setCurrentEnemyData(enemyForBattle);
	}

	/// <summary>
	/// Resets the fight counters before attaching the current enemy and reinitialising the game.
	/// </summary>
	public void initBattle(){
		EL_Singleton<GameData>.GetInstance().initFights();

		//set up the initialized enemy
		EL_Singleton<GameSystem>.GetInstance().AttachEnemy(GameData.currentEnemyData);
		//reset the menu status
		EL_Singleton<GameSystem>.GetInstance().InitGame();
	}
	
	public void chooseStageEnemies(StageData stageData){
		
		int totalNum = GameData.TOTAL_BATTLES;
	
		stageEnemyArray = new EnemyData[totalNum];

		for(int i=0; i<totalNum; i++){
			EnemyData eData=null;
			// Only the final slot, index totalNum-1, gets the boss.
			if(i < (totalNum-1)){
				eData = selectEnemyData(stageData);
			}else {
				eData = selectStageBoss(stageData);
			}

			WeaponData weaponData = selectWeaponData(eData);
			eData.setEquipments(weaponData);

			stageEnemyArray[i] = eData;
			
Debug.Log("chooseStageEnemies: " + i + ", " + eData.id);
		}

	}
	
	public EnemyData[] getStageEnemyArray(){
		return stageEnemyArray;
	}
}
