/*
 * Each frame, calls gs.UpdateController only when all of these hold: the game is not paused; if
 * gs.tuto is set, the tutorial is in a touch, swipe or play step; the main mode is MODE_GAME or
 * MODE_TUTO; and the player is in STATE_IDLE, STATE_EXSTOP, STATE_GUARD or STATE_GUARD_SUCCESS, or
 * IsResevable returns true.
 */
using UnityEngine;

public class Controller : MonoBehaviour {

	private GameSystem gs;

	void Start () {
		if(gs == null){
			gs = EL_Singleton<GameSystem>.GetInstance ();
		}
	}
	
	void Update () {
		if (gs.IsOnPause ()) {
			return;
		}
		if (gs.tuto) {
			if(gs.mTuto.GetMode()!=BattleTutorial.MODE_UP_TOUCH
			   &&gs.mTuto.GetMode()!=BattleTutorial.MODE_LOW_TOUCH
			   &&gs.mTuto.GetMode()!=BattleTutorial.MODE_UP_SWIPE
			   &&gs.mTuto.GetMode()!=BattleTutorial.MODE_LOW_SWIPE
			   &&gs.mTuto.GetMode()!=BattleTutorial.MODE_PLAY){
				return;
			}
		}
		if(gs.GetMode()!=Consts.MODE_GAME&&gs.GetMode()!=Consts.MODE_TUTO){
			return;
		}
		int upState = gs.myPlayer.GetState ();
		if(upState==Consts.STATE_IDLE
		   ||upState==Consts.STATE_EXSTOP
		   ||upState==Consts.STATE_GUARD
		   ||upState==Consts.STATE_GUARD_SUCCESS
		   ||gs.myPlayer.IsResevable()){
			gs.UpdateController ();
		}
	}
}
