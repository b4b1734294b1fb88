/*
 * Completed when GameData reports that a drop has been used.
 */
using UnityEngine;

public class FirstUseDropAchievement :AchievementChecker
{
	public override string AchievementId{
		get{ return FIRST_USE_DROP; }
	}
	
	protected override bool CheckCompleted ()
	{
		return EL_Singleton<GameData>.GetInstance().IsFirstUseDrop;
	}
}
