/*
 * Singleton stage table whose stage-id to index map is built once at Initialize. getStagePos reads
 * the map directly, while GetStageData checks the key first and returns null for an unknown stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageDataList : EL_Singleton<StageDataList>, InterfacePartsList
{
	public const int MISSIONNUM_PER_PAGE = 10;
	
	Hashtable idArrayPosHash;
	
	public StageData[] stageArray;
	protected List<StageData> stageList;

	protected override void Initialize()
	{
		stageList		= new List<StageData>();
		initIdArrayPosHash();
	}
	
	public int getTotalStageNum()
	{
		return stageArray.Length;
	}
	
	// stage_id[i] から配列番号[i]を引く Directoryを生成しておく
	public void initIdArrayPosHash()
	{
		if(idArrayPosHash == null){
			idArrayPosHash = new Hashtable();
			for(int i=0; i<stageArray.Length; i++){
				// A repeated stage_id makes Hashtable.Add throw, because nothing filters
				// duplicates here.
				idArrayPosHash.Add(stageArray[i].stage_id, i);
			}
		}

		return;
	}
	
	public Hashtable getIdArrayPosHash()
	{
		return idArrayPosHash;
	}
	
	public int getStagePos(string stageId)
	{
		return (int)idArrayPosHash[stageId];
	}
	
	public StageData GetStageData(string stageId){
		if(idArrayPosHash.ContainsKey(stageId)){
			return stageArray[getStagePos(stageId)];
		}

		return null;
	}

}
