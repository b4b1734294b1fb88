/*
 * Nine weighted enemy slots for one encounter; a slot counts only when its id is not null, empty
 * or "0". getTotalRatio sums the ratios of the counted slots, and storeKeyValue copies counted
 * pairs into a table for lookup by enemy id.
 */
using System;
using System.Collections;

[Serializable]
public class EnemyEncounter{
	public string 		id;
	public string[] 	enemyIdArray;
	public int[]	ratioArray;
	public Hashtable	enemyIdRatioHashtable;
	
	public int			num = 9;

	public EnemyEncounter()
	{
		enemyIdArray		= new string[num];
		ratioArray			= new int[num];
		enemyIdRatioHashtable = new Hashtable();
	}
	
	public int getTotalDefined()
	{
		int totalDefined = 0;
		for(int i=0; i<enemyIdArray.Length; i++){
			if(enemyIdArray[i] != "0" && enemyIdArray[i] != string.Empty && enemyIdArray[i] != null){
				totalDefined++;
			}
		}
		
		return totalDefined;
	}
	
	public int getTotalRatio()
	{
		int totalRatio = 0;
		for(int i=0; i<enemyIdArray.Length; i++){
			if(enemyIdArray[i] != "0" && enemyIdArray[i] != string.Empty && enemyIdArray[i] != null){
				// For ids "a", "0" and "b" with ratios 30, 50 and 20, and the remaining slots
				// null, the total is 50 and getTotalDefined gives 2.
				totalRatio += ratioArray[i];
			}
		}
		
		return totalRatio;
	}
	
	public void storeKeyValue(string enemyId, int val)
	{
		if(enemyId != null && enemyId != string.Empty && enemyId != "0"){
			this.enemyIdRatioHashtable.Add(enemyId, val);
		}
	}
	
	public int getEnemyRarelityRatio(string enemyId)
	{
		// An id that is not in the table throws when its null value is unboxed.
		return (int)this.enemyIdRatioHashtable[enemyId];
	}
}
