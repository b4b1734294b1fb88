using UnityEngine;

public class FinishTutorialAchievement :AchievementChecker
{
	public override string AchievementId{
		get{ return FINISH_TUTORIAL; }
	}
	
	protected override bool CheckCompleted ()
	{
		if(GameData.GetTutorialStatus()==GameData.TutorialId.finish)
		{
			return true;
		}
		return false;
	}
}
