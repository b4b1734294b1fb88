/*
 * Singleton registry that maps each achievement id to one checker instance. Initialize builds
 * twenty checkers, GetAchievement looks one up by id, and Dump logs the completion state of each.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementManager : EL_Singleton<AchievementManager>
{
	/// <summary>
	/// The key is the checker's own AchievementId, so lookups use the AchievementDefine constants.
	/// </summary>
	Dictionary<string,AchievementChecker> achievementList=new Dictionary<string, AchievementChecker>();

	protected override void Initialize()
	{
		FinishTutorialAchievement finishTutorial=new FinishTutorialAchievement();
		// Dictionary.Add throws on a duplicate key, so each registered checker must return a
		// distinct AchievementId.
		achievementList.Add(finishTutorial.AchievementId,finishTutorial);

		StageClearAchievement003 stageClear003=new StageClearAchievement003();
		achievementList.Add(stageClear003.AchievementId,stageClear003);
		StageClearAchievement010 stageClear010=new StageClearAchievement010();
		achievementList.Add(stageClear010.AchievementId,stageClear010);
		StageClearAchievement030 stageClear030=new StageClearAchievement030();
		achievementList.Add(stageClear030.AchievementId,stageClear030);
		StageClearAchievement060 stageClear060=new StageClearAchievement060();
		achievementList.Add(stageClear060.AchievementId,stageClear060);
		StageClearAchievement120 stageClear120=new StageClearAchievement120();
		achievementList.Add(stageClear120.AchievementId,stageClear120);

		FirstUserBoostAchievement firstUserBoost=new FirstUserBoostAchievement();
		achievementList.Add(firstUserBoost.AchievementId,firstUserBoost);

		FirstUseDropAchievement firstUseDropAchievement=new FirstUseDropAchievement();
		achievementList.Add(firstUseDropAchievement.AchievementId,firstUseDropAchievement);

		PartsCountAchievement010 partsCount010=new PartsCountAchievement010();
		achievementList.Add(partsCount010.AchievementId,partsCount010);
		PartsCountAchievement020 partsCount020=new PartsCountAchievement020();
		achievementList.Add(partsCount020.AchievementId,partsCount020);
		PartsCountAchievement040 partsCount040=new PartsCountAchievement040();
		achievementList.Add(partsCount040.AchievementId,partsCount040);
		PartsCountAchievement080 partsCount080=new PartsCountAchievement080();
		achievementList.Add(partsCount080.AchievementId,partsCount080);
		PartsCountAchievement160 partsCount160=new PartsCountAchievement160();
		achievementList.Add(partsCount160.AchievementId,partsCount160);
		PartsCountAchievementAll partsCountAll=new PartsCountAchievementAll();
		achievementList.Add(partsCountAll.AchievementId,partsCountAll);

		WeaponCountAchievement005 weaponCount005=new WeaponCountAchievement005();
		achievementList.Add(weaponCount005.AchievementId,weaponCount005);
		WeaponCountAchievement010 weaponCount010=new WeaponCountAchievement010();
		achievementList.Add(weaponCount010.AchievementId,weaponCount010);
		WeaponCountAchievement020 weaponCount020=new WeaponCountAchievement020();
		achievementList.Add(weaponCount020.AchievementId,weaponCount020);
		WeaponCountAchievement040 weaponCount040=new WeaponCountAchievement040();
		achievementList.Add(weaponCount040.AchievementId,weaponCount040);
		WeaponCountAchievement080 weaponCount080=new WeaponCountAchievement080();
		achievementList.Add(weaponCount080.AchievementId,weaponCount080);
		WeaponCountAchievementAll weaponCountAll=new WeaponCountAchievementAll();
		achievementList.Add(weaponCountAll.AchievementId,weaponCountAll);
	}

	public AchievementChecker GetAchievement(string achievementId)
	{
		// Returns null for an unknown id instead of throwing.
		if(achievementList.ContainsKey(achievementId)) return achievementList[achievementId];
		return null;
	}

	public void Dump()
	{
		// The first entry also gets a leading separator, giving "AchievementManager : , id =>
		// True".
		string s="AchievementManager : ";
		foreach(AchievementChecker ac in achievementList.Values)
		{
			// IsCompleted may write and save PlayerPrefs when a check newly succeeds, so Dump has
			// side effects.
			s+=", "+ac.AchievementId+" => "+ac.IsCompleted();
		}
		Debug.Log(s);
	}
}
