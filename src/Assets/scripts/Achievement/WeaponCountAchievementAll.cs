/*
 * Completed when no weapon has a collect status of zero; an empty weapon list counts as complete.
 */
using UnityEngine;

public class WeaponCountAchievementAll :AchievementChecker
{
	public override string AchievementId{
		get{ return WEAPON_ALL; }
	}
	
	protected override bool CheckCompleted ()
	{
		foreach(WeaponData data in EL_Singleton<GameData>.GetInstance().weaponDataList.dataArray)
		{
			if(data.getCollectStatus()==0)return false;
		}
		return true;
	}
}
