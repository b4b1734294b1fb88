/*
 * Singleton lookup for leg parts. It builds a part-id to array-index map once, logging repeated
 * ids and keeping their first position, and getParts returns the matching part or null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LegPartsDataList : EL_Singleton<LegPartsDataList>, InterfacePartsList
{
	Hashtable idArrayPosHash;

	public LegPartsData[] 			dataArray;

	protected List<LegPartsData> dataList;

	public int length = 1;
	
	protected override void Initialize()
	{
		dataList		= new List<LegPartsData>();
		
		initIdArrayPosHash();
	}
	
	public void initIdArrayPosHash()
	{
		if(idArrayPosHash == null){
			idArrayPosHash = new Hashtable();
			for(int i=0; i<dataArray.Length; i++){
				if(idArrayPosHash.Contains(dataArray[i].id) == false){
					idArrayPosHash.Add(dataArray[i].id, i);
				}else{
					Debug.LogError("LegPartsDataList Duplicated ID : "+dataArray[i].id);
				}
			}
		}

		return;
	}
	
	public Hashtable getIdArrayPosHash()
	{
		return idArrayPosHash;
	}
	
	public LegPartsData getParts(string parts_id)
	{
		// Hashtable.Contains throws ArgumentNullException for a null id, so a null id never
		// reaches the null return.
		if(idArrayPosHash.Contains(parts_id) == true){
			int arrayPos = (int)idArrayPosHash[parts_id];
			return dataArray[arrayPos];
		}

		return null;
	}
}
