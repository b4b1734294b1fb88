/*
 * Met once at least 10 weapons have been collected.
 */
using UnityEngine;

public class WeaponCountAchievement010 :WeaponCountAchievement
{
	public override string AchievementId{ get{ return WEAPON_010; } }
	public override int Count{ get{ return 10; } }
}
