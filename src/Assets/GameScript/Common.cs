// Fighter state numbers that GameSystem drives PlayerManager with (SetState/GetState).
// They are PlayerManager's own state numbers, named as the battle loop sees them.
public class Common
{
	// standing still before "ACTION" (PlayerManager.init does the same SetState(0))
	public const int STATE_WAIT = Consts.STATE_WAIT;

	// ready: takes input, may back-step; the state after letting go of the guard
	public const int STATE_AT1 = Consts.STATE_IDLE;

	// the other state Controller takes input in (never entered by PlayerManager)
	public const int STATE_AT2 = Consts.STATE_EXSTOP;

	// guarding: the only state PlayerManager blocks in, drains the guard gauge
	public const int STATE_DAM1 = Consts.STATE_GUARD;

	// guard-hit stun: still blocks, takes input as Controller allows
	public const int STATE_DAM2 = Consts.STATE_GUARD_SUCCESS;

	// GameInfo.UpdateButton(): the guard button is held (PlayerManager tests the same 1)
	public const int STATE_PAUSE = 1;

	// decided fight: "case 9 : //=win" in PlayerManager.SetState, win pose while hp is left
	public const int STATE_WIN = 9;

	// time-up loser: lies down, no win pose
	public const int STATE_LOSE = Consts.STATE_DOWN;

	// clinching win after a KO: the fixed finishing pose over the fallen rival
	public const int STATE_SPEC3_START = Consts.STATE_AFTER;

	// not a PlayerManager state: the rival is never in it
	public const int STATE_SPEC3_END = Consts.STATE_AFTER + 1;
}
