/*
 * Keeps the inspector-set encounter table and builds an encounter-id to index map once. While
 * building the map, it also fills each encounter's enemy-id to ratio table. Lookups go either by
 * linear scan, which returns null when nothing matches, or through the map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyEncounterList : EL_Singleton<EnemyEncounterList>
{
	Hashtable idArrayPosHash;
	
	public EnemyEncounter[]	dataArray;
	
	protected List<EnemyEncounter> dataList;
	public int length = 1;

	protected override void Initialize()
	{
		dataList		= new List<EnemyEncounter>();
		
		initIdArrayPosHash();
	}
	
	public void initIdArrayPosHash()
	{
		if(idArrayPosHash == null){
			idArrayPosHash = new Hashtable();
			for(int i=0; i<dataArray.Length; i++){
				EnemyEncounter enemyEncounter = dataArray[i];
				// Hashtable.Add throws on a repeated encounter id, and storeKeyValue throws the
				// same way on a repeated enemy id within one encounter.
				idArrayPosHash.Add(enemyEncounter.id, i);
				
				for(int j=0; j<enemyEncounter.enemyIdArray.Length; j++){
					enemyEncounter.storeKeyValue(enemyEncounter.enemyIdArray[j], enemyEncounter.ratioArray[j]);
				}
			}
		}

		return;
	}
	
	public EnemyEncounter selectEnemyEncounter(string encounterId)
	{
		for(int i=0; i<dataArray.Length; i++){
			if(dataArray[i].id == encounterId){
				return dataArray[i];
			}
		}
		
		return null;
	}
	
	public EnemyEncounter getEnemyEncounterById(string enemyId)
	{
		// An unknown id yields null, and unboxing that null to int throws.
		int arrayPos = (int)idArrayPosHash[enemyId];
		return dataArray[arrayPos];
	}
}
