/*
 * Counts the parts across the head, arm, body and leg lists whose collect status is above zero.
 * The achievement is met when that total reaches Count.
 */
using UnityEngine;

public abstract class PartsCountAchievement :AchievementChecker
{
	public abstract int Count{ get; }

	protected override bool CheckCompleted ()
	{
		int collectCount=0;
		foreach(HeadPartsData data in EL_Singleton<GameData>.GetInstance().headPartsDataList.dataArray)
		{
			if(data.getCollectStatus()>0) collectCount++;
		}
		foreach(ArmPartsData data in EL_Singleton<GameData>.GetInstance().armPartsDataList.dataArray)
		{
			if(data.getCollectStatus()>0) collectCount++;
		}
		foreach(BodyPartsData data in EL_Singleton<GameData>.GetInstance().bodyPartsDataList.dataArray)
		{
			if(data.getCollectStatus()>0) collectCount++;
		}
		foreach(LegPartsData data in EL_Singleton<GameData>.GetInstance().legPartsDataList.dataArray)
		{
			if(data.getCollectStatus()>0) collectCount++;
		}

		// For example, six head parts and four arm parts give 10, which meets a Count of 10.
		if(collectCount>=Count)	return true;
		return false;
	}
}
