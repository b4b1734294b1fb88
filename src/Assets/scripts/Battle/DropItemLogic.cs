/*
 * Plans item drops for a stage before its battles are fought. chooseStageDropItems gives each
 * battle at most one candidate part, drawn at random from the parts of that battle's enemy the
 * player lacks and that are not already planned for another battle. It then picks a random number
 * of those battles whose candidate will actually drop. Both tables are keyed by battle index.
 * BattleLogic reads them with GameData.crntBattle through getDropParts, or through
 * getDropPartsFromAllPossibilities when a drop item was used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DropItemLogic{
	
	private const float ITEMDROP_PERSENTAGE = 100;
	private const int HEADPARTS = 0;
	private const int BODYPARTS = 1;
	private const int ARMPARTS = 2;
	private const int LEGPARTS = 3;
	private const int WEAPON = 4;
	
	private static int ITEMDROP_MAX = 2;
	private const float HEADPARTS_PERCENTAGE = 100;
	private const float BODYPARTS_PERCENTAGE = 100;
	private const float ARMPARTS_PERCENTAGE = 100;
	private const float LEGPARTS_PERCENTAGE = 100;
	private const float WEAPON_PERCENTAGE = 100;
	
	/// <summary>
	/// Candidate part per battle index, rebuilt by each chooseStageDropItems call.
	/// </summary>
	private System.Collections.Hashtable stageDropPartsHashtable = new System.Collections.Hashtable();
	
	private static DropItemLogic dropItemLogic;
	
	private StageData stageData;
	/// <summary>
	/// The battles chosen to drop, holding the same keys and parts as the candidate table.
	/// </summary>
	private System.Collections.Hashtable droppingPartsList;
	private float totalPercent;


	public DropItemLogic()
	{
	}
	
	public static DropItemLogic getInstance(){
		if(dropItemLogic == null){
			dropItemLogic = new DropItemLogic ();
		}
		
		return dropItemLogic;
		
	}
	
	/// <summary>
	/// Both tables are replaced here, so the plan from a previous stage is discarded. The weapon
	/// counts as a candidate only after the tutorial, and a battle whose enemy parts are all owned
	/// gets no entry.
	/// </summary>
	public void chooseStageDropItems(EnemyData[] stageEnemyArray, StageData stageData){
		
		
		this.stageData = stageData;
		
		droppingPartsList = new System.Collections.Hashtable();
		stageDropPartsHashtable = new System.Collections.Hashtable();
		List<AbstractPartsData> battleAvailableItemList = new List<AbstractPartsData>();
		
		for(int i=0;i<stageEnemyArray.Length;i++){
			battleAvailableItemList.Clear();
			addPartToAvailableList(battleAvailableItemList, stageEnemyArray[i].head);
			addPartToAvailableList(battleAvailableItemList, stageEnemyArray[i].body);
			addPartToAvailableList(battleAvailableItemList, stageEnemyArray[i].arm);
			addPartToAvailableList(battleAvailableItemList, stageEnemyArray[i].leg);

			if(GameData.GetTutorialStatus() == GameData.TUTORIALSTATUS_FINISHED){
				//only add the weapon once the tutorial is done.
				addPartToAvailableList(battleAvailableItemList, stageEnemyArray[i].weapon);
			}
			
			if(battleAvailableItemList.Count > 0){
				checkRandomlySelectedPartsAvailability(i,stageDropPartsHashtable, battleAvailableItemList);
			}
			
		}
		
		// Keys are drawn with replacement and repeats are skipped, so fewer than totalDrops parts
		// may drop. For example, 3 draws over keys 0, 2 and 4 that land on 2, 2 and 4 drop two
		// parts. With no candidates, Random.Range(0, 0) returns 0, which hits the break at once.
		List<int> keyList = getKeyListFromHashtable(stageDropPartsHashtable);

		int totalDrops = getTotalDropps();
		for(int i=0; i<totalDrops; i++){
			int rnd = Random.Range(0, (keyList.Count) );
			if(rnd >= keyList.Count){
				break;
			}
			int key = keyList[rnd];
			AbstractPartsData dropParts = (AbstractPartsData)stageDropPartsHashtable[key];

			if(dropParts != null && droppingPartsList[key] == null){
				droppingPartsList.Add(key, dropParts);
			}
		}
	}

	/// <summary>
	/// Integer Random.Range excludes its upper bound. Stages at positions 0 to 4 plan 2 or 3 drops;
	/// later stages plan 1 to ITEMDROP_MAX, that is 1 or 2.
	/// </summary>
	private int getTotalDropps(){
		int crntStagePos = EL_Singleton<StageDataList>.GetInstance().getStagePos(stageData.stage_id);
		int totalDrops =0;
		if(crntStagePos < 5){
			totalDrops = Random.Range(2, 4);
		}else {
			totalDrops = Random.Range(1, ITEMDROP_MAX+1);
		}
		Debug.Log("getTotalDropps: " + totalDrops);
		return totalDrops;

	}
	
	/// <summary>
	/// Tries each available part at most once, in random order: a rejected pick is removed before
	/// the next draw. The first part that is neither planned for an earlier battle nor owned is
	/// stored under this battle's key.
	/// </summary>
	private void checkRandomlySelectedPartsAvailability(int key, System.Collections.Hashtable stageDropPartsHashtable, List<AbstractPartsData> battleAvailableItemList){
		
		ICollection<AbstractPartsData> plannedDropPartsList = getPartsListFromHashtable(stageDropPartsHashtable);
		Debug.Log("plannedDropPartsList: " + plannedDropPartsList.Count);
		int totalList = battleAvailableItemList.Count;
		for(int i=0; i<totalList; i++){
			int rnd = Random.Range(0, (battleAvailableItemList.Count) );
			AbstractPartsData checkingParts = battleAvailableItemList[rnd];
			Debug.Log("checkRandomlySelectedPartsAvailability rnd: " + rnd + ", checkingParts: " + checkingParts.id);

			if(!alreadyHasOnDropList(plannedDropPartsList, checkingParts)
					   && !alreadyPlayerHasIt(checkingParts)){
				//add the parts as a part to drop
				Debug.Log("Adding: " + checkingParts.id + " to battle: "+ key);
				stageDropPartsHashtable.Add(key, checkingParts);
				break;
			}

			battleAvailableItemList.RemoveAt(rnd);
		}
	}

	/// <summary>
	/// True when the saved collect status, read through BattleLogic, is anything other than not
	/// collected.
	/// </summary>
	private bool alreadyPlayerHasIt(AbstractPartsData checkingParts){
		AbstractPartsData existingPartsData =  BattleLogic.detectPartsDataFromPartsId(checkingParts.id);
		if(existingPartsData.getCollectStatus() == AbstractPartsData.COLLECT_STATUS_NONE){
			Debug.Log("user does not have: " + checkingParts.id);
			return false;
		}

		Debug.Log("user has: " + checkingParts.id);
		return true;
	}

	/// <summary>
	/// Compares by id, so two data objects for the same part count as one.
	/// </summary>
	private bool alreadyHasOnDropList(ICollection<AbstractPartsData> crntDropItemList, AbstractPartsData checkingParts){
		
		if(crntDropItemList == null)
		{ return false; }

		foreach(AbstractPartsData crntPartsData in crntDropItemList){
			if(crntPartsData.id == checkingParts.id){
				Debug.Log(checkingParts.id + " is on the list");
				return true;
			}
		}
		
		Debug.Log(checkingParts.id + " is NOT on the list");
		return false;
	}


	private void addPartToAvailableList(List<AbstractPartsData> battleAvailableItemList, AbstractPartsData checkingParts){
		if(!checkPlayerHasParts(checkingParts)){
			battleAvailableItemList.Add (checkingParts);
		}
	}
	
	private bool checkPlayerHasParts(AbstractPartsData checkingParts){
		AbstractPartsData existingPartsData =  BattleLogic.detectPartsDataFromPartsId(checkingParts.id);
		if(existingPartsData.getCollectStatus() != AbstractPartsData.COLLECT_STATUS_NONE){
			//player already has it
			return true;
		}
		return false;
	}
	
	private List<AbstractPartsData> getPartsListFromHashtable(System.Collections.Hashtable stageDropPartsHashtable){
		List<AbstractPartsData> returnList = new List<AbstractPartsData>();
		foreach(AbstractPartsData partsData in stageDropPartsHashtable.Values){
			returnList.Add(partsData);
		}

		return returnList;
	}
	
	private List<int> getKeyListFromHashtable(System.Collections.Hashtable stageDropPartsHashtable){
		List<int> returnList = new List<int>();
		foreach(int key in stageDropPartsHashtable.Keys){
			returnList.Add(key);
		}

		return returnList;
	}
	
	/// <summary>
	/// Returns null for a battle without a planned drop, because a Hashtable lookup of a missing
	/// key gives null.
	/// </summary>
	public AbstractPartsData getDropParts(int battleNum){
		return (AbstractPartsData)droppingPartsList[battleNum];
	}
	
	public List<AbstractPartsData> getDroppingPartsList(){
		return getPartsListFromHashtable(droppingPartsList);
	}
	
	/// <summary>
	/// Returns the battle's candidate even when it was not among those chosen to drop.
	/// </summary>
	public AbstractPartsData getDropPartsFromAllPossibilities(int battleNum){
		return (AbstractPartsData)stageDropPartsHashtable[battleNum];
	}
}
