/*
 * Runs a one-on-one touch-controlled fight as a per-tick state machine in FixedUpdate, switching
 * on mode through these phases: setup, an intro camera sweep for a first fight, a ready countdown,
 * normal or tutorial play, special-move cutscenes, time-up and result handling. In each play tick,
 * touch and button input is turned into commands on the player's PlayerManager, then the AI and
 * both fighters advance, GameInfo refreshes and the camera moves. Menu-facing methods (PlayGame,
 * pause, item and back-step buttons, data setters) change mode, OnPause and the counters that the
 * next tick reads. Nothing advances while OnPause is set, and PlayGame clears it and restarts at
 * MODE_INIT.
 */
using UnityEngine;

public class GameSystem : EL_Singleton<GameSystem>
{
	// --------------- 定数 ---------------

	// フレームレート
	public const int FRAME_RATE = 30;

	// 1フレームにかかるミリ秒
	private const int MSEC_PER_FRAME = 1000 / FRAME_RATE;

	/// <summary>
	/// Indices into mAudioSource used by PlaySe, so each value has to match the position of its
	/// clip in that array.
	/// </summary>
	public const int SE_BLUNT1 = 0;
	public const int SE_BLUNT2 = 1;
	public const int SE_SLASH1 = 2;
	public const int SE_SLASH2 = 3;
	public const int SE_GUARD = 4;
	public const int SE_CRASH = 5;
	public const int SE_PIYORI = 6;
	public const int SE_SPECIAL = 7;
	public const int SE_BS = 8;
	public const int SE_DOWN = 9;

	/// <summary>
	/// Target part passed to SetAttack; UpdateController sends HIGH for touches on the rival's
	/// mParts[0] and MIDDLE for touches on mParts[1].
	/// </summary>
	private const int HIGH = 0;
	private const int MIDDLE = 1;
	private const int LOW = 2;

	// --------------- 変数 ---------------

	//プレイヤー
	public PlayerManager mPlayer1;
	public PlayerManager mPlayer2;
	public GameInfo mGameInfo;
	public DebugInfo mDebugInfo;
	public GameObject mMap;

	public BattleTutorial mTuto;

	public Camera mCamera;

	public LineRenderer mLR;

	/// <summary>
	/// When set, Initialize hides the line renderer and the rival's part buttons, and
	/// UpdateController writes the touch start and current point into mLR.
	/// </summary>
	public bool LINE;

 	public AudioSource[] mAudioSource;

	// 制限時間
	public int BattleTime;

	/// <summary>
	/// TIME_UP_FRAME is how many ticks MODE_TIME_UP waits before choosing a winner; RESULT_FRAME is
	/// what InitResult and InitResultTimeup load into waitCnt before the next phase.
	/// </summary>
	public int TIME_UP_FRAME;
	public int RESULT_FRAME;

	//必殺用
	public GameObject mSpecialBG;
	private int attackCnt;

	//ステートフラグ
	private int priority;

	private bool OnPause;
	
	//メッセージ
	private GameObject message;
	
	//MenuManager
	public MenuManager mMenuManager;
	
	private string currentBgm;
	
	public bool tuto;

	//フリック距離
	private Vector3 swipeStart;

	/// <summary>
	/// True from touch Began until a flick attack fires or the touch ends, so one touch yields at
	/// most one flick attack; the pause path in the play loop also clears it.
	/// </summary>
	private bool isSwipeEnable;
	
	/// <summary>
	/// Part last touched during a short drag, or -1 when none, used as the flick target when a long
	/// drag ends away from both parts.
	/// </summary>
	private int swipeAttr;
	
	/// <summary>
	/// 1 when the special move belongs to myPlayer, 2 otherwise; MODE_SPECIAL uses it to pick which
	/// fighter the camera frames and which one is hidden.
	/// </summary>
	private int exPlayer;
	
	private int cntSpecialCamera;
	
	private Vector3 camera_bk;
	
	/// <summary>
	/// Ticks left of the close-up started by SetZoomCamera; while nonzero it takes precedence over
	/// the ChaseCamera pan, which moves distMoveCamera along x each tick for CNT_MOVE ticks.
	/// </summary>
	private int zoomCnt;
	private float distMoveCamera;
	private int cntMoveCamera;
	public int CNT_MOVE;
	
	public bool camera = true;

	private PlayerData playerData;
	public EnemyData enemyData;

	private Vector3 cameraPos_bk;
	private Quaternion cameraRot_bk;
	
	private AI ai = new AI();
	
	/// <summary>
	/// True only in MODE_GAME, so tutorial play reports false.
	/// </summary>
	public bool  IsPlaying
	{
		//　アクセス子の記述
		get
		{
			return ( mode == Consts.MODE_GAME );
		}
	}
	
	// ターン制限
	private int time = 60;
	
	/// <summary>
	/// Current phase, taken from Consts; waitCnt is a single countdown that each timed phase
	/// reloads on entry and decrements once per tick.
	/// </summary>
	private int mode = Consts.MODE_INIT;
	private int waitCnt = 0;
	private int time_bk = 0;
	private int rivalState_bk = 0;
	/// <summary>
	/// Once nonzero, counts up every MODE_GAME tick and drops back to 0 after passing FRAME_RATE *
	/// 5 (150); IsEx reports true meanwhile.
	/// </summary>
	private int exCnt;
	
	private int exCombo;
	
	private int P1_State;
	private int P2_State;
	
	/// <summary>
	/// Set in Initialize to the same objects as mPlayer1 and mPlayer2; input and results go through
	/// this pair, while camera code reads mPlayer1/mPlayer2 directly.
	/// </summary>
	public PlayerManager myPlayer;
	private PlayerManager rivalsPlayer;
	
	//闘技場以内の距離
	private float worldRange = 13;
	
	//BGMとSEをオンオフにする為の変数
	private bool bgm = true;
	private bool se = true;
	private bool vib = true;
	
