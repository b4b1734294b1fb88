/*
 * Singleton over an array of EnemyData that builds an id-to-index Hashtable once, in Initialize.
 * getEnemyDataById uses that table and returns null for an unknown id; selectData finds a record
 * without it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyDataList : EL_Singleton<EnemyDataList>, InterfacePartsList
{
	private Hashtable idArrayPosHash = null;
	public EnemyData[] dataArray;
	protected List<EnemyData> dataList;
	public int length = 1;

	override protected void Initialize(){
		this.dataList = new List<EnemyData>();
		this.initIdArrayPosHash ();
	}

	/// <summary>
	/// Linear scan that returns the first match or null; the table also keeps first occurrences, so
	/// both lookups agree.
	/// </summary>
	public EnemyData selectData(string id){
		for (int i = 0; i < dataArray.Length; i++) {
			if (dataArray [i].id == id) {
				return dataArray [i];
			}
		}
		return null;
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
					Debug.LogError("EnemyDataList Duplicated ID : "+dataArray [i].id);
				}
			}
		}
	}
	
	public Hashtable getIdArrayPosHash(){
		return this.idArrayPosHash;
	}
	public EnemyData getEnemyDataById(string id) {
		if (this.idArrayPosHash.Contains(id)) {
			int arrayPos = (int)idArrayPosHash [id];
			return this.dataArray[arrayPos];
		}
		return null;
	}
}
