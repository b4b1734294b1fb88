/*
 * Declares the id-map contract shared by the parts lists and implements it for head parts. The map
 * from part id to array index is built once, repeated ids are logged and keep their first index,
 * and getParts returns the matching part or null for an unknown id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface InterfacePartsList {
	void initIdArrayPosHash();
	Hashtable getIdArrayPosHash();
}

public class HeadPartsDataList : EL_Singleton<HeadPartsDataList>, InterfacePartsList
{
	Hashtable idArrayPosHash;

	public HeadPartsData[] 			dataArray;

	protected List<HeadPartsData> dataList;

	public int length = 1;
	
	protected override void Initialize()
	{
		dataList		= new List<HeadPartsData>();
		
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
					Debug.LogError("HeadPartsDataList Duplicated ID : "+dataArray[i].id);
				}
			}
		}

		return;
	}
	
	public Hashtable getIdArrayPosHash()
	{
		return idArrayPosHash;
	}
	
	public HeadPartsData getParts(string parts_id)
	{
			if(idArrayPosHash.Contains(parts_id) == true){
				int arrayPos = (int)idArrayPosHash[parts_id];
				return dataArray[arrayPos];
			}
		return null;
	}
}
