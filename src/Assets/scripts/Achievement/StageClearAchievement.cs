/*
 * Completes an achievement when one named stage is cleared. Each subclass below pairs an
 * achievement id with one stage id, which is looked up in GameData's stage list.
 */
using UnityEngine;

public abstract class StageClearAchievement :AchievementChecker
{
	public abstract string StageId{ get; }

	public bool IsStageCleared ()
	{
		// A stage id that is not found counts as not cleared instead of failing.
		StageData stageData=EL_Singleton<GameData>.GetInstance().stageDataList.GetStageData(StageId);
		if(stageData == null) return false;
		if(stageData.IsCleared()) return true;
		return false;
	}

	protected override bool CheckCompleted ()
	{
		return IsStageCleared();
	}
}

/// <summary>
/// Each subclass sets only the two ids; the clear check is shared.
/// </summary>
public class StageClearAchievement003 : StageClearAchievement{
	public override string AchievementId{ get{ return STAGE_CLEAR_003; } }
	public override string StageId { get{ return "S0002"; } }
}
public class StageClearAchievement010 : StageClearAchievement{
	public override string AchievementId{ get{ return STAGE_CLEAR_010; } }
	public override string StageId { get{ return "S0009"; } }
}
public class StageClearAchievement030 : StageClearAchievement{
	public override string AchievementId{ get{ return STAGE_CLEAR_030; } }
	public override string StageId { get{ return "S0029"; } }
}
public class StageClearAchievement060 : StageClearAchievement{
	public override string AchievementId{ get{ return STAGE_CLEAR_060; } }
	public override string StageId { get{ return "S0059"; } }
}
public class StageClearAchievement120 : StageClearAchievement{
	public override string AchievementId{ get{ return STAGE_CLEAR_120; } }
	public override string StageId { get{ return "S0119"; } }
}
