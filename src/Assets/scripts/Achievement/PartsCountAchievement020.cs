/*
 * Met once at least 20 parts across all lists are collected.
 */
using UnityEngine;

public class PartsCountAchievement020 :PartsCountAchievement
{
	public override string AchievementId{ get{ return PARTS_020; } }
	public override int Count{ get{ return 20; } }
}
