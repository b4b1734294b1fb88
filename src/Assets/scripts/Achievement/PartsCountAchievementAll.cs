/*
 * Completed when no part in the head, arm, body or leg lists has a collect status of zero.
 */
using UnityEngine;

public class PartsCountAchievementAll :AchievementChecker
{
	public override string AchievementId{
		get{ return PARTS_ALL; }
	}
	
	protected override bool CheckCompleted ()
	{
		// Returns false at the first uncollected part. If all four lists are empty, the result is
		// true.
		foreach(HeadPartsData data in EL_Singleton<GameData>.GetInstance().headPartsDataList.dataArray)
		{
			if(data.getCollectStatus()==0)return false;
		}
		foreach(ArmPartsData data in EL_Singleton<GameData>.GetInstance().armPartsDataList.dataArray)
		{
			if(data.getCollectStatus()==0)return false;
		}
		foreach(BodyPartsData data in EL_Singleton<GameData>.GetInstance().bodyPartsDataList.dataArray)
		{
			if(data.getCollectStatus()==0)return false;
		}
		foreach(LegPartsData data in EL_Singleton<GameData>.GetInstance().legPartsDataList.dataArray)
		{
			if(data.getCollectStatus()==0)return false;
		}
		return true;
	}
}
