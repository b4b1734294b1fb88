using UnityEngine;

// The enemy fighter's brain. GameSystem calls DoUpdate once per fixed frame of a fight;
// it plays the fighter only through PlayerManager's public API, as the player's input does.
public class AI
{
	// EnemyData.aiId: one of these names, weakest first; anything else is "normal"
	private static readonly string[] LEVEL_NAME = { "easy", "normal", "hard", "boss" };
	private const int LEVEL_DEFAULT = 1;

	// per level: frames between decisions, attack %, strong %, combo %, guard %, dodge %, reaction frames
	private static readonly int[,] LEVEL = {
		{ 40, 60, 20,  0, 20,  5, 8 },
		{ 28, 70, 30, 25, 40, 10, 5 },
		{ 20, 80, 40, 45, 60, 15, 3 },
		{ 14, 85, 50, 65, 75, 20, 1 },
	};
	private const int THINK = 0;
	private const int ATTACK = 1;
	private const int STRONG = 2;
	private const int COMBO = 3;
	private const int GUARD = 4;
	private const int DODGE = 5;
	private const int REACTION = 6;

	// answer to the rival's attack
	private const int REACT_NONE = 0;
	private const int REACT_GUARD = 1;
	private const int REACT_DODGE = 2;

	// frames the guard stays up after the rival stops attacking
	private const int GUARD_KEEP = 10;
	// distance under which a back-step makes sense
	private const float NEAR = 2.5f;

	private GameSystem gs;
	private PlayerManager mPlayer;
	private int level = LEVEL_DEFAULT;

	private int thinkCnt;
	private int react;
	private int reactCnt;
	private int guardCnt;
	private bool comboJudged;
	private int rivalState_bk;

	// every fight, before the fighters are initialised
	public void Init()
	{
		thinkCnt = LEVEL[level, THINK];
		react = REACT_NONE;
		reactCnt = 0;
		guardCnt = 0;
		comboJudged = false;
		rivalState_bk = Common.STATE_WAIT;
	}

	public void SetAI( string aiId )
	{
		level = System.Array.IndexOf( LEVEL_NAME, aiId );
		if ( level < 0 ) {
			level = LEVEL_DEFAULT;
		}
	}

	public void SetPlayer( PlayerManager player )
	{
		mPlayer = player;
		gs = EL_Singleton<GameSystem>.GetInstance();
	}

