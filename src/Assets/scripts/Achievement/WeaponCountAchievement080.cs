/*
 * Met once at least 80 weapons have been collected.
 */
using UnityEngine;

public class WeaponCountAchievement080 :WeaponCountAchievement
{
	public override string AchievementId{ get{ return WEAPON_080; } }
	public override int Count{ get{ return 80; } }
}
