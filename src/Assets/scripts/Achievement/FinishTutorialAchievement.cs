/*
 * Completed when the tutorial status equals the finished status in GameData.
 */
using UnityEngine;

public class FinishTutorialAchievement :AchievementChecker
{
	public override string AchievementId{
		get{ return FINISH_TUTORIAL; }
	}
	
	protected override bool CheckCompleted ()
	{
		if(GameData.GetTutorialStatus()==GameData.TUTORIALSTATUS_FINISHED)
		{
			return true;
		}
		return false;
	}
}