	public void DoUpdate()
	{
		// the battle tutorial's rival is a dummy until the tutorial's steps are done
		if ( gs.tuto && gs.mTuto.GetMode() != BattleTutorial.MODE_PLAY ) {
			return;
		}

		PlayerManager rival = mPlayer.mRival;
		int state = mPlayer.GetState();
		int rivalState = rival.GetState();

		if ( reactCnt > 0 ) {
			reactCnt--;
		}
		// the rival starts an attack: choose now how to meet it, act after the reaction time
		if ( IsAttacking( rivalState ) && !IsAttacking( rivalState_bk ) ) {
			int r = Random.Range( 0, 100 );
			if ( r < LEVEL[level, GUARD] ) {
				react = REACT_GUARD;
			} else if ( r < LEVEL[level, GUARD] + LEVEL[level, DODGE] ) {
				react = REACT_DODGE;
			} else {
				react = REACT_NONE;
			}
			reactCnt = LEVEL[level, REACTION];
		} else if ( !IsAttacking( rivalState ) ) {
			react = REACT_NONE;
		}
		rivalState_bk = rivalState;
		if ( thinkCnt > 0 ) {
			thinkCnt--;
		}

		// input is taken only where Controller takes the player's; never while down or KO
		if ( !CanAct( state ) || mPlayer.GetHp() == 0 || rival.GetHp() == 0 ) {
			return;
		}

		// meet the attack while it is still winding up
		if ( react != REACT_NONE && reactCnt == 0 ) {
			bool windUp = rivalState == Consts.STATE_ATTACK && rival.GetFrame() < rival.GetAttackFrame();
			if ( windUp && react == REACT_GUARD && ( state == Common.STATE_AT1 || state == Common.STATE_DAM2 ) ) {
				mPlayer.SetGuard( rival.GetAttr() );
				guardCnt = GUARD_KEEP;
				react = REACT_NONE;
				return;
			}
			if ( windUp && react == REACT_DODGE && state == Common.STATE_AT1 ) {
				mPlayer.SetBackStep();
				react = REACT_NONE;
				return;
			}
		}

		// hold the guard while the rival attacks, then let go of it (nobody else does)
		if ( guardCnt > 0 || state == Common.STATE_DAM1 ) {
			if ( IsAttacking( rivalState ) || rivalState == Consts.STATE_MOVE_F ) {
				guardCnt = GUARD_KEEP;
			} else if ( guardCnt > 0 ) {
				guardCnt--;
			}
			bool worn = mPlayer.GetGuardGauge() * 4 < mPlayer.GetMaxGuardGauge();
			if ( guardCnt > 0 && !worn ) {
				if ( state == Common.STATE_AT1 || state == Common.STATE_DAM2 ) {
					// back to guarding after the guard-hit stun
					mPlayer.SetGuard( rival.GetAttr() );
				}
				return;
			}
			guardCnt = 0;
			if ( state == Common.STATE_DAM1 || state == Common.STATE_DAM2 ) {
				mPlayer.SetState( Common.STATE_AT1 );
			}
			if ( worn ) {
				// the guard is about to break: get away instead
				mPlayer.SetBackStep();
			}
			// answer the rival's attack soon
			thinkCnt = LEVEL[level, REACTION];
			return;
		}

		// the own attack (or back-step) is ending: maybe queue the next attack
		if ( mPlayer.IsResevable() ) {
			if ( !comboJudged ) {
				comboJudged = true;
				if ( Random.Range( 0, 100 ) < LEVEL[level, COMBO] ) {
					Attack( rivalState );
				}
			}
			return;
		}
		comboJudged = false;

		if ( state != Common.STATE_AT1 && state != Common.STATE_AT2 ) {
			return;
		}
		// no hitting a fighter that is down
		if ( rivalState == Consts.STATE_DOWN ) {
			return;
		}
		// a reeling or guard-broken rival is an opening: strike without waiting
		bool opening = rivalState == Consts.STATE_STUN1 || rivalState == Consts.STATE_STUN2 || rivalState == Consts.STATE_CRASH;
		if ( thinkCnt > 0 && !opening ) {
			return;
		}
		thinkCnt = LEVEL[level, THINK] + Random.Range( 0, LEVEL[level, THINK] / 2 + 1 );

		if ( mPlayer.GetEx() >= 100 && rivalState != Common.STATE_DAM1 ) {
			// the special: high only, with a full gauge
			mPlayer.SetAttack( Consts.ATTACK_HIGH, 2 );
		} else if ( !opening && Distance() < NEAR && Random.Range( 0, 100 ) < LEVEL[level, DODGE] ) {
			mPlayer.SetBackStep();
		} else if ( opening || Random.Range( 0, 100 ) < LEVEL[level, ATTACK] ) {
			Attack( rivalState );
		}
	}

	// high or middle, light or strong; strong blows more often against a guard
	private void Attack( int rivalState )
	{
		int strong = LEVEL[level, STRONG];
		if ( rivalState == Common.STATE_DAM1 ) {
			strong *= 2;
		}
		int attr = Random.Range( Consts.ATTACK_HIGH, Consts.ATTACK_MIDDLE + 1 );
		int str = Random.Range( 0, 100 ) < strong ? Consts.ATTACK_STRONG : Consts.ATTACK_LIGHT;
		mPlayer.SetAttack( attr, str );
	}

	private bool CanAct( int state )
	{
		return state == Common.STATE_AT1 || state == Common.STATE_AT2 || state == Common.STATE_DAM1
			|| state == Common.STATE_DAM2 || mPlayer.IsResevable();
	}

	private static bool IsAttacking( int state )
	{
		return state == Consts.STATE_ATTACK || state == Consts.STATE_ATTACK_SUCCESS || state == Consts.STATE_ATTACK_FAILED;
	}

	private float Distance()
	{
		return Mathf.Abs( mPlayer.mRival.transform.position.x - mPlayer.transform.position.x );
	}
}