	/// <summary>
	/// Starts paused so FixedUpdate does nothing until PlayGame clears OnPause; the player aliases
	/// must be set here before AttachEnemy or SetPlayerData use them.
	/// </summary>
	protected override void  Initialize()
	{ 
		time_bk = System.Environment.TickCount;
		OnPause = true;
		myPlayer = mPlayer1;
		rivalsPlayer = mPlayer2;
		
		//操作テストの為に追加
		if ( LINE ) {
			mLR.gameObject.SetActiveRecursively(false);
			mPlayer2.mParts[0].GetComponentInChildren<UIButton>().gameObject.SetActiveRecursively(false);
			mPlayer2.mParts[1].GetComponentInChildren<UIButton>().gameObject.SetActiveRecursively(false);
		}
		
		mSpecialBG.SetActiveRecursively(false);
	}
	
	// 更新
	void FixedUpdate()
	{
		// A paused match skips every phase, including countdowns, so timers resume exactly where
		// they stopped.
		if ( OnPause ) {
			return;
		}
		
		int rt;
		
		switch ( mode ) {
		// Tutorial play mirrors MODE_GAME but lets BattleTutorial run first, has no time limit and
		// no AI tick, and only reads buttons in the tutorial's defence-2 or play stages.
		case Consts.MODE_TUTO:
			// chuutorial
			rt = mTuto.DoUpdate();
			if ( rt == BattleTutorial.MODE_DEFFENCE2 || rt == BattleTutorial.MODE_PLAY ) {
				rt = myPlayer.GetState();
				// Buttons are read only while the player can act; a STATE_PAUSE result parks the
				// player in DAM1 and cancels any swipe, and the next non-pause read returns it to
				// AT1 and advances the tutorial page.
				if ( rt == Common.STATE_AT1 || rt == Common.STATE_AT2 || rt == Common.STATE_DAM1 || rt == Common.STATE_DAM2 || myPlayer.IsResevable() ) {
					
					rt = mGameInfo.UpdateButton();
					if ( rt == Common.STATE_PAUSE ) {
						myPlayer.SetState(Common.STATE_DAM1);
						isSwipeEnable = false;
					} else if ( myPlayer.GetState() == Common.STATE_DAM1 ) {
						myPlayer.SetState(Common.STATE_AT1);
						mTuto.OnPage1Pressed();
					}
				}
			}
			rt = myPlayer.DoUpdate();
			rivalsPlayer.DoUpdate();
			mGameInfo.DoUpdate();
			
			//どちらかのhpが0(負け)になったらやること
			if ( myPlayer.GetHp() == 0 ||  rivalsPlayer.GetHp() == 0 ) {
				InitResult();
				mode = Consts.MODE_BEFORE_RESULT;
			}
			
			if ( zoomCnt > 0 ) {
				zoomCnt--;
				ZoomCamera();
				if ( zoomCnt == 0 ) {
					InitCamera();
				}
			} else if ( cntMoveCamera > 0 ) {
				cntMoveCamera--;
				mCamera.transform.position += Vector3.right * distMoveCamera;
			}
			break;
		
		// Entered from MODE_WAIT with waitCnt 0, so this phase lasts one tick: it places the
		// camera high above the fighters' midpoint, then hands MODE_CAMERA a count of FRAME_RATE.
		case Consts.MODE_CAMERA_WAIT:
			// カメラ移行用
			waitCnt--;
			mCamera.transform.position = new Vector3( ( mPlayer1.transform.position.x + mPlayer2.transform.position.x ) / 2, 16, 6);
			mCamera.transform.LookAt( new Vector3( ( mPlayer1.transform.position.x + mPlayer2.transform.position.x ) / 2, 2, 0 ) );
			
			if ( waitCnt < 0 ) {
				mode = Consts.MODE_CAMERA;
				waitCnt = FRAME_RATE;
			}
			break;
						
		case Consts.MODE_CAMERA:
			// カメラの回転
			mCamera.transform.RotateAround ( new Vector3 ( ( mPlayer1.transform.position.x + mPlayer2.transform.position.x ) / 2, 2, 0 ), Vector3.up, 6 );
			mCamera.transform.position -= Vector3.up * 14 / FRAME_RATE;
			mCamera.transform.LookAt( new Vector3( ( mPlayer1.transform.position.x + mPlayer2.transform.position.x ) / 2, 2, 0 ) );
			waitCnt--;
			
			// The orbit ends at a fixed low position behind the fighters, matching InitCamera's
			// non-intro view, then starts a 90-tick ready countdown.
			if ( waitCnt < 0 ) {
				mCamera.transform.position = new Vector3( ( mPlayer1.transform.position.x + mPlayer2.transform.position.x ) / 2, 2, -6 );
				mCamera.transform.LookAt( new Vector3( ( mPlayer1.transform.position.x + mPlayer2.transform.position.x ) / 2, 2, 0 ) );
				mode = Consts.MODE_PREPARE;
				SoundPool.PlaySE("ROUND");
				waitCnt = FRAME_RATE * 3;
				currentBgm = "BATTLE";
				// BGM choice: crntBattle 1 or less plays BATTLE; higher values play BOSS1,
				// switching to BOSS2 when the stage position plus one is a multiple of 5 (position
				// 4 gives 5, so BOSS2).
				if( EL_Singleton<GameData>.GetInstance().crntBattle > 1 ) {
					currentBgm = "BOSS1";
					if((EL_Singleton<StageDataList>.GetInstance().getStagePos(GameData.currentStageData.stage_id)+1)%5==0) {
						currentBgm = "BOSS2";
					}
				}
				SoundPool.StopBGM();
				SoundPool.PlayBGM(currentBgm);
				
				if ( EL_Singleton<GameData>.GetInstance().crntFight == 0 ) {
					// Fight!表示
					SetMessage( "Message/engage_1st" );
				}
			}
			
			break;
		// Runs InitGame once, then waits 20 ticks in MODE_WAIT before the intro or round banner.
		case Consts.MODE_INIT:
			InitGame();
			waitCnt = 20;
			mode = Consts.MODE_WAIT;
			break;
		case Consts.MODE_PREPARE:
			// With waitCnt loaded to 90, FRAME_RATE * 5 / 3 is 50, so READY sounds 40 ticks into
			// the countdown; fighters still update so idle animations play.
			if ( waitCnt == FRAME_RATE * 5 / 3 ) {
				SoundPool.PlaySE("READY");
				SetMessage( "Message/ready" );
			}
			myPlayer.DoUpdate();
			rivalsPlayer.DoUpdate();
			mGameInfo.DoUpdate();
			waitCnt--;
			
			if ( waitCnt < 0 ) {
				SetMessage( "Message/action" );
				SoundPool.PlaySE("ACTION");
				mode = Consts.MODE_GAME;
				// An unfinished tutorial diverts the first playable tick into MODE_TUTO; otherwise
				// both fighters are released into AT1 here.
				if ( GameData.GetTutorialStatus() == GameData.TUTORIALSTATUS_NOTFINISHED ) {
					mode = Consts.MODE_TUTO;
					InitTuto();
				} else {
					myPlayer.SetState(Common.STATE_AT1);
					rivalsPlayer.SetState(Common.STATE_AT1);
				}
			}
			break;
		// 対戦中
		case Consts.MODE_GAME:
			// time counts two ticks per displayed second (see GetGameTime); it expires below
			// FRAME_RATE * 2, the point where the displayed value reaches 0.
			time--;
			if ( time < FRAME_RATE * 2 ) {
				waitCnt = TIME_UP_FRAME;
				mode = Consts.MODE_TIME_UP;
				SetMessage ( "Message/timeup" );
				SoundPool.PlaySE("TIMEUP");
				mGameInfo.DoUpdate();
			} else {
				if ( exCnt != 0 ) {
					exCnt++;
					if ( exCnt > FRAME_RATE * 5 ) {
						exCnt = 0;
					}
				}
				
				rt = myPlayer.GetState();
				if ( rt == Common.STATE_AT1 || rt == Common.STATE_AT2 || rt == Common.STATE_DAM1 || rt == Common.STATE_DAM2 || myPlayer.IsResevable() ) {
					// The outer test mirrors the tutorial gate, but buttons are only read from AT1
					// or DAM1; DAM1 doubles as the paused-input state and is released back to AT1
					// on the next non-pause read.
					if ( rt == Common.STATE_AT1 || rt == Common.STATE_DAM1 ) {
						rt = mGameInfo.UpdateButton();
						if ( rt == Common.STATE_PAUSE ) {
							myPlayer.SetState(Common.STATE_DAM1);
							isSwipeEnable = false;
						} else if (myPlayer.GetState() == Common.STATE_DAM1) {
							myPlayer.SetState(Common.STATE_AT1);
						}
					}
				}
				
				rt = myPlayer.DoUpdate();
				// The player is updated before the AI and the rival, so the rival reacts within
				// the same tick to the player's new state.
				ai.DoUpdate();
				rivalsPlayer.DoUpdate();
				mGameInfo.DoUpdate();
				
				//どちらかのhpが0(負け)になったらやること
				if ( myPlayer.GetHp() == 0 ||  rivalsPlayer.GetHp() == 0 ) {
					InitResult();
					mode = Consts.MODE_BEFORE_RESULT;
				}
				
				// Zoom and chase share the camera: a running zoom suppresses the chase pan, and
				// the zoom's last tick snaps back via InitCamera.
				if ( zoomCnt > 0 ) {
					zoomCnt--;
					ZoomCamera();
					if ( zoomCnt == 0 ) {
						InitCamera();
					}
				} else if ( cntMoveCamera > 0 ) {
					cntMoveCamera--;
					mCamera.transform.position += Vector3.right * distMoveCamera;
				}
			}
			break;
		
		case Consts.MODE_SPECIAL:
			// The cutscene is a fixed timeline on cntSpecialCamera: ticks 1-15 freeze both
			// fighters, 16-22 dolly in on the attacker, 23-37 hide the defender, 38-44 restore the
			// map and pull back, and 45 onward returns to play.
			cntSpecialCamera++;
			if ( cntSpecialCamera < 16 ) {
	            mPlayer1.OnPause();			
	            mPlayer2.OnPause();			
	        } else if ( cntSpecialCamera < 23 ) {
				Vector3 v = mCamera.transform.position;
				// Moves forward 6/7 of a unit per tick while z is below -1.5, keeps the attacker
				// 1.5 units off-centre on x, and clamps z to -1.5 once it passes -1.
				if( v.z < -0.5f * 3 ){
					mCamera.transform.position += Vector3.forward * 6 / 7;
					if ( exPlayer == 1 ) {
						mCamera.transform.position = new Vector3( mPlayer1.transform.position.x + 0.5f * 3, mCamera.transform.position.y, mCamera.transform.position.z );
					} else {
						mCamera.transform.position = new Vector3( mPlayer2.transform.position.x - 0.5f * 3, mCamera.transform.position.y, mCamera.transform.position.z );
					}
					Vector3 vd=mCamera.transform.position;
					if(vd.z>-1f){
						mCamera.transform.position = new Vector3(mCamera.transform.position.x,mCamera.transform.position.y,-0.5f*3);
					}
				}
				if( exPlayer == 1 ){
					mCamera.transform.LookAt( new Vector3( mPlayer1.transform.position.x, 2.5f, mPlayer1.transform.position.z ) );
				}else{
					mCamera.transform.LookAt( new Vector3( mPlayer2.transform.position.x, 2.5f, mPlayer2.transform.position.z ) );
				}
		        // FRAME_RATE*2/3 is 20, so the special background is switched in during ticks
		        // 16-19 and kept in front of the camera 5 units out, facing the same way.
		        if ( cntSpecialCamera < FRAME_RATE*2/3 ) {
		            if ( !mSpecialBG.active) {
		            	mMap.SetActiveRecursively(false);
		            	mSpecialBG.SetActiveRecursively(true);
		            	mSpecialBG.GetComponent<Animation>().Play();
		            } 
					Vector3 v2 = mCamera.ScreenToWorldPoint( new Vector3(Screen.width / 2, Screen.height / 2, 5 ) );
					mSpecialBG.transform.position = v2;
					mSpecialBG.transform.rotation = mCamera.transform.rotation;
		        }
			} else if ( cntSpecialCamera < 38 ) {
				Vector3 v2 = mCamera.ScreenToWorldPoint( new Vector3(Screen.width / 2, Screen.height / 2, 5 ) );
				mSpecialBG.transform.position = v2;
				mSpecialBG.transform.rotation = mCamera.transform.rotation;
				if ( exPlayer == 1 ) {
					// Dropping the defender to y -10 takes them out of shot without deactivating
					// them; the next stage puts them back at y 0.
					mPlayer2.transform.position = new Vector3 ( mPlayer2.transform.position.x, -10, mPlayer2.transform.position.z );
				} else {
					mPlayer1.transform.position = new Vector3 ( mPlayer1.transform.position.x, -10, mPlayer1.transform.position.z );
				}
			} else if ( cntSpecialCamera < FRAME_RATE*3/2 ) {
				// Using the map's active flag as a once-only guard, restoring the map, stopping
				// the background animation and returning the defender happen only on the first
				// tick of this stage.
				if ( !mMap.active) {
					mMap.SetActiveRecursively(true);
					mSpecialBG.GetComponent<Animation>().Stop();
					mSpecialBG.SetActiveRecursively(false);
					if ( exPlayer == 1 ) {
						mPlayer2.transform.position = new Vector3 ( mPlayer2.transform.position.x, 0, mPlayer2.transform.position.z );
					} else {
						mPlayer1.transform.position = new Vector3 ( mPlayer1.transform.position.x, 0, mPlayer1.transform.position.z );
					}
				} 
				Vector3 v3=mCamera.transform.position;
				if ( v3.z > -6f ) {
					mCamera.transform.position -= Vector3.forward * 6 / 7;
					if( exPlayer == 1 ){
						mCamera.transform.position -= Vector3.right * 0.1f;
					}else{
						mCamera.transform.position += Vector3.right * 0.1f;
					}
				}
				if( exPlayer == 1 ){
					mCamera.transform.LookAt( mPlayer1.mParts[0].position );
				}else{
					mCamera.transform.LookAt( mPlayer2.mParts[0].position );
				}
		     } else {
				
				// InitCamera still sees MODE_SPECIAL here, so it always chooses the low play view
				// even in a first fight, and the mode returns to tutorial or normal play according
				// to the tutorial status.
				InitCamera();
				mPlayer1.OnResume();
				mPlayer2.OnResume();
				if ( exPlayer == 1 ) {
					mPlayer1.SetOra();
				} else {
					mPlayer2.SetOra();
				}
				mode = ( GameData.GetTutorialStatus() == GameData.TUTORIALSTATUS_NOTFINISHED ) ? Consts.MODE_TUTO : Consts.MODE_GAME;
			}
			break;
		
			//タイムアップで試合が終了したときに立つフラグ
			//少し間を置いてDetermineに
		case Consts.MODE_TIME_UP:
			// Waits TIME_UP_FRAME ticks, then decides by HP percentage; the test is strict, so
			// equal percentages count as a loss for the player.
			waitCnt--;
		
			if ( waitCnt < 1 ) {
				if ( myPlayer.GetHpPercent() > rivalsPlayer.GetHpPercent() ) {
					myPlayer.SetState(Common.STATE_WIN);
					rivalsPlayer.SetState(Common.STATE_LOSE);
				} else {
					myPlayer.SetState(Common.STATE_LOSE);
					rivalsPlayer.SetState(Common.STATE_WIN);
				}
				InitResultTimeup();
				mode = Consts.MODE_RESULT;
			}		
			break;
		// Both fighters keep animating through the KO message for RESULT_FRAME ticks before the
		// outcome branch runs.
		case Consts.MODE_BEFORE_RESULT:
			myPlayer.DoUpdate();
			rivalsPlayer.DoUpdate();
		
			waitCnt--;
			//2秒の間、勝ったか負けたかコマンドを表示する
			if ( waitCnt < 0 ) {
				if(myPlayer.GetHp()>0){
					// A surviving player with a positive GetBattleWon gets a win pose, a close-up
					// and a win banner 100 pixels below screen centre, turned 180 degrees to face
					// the camera, then waits 60 ticks.
					if( 0 < EL_Singleton<GameData>.GetInstance().GetBattleWon() ) {
						waitCnt = FRAME_RATE * 2;
						mode = Consts.MODE_RESULT;
						myPlayer.SetState( Common.STATE_SPEC3_START );
						mCamera.transform.position = new Vector3( myPlayer.transform.position.x + 1.0f * 3, 2f, -1f );
						mCamera.transform.LookAt( new Vector3( mPlayer1.transform.position.x, 2f, mPlayer1.transform.position.z ) );
						SetMessage ( "Message/win" );
						SoundPool.PlaySE("WIN");
						message.transform.position = mCamera.ScreenToWorldPoint( new Vector3( Screen.width / 2, Screen.height / 2 - 100, 1f ) );
						message.transform.rotation = mCamera.transform.rotation;
						message.transform.rotation *= Quaternion.AngleAxis( 180.0f, Vector3.up );
						message.transform.localScale = new Vector3( 0.1f, 0.1f, 0.1f );
					} else {
						// waitCnt 0 makes MODE_RESULT act on its very next tick, since it
						// decrements before testing for below zero.
						waitCnt = 0;
						mode = Consts.MODE_RESULT;
					}
				} else {
					if ( rivalsPlayer.GetHp() >= 0 ) {
						waitCnt = 0;
						mode = Consts.MODE_RESULT;
					}
				}
			}
			break;
			
		case Consts.MODE_RESULT:
			waitCnt--;
			if ( waitCnt < 0 ) {
				message.SetActiveRecursively(false);
				// time only drops below FRAME_RATE * 2 on the time-up path, so this separates a
				// timeout (judged by HP percent) from a KO (judged by raw HP).
				if ( time < FRAME_RATE * 2 ) {
					if ( myPlayer.GetHpPercent() > rivalsPlayer.GetHpPercent() ) {
						// A won fight with crntBattle above 1 and a positive GetBattleWon goes to
						// the stage-clear sequence and breaks early, skipping the reset below.
						if ( EL_Singleton<GameData>.GetInstance().crntBattle > 1 && 0 < EL_Singleton<GameData>.GetInstance().GetBattleWon() ) {
							SetMessage( "Message/stageclear" );
							SoundPool.StopBGM();
							SoundPool.PlayBGM("CLEAR");
							mode = Consts.MODE_CLEAR;
							waitCnt = FRAME_RATE * 2;
							break;
						} else {
							EL_Singleton<MenuManager>.GetInstance().FightWon();
						}
					} else {
						if(0<EL_Singleton<GameData>.GetInstance().GetBattleLost()) {
							Native.enableDisableAdsTemporary(true);
						}
						EL_Singleton<MenuManager>.GetInstance().FightLost();
					}
				} else {
					if ( myPlayer.GetHp() > rivalsPlayer.GetHp() ) {
						if ( EL_Singleton<GameData>.GetInstance().crntBattle > 1 && 0 < EL_Singleton<GameData>.GetInstance().GetBattleWon() ) {
							SetMessage( "Message/stageclear" );
							SoundPool.StopBGM();
							SoundPool.PlayBGM("CLEAR");
							mode = Consts.MODE_CLEAR;
							waitCnt = FRAME_RATE * 2;
							message.transform.position = mCamera.ScreenToWorldPoint( new Vector3( Screen.width / 2, Screen.height / 2 - 100, 1f ) );
							message.transform.rotation = mCamera.transform.rotation;
							message.transform.rotation *= Quaternion.AngleAxis( 180.0f, Vector3.up );
							message.transform.localScale = new Vector3( 0.1f, 0.1f, 0.1f );
							break;
						} else {
							EL_Singleton<MenuManager>.GetInstance().FightWon();
						}
					} else {
						if(0<EL_Singleton<GameData>.GetInstance().GetBattleLost()) {
							Native.enableDisableAdsTemporary(true);
						}
						EL_Singleton<MenuManager>.GetInstance().FightLost();
					}
				}
				// After the menu is told the outcome, the mode returns to INIT, so the next
				// unpaused tick rebuilds the match; a garbage collection and asset unload run at
				// this boundary.
				mode = Consts.MODE_INIT;
				System.GC.Collect();
				Resources.UnloadUnusedAssets ();
			}
			break;
		case Consts.MODE_WAIT:
			// Only a first fight (crntFight 0) goes through the camera intro, with ads switched
			// off; later fights show the second-round banner for crntFight 1 and the final-round
			// banner otherwise.
			waitCnt--;
			if ( waitCnt < 0 ) {
				mode = Consts.MODE_PREPARE;
				waitCnt = FRAME_RATE * 3;
					
				if ( EL_Singleton<GameData>.GetInstance().crntFight == 0 ) {
					Native.enableDisableAdsTemporary(false);
					waitCnt = 0;
					mode = Consts.MODE_CAMERA_WAIT;
				} else {
					SoundPool.PlaySE("ROUND");
					if ( EL_Singleton<GameData>.GetInstance().crntFight == 0 ) {
						// Round1表示
						SetMessage( "Message/engage_1st" );
					} else if ( EL_Singleton<GameData>.GetInstance().crntFight == 1 ) {
						// Round2表示
						SetMessage( "Message/engage_2nd" );
					} else {
						// FinalRound表示
						SetMessage( "Message/engage_final" );
					}					
				}
			}
			break;
			
		// Win表示後、2秒待機して結果表示へ
		case Consts.MODE_CLEAR:
			// Holds the stage-clear banner for 60 ticks, then reports the win and parks in
			// MODE_WAIT with the match paused, so nothing runs until PlayGame is called again.
			waitCnt--;
			if ( waitCnt < 0 ) {
				EL_Singleton<MenuManager>.GetInstance().FightWon();
				Native.enableDisableAdsTemporary(true);
				mode = Consts.MODE_WAIT;
				waitCnt = 20;
				SetPause( true );				
			}
			break;
		}
	}
	
