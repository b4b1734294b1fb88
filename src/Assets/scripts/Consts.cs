/*
 * Integer codes shared by the battle code for character states, body parts, attack kinds and
 * heights, and the main game modes, plus a time-scale value.
 */
using UnityEngine;
public class Consts : MonoBehaviour {

	//状態
	public const int STATE_WAIT = 0;
	public const int STATE_IDLE = 1;
	public const int STATE_ATTACK = 2;
	public const int STATE_ATTACK_SUCCESS = 3;
	public const int STATE_ATTACK_FAILED = 4;
	public const int STATE_GUARD = 5;
	public const int STATE_GUARD_SUCCESS = 6;
	public const int STATE_GUARD_FAILD = 7;

	public const int STATE_WIN = 8;
	public const int STATE_LOSE = 9;

	public const int STATE_EXATTACK = 10;
	public const int STATE_EXSTOP = 11;
	public const int STATE_STUN1 = 12;
	public const int STATE_STUN2 = 13;
	public const int STATE_MOVE_F = 14;
	public const int STATE_MOVE_B = 15;
	public const int STATE_CRASH = 16;
	public const int STATE_DOWN = 17;
	public const int STATE_AFTER = 18;
	
	//パーツ部位
	public const int PART_HIGH = 0;
	/// <summary>
	/// PART_HIGH and PART_LOW equal the literal indices BattleTutorial uses for gs.mPlayer2.mParts.
	/// </summary>
	public const int PART_LOW = 1;
	
	//攻撃種別
	public const int ATTACK_LIGHT = 0;
	public const int ATTACK_STRONG = 1;
	
	//攻撃部位
	public const int ATTACK_HIGH = 0;
	public const int ATTACK_MIDDLE = 1;
	public const int ATTACK_LOW = 2;

	//メインモード
	public const int MODE_INIT = 0;
	/// <summary>
	/// Controller accepts input only in MODE_GAME or MODE_TUTO.
	/// </summary>
	public const int MODE_GAME = 1;
	public const int MODE_RESULT = 2;
	public const int MODE_PREPARE = 3;
	public const int MODE_TIME_UP = 4;
	public const int MODE_TUTO = 5;
	public const int MODE_SPECIAL = 6;

	public const int MODE_BEFORE_RESULT = 7;
	public const int MODE_CAMERA_WAIT = 8;
	public const int MODE_CAMERA = 9;
	public const int MODE_WAIT = 10;
	public const int MODE_CLEAR = 11;

	public const float TIME_SCALE = 1f;
}
