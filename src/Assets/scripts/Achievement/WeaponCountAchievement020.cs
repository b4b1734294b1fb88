/*
 * Met once at least 20 weapons have been collected.
 */
using UnityEngine;

public class WeaponCountAchievement020 :WeaponCountAchievement
{
	public override string AchievementId{ get{ return WEAPON_020; } }
	public override int Count{ get{ return 20; } }
}
