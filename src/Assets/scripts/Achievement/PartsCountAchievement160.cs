/*
 * Met once at least 160 parts across all lists are collected.
 */
using UnityEngine;

public class PartsCountAchievement160 :PartsCountAchievement
{
	public override string AchievementId{ get{ return PARTS_160; } }
	public override int Count{ get{ return 160; } }
}
