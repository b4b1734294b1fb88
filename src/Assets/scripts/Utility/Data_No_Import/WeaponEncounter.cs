/*
 * Nine weighted weapon slots for one encounter; a slot counts only when its id is not null, empty
 * or "0", and both totals cover counted slots only.
 */
using System;

[Serializable]
public class WeaponEncounter{
	public string 		id;
	public string[] 	weaponIdArray;
	public int[]	ratioArray;
	
	public int			num = 9;

	public WeaponEncounter()
	{
		weaponIdArray		= new string[num];
		ratioArray			= new int[num];
	}
	
	public int getTotalDefined()
	{
		int totalDefined = 0;
		for(int i=0; i<weaponIdArray.Length; i++){
			if(weaponIdArray[i] != "0" && weaponIdArray[i] != string.Empty && weaponIdArray[i] != null){
				totalDefined++;
			}
		}
		
		return totalDefined;
	}
	
	public int getTotalRatio()
	{
		int totalRatio = 0;
		for(int i=0; i<weaponIdArray.Length; i++){
			// With ids "w1" and "" weighted 40 and 60, the total is 40.
			if(weaponIdArray[i] != "0" && weaponIdArray[i] != string.Empty && weaponIdArray[i] != null){
				totalRatio += ratioArray[i];
			}
		}
		return totalRatio;
	}
}
