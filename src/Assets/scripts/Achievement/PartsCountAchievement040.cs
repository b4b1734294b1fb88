/*
 * Met once at least 40 parts across all lists are collected.
 */
using UnityEngine;

public class PartsCountAchievement040 :PartsCountAchievement
{
	public override string AchievementId{ get{ return PARTS_040; } }
	public override int Count{ get{ return 40; } }
}
