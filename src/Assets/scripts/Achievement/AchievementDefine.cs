/*
 * Holds the achievement id strings. Checkers inherit this class so they can use the names
 * unqualified. Each id also becomes part of a PlayerPrefs key through LocalKey, and it must be
 * unique, because the manager adds checkers to a dictionary by id.
 */
using UnityEngine;

public class AchievementDefine
{
	/// <summary>
	/// Changing a value orphans any flag already stored under the old key.
	/// </summary>
	public const string FINISH_TUTORIAL = "ACHIEVEMENT_ID_FINISH_TUTORIAL";
	public const string STAGE_CLEAR_003 = "ACHIEVEMENT_ID_STAGE_CLEAR_003";
	public const string STAGE_CLEAR_010 = "ACHIEVEMENT_ID_STAGE_CLEAR_010";
	public const string STAGE_CLEAR_030 = "ACHIEVEMENT_ID_STAGE_CLEAR_030";
	public const string STAGE_CLEAR_060 = "ACHIEVEMENT_ID_STAGE_CLEAR_060";
	public const string STAGE_CLEAR_120 = "ACHIEVEMENT_ID_STAGE_CLEAR_120";
	public const string FIRST_USE_BOOST = "ACHIEVEMENT_ID_FIRST_USE_BOOST";
	public const string FIRST_USE_DROP = "ACHIEVEMENT_ID_FIRST_USE_DROP";
	public const string PARTS_010 = "ACHIEVEMENT_ID_PARTS_010";
	public const string PARTS_020 = "ACHIEVEMENT_ID_PARTS_020";
	public const string PARTS_040 = "ACHIEVEMENT_ID_PARTS_040";
	public const string PARTS_080 = "ACHIEVEMENT_ID_PARTS_080";
	public const string PARTS_160 = "ACHIEVEMENT_ID_PARTS_160";
	public const string PARTS_ALL = "ACHIEVEMENT_ID_PARTS_ALL";
	public const string WEAPON_005 = "ACHIEVEMENT_ID_WEAPON_005";
	public const string WEAPON_010 = "ACHIEVEMENT_ID_WEAPON_010";
	public const string WEAPON_020 = "ACHIEVEMENT_ID_WEAPON_020";
	public const string WEAPON_040 = "ACHIEVEMENT_ID_WEAPON_040";
	public const string WEAPON_080 = "ACHIEVEMENT_ID_WEAPON_080";
	public const string WEAPON_ALL = "ACHIEVEMENT_ID_WEAPON_ALL";
}
