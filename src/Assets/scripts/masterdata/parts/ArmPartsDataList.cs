/*
 * Singleton over an array of ArmPartsData that builds an id-to-index Hashtable once, in
 * Initialize. getParts returns the record for an id, or null if the id is absent, and needs that
 * table to be built first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArmPartsDataList : EL_Singleton<ArmPartsDataList>, InterfacePartsList
{
	private Hashtable idArrayPosHash = null;
	public ArmPartsData[] dataArray;
	protected List<ArmPartsData> dataList;
	public int length = 1;

	override protected void Initialize(){
		this.dataList = new List<ArmPartsData>();
		this.initIdArrayPosHash ();
	}
	public void initIdArrayPosHash(){
		if (idArrayPosHash == null) {
			idArrayPosHash = new Hashtable ();
			
			for (int i = 0; i < dataArray.Length; i++) {
				// On a duplicate id the first entry keeps the key and later entries are only
				// logged.
				if (!idArrayPosHash.Contains (dataArray [i].id)) {
					idArrayPosHash.Add (dataArray [i].id, i);
				} else {
					Debug.LogError("ArmPartsDataList Duplicated ID : "+dataArray [i].id);
				}
			}
		}
	}
	public Hashtable getIdArrayPosHash(){
		return this.idArrayPosHash;
	}
	public ArmPartsData getParts(string parts_id) {
		if (this.idArrayPosHash.Contains(parts_id)) {
			int arrayPos = (int)idArrayPosHash [parts_id];
			return this.dataArray[arrayPos];
		}
		return null;
	}
}
