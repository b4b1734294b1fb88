/*
 * Counts weapons with a collect status above zero; the achievement is met once that count reaches
 * Count.
 */
using UnityEngine;

public abstract class WeaponCountAchievement :AchievementChecker
{
	public abstract int Count{ get; }
	
	protected override bool CheckCompleted ()
	{
		int collectCount=0;
		foreach(WeaponData data in EL_Singleton<GameData>.GetInstance().weaponDataList.dataArray)
		{
			if(data.getCollectStatus()>0) collectCount++;
		}
		
		if(collectCount>=Count)	return true;
		return false;
	}
}
