/*
 * Met once at least 40 weapons have been collected.
 */
using UnityEngine;

public class WeaponCountAchievement040 :WeaponCountAchievement
{
	public override string AchievementId{ get{ return WEAPON_040; } }
	public override int Count{ get{ return 40; } }
}