	public int GetMode()
	{
		return mode;
	}
	
	/// <summary>
	/// Only one message exists at a time: the previous instance is destroyed before the named
	/// prefab is loaded from Resources and parented under this object.
	/// </summary>
	private void SetMessage( string str )
	{
		if ( message != null ) {
			Destroy ( message );
			message = null;
		}
		message = (GameObject)Instantiate ( Resources.Load ( str ) );
		message.transform.parent = this.transform;
		message.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		message.transform.localPosition = new Vector3 ( mCamera.transform.position.x, 2, -2 );
		message.transform.localScale = new Vector3 ( 0.5f, 0.5f, 0.5f );
		if ( !message.active ) {
			message.SetActiveRecursively( true );
		}
	}
	
	// チュートリアル初期化
	private void InitTuto()
	{
		// BattleTutorial.Init runs only the first time, because the tuto flag stays true
		// afterwards, so re-entering the tutorial keeps its progress.
		mTuto.gameObject.SetActive( true );
		if ( !tuto ) {
			mTuto.Init();
		}
		tuto = true;
		myPlayer.SetState(Common.STATE_AT1);
		rivalsPlayer.SetState(Common.STATE_AT1);
	}
	
	// プレイヤ操作取得
	public int UpdateController()
	{
		Vector3 v, v1, v2;
		float x = 1.5f;
		float y = 0.6f;
		float f = 1.5f;
		
		EL_InputManager.Touch touch;
		
		if ( EL_InputManager.GetTouch( out touch ) ) {
			if ( touch.phase == TouchPhase.Began ) {
				// Touch points are projected to the depth of the rival's mParts[0], so the hit
				// boxes, which are ±1.5 on x and ±0.6 on y around each part, are compared in world
				// units.
				v = new Vector3( touch.position.x, touch.position.y, rivalsPlayer.mParts[0].transform.position.z - mCamera.transform.position.z );
				v = mCamera.ScreenToWorldPoint( v );
				swipeStart = v;
				
				if ( LINE ) {
					mLR.SetPosition( 0, v );
				}				
				
				isSwipeEnable = true;
				swipeAttr = -1;
			} else if ( touch.phase == TouchPhase.Moved && isSwipeEnable ) {
				
				// フリック検出
				v = new Vector3( touch.position.x, touch.position.y, rivalsPlayer.mParts[0].transform.position.z - mCamera.transform.position.z );
				v = mCamera.ScreenToWorldPoint( v );
				v1 = rivalsPlayer.mParts[0].transform.position;
				v2 = rivalsPlayer.mParts[1].transform.position;
				
				float gap =  Mathf.Abs( swipeStart.x - v.x );
				float gap2 = Mathf.Abs( swipeStart.y - v.y );
				
				// 防御タップがフリックに判定されるのでフリック距離が長いときだけ反応するようにした
				float d = Mathf.Sqrt( Mathf.Pow( gap, 2 ) + Mathf.Pow( gap2, 2 ) );
				if ( d > f ) {
					// A flick target is chosen in order: the part under the current point, then
					// the part under the start point, then the part remembered in swipeAttr from
					// earlier short moves.
					if ( ( v1.x - x < v.x && v.x < v1.x + x && v1.y - y < v.y && v.y < v1.y + y ) ) {
						myPlayer.SetAttack( HIGH, 1 );
						isSwipeEnable = false;
					} else if ( ( v2.x - x < v.x && v.x < v2.x + x && v2.y - y < v.y && v.y < v2.y + y ) ) {
						myPlayer.SetAttack( MIDDLE, 1 );
						isSwipeEnable = false;
					} else if( v1.x - x < swipeStart.x && swipeStart.x < v1.x + x && v1.y - y < swipeStart.y && swipeStart.y < v1.y + y ) {
						myPlayer.SetAttack( HIGH, 1 );
						isSwipeEnable = false;
					}
					else if( v2.x - x < swipeStart.x && swipeStart.x < v2.x + x && v2.y - y < swipeStart.y && swipeStart.y < v2.y + y ) {
						myPlayer.SetAttack( MIDDLE, 1 );
						isSwipeEnable = false;
					} else if( swipeAttr != -1 ) {
						myPlayer.SetAttack( swipeAttr, 1 );
						isSwipeEnable = false;
					}
				} else if ( v1.x - x < v.x && v.x < v1.x + x && v1.y - y < v.y && v.y < v1.y + y ) {
					swipeAttr = HIGH;
				} else if ( v2.x - x < v.x && v.x < v2.x + x && v2.y - y < v.y && v.y < v2.y + y ) {
					swipeAttr = MIDDLE;
				}
				
				if ( LINE ) {
					mLR.SetPosition( 1, v );
				}
			} else if ( touch.phase == TouchPhase.Ended ) {
				v = new Vector3( touch.position.x, touch.position.y, rivalsPlayer.mParts[0].transform.position.z - mCamera.transform.position.z );
				v = mCamera.ScreenToWorldPoint( v );
				v1 = rivalsPlayer.mParts[0].transform.position;
				v2 = rivalsPlayer.mParts[1].transform.position;
				// The release test uses the end point only, so a touch that ends over mParts[0] or
				// mParts[1] sends a type 0 attack to that part.
				if ( v1.x - x < v.x && v.x < v1.x + x && v.y > v1.y - y && v.y < v1.y + y ) {
					myPlayer.SetAttack( HIGH, 0 );
				} else if ( v2.x - x < v.x && v.x < v2.x + x && v.y > v2.y - y && v.y < v2.y + y ) {
					myPlayer.SetAttack( MIDDLE, 0 );
				}
				isSwipeEnable = false;
				
				if ( LINE ) {
					mLR.SetPosition( 1, v );
				}
			}
		}
		return -1;
	}
	


	
	//カメラを追従させる関数
	public void ChaseCamera()
	{
		// Spreads the move to the fighters' midpoint over CNT_MOVE ticks; for example a midpoint
		// at x 3, a camera at 0 and CNT_MOVE 10 give 0.3 per tick.
		cntMoveCamera = CNT_MOVE;
		// 方向 * 距離
		// 移動方向
		// 移動距離
		distMoveCamera = ( ( mPlayer1.transform.position.x + mPlayer2.transform.position.x ) / 2 - mCamera.transform.position.x ) / cntMoveCamera;
		
	}
	
