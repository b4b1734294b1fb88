/*
 * Completed when GameData reports that a boost has been used.
 */
using UnityEngine;

public class FirstUserBoostAchievement :AchievementChecker
{
	public override string AchievementId{
		get{ return FIRST_USE_BOOST; }
	}
	
	protected override bool CheckCompleted ()
	{
		return EL_Singleton<GameData>.GetInstance().IsFirstUseBoost;
	}
}
