/*
 * Drives one fighter in a two-character duel. It builds the character from equipment data, derives
 * its stats, and runs a per-frame state machine for idle, stepping, attacking, guarding, stun,
 * down and the finishing state 9. Call GeneratePlayer first, since its weapon step creates the
 * Bone that every other part hangs on; then call init, then DoUpdate once per frame, which returns
 * the current state. Attacks read per-hit rows from ArtData.Art and timed effects from Scr.scr.
 * Hits call the rival's AddDamage or AddGuard, so the two instances change each other's hp, gauges
 * and state. A reservation flag lets one follow-up attack be queued during a combo, a back step or
 * an approach.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {
	/// <summary>
	/// Indexes into mHitEffect. SLASH_L and SLASH_S (0 and 1) are also compared with the attack
	/// index in SetAttack's tutorial checks. GUARD and CRASH also serve as state values.
	/// </summary>
	private const int SLASH_L	= 0;
	private const int SLASH_S	= 1;
	private const int BLUNT_L	= 2;
	private const int BLUNT_S	= 3;
	private const int	PIYORI	= 4;
	private const int	GUARD	= 5;
	private const int	CRASH	= 6;
	private const int	BACKSTEP = 7;
	private const int SPECIAL = 8;
	/// <summary>
	/// RESERV_NONE means nothing can be queued. RESERV_OK is an open window in which SetAttack
	/// stores the next attack instead of starting it. RESERVED means one attack is stored, and
	/// further SetAttack calls are dropped until DoUpdate launches or clears it.
	/// </summary>
	private const int		RESERV_NONE		= -1;
	private const int		RESERV_OK		= 0;
	private const int		RESERVED		= 1;
	private const int		AI_GUARD		= 0;
	private const int		AI_ATTACK_HIGH	= 0;
	private const int		AI_ATTACK_LOW	= 0;
	private const int		AI_ATTACK_LIGHT	= 0;

	public Transform[] mParts;
	/// <summary>
	/// Anchor transforms indexed by the hit location passed as 'at' to AddDamage and AddGuard; hit
	/// sparks are parented to them.
	/// </summary>
	public Transform[] HitEffectPoint;
	private Transform vp;
	/// <summary>
	/// The opposing fighter. Its position, state, weapon and attack strength are read every frame,
	/// and hits are applied to it directly.
	/// </summary>
	public PlayerManager mRival;
	public GameObject mModel;
	public GameObject mGuard;
	public TrailRenderer mTrailR;
	public TrailRenderer mTrailL;
	public GameObject EffectInvi;
	/// <summary>
	/// Trail lifetime used while a swing trail is shown; a time and width of zero hide it.
	/// </summary>
	public float mTraiTime;
	public float MAAI = 1.5f;		//スクロールの際の相手との空間
	[HideInInspector]
	public GameObject mShadow;
	
	private Color aColor = new Color(40,0,0,0);
	
	/// <summary>
	/// Tick counter for the current attack's Scr script, compared with each entry's FRAME column.
	/// </summary>
	private int scrFrame;
	
	/// <summary>
	/// Back step countdown, set to 15 when STATE_MOVE_B is entered.
	/// </summary>
	private int bsCnt;
	
	private int[,]	AI = new int[1, 2]; 
	/// <summary>
	/// Attack clip names indexed [attr, str], row by attack index and column by strength. SetState,
	/// OnPause and OnResume use it to find the running clip.
	/// </summary>
	private string[,] ANIM_FILE = new string[,] {
		{"High1", "High2", "Special"}, 
		{"Low1", "Low2", 	null},	//ロー攻撃2(しゃがみ2)は未製作
	}; 
	
	/// <summary>
	/// Instantiated skeleton that every weapon and armor model is parented to. Its Animation
	/// component plays every clip, and GenerateWeapon replaces it.
	/// </summary>
	private GameObject Bone;

	private Texture TexWeapon;
	private Texture TexWeaponUV;
	private GameObject ModWeaponR;
	private GameObject ModWeaponL;

	private Texture TexHead;
	private GameObject ModHead;

	private Texture TexBody;
	private GameObject ModBody;
	private GameObject ModBodyDown;

	private Texture TexArm;
	private GameObject ModLeftShoulder;
	private GameObject ModLeftArm;
	private GameObject ModLeftHand;
	private GameObject ModRightShoulder;
	private GameObject ModRightArm;
	private GameObject ModRightHand;

	private Texture TexLeg;
	private GameObject ModLeftLeg;
	private GameObject ModLeftAnkle;
	private GameObject ModLeftFoot;
	private GameObject ModRightLeg;
	private GameObject ModRightAnkle;
	private GameObject ModRightFoot;

	private GameObject HitEffect;
	public GameObject[] mHitEffect;

	private GameSystem gs;
	private int		hp;
	private int		maxHp;
	private int		attack;
	private int		deffence;
	/// <summary>
	/// Slash and blunt resistances averaged over the four armor parts. AddDamage applies them as a
	/// percentage multiplier.
	/// </summary>
	private int		def_slash;
	private int		def_blunt;
	
	/// <summary>
	/// reservState holds one of the RESERV values. reservIndex and reservStr hold the queued
	/// SetAttack arguments and are -1 when nothing is queued.
	/// </summary>
	private int		reservState;
	private int		reservIndex;
	private int		reservStr;

	private int		exGuage;	//EX攻撃ゲージ値
	
	private int		maxGuard;		//最大ガード
	private int		guardGauge;		//ガードゲージ値

	/// <summary>
	/// Current state: a Consts value, the local GUARD or CRASH constant, or 9. SetState treats 9 as
	/// the end-of-round pose.
	/// </summary>
	private int		state;
	/// <summary>
	/// attr is the attack index (0 or 1) for attacks and the guard height for SetGuard. str is 0 or
	/// 1 for normal attacks and 2 for the gauge-spending special; it is reset to 0 on idle.
	/// </summary>
	private int		attr;
	private int		str;
	/// <summary>
	/// currentAttack is the row in ArtData.Art and Scr.scr for the running attack. atCnt counts
	/// finished hits. atIndex is the first column of the current hit's ten-column block: 1, 11, 21
	/// and so on.
	/// </summary>
	private int		currentAttack;
	private int		atCnt;
	private int		atIndex;
	/// <summary>
	/// Reach of the first hit in world units; the forward approach stops once the rival is this
	/// close.
	/// </summary>
	private float	atRange;
	/// <summary>
	/// frame counts ticks within the current hit. The hit resolves when frame equals attackFrame,
	/// and the next hit starts when it equals maxFrame.
	/// </summary>
	private int		frame;
	private int		attackFrame;
	private int		maxFrame;
	/// <summary>
	/// scrCnt is the next script entry to apply, moveCnt the frames of scripted movement left, and
	/// scrMove the distance moved per frame.
	/// </summary>
	private int		scrCnt;
	private int		moveCnt;
	private float	scrMove;
	/// <summary>
	/// Frames of immunity left against high hits, low hits and all hits. The attack script sets
	/// them and AddDamage checks them.
	/// </summary>
	private int		m_HighCnt;
	private int		m_LowCnt;
	private int		m_AllCnt;
	/// <summary>
	/// Frames left before the right and left trails are hidden.
	/// </summary>
	private int		effCntR;
	private int		effCntL;
	/// <summary>
	/// stunCnt counts frames spent in stun or down. stunMaxCnt is the length of the current stun,
	/// guard or crash pause. stunMoveCnt is the knockback frames left.
	/// </summary>
	private int		stunCnt;
	private int		stunMaxCnt;
	private int		stunMoveCnt;
	
	private WeaponData mWeapon;
	private HeadPartsData mHead;
	private BodyPartsData mBody;
	private ArmPartsData mArm;
	private LegPartsData mLeg;
	
	/// <summary>
	/// Weapon family from GenerateWeapon, 0 to 5. It picks a block of five rows in ArtData.Art and
	/// turns on twin-weapon handling for 4 and 5.
	/// </summary>
	private int		idType;
	/// <summary>
	/// Half-width of the stage; back steps and knockback clamp x to within plus or minus this
	/// value.
	/// </summary>
	private float	worldRange;
	/// <summary>
	/// Set while the boost item is active. It pins exGuage at 100 and keeps the aura visible
	/// through state changes.
	/// </summary>
	private bool	inviFlag;
	
	/// <summary>
	/// Hides every hit effect, the guard visual, the aura and the shadow before a match; init turns
	/// the shadow back on.
	/// </summary>
	void Awake(){
		gs = EL_Singleton<GameSystem>.GetInstance();
		
		for (int i = 0; i < mHitEffect.Length; i++){
			mHitEffect[i].SetActive(false);
		}
		
		//ガード設定
		mGuard.SetActive(false);	//すべてのガード演出を非表示
		EffectInvi.SetActive(false);
		mShadow.SetActive(false);
	}
	
	/// <summary>
	/// Derives stats from the parts stored by GeneratePlayer, so that must run first: mHead,
	/// mWeapon and Bone are used here. It also refills hp and guard, empties EX and clears the
	/// reservation.
	/// </summary>
	public void init(){
		gs = EL_Singleton<GameSystem>.GetInstance();
		SetState(Consts.STATE_WAIT);
		
		// HP, guard capacity and flat defense are sums over the four armor parts; attack comes
		// from the weapon alone.
		maxHp = mHead.hp + mBody.hp + mArm.hp + mLeg.hp;
		maxGuard = mHead.barrier + mBody.barrier + mArm.barrier + mLeg.barrier;
		attack = mWeapon.atk;
		deffence = mHead.def + mBody.def + mArm.def + mLeg.def;
		// Integer averages: slash resistances 80, 90, 100 and 110 give 95, which AddDamage treats
		// as 95 percent.
		def_slash = (mHead.def_slash + mBody.def_slash + mArm.def_slash + mLeg.def_slash)/4;
		def_blunt = (mHead.def_blunt + mBody.def_blunt + mArm.def_blunt + mLeg.def_blunt)/4;
		
		// Only the second player gets the enemy data bonus on top of its parts.
		if (this == gs.mPlayer2)
		{
			maxHp += gs.enemyData.hp;
			attack += gs.enemyData.atk;
			deffence += gs.enemyData.def;
		}
		
		hp = maxHp;
		guardGauge = maxGuard;
		exGuage = 0;
		initReserve();
		
		worldRange = gs.GetWorldRange();
		// Waist bone used as the height reference for the aura; this path must exist in every bone
		// prefab.
		vp = Bone.transform.Find("chr_null/Waist");
		
		inviFlag = false;
		if (EffectInvi.activeSelf) EffectInvi.SetActive(false);
		
		mShadow.SetActive(true);
		
		// The local player starts boosted when GameData reports the boost item in use.
		if (gs.myPlayer == this && GameData.getIsBoostUsed())
		{
			inviFlag = true;
			SetOra();
		}
		
		InitScr();
	}
	
	/// <summary>
	/// Shows the aura and places it at this fighter's x, one unit above the waist bone and one unit
	/// toward negative z, with no rotation. DoUpdate repeats the same placement every frame while
	/// the aura should show.
	/// </summary>
	public void SetOra()
	{
		if (!EffectInvi.activeSelf)
		{
			EffectInvi.SetActive(true);
		}
		
		EffectInvi.transform.rotation = Quaternion.identity;
		EffectInvi.transform.position = new Vector3(transform.position.x,
													vp.position.y + 1.0f,
													transform.position.z - 1.0f);
	}
	
	public void DelOra()
	{
		if (EffectInvi.activeSelf)
		{
			EffectInvi.SetActive(false);
		}
	}
	
	void initReserve(){
		// Closes the reservation window and forgets any queued attack.
		reservState = RESERV_NONE;
		reservStr = -1;
		reservIndex = -1;
	}
	
	/// <summary>
	/// Advances this fighter by one frame and returns the resulting state. Guard recovery and aura
	/// tracking run first. The switch then handles state timers, movement and hit resolution.
	/// </summary>
	public int DoUpdate(){
		//ガード量時間回復
		if (state != GUARD)
		{
			if (guardGauge < maxGuard)
			{
				// Guard refills by 1/400 of capacity per frame, at least 1. With maxGuard 1000
				// that is 2 per frame; with 300 the integer result is 0, so 1 is used. The result
				// is clamped at maxGuard.
				if (maxGuard * 1/400 < 1) guardGauge += 1;
				else guardGauge += maxGuard * 1/400;
				if (maxGuard < guardGauge) guardGauge = maxGuard;
			}
			
			// Outside guarding, the guard visual stays on only in the blocked-hit state CRASH.
			if (state != CRASH) mGuard.SetActive(false); 
		}
		
		// In the down state and in state 9 the aura is always hidden, even while boosted.
		if (state == Consts.STATE_DOWN || state == 9)
		{
			//仕様変更で勝敗が明確に出るためブーストは自動で切りとが入る
			if (EffectInvi.active) EffectInvi.SetActive(false);
		}
		else
		{
			// str 2 marks the special attack, so the aura also shows during a special without the
			// boost.
			if (inviFlag || str == 2)
			{
				if (inviFlag) exGuage = 100;
				
				if (!EffectInvi.activeSelf)
				{
					EffectInvi.SetActive(true);
				}
				
				EffectInvi.transform.rotation = Quaternion.identity;
				EffectInvi.transform.position = new Vector3(transform.position.x,
															vp.position.y + 1.0f,
															transform.position.z - 1.0f);
			}
		}
		
		switch (state){
			case Consts.STATE_MOVE_F:
				// Steps 0.4 units per frame toward the rival until within atRange. It then fires
				// the queued attack or falls back to idle, and moves the camera only once the
				// approach ends.
				if (Mathf.Abs(mRival.transform.position.x - transform.position.x) > atRange){
					if (transform.position.x > mRival.transform.position.x){
						transform.position += Vector3.left * 0.4f;
					}else{
						transform.position += Vector3.right * 0.4f;
					}
				}else{
					if (reservState == RESERVED){
						reservState = RESERV_NONE;
						SetAttack(reservIndex, reservStr);
					}else{
						SetState(Consts.STATE_IDLE);
						initReserve();
					}
					gs.ChaseCamera();
				}
				break;
			
			case Consts.STATE_MOVE_B:
				// Moves away from the rival 0.2 units per frame while bsCnt is above 5, clamped to
				// the stage. That is counts 14 down to 6: nine frames, 1.8 units. Five still
				// frames follow, then idle and any queued attack.
				bsCnt--;
				if (bsCnt > 5)
				{
					if (transform.position.x > mRival.transform.position.x)
					{
						transform.position += (Vector3.right * 0.2f);
						if (transform.position.x > worldRange){
							transform.position += Vector3.right * (worldRange - transform.position.x);
						}
					}else{
						transform.position += (Vector3.right * -0.2f);
						if (transform.position.x < -worldRange){
							transform.position += Vector3.right * (-worldRange - transform.position.x);
						}
					}
					gs.ChaseCamera();
				}
				else if (bsCnt <= 0)
				{
					SetState(Consts.STATE_IDLE);
					if (reservState == RESERVED){
						reservState = RESERV_NONE;
						SetAttack(reservIndex, reservStr);
					}else{
						initReserve();	
					}
				}
				break;
			
			case Consts.STATE_GUARD_SUCCESS:
				// Pause after a blocked hit. The local player returns to GUARD if UpdateButton
				// reports 1 and to idle otherwise; the other instance always goes idle.
				stunMaxCnt--;
				if (stunMaxCnt <= 0){
					stunMaxCnt = 0;
					if (this == gs.myPlayer){
						int bret = gs.mGameInfo.UpdateButton();
						if (bret == 1){
							SetState(GUARD);
						}else{
							SetState(Consts.STATE_IDLE);
						}
					}else{
						SetState(Consts.STATE_IDLE);	
					}
				}
				break;
				
			case Consts.STATE_CRASH:
				// Guard-break pause; AddGuard sets it to 90 frames.
				stunMaxCnt--;
				if (stunMaxCnt <= 0){
					stunMaxCnt = 0;
					SetState(Consts.STATE_IDLE);
				}
				break;
			
			case GUARD:
				// Holding guard drains 1/200 of capacity per frame, at least 1, so a capacity of
				// 1000 loses 5 per frame and empties in 200 frames. An empty gauge hides the
				// visual but leaves the state at GUARD.
				if (maxGuard * 1/200 < 1) guardGauge -= 1;
				else guardGauge -= maxGuard * 1/200;
				if (guardGauge < 0) {
					guardGauge = 0;
					mGuard.SetActive(false); 
				}
				break;
			
			case Consts.STATE_GUARD_FAILD:
				//モンハンステップ等の予定
				break;
				
			case Consts.STATE_STUN1:
			case Consts.STATE_STUN2:
				// While stunMoveCnt is still 0 or more after the decrement, the fighter is pushed
				// 0.1 units away from the rival and clamped to the stage. The early return keeps
				// the stun from ending during knockback. A start value of 3 gives three frames of
				// push, 0.3 units.
				stunCnt++;
				
				stunMoveCnt--;
				if (stunMoveCnt >= 0)
				{
					if (transform.position.x < mRival.transform.position.x)
					{
						transform.position += (Vector3.right * -0.1f);
						if (transform.position.x < -worldRange){
							transform.position += Vector3.right * (-worldRange - transform.position.x);
						}
					}else{
						transform.position += (Vector3.right * 0.1f);
						if (transform.position.x > worldRange){
							transform.position += Vector3.right * (worldRange - transform.position.x);
						}
					}
					return state;
				}
				else if (stunCnt > 20)
				{
					Bone.GetComponent<Animation>().CrossFade("Crash");
					mHitEffect[PIYORI].gameObject.SetActive(true);
					mHitEffect[PIYORI].transform.parent = transform;
					mHitEffect[PIYORI].transform.localPosition = new Vector3(0,3.5f,0);
				}
				
				// The stun ends when stunCnt reaches the length AddDamage chose.
				if (stunCnt >= stunMaxCnt)
				{
					stunCnt = 0;	
					SetState(Consts.STATE_IDLE);
				}
				break;
				
			case Consts.STATE_DOWN:
				// Down timeline: the sound at frame 20, the StandUp clip at 40, back to idle at
				// 70.
				stunCnt++;
				
				if (stunCnt == 20)
				{
					gs.PlaySe(GameSystem.SE_DOWN);
				}
				else if (stunCnt == 40)
				{
					Bone.GetComponent<Animation>().Play("StandUp");
				}
			
				if (stunCnt >= 70)
				{
					SetState(Consts.STATE_IDLE);
					stunCnt = 0;
					stunMaxCnt = 0;
				}
				break;
				
			case Consts.STATE_ATTACK:
			case Consts.STATE_ATTACK_SUCCESS:
			case Consts.STATE_ATTACK_FAILED:
			case SPECIAL:
				// Shared by every attack phase. frame advances and the Scr script runs each tick.
				// The hit resolves exactly at attackFrame; the next hit, or the end of the attack,
				// comes exactly at maxFrame.
				frame++;
				UpdateScr();
				if (frame == attackFrame){
					// When the last hit's active frame arrives, the reservation window opens so a
					// follow-up can be queued during recovery.
					if (atCnt == (ArtData.Art[currentAttack, 0] - 1)){
						initReserve();
						reservState = RESERV_OK;
					}
				
					// Column atIndex+8 is the hit's reach times ten, so 25 needs the rival within
					// 2.5 units in x. Out of reach, the swing whiffs.
					if (Mathf.Abs(mRival.transform.position.x - transform.position.x) <= (ArtData.Art[currentAttack, atIndex+8]/10.0f)){
						int ret = mRival.GetState();
						// A downed or finished rival takes nothing.
						if ((ret == Consts.STATE_DOWN) || (ret == 9)){
							
						}else if ((ret == GUARD) || (ret == CRASH)){
							state = Consts.STATE_ATTACK_FAILED;	//コンボ1個目とRivalが防御とクラッシュの時はガーン！って言う処理
							// Guard damage is attack scaled by the percentage in column atIndex+1,
							// at least 1: attack 120 with 25 gives 30. The blocker also gets the
							// stun length from atIndex+5 and the hit location from atIndex+2, and
							// the attacker gains 1 EX.
							int guard = (attack * ArtData.Art[currentAttack, atIndex+1] / 100);
							if (guard < 1) guard = 1;
							mRival.AddGuard(guard, ArtData.Art[currentAttack, atIndex+5], ArtData.Art[currentAttack, atIndex+2]);
							AddEx(1);
						}else{
							state = Consts.STATE_ATTACK_SUCCESS;
							// The rival computes the real damage from the raw attack stat. Column
							// atIndex is passed both as the damage multiplier and as the value
							// that picks the light or strong hit effect.
							mRival.AddDamage(attack, ArtData.Art[currentAttack, atIndex],
											ArtData.Art[currentAttack, atIndex+2],	//のけぞり時間
											ArtData.Art[currentAttack, atIndex+6],	//吹き飛び時間短
											ArtData.Art[currentAttack, atIndex+7],	//吹き飛び時間長
											ArtData.Art[currentAttack, atIndex+9],	//タイプ
											ArtData.Art[currentAttack, atIndex]	);	//弱点	

							if (mRival.GetState() == 9){
								//相手を倒したので決め技以外の止め行動リセット
								initReserve();
							}
						}
					}
				}else if (frame == maxFrame){
					// Moves to the next ten-column block. Column +3 is the hit frame and +4 the
					// recovery length, so 8 and 12 give a hit on frame 8 and a maxFrame of 20.
					frame = 0;
					atCnt++;
					if (atCnt < ArtData.Art[currentAttack, 0]){
						atIndex += 10;
						attackFrame = ArtData.Art[currentAttack, atIndex+3];
						maxFrame = attackFrame + ArtData.Art[currentAttack, atIndex+4];
						state = Consts.STATE_ATTACK;

						//次の攻撃で剣先が前に出る
						if (idType == 4 || idType == 5){
							mTrailL.time = mTraiTime;
							mTrailL.startWidth = 1f;
							mTrailL.endWidth = 1f;
						}
					}else{
						// After the last hit the fighter goes idle, then starts the queued attack
						// if there is one.
						SetState(Consts.STATE_IDLE);
						if (reservState == RESERVED){
							reservState = RESERV_NONE;
							SetAttack(reservIndex, reservStr);
						}else{
							initReserve();	
						}
					}
				}
				break;
		}
		
		return state;
	}
	
	/// <summary>
	/// Before init, maxHp is 0 and the float division yields NaN.
	/// </summary>
	public float GetHpPercent(){
		return (float)hp / maxHp;
	}
	
	/// <summary>
	/// Requests an attack. Depending on the current situation the request is dropped, stored as the
	/// reservation, turned into an approach, or started at once.
	/// </summary>
	public void SetAttack(int index, int st){		//index = 0:斬撃 1:打撃 	st = 0:L 1:S	2:SpecialAttack
		// During the tutorial, only the combination the current page asks for is accepted; any
		// other request is ignored.
		if (gs.tuto){	//チュートリアルで制限が掛かっていたら攻撃中止
			if (gs.mTuto.GetMode() == BattleTutorial.MODE_UP_TOUCH){
				if (index != SLASH_L || st != 0) return;	
			}else if (gs.mTuto.GetMode() == BattleTutorial.MODE_UP_SWIPE){
				if (index != SLASH_L || st != 1) return;
			}else if (gs.mTuto.GetMode() == BattleTutorial.MODE_LOW_TOUCH){
				if (index != SLASH_S || st != 0) return;
			}else if (gs.mTuto.GetMode() == BattleTutorial.MODE_LOW_SWIPE){
				if (index != SLASH_S || st != 1) return;
			}else if (gs.mTuto.GetMode() == BattleTutorial.MODE_SPECIAL){
				if (st != 2) return;	//必殺チュートリアル中は必殺技だけしか出せません
			}
		}
	
		// The special needs a full gauge of 100.
		if (st == 2 && exGuage < 100) return;	//必殺技でゲージが足りなかったら失敗
		if (mRival.GetState() == Consts.STATE_DOWN) return;	//相手がダウン中だったらキャンセル
	
		// RESERV_NONE is -1, so an index of -1 is rejected.
		if (index == RESERV_NONE) return;
		
		// While a reservation window is open, the request is stored and started later by DoUpdate.
		// Only one can wait at a time.
		if (reservState == RESERVED) return;	//止める先が無い場合も有るので注意
		if (reservState == RESERV_OK){
			reservState = RESERVED;
			reservIndex = index;
			reservStr = st;
			return;
		}
		
		attr	= index;
		str		= st;
	
		// Five rows per weapon type: attr adds 0 or 1 and str adds 0, 2 or 4. For example, idType
		// 2, attr 1 and str 1 give 1 + 2 + 10 = 13.
		currentAttack = attr + (str * 2) + (5 * idType);
	
		// Column 9 is column atIndex+8 of the first hit, its reach times ten. The approach
		// therefore stops exactly where the first hit can connect.
		atRange = ArtData.Art[currentAttack, 9] / 10.0f;
		// Out of reach, the request becomes an approach, and the attack is queued so STATE_MOVE_F
		// fires it on arrival.
		if (Mathf.Abs(mRival.transform.position.x - transform.position.x) > atRange){
			SetState(Consts.STATE_MOVE_F);
			reservState = RESERVED;
			reservIndex = index;
			reservStr = st;
			return;
		}
		
		// A request that reaches this point during the tutorial advances the tutorial page.
		if (gs.tuto){
			if (gs.mTuto.GetMode() == BattleTutorial.MODE_UP_TOUCH){
				gs.mTuto.OnPage1Pressed();
			}else if (gs.mTuto.GetMode() == BattleTutorial.MODE_UP_SWIPE){
				gs.mTuto.OnPage1Pressed();
			}else if (gs.mTuto.GetMode() == BattleTutorial.MODE_LOW_TOUCH){
				gs.mTuto.OnPage1Pressed();
			}else if (gs.mTuto.GetMode() == BattleTutorial.MODE_LOW_SWIPE){
				gs.mTuto.OnPage1Pressed();
			}else if (gs.mTuto.GetMode() == BattleTutorial.MODE_SPECIAL){
				gs.mTuto.delPointer();
				gs.mTuto.OnPage1Pressed();
			}
		}
		
		frame		= 0;
		scrFrame	= 0;
		atCnt		= 0;
		// Column 0 holds the hit count, so the first hit's block starts at column 1.
		atIndex		= 1;
		attackFrame = ArtData.Art[currentAttack, atIndex+3];
		maxFrame	= attackFrame + ArtData.Art[currentAttack, atIndex+4];
		SetState(Consts.STATE_ATTACK);
		
		// Clears scripted movement and immunity windows left over from an earlier attack.
		scrCnt		= 0;
		moveCnt		= 0;
		m_HighCnt	= 0;
		m_LowCnt	= 0;
		m_AllCnt	= 0;
		
		// The special spends the whole gauge unless boosted, plays its sound and camera, and shows
		// its effect behind the fighter. DelOra hides the aura, but DoUpdate shows it again next
		// frame while str is 2.
		if (str == 2)
		{
			if (!inviFlag) exGuage = 0;		//覚醒でないときはゲージ0に戻す
			gs.PlaySe(GameSystem.SE_SPECIAL);	//圧倒的なSEホス
			gs.SpecialCamera(this);
			mHitEffect[SPECIAL].SetActive(true);
			mHitEffect[SPECIAL].transform.parent = transform;
			mHitEffect[SPECIAL].transform.localPosition = new Vector3(0 , 1.5f , -1.5f);
			mHitEffect[SPECIAL].transform.localRotation = Quaternion.identity;
			
			DelOra();
		}
	}
	
	/// <summary>
	/// Zero-based index of the current hit: atIndex 1 gives 0, 11 gives 1, 21 gives 2.
	/// </summary>
	public int GetCurrentHit(){
		return atIndex / 10;
	}
	
	public int GetTotalHit(){
		return ArtData.Art[currentAttack, 0];
	}
	
	public int GetAttackFrame(){
		return attackFrame;
	}
	
	public int GetFrame(){
		return frame;
	}
	
	public int GetMaxFrame(){
		return maxFrame;
	}
	
	public int GetIdType(){
		return idType;	
	}
	
	/// <summary>
	/// Freezes the clip that SetState started for the current state by setting its speed to 0.
	/// States with no case keep animating.
	/// </summary>
	public void OnPause(){
		switch (state){
			case Consts.STATE_WAIT:
			case Consts.STATE_IDLE:
				Bone.GetComponent<Animation>()["Idle"].speed = 0.0f;
				break;
			
			case Consts.STATE_STUN1:
				Bone.GetComponent<Animation>()["Stun1"].speed = 0.0f;
				break;
				
			case Consts.STATE_STUN2:
				Bone.GetComponent<Animation>()["Stun2"].speed = 0.0f;
				break;
				
			case 9:
			case Consts.STATE_DOWN:
				Bone.GetComponent<Animation>()["Down"].speed = 0.0f;
				break;
				
			case Consts.STATE_ATTACK:
			case Consts.STATE_ATTACK_SUCCESS:
			case Consts.STATE_ATTACK_FAILED:
				Bone.GetComponent<Animation>()[ANIM_FILE[attr, str]].speed = 0.0f;
				break;
				
			case Consts.STATE_EXSTOP:
				Bone.GetComponent<Animation>()["Special"].speed = 0.0f;
				break;
				
			case GUARD:
			case CRASH:
				Bone.GetComponent<Animation>()["Guard"].speed = 0.0f;
				break;
				
			case Consts.STATE_MOVE_F:
				Bone.GetComponent<Animation>()["FStep"].speed = 0.0f;
				break;
				
			case Consts.STATE_MOVE_B:
				Bone.GetComponent<Animation>()["BStep"].speed = 0.0f;
				break;
				
			case Consts.STATE_CRASH:
				Bone.GetComponent<Animation>()["Crash"].speed = 0.0f;
				break;
		}
	}
	
	/// <summary>
	/// Restores clip speed to match SetState: Idle runs at 0.5 and the others at 1.0. It then
	/// recomputes the boost flag from GameData, so the aura returns only if the boost is still in
	/// use.
	/// </summary>
	public void OnResume(){
		switch (state){
			case Consts.STATE_WAIT:
			case Consts.STATE_IDLE:
				Bone.GetComponent<Animation>()["Idle"].speed = 0.5f;
				break;
			
			case Consts.STATE_STUN1:
				Bone.GetComponent<Animation>()["Stun1"].speed = 1.0f;
				break;
				
			case Consts.STATE_STUN2:
				Bone.GetComponent<Animation>()["Stun2"].speed = 1.0f;
				break;
				
			case 9:
			case Consts.STATE_DOWN:
				Bone.GetComponent<Animation>()["Down"].speed = 1.0f;
				break;
				
			case Consts.STATE_ATTACK:
			case Consts.STATE_ATTACK_SUCCESS:
			case Consts.STATE_ATTACK_FAILED:
				Bone.GetComponent<Animation>()[ANIM_FILE[attr, str]].speed = 1.0f;
				break;
				
			case Consts.STATE_EXSTOP:
				Bone.GetComponent<Animation>()["Special"].speed = 1.0f;
				break;
				
			case GUARD:
			case CRASH:
				Bone.GetComponent<Animation>()["Guard"].speed = 1.0f;
				break;
				
			case Consts.STATE_MOVE_F:
				Bone.GetComponent<Animation>()["FStep"].speed = 1.0f;
				break;
				
			case Consts.STATE_MOVE_B:
				Bone.GetComponent<Animation>()["BStep"].speed = 1.0f;
				break;
				
			case Consts.STATE_CRASH:
				Bone.GetComponent<Animation>()["Crash"].speed = 1.0f;
				break;
		}
		
		//ポーズで0n0ffは違うだろと
		inviFlag = false;
		
		if (gs.myPlayer == this && GameData.getIsBoostUsed())
		{
			inviFlag = true;
			SetOra();
		}
	}
	
	/// <summary>
	/// Can only turn the boost on; nothing in this method turns it off.
	/// </summary>
	public void CheckUseBoostItem()
	{
		if (gs.myPlayer == this && GameData.getIsBoostUsed())
		{
			inviFlag = true;
			SetOra();
		}	
	}
	
	/// <summary>
	/// Resets script timers and immunity counters. scrCnt is left alone; only SetAttack resets it.
	/// </summary>
	public void InitScr(){
		scrFrame	= 0;
		moveCnt		= 0;
		effCntR		= 0;
		effCntL		= 0;
		m_HighCnt = 0;
		m_AllCnt	= 0;
		m_LowCnt	= 0;
	}
	
	/// <summary>
	/// Called once per attack tick from DoUpdate. It first counts down the active timers, then
	/// applies every entry of Scr.scr[currentAttack] whose FRAME equals the new scrFrame.
	/// </summary>
	public void UpdateScr(){
		scrFrame++;
		if (moveCnt > 0){
			moveCnt--;
			// Player 1 advances toward +x and player 2 toward -x, each stopped MAAI units short of
			// the rival. With the rival at x 4 and MAAI 1.5, player 1 cannot pass 2.5.
			if (gs.mPlayer1 == this){
				transform.position += (Vector3.right * scrMove);
				if (transform.position.x > mRival.transform.position.x - MAAI){
					transform.position -= Vector3.right * (transform.position.x - (mRival.transform.position.x - MAAI));
				}
			}else{
				transform.position += (Vector3.right * -scrMove);
				if (transform.position.x < mRival.transform.position.x + MAAI){
					transform.position += Vector3.left * (transform.position.x - (mRival.transform.position.x + MAAI));
				}
			}
			gs.ChaseCamera();
		}
		
		// When a trail's timer reaches exactly 0, it is collapsed and hidden.
		if (effCntR > 0){
			effCntR--;
			if (effCntR == 0){
				mTrailR.time = 0f;
				mTrailR.startWidth = 0f;
				mTrailR.endWidth = 0f;
				mTrailR.gameObject.SetActive(false);		
			}
		}
		
		if (effCntL > 0){
			effCntL--;
			if (effCntL == 0){
				mTrailL.time = 0f;
				mTrailL.startWidth = 0f;
				mTrailL.endWidth = 0f;
				mTrailL.gameObject.SetActive(false);	
			}	
		}

		// Immunity windows last as many attack ticks as the script entry's TIME value.
		if (m_HighCnt > 0) m_HighCnt--;
		if (m_AllCnt > 0) m_AllCnt--;
		if (m_LowCnt > 0) m_LowCnt--;
		
		// Once every entry has been applied, the rest of the attack runs only the timers above.
		if (scrCnt >= Scr.scr[currentAttack].Length){
			return;
		}
		// Entries must be in ascending FRAME order. The loop only takes entries matching the
		// current tick, so one whose frame has already passed is never reached and holds back
		// every entry after it. Several entries on the same tick are applied in one call.
		while (scrFrame == Scr.scr[currentAttack][scrCnt][Scr.FRAME]){
			switch(Scr.scr[currentAttack][scrCnt][Scr.ACT]){
				case Scr.MOVE:		//move
					moveCnt  = Scr.scr[currentAttack][scrCnt][Scr.TIME];
					// MOVE_ is in hundredths of a unit per frame: 20 moves 0.2 units each tick for
					// TIME ticks.
					scrMove  = Scr.scr[currentAttack][scrCnt][Scr.MOVE_] / 100f;
					break;
				case Scr.EFF1:		//予備動作
					effCntR  = Scr.scr[currentAttack][scrCnt][Scr.TIME];
					mTrailR.time = mTraiTime;
					mTrailR.startWidth = 1f;
					mTrailR.endWidth = 1f;
					mTrailR.gameObject.SetActive(true);	
					break;
				case Scr.EFF2:			//右の攻撃		商品調査で右になりました
					effCntL  = Scr.scr[currentAttack][scrCnt][Scr.TIME];
					mTrailL.time = mTraiTime;
					mTrailL.startWidth = 1f;
					mTrailL.endWidth = 1f;
					mTrailL.gameObject.SetActive(true);	
					break;
				case Scr.M_HIGH://m_High
					m_HighCnt = Scr.scr[currentAttack][scrCnt][Scr.TIME];
					break;
				case Scr.M_LOW://m_Low
					m_LowCnt = Scr.scr[currentAttack][scrCnt][Scr.TIME];
					break;
				case Scr.M_ALL://m_All
					m_AllCnt = Scr.scr[currentAttack][scrCnt][Scr.TIME];
					break;
			}
			scrCnt++;
			if (scrCnt >= Scr.scr[currentAttack].Length){
				break;
			}
		}	
	}
	
	/// <summary>
	/// True only while a follow-up attack would be queued rather than ignored or started.
	/// </summary>
	public bool IsResevable(){
		if (reservState == RESERV_OK){
			return true;	
		}
		return false;
	} 
	
	//バックステップ
	public void SetBackStep()
	{
		if (state != Consts.STATE_IDLE) return;	//居合わせ中はバックステップは不可

		if (Mathf.Abs(mRival.transform.position.x - transform.position.x) > 6) return;		//無理あるもんね

		// Opens the reservation window, so an attack requested during the step is queued and
		// launched when the step ends.
		SetState(Consts.STATE_MOVE_B);
		
		initReserve();
		reservState = RESERV_OK;
	}
	
	/// <summary>
	/// The weapon must come first: GenerateWeapon replaces Bone, and the other parts attach to
	/// paths under it. Stopping the animation afterwards also halts the Idle clip GenerateWeapon
	/// started, until SetState plays a clip again.
	/// </summary>
	public void GeneratePlayer(WeaponData weapon, HeadPartsData head, BodyPartsData body, ArmPartsData arm, LegPartsData leg){
		GenerateWeapon(weapon);
		GenerateHead(head);
		GenerateBody(body);
		GenerateArm(arm);
		GenerateLeg(leg);
		
		Bone.GetComponent<Animation>().Stop();	//ボーンが勝手に動いていたので止める
	}
	
	/// <summary>
	/// Replaces Bone with the fixed bone/sword skeleton under mModel, reset to the parent's origin,
	/// rotation and unit scale.
	/// </summary>
	void GenerateBone(int model){
		
		if (Bone != null)
		{
			Destroy(Bone);	//古いボーンを剥がす
			Bone = null;
		}
		
		//モデルはちょんぼり剣だけどボーンよ、今は使いませんが無いとアニメの作成が出来ません
		//あのボーンになりました
		Bone = (GameObject)GameObject.Instantiate(Resources.Load ("bone/sword"));
		Bone.transform.parent = mModel.transform;
		Bone.transform.localPosition = Vector3.zero;
		Bone.transform.localRotation = Quaternion.identity;
		Bone.transform.localScale    = Vector3.one;
	}
	
	/// <summary>
	/// Rebuilds the skeleton and weapon models for the given weapon, sets idType, and attaches the
	/// trail renderers to the weapon's effect anchors.
	/// </summary>
	public void GenerateWeapon(WeaponData data){
		mWeapon = data;
		
		Debug.Log("model:" + data.weaponmodel_id);
		// The trails are moved onto this fighter first, so destroying the old Bone and the weapons
		// under it does not destroy them too.
		mTrailL.transform.parent = transform;
		mTrailR.transform.parent = transform;
		
		if (Bone != null){
			Destroy(Bone);	//古い武器を剥がす
			Bone = null;
		}

		//見た目データ作成
		switch (data.type){
			case "sword":
				idType = 0;
				break;
			case "bigsword":
				idType = 1;
				break;
			case "hammer":
				idType = 2;
				break;
			case "club":
				idType = 3;
				break;
			case "twinsword":
				idType = 4;
				break;
			case "glove":
				idType = 5;
				break;
		}
		
		//特殊モーションテスト
		AnimationClip anim_endflame;	//特殊モーション
		
		// The bone prefab path uses the raw type string, so every type needs a matching bone/
		// resource.
		Bone = (GameObject)GameObject.Instantiate(Resources.Load ("bone/" + data.type));
		Bone.transform.parent = mModel.transform;
		Bone.transform.localPosition = Vector3.zero;
		Bone.transform.localRotation = Quaternion.identity;
		Bone.transform.localScale    = Vector3.one;
		
		if (ModWeaponR != null){
			Destroy(ModWeaponR);
			ModWeaponR = null;
		}
		
		if (ModWeaponL != null){
			Destroy(ModWeaponL);
			ModWeaponL = null;
		}

		Debug.Log("texture:" + data.texture_id);
		TexWeapon	= (Texture)Resources.Load("weapon_texture/" + data.texture_id, typeof(Texture));
		// Types 4 and 5 load separate _Right and _Left models; other types load one model into the
		// right hand.
		if (idType == 4 || idType == 5){
			ModWeaponR = (GameObject)GameObject.Instantiate(Resources.Load ("weapon/" + data.weaponmodel_id + "_Right"));
			ModWeaponR.transform.Find(data.weaponmodel_id + "_Right").GetComponent<Renderer>().material.mainTexture = TexWeapon;
		}else{
			ModWeaponR = (GameObject)GameObject.Instantiate(Resources.Load ("weapon/" + data.weaponmodel_id));
			ModWeaponR.transform.Find(data.weaponmodel_id).GetComponent<Renderer>().material.mainTexture = TexWeapon;
		}
		
		//オノの専用モドキ
		ModWeaponR.transform.parent				= Bone.transform.Find("chr_null/Waist/Spine/Spine1/RightShoulder/RightArm/RightHand/L_RightWeapon");
		ModWeaponR.transform.localPosition		= Vector3.zero;
		ModWeaponR.transform.localRotation		= Quaternion.identity;
		ModWeaponR.transform.localScale 		= new Vector3(1f,1f,1f);
		
		
		// For type 1 the trail anchor is looked up under the child name L_Effct; every other type
		// uses L_Effect.
		if (idType == 1){
			mTrailR.transform.parent				= ModWeaponR.transform.Find("L_Effct");	//両手持ちは剣じゃないと嫌だったので
			mTrailR.transform.localPosition			= Vector3.zero;
			mTrailR.transform.localRotation			= Quaternion.identity;
			mTrailR.transform.localScale			= Vector3.one;
			mTrailR.time							= 0;
		}else{
			mTrailR.transform.parent				= ModWeaponR.transform.Find("L_Effect");
			mTrailR.transform.localPosition			= Vector3.zero;
			mTrailR.transform.localRotation			= Quaternion.identity;
			mTrailR.transform.localScale			= Vector3.one;
			mTrailR.time							= 0;
		}
		
		// Type 3 gets a second trail from another anchor on the same right-hand model.
		if (idType == 3){
			mTrailL.transform.parent				= ModWeaponR.transform.Find("L_Effect2");
			mTrailL.transform.localPosition			= Vector3.zero;
			mTrailL.transform.localRotation			= Quaternion.identity;
			mTrailL.transform.localScale			= Vector3.one;
			mTrailL.time							= 0;
		}
		
		// Twin types put the left model on the left-hand anchor and move the left trail onto it.
		if (idType == 4 || idType == 5){
			ModWeaponL = (GameObject)GameObject.Instantiate(Resources.Load ("weapon/" + data.weaponmodel_id + "_Left"));

			ModWeaponL.transform.Find(data.weaponmodel_id + "_Left").GetComponent<Renderer>().material.mainTexture = TexWeapon;
			ModWeaponL.transform.parent				= Bone.transform.Find("chr_null/Waist/Spine/Spine1/LeftShoulder/LeftArm/LeftHand/L_Leftweapon");
			ModWeaponL.transform.localPosition		= Vector3.zero;
			ModWeaponL.transform.localRotation		= Quaternion.identity;
			ModWeaponL.transform.localScale 		= new Vector3(1f,1f,1f);
			
			mTrailL.transform.parent				= ModWeaponL.transform.Find("L_Effect");
			mTrailL.transform.localPosition			= Vector3.zero;
			mTrailL.transform.localRotation			= Quaternion.identity;
			mTrailL.transform.localScale			= Vector3.one;
			mTrailL.time							= 0;
		}
		
		//ダブルセイバー用のUV補正
		if (data.weaponmodel_id.Equals("Model_twinsword03"))
		{
			TexWeaponUV	= (Texture)Resources.Load("weapon_texture/" + data.texture_id + "_uv", typeof(Texture));

			ModWeaponR.transform.Find(data.weaponmodel_id + "_Right").GetComponent<Renderer>().materials[1].mainTexture = TexWeaponUV;
			ModWeaponL.transform.Find(data.weaponmodel_id + "_Left").GetComponent<Renderer>().materials[1].mainTexture = TexWeaponUV;
			
			anim_endflame = (AnimationClip)Resources.Load ("weapon/UV", typeof(AnimationClip));
		
			ModWeaponR.GetComponent<Animation>().AddClip(anim_endflame, "UV");
			ModWeaponL.GetComponent<Animation>().AddClip(anim_endflame, "UV");
			
			ModWeaponR.GetComponent<Animation>().Play("UV");
			ModWeaponL.GetComponent<Animation>().Play("UV");
		}
		
		// Both trails start hidden; UpdateScr shows them during attacks.
		mTrailR.gameObject.SetActive(false);
		mTrailL.gameObject.SetActive(false);
		
		Bone.GetComponent<Animation>().Play("Idle");
	}
	
	/// <summary>
	/// The texture goes on the second Renderer in the prefab's hierarchy order, so the prefab needs
	/// at least two.
	/// </summary>
	public void GenerateHead(HeadPartsData data){
		mHead = data;
		if (ModHead != null){
			Destroy(ModHead);	//古いパーツを剥がす
			ModHead = null;
		}
		
		TexHead	= (Texture)Resources.Load("parts_texture/" + data.texture_id, typeof(Texture));
		ModHead = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.headmodel_id));
		
		//テクスチャ貼り替え
		ModHead.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexHead;
		
		ModHead.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/Head/L_Head");
		ModHead.transform.localPosition = Vector3.zero;
		ModHead.transform.localRotation = Quaternion.identity;
		ModHead.transform.localScale 	= Vector3.one;
	}
	
	public void GenerateBody(BodyPartsData data){
		mBody = data;
		if (ModBody != null){
			Destroy(ModBody);	//古いパーツを剥がす
			ModBody = null;
		}
		
		if (ModBodyDown != null){
			Destroy(ModBodyDown);	//古いパーツを剥がす
			ModBodyDown = null;
		}
		
		TexBody	= (Texture)Resources.Load("parts_texture/" + data.texture_id, typeof(Texture));
		ModBody = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.bodymodel_id));
		
		//テクスチャ貼り替え
		ModBody.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexBody;
		
		ModBody.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/L_Body");
		ModBody.transform.localPosition = Vector3.zero;
		// The upper body sits rotated 90 degrees about y relative to its anchor.
		ModBody.transform.localRotation = Quaternion.Euler(0, 90, 0);
		ModBody.transform.localScale 	= Vector3.one;
		
		ModBodyDown = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.bodydownmodel_id));
		
		//テクスチャ貼り替え
		ModBodyDown.GetComponentsInChildren<Renderer>()[2].material.mainTexture = TexBody;
		ModBodyDown.GetComponentsInChildren<Renderer>()[3].material.mainTexture = TexBody;
		
		ModBodyDown.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/L_BodyDown");
		ModBodyDown.transform.localPosition = Vector3.zero;
		ModBodyDown.transform.localRotation = Quaternion.identity;
		ModBodyDown.transform.localScale 	= Vector3.one;
	}
	
	/// <summary>
	/// Left pieces load from the ids as given; right pieces load from the same ids with each 'Left'
	/// replaced by 'Right'. The ids must therefore name left-side models. All six pieces share one
	/// texture.
	/// </summary>
	public void GenerateArm(ArmPartsData data){
		mArm = data;
		if (ModLeftShoulder != null){
			Destroy(ModLeftShoulder);	//古いパーツを剥がす
			ModLeftShoulder = null;
		}
		
		if (ModLeftArm != null){
			Destroy(ModLeftArm);	//古いパーツを剥がす
			ModLeftArm = null;
		}
		
		if (ModLeftHand != null){
			Destroy(ModLeftHand);	//古いパーツを剥がす
			ModLeftHand = null;
		}
		
		TexArm	= (Texture)Resources.Load("parts_texture/" + data.texture_id, typeof(Texture));
		
		ModLeftShoulder = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.shouldermodel_id));
		//テクスチャ貼り替え
		ModLeftShoulder.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexArm;
		ModLeftShoulder.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/LeftShoulder/L_LeftShoulder");
		ModLeftShoulder.transform.localPosition = Vector3.zero;
		ModLeftShoulder.transform.localRotation = Quaternion.identity;
		ModLeftShoulder.transform.localScale 	= Vector3.one;
		
		ModLeftArm = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.armmodel_id));
		//テクスチャ貼り替え
		ModLeftArm.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexArm;
		ModLeftArm.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/LeftShoulder/LeftArm/L_LeftArm");
		ModLeftArm.transform.localPosition = Vector3.zero;
		ModLeftArm.transform.localRotation = Quaternion.identity;
		ModLeftArm.transform.localScale 	= Vector3.one;
		
		ModLeftHand = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.handmodel_id));
		//テクスチャ貼り替え
		ModLeftHand.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexArm;
		ModLeftHand.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/LeftShoulder/LeftArm/LeftHand/L_LeftHand");
		ModLeftHand.transform.localPosition = Vector3.zero;
		ModLeftHand.transform.localRotation = Quaternion.identity;
		ModLeftHand.transform.localScale 	= Vector3.one;

		if (ModRightShoulder != null){
			Destroy(ModRightShoulder);	//古いパーツを剥がす
			ModRightShoulder = null;
		}
		
		if (ModRightArm != null){
			Destroy(ModRightArm);	//古いパーツを剥がす
			ModRightArm = null;
		}
		
		if (ModRightHand != null){
			Destroy(ModRightHand);	//古いパーツを剥がす
			ModRightHand = null;
		}

		ModRightShoulder = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.shouldermodel_id.Replace("Left", "Right")));
		//テクスチャ貼り替え
		ModRightShoulder.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexArm;
		ModRightShoulder.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/RightShoulder/L_RightShoulder");
		ModRightShoulder.transform.localPosition = Vector3.zero;
		ModRightShoulder.transform.localRotation = Quaternion.identity;
		ModRightShoulder.transform.localScale 	= Vector3.one;
		
		ModRightArm = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.armmodel_id.Replace("Left", "Right")));
		//テクスチャ貼り替え
		ModRightArm.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexArm;
		ModRightArm.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/RightShoulder/RightArm/L_RightArm");
		ModRightArm.transform.localPosition = Vector3.zero;
		ModRightArm.transform.localRotation = Quaternion.identity;
		ModRightArm.transform.localScale 	= Vector3.one;
		
		ModRightHand = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.handmodel_id.Replace("Left", "Right")));
		//テクスチャ貼り替え
		ModRightHand.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexArm;
		ModRightHand.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/RightShoulder/RightArm/RightHand/L_RightHand");
		ModRightHand.transform.localPosition = Vector3.zero;
		ModRightHand.transform.localRotation = Quaternion.identity;
		ModRightHand.transform.localScale 	= Vector3.one;
	}
	
	/// <summary>
	/// Loads the left leg pieces from the ids as given and the right ones from the same ids with
	/// 'Left' replaced by 'Right', all with one texture.
	/// </summary>
	public void GenerateLeg(LegPartsData data){
		mLeg = data;
		if (ModLeftLeg != null){
			Destroy(ModLeftLeg);	//古いパーツを剥がす
			ModLeftLeg = null;
		}
		
		if (ModLeftAnkle != null){
			Destroy(ModLeftAnkle);	//古いパーツを剥がす
			ModLeftAnkle = null;
		}
		
		if (ModLeftFoot != null){
			Destroy(ModLeftFoot);	//古いパーツを剥がす
			ModLeftFoot = null;
		}
		
		TexLeg	= (Texture)Resources.Load("parts_texture/" + data.texture_id, typeof(Texture));
		
		ModLeftLeg = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.legmodel_id));
		//テクスチャ貼り替え
		ModLeftLeg.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexLeg;
		ModLeftLeg.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/LeftLeg/L_LeftLeg");
		ModLeftLeg.transform.localPosition = Vector3.zero;
		ModLeftLeg.transform.localRotation = Quaternion.identity;
		ModLeftLeg.transform.localScale 	= Vector3.one;
		
		ModLeftAnkle = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.anklemodel_id));
		//テクスチャ貼り替え
		ModLeftAnkle.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexLeg;
		ModLeftAnkle.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/LeftLeg/LeftAnkle/L_LeftAnkle");
		ModLeftAnkle.transform.localPosition = Vector3.zero;
		ModLeftAnkle.transform.localRotation = Quaternion.identity;
		ModLeftAnkle.transform.localScale 	= Vector3.one;
		
		ModLeftFoot = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.footmodel_id));
		//テクスチャ貼り替え
		ModLeftFoot.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexLeg;
		ModLeftFoot.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/LeftLeg/LeftAnkle/LeftFoot/L_LeftFoot");
		ModLeftFoot.transform.localPosition = Vector3.zero;
		ModLeftFoot.transform.localRotation = Quaternion.identity;
		ModLeftFoot.transform.localScale 	= Vector3.one;

		if (ModRightLeg != null){
			Destroy(ModRightLeg);	//古いパーツを剥がす
			ModRightLeg = null;
		}
		
		if (ModRightAnkle != null){
			Destroy(ModRightAnkle);	//古いパーツを剥がす
			ModRightAnkle = null;
		}
		
		if (ModRightFoot != null){
			Destroy(ModRightFoot);	//古いパーツを剥がす
			ModRightFoot = null;
		}

		ModRightLeg = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.legmodel_id.Replace("Left", "Right")));
		//テクスチャ貼り替え
		ModRightLeg.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexLeg;
		ModRightLeg.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/RightLeg/L_RightLeg");
		ModRightLeg.transform.localPosition = Vector3.zero;
		ModRightLeg.transform.localRotation = Quaternion.identity;
		ModRightLeg.transform.localScale 	= Vector3.one;
		
		ModRightAnkle = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.anklemodel_id.Replace("Left", "Right")));
		//テクスチャ貼り替え
		ModRightAnkle.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexLeg;
		ModRightAnkle.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/RightLeg/RightAnkle/L_RightAnkle");
		ModRightAnkle.transform.localPosition = Vector3.zero;
		ModRightAnkle.transform.localRotation = Quaternion.identity;
		ModRightAnkle.transform.localScale 	= Vector3.one;
		
		ModRightFoot = (GameObject)GameObject.Instantiate(Resources.Load ("parts/" + data.footmodel_id.Replace("Left", "Right")));
		//テクスチャ貼り替え
		ModRightFoot.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexLeg;
		ModRightFoot.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/RightLeg/RightAnkle/RightFoot/L_RightFoot");
		ModRightFoot.transform.localPosition = Vector3.zero;
		ModRightFoot.transform.localRotation = Quaternion.identity;
		ModRightFoot.transform.localScale 	= Vector3.one;
	}
	
	public void SetGuard(int index){	//index = 0:上段ガード 1:下段ガード
		// attr is set after SetState and holds the guard height rather than an attack index.
		SetState(GUARD);
		attr = index;
	}
	
	public void InitGuard(){
		
	}
	
	public int GetHp(){
		return hp;	
	}
	
	public int GetMaxHp(){
		return maxHp;
	}
	
	public int GetEx(){
		return exGuage;
	}
	
	public int GetGuardGauge(){
		return guardGauge;
	}
	
	public int GetMaxGuardGauge(){
		return maxGuard;
	}
	
	/// <summary>
	/// Capped at 100; no lower bound is applied.
	/// </summary>
	public int AddEx(int a){
		exGuage += a;
		if (exGuage > 100) exGuage = 100;
		return exGuage;
	}
	
	/// <summary>
	/// Every transition hides both trails, the dizzy effect and, unless boosted, the aura. The case
	/// below then starts the state's clip and resets what that state needs.
	/// </summary>
	public void SetState(int s){
		state = s;
		mTrailR.gameObject.SetActive(false);
		mTrailL.gameObject.SetActive(false);
		mHitEffect[PIYORI].gameObject.SetActive(false);
		
		if (!inviFlag && EffectInvi.activeSelf)
		{
			EffectInvi.SetActive(false);
		}
		
		switch (state){
			case Consts.STATE_WAIT :	//CHARACTER_STAY
			case Consts.STATE_IDLE :
				// Returning to idle clears str, which also ends the special's aura in DoUpdate.
				str = 0;
				Bone.GetComponent<Animation>()["Idle"].speed = 0.5f;
				Bone.GetComponent<Animation>().Play("Idle");
				InitScr();
				break;
			case Consts.STATE_STUN1 :
				Bone.GetComponent<Animation>().Stop();
				Bone.GetComponent<Animation>()["Stun1"].speed = 1.0f;
				Bone.GetComponent<Animation>().Play("Stun1");
				InitScr();
				break;
			case Consts.STATE_STUN2 :
				Bone.GetComponent<Animation>()["Stun2"].speed = 1.0f;
				Bone.GetComponent<Animation>().Play("Stun2");
				InitScr();
				break;
			// State 9 plays Win3 if this fighter still has HP and Down otherwise.
			case 9 :	//=win
				InitScr();
				if (hp > 0){
					Bone.GetComponent<Animation>()["Win3"].speed = 1.0f;
					Bone.GetComponent<Animation>().CrossFade("Win3");
					
				}else{
					Bone.GetComponent<Animation>()["Down"].speed = 1.0f;
					Bone.GetComponent<Animation>().Play("Down");
				}
				
				DelOra();
				
				break;
			case Consts.STATE_DOWN :
				InitScr();
				Bone.GetComponent<Animation>()["Down"].speed = 1.0f;
				Bone.GetComponent<Animation>().Play("Down");
				break;
			case Consts.STATE_ATTACK:
				// attr and str must already be set, since they pick the clip from ANIM_FILE.
				Bone.GetComponent<Animation>()[ANIM_FILE[attr, str]].speed = 1.0f;	//正直あまり好きでは無いがimporterでリミットしたのでこちらで補正
				Bone.GetComponent<Animation>().Play(ANIM_FILE[attr, str]);
				break;
			case Consts.STATE_EXSTOP:
				Bone.GetComponent<Animation>()["Special"].speed = 1.0f;
				Bone.GetComponent<Animation>().Play("Special");
				break;
			case GUARD:
				InitScr();
				// Entering guard drops any queued attack.
				initReserve();
				Bone.GetComponent<Animation>()["Guard"].speed = 1.0f;
				Bone.GetComponent<Animation>().Play("Guard");
				mGuard.SetActive(true);
				break;
			case Consts.STATE_MOVE_F:	//前進モーション
				Bone.GetComponent<Animation>()["FStep"].speed = 1.0f;
				Bone.GetComponent<Animation>().Play("FStep");
				break;
			case Consts.STATE_MOVE_B:		//バックステップ
				// The dust effect sits on opposite sides, mirrored by negative x scale, for the
				// local player and the other fighter.
				bsCnt = 15 /* 0.5秒くらい*/;
				Bone.GetComponent<Animation>()["BStep"].speed = 1.0f;
				Bone.GetComponent<Animation>().Play("BStep");
				mHitEffect[BACKSTEP].SetActive (true);
				mHitEffect[BACKSTEP].transform.parent = transform;
				if (gs.myPlayer == this)
				{
					mHitEffect[BACKSTEP].transform.localPosition = new Vector3(2, 1, 0);
					mHitEffect[BACKSTEP].transform.localScale = new Vector3(1, 1, 1);
				}
				else
				{
					mHitEffect[BACKSTEP].transform.localPosition = new Vector3(-2, 1, 0);
					mHitEffect[BACKSTEP].transform.localScale = new Vector3(-1, 1, 1);
				}
				gs.PlaySe(GameSystem.SE_BS);
				break;
			case Consts.STATE_CRASH:
				Bone.GetComponent<Animation>()["Crash"].speed = 1.0f;
				Bone.GetComponent<Animation>().CrossFade("Crash");
				mHitEffect[PIYORI].gameObject.SetActive (true);
				mHitEffect[PIYORI].transform.parent = transform;
				mHitEffect[PIYORI].transform.localPosition = new Vector3(0,3.5f,0);
				// Refills the gauge so guard works again after the 90-frame break pause.
				guardGauge = maxGuard;
				break;
			case Consts.STATE_AFTER:	//いわゆる決めポーズ固定
				InitScr();
				// Win2 if the rival still has HP, Win1 if it is beaten.
				if (mRival.GetHp() > 0){
					Bone.GetComponent<Animation>().Play("Win2");
				}else{
					Bone.GetComponent<Animation>().Play("Win1");
				}
				break;
		}
	}
	
	public int GetState(){
		return state;
	}
	
	public int GetAttr(){
		return attr;
	}

	/// <summary>
	/// damage is the attacker's raw attack stat, atHosei a percent multiplier, at the hit location
	/// index, s and c the short and long stun lengths, t the damage type and st the value that
	/// picks the light or strong effect. Returns the remaining hp, 0 when the hit is ignored, or
	/// 100 for the local player in super-power mode.
	/// </summary>
	public int AddDamage(int damage, int atHosei, int at, int s, int c, int t, int st){	//st = stype 急所判定
		
		if (EL_Singleton<GameData>.GetInstance().isSuperPower && gs.myPlayer == this)		//無敵モードなら
		{	
			return 100;
		}
		
		int depType = -1;
		
		if (state == Consts.STATE_DOWN){
			return 0;	//ダウン中は攻撃を受けない
		}
		
		//完全ガード処理
		if (m_AllCnt > 0) return 0;
		// Scripted immunity windows from this fighter's own attack ignore matching hits entirely,
		// with no EX gain.
		if ((m_LowCnt > 0) && (at == ArtData.low)) return 0;
		if ((m_HighCnt > 0) && (at == ArtData.up)) return 0;
		
		//ダメージ計算
		//ダメージ = (攻撃力-(防御力/2)) * 武器倍率(%) / 100 
		
		damage = ((damage - deffence / 2) * atHosei / 100);
		
		// For example, attack 120, defense 40 and multiplier 150 give (120 - 20) * 150 / 100 =
		// 150. Resistance 80 turns that into 12000, and the division below gives 120.
		if (t == ArtData.slash){
			depType = ArtData.slash;
			damage = damage * def_slash;
		}else if (t == ArtData.blunt){
			depType = ArtData.blunt;
			damage = damage * def_blunt;
		}else if (t == ArtData.depend){
			// Type 'depend' follows the attacker's weapon attribute: slash uses slash resistance,
			// anything else blunt.
			if (mRival.mWeapon.attribute.Equals("slash")){
				depType = ArtData.slash;
				damage = damage * def_slash;
			}else{
				depType = ArtData.blunt;
				damage = damage * def_blunt;
			}
		}	
		
		// Resistance is a percentage, so this division finishes the scaling; every hit that lands
		// deals at least 1.
		damage = damage / 100;
		if (damage < 1) damage = 1;
		
		Debug.Log("Damage:" + damage);
		
		// Super-power mode makes hits on the other fighter lethal.
		if (EL_Singleton<GameData>.GetInstance().isSuperPower)	//無敵モードなら
		{	
			damage = 99999;
		}
		
		//残りHPに反映
		hp -= damage;
		// HP is floored at 0, and the fighter moves to state 9.
		if (hp < 1){
			hp = 0;
			SetState(9);
		}else{
			// A hit during its own wind-up, before attackFrame, uses the long stun c instead of s.
			// Lengths under 15 give STUN1 with only 3 knockback frames; longer ones give STUN2,
			// with knockback capped at 10 frames.
			if (state == Consts.STATE_ATTACK && frame < attackFrame){	//モーション途中で攻撃をキャンセル
				stunMaxCnt  = c;
				stunMoveCnt = c;
				if (c < 15){	//2.5f以内
					SetState(Consts.STATE_STUN1);
					stunMoveCnt = 3;
				}else{			//仰け反る
					SetState(Consts.STATE_STUN2);
				}
			}else{
				SetState(Consts.STATE_STUN1);
				stunMaxCnt  = s;
				stunMoveCnt = s;
				if (s < 15){	//2.5f以内
					SetState(Consts.STATE_STUN1);
					stunMoveCnt = 3;
				}else{			//仰け反る
					SetState(Consts.STATE_STUN2);
				}
			}
			if (stunMoveCnt > 10) stunMoveCnt = 10;
			stunCnt = 0;
		}
		
		// A stun length of 999 means a knockdown instead of a stun.
		if (stunMaxCnt == 999) SetState(Consts.STATE_DOWN);
		
		// The attacker gains damage as a percent of this fighter's max HP, and the defender gains
		// twice that, each at least 1. For example, 120 damage against 1000 max HP gives 12 and
		// 24. The attacker gets nothing during its special.
		int add = damage * 100 / maxHp;
		if (add < 1) add = 1;
		
		if (mRival.GetAttackStr() != 2) mRival.AddEx(add);		//覚醒攻撃だったらゲージ加算をストップ
		
		add = damage * 200 / maxHp;
		if (add < 1) add = 1;
		
		AddEx(add);
			
		Vector3 pos;	//エフェクトの発生位置を専用ポイントに変更
		pos = new Vector3(HitEffectPoint[at].position.x, HitEffectPoint[at].position.y, HitEffectPoint[at].position.z);
		
		if (transform.position.x > mRival.transform.position.x){
			pos += Vector3.left * 1;
		}else{
			pos += Vector3.right * 1;
		}
		
		// Effect and sound follow the resolved damage type. st below 100 picks the L variant and
		// 100 or more the S variant; an unresolved type counts as blunt.
		if (depType == ArtData.slash){
			if (st < 100){
				HitEffect = mHitEffect[SLASH_L];
				gs.PlaySe(GameSystem.SE_SLASH1);
			}else{
				HitEffect = mHitEffect[SLASH_S];
				gs.PlaySe(GameSystem.SE_SLASH2);
			}
		}else{
			if (st < 100){
				gs.PlaySe(GameSystem.SE_BLUNT1);
				HitEffect = mHitEffect[BLUNT_L];
			}else{
				gs.PlaySe(GameSystem.SE_BLUNT2);
				HitEffect = mHitEffect[BLUNT_S];
			}
		}
		
		// The spark is attached to the struck location's anchor and sits at its origin.
		HitEffect.SetActive(true);
		HitEffect.transform.parent = HitEffectPoint[at];
		HitEffect.transform.localPosition = Vector3.zero;

		// Being hit drops any queued follow-up so it cannot fire after the stun.
		initReserve();	//予約攻撃は再生されないように対処
		
		return hp;
	}
	
	public int GetAttackStr(){
		return str;
	}
	
	/// <summary>
	/// Subtracts guard damage from the gauge. At 0 or below the guard breaks: the gauge is set to
	/// 0, the fighter enters STATE_CRASH for 90 frames, and the crash effect appears 2 units high
	/// at the guard's x and z. Otherwise the fighter enters the blocked state CRASH for s frames,
	/// with the guard spark at the hit's height. Returns the remaining gauge.
	/// </summary>
	public int AddGuard(int guard, int s, int at){
		guardGauge -= guard;
		
		if (guardGauge < 1){
			guardGauge = 0;
			stunMaxCnt = 90;
			SetState(Consts.STATE_CRASH);
			HitEffect = mHitEffect[CRASH];
			HitEffect.SetActive(true);
			HitEffect.transform.position = new Vector3( mGuard.transform.position.x, 2.0f, mGuard.transform.position.z);
			gs.PlaySe(GameSystem.SE_CRASH);
		}else{
			stunMaxCnt = s;
			SetState(CRASH);
			HitEffect = mHitEffect[GUARD];
			HitEffect.SetActive(true);
			HitEffect.transform.position = new Vector3(mGuard.transform.position.x, HitEffectPoint[at].position.y, HitEffectPoint[at].position.z);
			gs.PlaySe(GameSystem.SE_GUARD);
		}
		return guardGauge;
	}
}