	/// <summary>
	/// Freezes both fighters and hands the camera to the MODE_SPECIAL timeline; pm decides whether
	/// the player (exPlayer 1) or the rival (2) is framed.
	/// </summary>
	public void SpecialCamera( PlayerManager pm ) {
		mPlayer1.OnPause();
		mPlayer2.OnPause();
		
		//特殊技でカメラを移動させる
		if ( pm == myPlayer ) {
			exPlayer = 1;
		} else {
			exPlayer = 2;
		}
		cntSpecialCamera = 0;
		camera_bk = new Vector3 ( mCamera.transform.position.x, mCamera.transform.position.y, mCamera.transform.position.z );
		
		mode = Consts.MODE_SPECIAL;
	}
	
	public void InitCamera()
	{
		// The high overhead view is used only for a first fight outside a special move; all other
		// cases use the low view 6 units in front of the midpoint.
		if ( EL_Singleton<GameData>.GetInstance().crntFight == 0 && mode != Consts.MODE_SPECIAL ) {
			mCamera.transform.position = new Vector3( ( mPlayer1.transform.position.x + mPlayer2.transform.position.x ) / 2, 16, 6);
			mCamera.transform.LookAt( new Vector3( ( mPlayer1.transform.position.x + mPlayer2.transform.position.x ) / 2, 2, 0 ) );
		} else {
			mCamera.transform.position = new Vector3( ( mPlayer1.transform.position.x + mPlayer2.transform.position.x ) / 2, 2, -6);
			// The look target is 4.8 / 30 * 10 = 1.6 units straight ahead on z, so the camera
			// faces directly along +z without tilting.
			mCamera.transform.LookAt( mCamera.transform.position + Vector3.forward * 4.8f / FRAME_RATE * 10);
		}
	}
	
