/*
 * Singleton weapon table with an id-to-index map and six inspector-set id lists, one per weapon
 * category. Each select...List method resolves its list through getParts into an array aligned
 * with the id list, so position i of the result matches id i. selectData finds the same item by
 * linear scan.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponDataList : EL_Singleton<WeaponDataList>, InterfacePartsList
{
	Hashtable idArrayPosHash;

	public WeaponData[]				dataArray;
	
	protected List<WeaponData> dataList;

	public string[] swordArray;
	
	public string[] bigSwordArray;
	
	public string[] hammerArray;
	
	public string[] clubArray;
	
	public string[] twinswordArray;
	
	public string[] globeArray;
	
	public int length = 1;
	
	protected override void Initialize()
	{
		dataList		= new List<WeaponData>();
		
		initIdArrayPosHash();
	}
	
	/// <summary>
	/// Returns the first entry with that id. This agrees with getParts, because the map also keeps
	/// the first index of a repeated id.
	/// </summary>
	public WeaponData selectData(string id)
	{
		for(int i=0; i<dataArray.Length; i++){
			WeaponData weaponData = dataArray[i];
			
			if(weaponData.id == id){
				return weaponData;
			}
		}
		
		return null;
	}
	
	
	public void initIdArrayPosHash()
	{
		if(idArrayPosHash == null){
			idArrayPosHash = new Hashtable();
			for(int i=0; i<dataArray.Length; i++){
				// Repeated ids are logged and skipped, leaving the earlier index in place.
				if(idArrayPosHash.Contains(dataArray[i].id) == false){
					idArrayPosHash.Add(dataArray[i].id, i);
				}else{
					Debug.LogError("WeaponDataList Duplicated ID : "+dataArray[i].id);
				}
			}
		}

		return;
	}
	
	public Hashtable getIdArrayPosHash()
	{
		return idArrayPosHash;
	}

	public WeaponData getParts(string parts_id)
	{
		if(idArrayPosHash.Contains(parts_id) == true){
			int arrayPos = (int)idArrayPosHash[parts_id];
			return dataArray[arrayPos];
		}

		return null;
	}
	
	public WeaponData[] selectSwordList()
	{
		// Unknown ids leave null at their position instead of shrinking the array. A swordArray
		// holding an existing id and then an unknown one gives that part followed by null, and an
		// empty list gives an empty array.
		WeaponData[] wdArray = new WeaponData[swordArray.Length];
		
		for(int i=0; i<wdArray.Length; i++){
			wdArray[i] = getParts(swordArray[i]);
		}
		
		return wdArray;
	}
	
	public WeaponData[] selectBigSwordList()
	{
		WeaponData[] wdArray = new WeaponData[bigSwordArray.Length];
		
		for(int i=0; i<wdArray.Length; i++){
			wdArray[i] = getParts(bigSwordArray[i]);
		}
		
		return wdArray;
	}
	
	public WeaponData[] selectHammerList()
	{
		WeaponData[] wdArray = new WeaponData[hammerArray.Length];
		
		for(int i=0; i<wdArray.Length; i++){
			wdArray[i] = getParts(hammerArray[i]);
		}
		
		return wdArray;
	}
	
	public WeaponData[] selectClubList()
	{
		WeaponData[] wdArray = new WeaponData[clubArray.Length];
		
		for(int i=0; i<wdArray.Length; i++){
			wdArray[i] = getParts(clubArray[i]);
		}
		
		return wdArray;
	}

	public WeaponData[] selectTwinSwordList()
	{
		WeaponData[] wdArray = new WeaponData[twinswordArray.Length];
		
		for(int i=0; i<wdArray.Length; i++){
			wdArray[i] = getParts(twinswordArray[i]);
		}
		
		return wdArray;
	}
	
	public WeaponData[] selectGlobeList()
	{
		WeaponData[] wdArray = new WeaponData[globeArray.Length];
		
		for(int i=0; i<wdArray.Length; i++){
			wdArray[i] = getParts(globeArray[i]);
		}
		
		return wdArray;
	}
}
