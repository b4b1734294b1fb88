/*
 * Met once at least 10 parts across all lists are collected.
 */
using UnityEngine;

public class PartsCountAchievement010 :PartsCountAchievement
{
	public override string AchievementId{ get{ return PARTS_010; } }
	public override int Count{ get{ return 10; } }
}