	public void SetZoomCamera()
	{
		// Only starts the close-up when the rival is in STATE_SPEC3_END; it lasts FRAME_RATE ticks
		// and is driven from the play loop.
		if ( rivalsPlayer.GetState() == Common.STATE_SPEC3_END ) {
			zoomCnt = FRAME_RATE ;
		}
	}
	
	public void ZoomCamera()
	{
		mCamera.transform.position = new Vector3( ( mPlayer1.transform.position.x + mPlayer2.transform.position.x ) / 2, 2f, -3);
	}
	
	public int SetPriority( int a ) {
		priority = a;
		return priority;
	}

	public void OnPressedBS()
	{
		// Back-step works only in play or tutorial; in the tutorial it is further limited to the
		// defence and play stages and also advances the tutorial page.
		if ( mode != Consts.MODE_GAME && mode != Consts.MODE_TUTO ) {
			return;
		}
		if ( mode == Consts.MODE_TUTO ) {
			if ( mTuto.GetMode() != BattleTutorial.MODE_DEFFENCE && mTuto.GetMode() != BattleTutorial.MODE_PLAY ) {
				return;
			}
			mTuto.OnPage1Pressed();
		}
		mGameInfo.TintBSButton();
		myPlayer.SetBackStep();
	}
	
	public void OnPressedBoost()
	{
		if ( mode != Consts.MODE_GAME && mode != Consts.MODE_TUTO ) {
			return;
		}
		// Items are disabled in the tutorial even though that mode passes the first check.
		if ( mode == Consts.MODE_TUTO ) {
			return;
		}
		// ブーストアイテム使用
		if ( GameData.getIsBoostUsed() ) {
			mGameInfo.TintBoostButton();
			OnP1ExPressed();
		} else {
			if ( GameData.GetBoost() > 0 ) {
				// 使用個数残っていたら使用
				GameData.SetBoost( GameData.GetBoost() - 1 );
				GameData.Save( false );	// 保存
				GameData.setIsBoostUsed( true );
				myPlayer.CheckUseBoostItem();
				mGameInfo.TintBoostButton();
				
			// イベント送信(ブーストアイテム使用数)
			EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_ITEM_USE, AnalyticsDefine.EVENT_ITEM_USE_BOOST, string.Empty, 0);
			}else{
				// With no boosts left, the button opens the pause menu; the OnPause guard keeps it
				// from acting as an unpause, since OnPressedPause toggles.
				if(!OnPause){
					mGameInfo.TintBoostButton();
					OnPressedPause();
					}
			}
		}
	}
	
	public void OnPressedDrop()
	{
		if ( mode != Consts.MODE_GAME && mode != Consts.MODE_TUTO ) {
			return;
		}
		if ( mode == Consts.MODE_TUTO ) {
			return;
		}
		// ドロップアイテム使用
		if ( GameData.GetDrop() > 0 ) {
			if ( !GameData.getIsDropUsed() ) {
				// 使用個数残っていたら使用
				GameData.SetDrop( GameData.GetDrop() - 1 );
				GameData.Save( false );	// 保存
				GameData.setIsDropUsed( true );
				mGameInfo.TintDropButton();
			// イベント送信(ドロップアイテム使用数)
			EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_ITEM_USE, AnalyticsDefine.EVENT_ITEM_USE_DROP, string.Empty, 0);
			}
		} else {
			if ( !GameData.getIsDropUsed() ) {
				if ( !OnPause ) {
					mGameInfo.TintDropButton();
					OnPressedPause();
				}
			}
		}
	}
	
	
	public void OnPressedPause()
	{
		//チュートリアルが終わっていないときは実行しない
		if ( GameData.GetTutorialStatus() == GameData.TUTORIALSTATUS_NOTFINISHED ) {
			return;
		}
		if ( mode != Consts.MODE_GAME && mode != Consts.MODE_TUTO ) {
			return;
		}
		// Toggles, so the same call pauses or resumes; pausing also enables ads, pauses BGM, opens
		// the menu and removes the tutorial overlay.
		OnPause = !OnPause;
		
		if ( OnPause ) {
	Native.enableDisableAdsTemporary(true);
			SoundPool.PauseBGM();
			SoundPool.PlaySE("SELECT");
			mPlayer1.OnPause();
			mPlayer2.OnPause();
			EL_Singleton<MenuManager>.GetInstance().OnPressedPauseButton();
			// poseの時にはチュートリアル削除
			mGameInfo.RemoveTuto();
		} else {
	Native.enableDisableAdsTemporary(false);
			SoundPool.ReplayBGM();
			mPlayer1.OnResume();
			mPlayer2.OnResume();
		}
	}
	
	// 強制中断
	public void OnApplicationPause ( bool paused ) {
	// The paused argument is not read: any call while running pauses the match, and resuming is
	// left to the menu.
	if(!OnPause) OnPressedPause();
	}
	
	// backキー
	public void OnBackButton () {
	if(!OnPause) OnPressedPause();
	}
	
	public void SetPause(bool flag) {
		// Unlike OnPressedPause this sets the state directly, skipping the mode and tutorial
		// checks and the menu, and it replays BGM on resume.
		OnPause = flag;
		if ( OnPause ) {
	Native.enableDisableAdsTemporary(true);
			mPlayer1.OnPause();
			mPlayer2.OnPause();
		} else {
	Native.enableDisableAdsTemporary(false);
	SoundPool.ReplayBGM();
			mPlayer1.OnResume();
			mPlayer2.OnResume();
		}
	}
	
	public bool IsOnPause() {
		return OnPause;
	}
	
	public void AttachEnemy( EnemyData data ) {
		enemyData = data;
		// Builds the rival from the enemy's parts, shows its head icon in face slot 2 and binds
		// the AI to rivalsPlayer; rivalsPlayer must already be set by Initialize.
		rivalsPlayer.GeneratePlayer(data.weapon, data.head, data.body, data.arm, data.leg );
		mGameInfo.SetFace( AbstractPartsData.getTextureDirectory( data.head.getPartsType() ) + data.head.getPartsIconName(), 2);
		ai.SetAI(data.aiId);
		ai.SetPlayer(rivalsPlayer);
	}
	
	public void SetPlayerData ( PlayerData data ) {
		playerData = data;
		// Builds the player model and shows its head icon in face slot 1; the stored data is
		// reused later by SetPlayersWeapon.
		myPlayer.GeneratePlayer( playerData.weapon, playerData.head, playerData.body, playerData.arm, playerData.leg );
		mGameInfo.SetFace( AbstractPartsData.getTextureDirectory( playerData.head.getPartsType() ) + playerData.head.getPartsIconName(), 1);
	}

	public void OnP1ExPressed() {
		if ( mode != Consts.MODE_GAME && mode != Consts.MODE_TUTO ) {
			return;
		}
		int p = mPlayer1.GetState();
		// Checks mPlayer1's state and myPlayer's reservability, which is the same object, then
		// sends a type 2 attack aimed at HIGH.
		if ( p == Common.STATE_AT1 || p == Common.STATE_AT2 || p == Common.STATE_DAM1 || p == Common.STATE_DAM2 || myPlayer.IsResevable() ) {
			myPlayer.SetAttack( HIGH, 2 );
		}
	}
	
	public bool IsEx()
	{
		if ( exCnt != 0 ) {
			return true;
		} else {
			return false;
		}
	}
	
	public void InitGame()
	{
		// Resets AI, fighters and HUD, sets time to BattleTime doubled in ticks, clears both
		// camera counters and places the fighters 3 units apart, with InitCamera choosing the view
		// from the current fight number.
		ai.Init(); 
		myPlayer.init();
		rivalsPlayer.init();
		mGameInfo.init();
		time = BattleTime * FRAME_RATE * 2;
		cntMoveCamera = 0;
		zoomCnt = 0;
		myPlayer.SetState( Common.STATE_WAIT );
		rivalsPlayer.SetState( Common.STATE_WAIT );
		mPlayer1.transform.position = new Vector3( -1.5f, 0, 0 );
		mPlayer2.transform.position = new Vector3( 1.5f, 0, 0 );
		InitCamera();
		
		isSwipeEnable = false;
		mGameInfo.DoUpdate();
	}

	public void PlayGame()
	{
		// Item buttons are shown as enabled only after the tutorial is finished; the BattleLogic
		// set-up runs before unpausing, so its effects apply before InitGame.
		if ( GameData.GetTutorialStatus() == GameData.TUTORIALSTATUS_FINISHED ) {
			mGameInfo.SetDropButtonEnabledColor(true);
			mGameInfo.SetBoostButtonEnabledColor(true);
		} else {
			mGameInfo.SetDropButtonEnabledColor(false);
			mGameInfo.SetBoostButtonEnabledColor(false);
		}
	
		// アイテム効果発動
		BattleLogic.getInstance().InitBeforeStartBattle();
		OnPause = false;
		mode = Consts.MODE_INIT;
	}
	
	public void SetMap(int map) {
		// Replaces any existing map with a fresh instance of the numbered prefab under map/ in
		// Resources, placed at the origin.
		if (mMap != null) {
			Destroy (mMap);
			mMap = null;
		}
		mMap = (GameObject)Instantiate(Resources.Load ("map/" + map));
		mMap.transform.parent=this.transform;
		mMap.transform.position=new Vector3(0,0,0);
		mMap.transform.localScale=new Vector3(1,1,1);
	}

	public void SetPlayersWeapon( WeaponData weapon ) {
		// Rebuilds the whole player from the stored playerData, so SetPlayerData must have run
		// first.
		myPlayer.GeneratePlayer( playerData.weapon, playerData.head, playerData.body, playerData.arm, playerData.leg );
	}
	
	public void SetWeapon( WeaponData weapon ) {
		myPlayer.GenerateWeapon( weapon );
	}
	
	public void SetPlayersHead( HeadPartsData head ) {
		myPlayer.GenerateHead( head );
	}
	
	public void SetPlayersBody( BodyPartsData body ) {
		myPlayer.GenerateBody( body );
	}
	
	public void SetPlayersArm( ArmPartsData arm ) {
		myPlayer.GenerateArm( arm );
	}
	
	public void SetPlayersLeg( LegPartsData leg ) {
		myPlayer.GenerateLeg( leg );
	}
	
	private void InitResult()
	{
		waitCnt = RESULT_FRAME;
		// A tie in HP, including both at 0, shows the lose message; a win at full HP plays the
		// excellent message instead of the KO one.
		if ( myPlayer.GetHp() > rivalsPlayer.GetHp() ) {
			if ( myPlayer.GetMaxHp() == myPlayer.GetHp() ) {
				SoundPool.PlaySE("EXCELLENT");
				SetMessage ( "Message/excellent" );
			} else {
				SoundPool.PlaySE("KO");
				SetMessage ( "Message/KO" );
			}
		} else {
			SetMessage ( "Message/lose" );
		}
	}
	
	private void InitResultTimeup()
	{
		waitCnt = RESULT_FRAME;
		if ( myPlayer.GetHpPercent() > rivalsPlayer.GetHpPercent() ) {
			SetMessage ( "Message/win" );
		} else {
			SetMessage ( "Message/lose" );
		}
	}
	
	public int GetGameTime()
	{
		// Undoes the two ticks per second used for time; for example BattleTime 60 gives 3600
		// ticks, which read back as 60.
		return time / FRAME_RATE / 2;
	} 
	
	public void SetParticle( Vector3 v )
	{
	}
	
	public float GetWorldRange() {
		return worldRange;
	}
	
	public void PlayBgm(string a)
	{
		if ( GameData.GetUseBGM() ) {
			SoundPool.PlayBGM(a);
		}
	}
	
	public void PlaySe(int a)
	{
		// Plays only when the SE setting is on and the index has an assigned source, so a short
		// array or an empty slot stays silent.
		if ( GameData.GetUseSE() && mAudioSource.Length > a && mAudioSource[a] != null ) {
			mAudioSource[a].Play();
		}
	}
};
