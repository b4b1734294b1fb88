/*
 * Met once at least 80 parts across all lists are collected.
 */
using UnityEngine;

public class PartsCountAchievement080 :PartsCountAchievement
{
	public override string AchievementId{ get{ return PARTS_080; } }
	public override int Count{ get{ return 80; } }
}
