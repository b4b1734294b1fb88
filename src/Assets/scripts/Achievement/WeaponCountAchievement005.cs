/*
 * Met once at least 5 weapons have been collected.
 */
using UnityEngine;

public class WeaponCountAchievement005 :WeaponCountAchievement
{
	public override string AchievementId{ get{ return WEAPON_005; } }
	public override int Count{ get{ return 5; } }
}
