/*
 * Plays the opening sequence as a state machine counted in fixed steps. FixedUpdate advances mode
 * through five stages: a black screen with music, a gear animation while the camera pulls back, a
 * body animation with a special background, the player's special attack, and a fade of the
 * overlay. cnt counts the steps within each stage. Awake and init hide every piece beforehand.
 * finishOP shows the player, UI camera and background, sets MenuManager.finishedOP and destroys
 * this GameObject. It runs when the fade completes, or on any ended touch when this is not the
 * very first boot.
 */
using UnityEngine;

public class OP : MonoBehaviour {
	public Camera mCamera;
	public GameObject mMessage;
	public GameObject mGear;
	public GameObject mBody;
	public GameObject mBG;
	public GameObject mBlack;
	public GameObject mSpecialBG;
	public PlayerManager mPlayer;
	public GameObject mEffect;
	public GameObject mZangeki;
	public Camera UICamera;
	public AudioSource[] mAudioSource;

	/// <summary>
	/// mode selects the stage in FixedUpdate, while cnt counts fixed steps within that stage and is
	/// reset to 0 at each transition.
	/// </summary>
	private int mode;
	private int cnt;
	private float alpha;
	private bool skip = false;

	void Awake(){
		// Skipping by touch is only allowed after the very first boot.
		if(!GameData.isVeryFirstBoot())
			skip = true;

		UICamera.gameObject.SetActiveRecursively(false);
		mode = 0;
		cnt = 0;
		alpha = 0;
		mBG.SetActiveRecursively(false);
		mPlayer.gameObject.SetActiveRecursively(false);
		mGear.SetActiveRecursively(false);
		mBody.SetActiveRecursively(false);
		mBlack.SetActiveRecursively(false);
		mMessage.SetActiveRecursively(false);
		if (mEffect.active) {
			mEffect.SetActiveRecursively(false);
		}
		mZangeki.SetActiveRecursively(false);

	}

	/// <summary>
	/// Repeats the reset in Awake and also clears MenuManager.finishedOP, but unlike Awake it
	/// leaves skip and UICamera unchanged.
	/// </summary>
	public void init(){
		MenuManager.finishedOP = false;
		mode = 0;
		cnt = 0;
		alpha = 0;
		mBG.SetActiveRecursively(false);
		mPlayer.gameObject.SetActiveRecursively(false);
		mGear.SetActiveRecursively(false);
		mBody.SetActiveRecursively(false);
		mBlack.SetActiveRecursively(false);
		mMessage.SetActiveRecursively(false);
		if (mEffect.active) {
			mEffect.SetActiveRecursively(false);
		}
		mZangeki.SetActiveRecursively(false);		
	}

	void FixedUpdate(){
		if(skip){
			EL_InputManager.Touch mTouch;
			if (EL_InputManager.GetTouch (out mTouch)) {
				if(mTouch.phase == TouchPhase.Ended){
					finishOP();
					return;
				}
			}
		}

		switch(mode){
		case 0:
		{
			mBlack.SetActiveRecursively(true);
			SoundPool.PlayBGM("CLEAR");
			mode++;
			cnt = 0;
			break;
		}
		case 1:
		{
			cnt++;
			// cnt is already 1 after the increment, so this stage always advances on its first
			// step.
			if(cnt > 0){
				mBlack.SetActiveRecursively(false);
				mMessage.SetActiveRecursively(false);
				mode++;
				cnt = 0;
				mGear.SetActiveRecursively(true);
				mGear.GetComponent<Animation>().Play();
				mAudioSource[0].Play();
			}
			break;
		}
		case 2:
		{
			cnt++;
			// Runs for 90 fixed steps (cnt 1 to 90), so the camera moves 9 units back along z
			// before it is placed at (0, 2, -4).
			mCamera.transform.position += Vector3.forward * -0.1f;
			if(cnt > 89){
				mBlack.SetActiveRecursively(false);
				mGear.SetActiveRecursively(false);
				mBody.SetActiveRecursively(true);
				mBG.SetActiveRecursively(true);
				mBody.GetComponent<Animation>().Play();
				mAudioSource[1].Play();
				mCamera.transform.position = new Vector3(0.0f,2.0f,-4.0f);
				mCamera.transform.rotation = Quaternion.Euler(new Vector3(340.0f,0.0f,0.0f));
				mode++;
				cnt = 0;
			}
			break;
		}
	case 3:
	{
		cnt++;
		if(cnt==52){
			mSpecialBG.SetActiveRecursively(true);
			// Places the special background 5 units in front of the camera at the screen centre,
			// facing the same way as the camera.
			Vector3 pos = mCamera.ScreenToWorldPoint(new Vector3(Screen.width/ 2, Screen.height/ 2, 5));
			mSpecialBG.transform.position = pos;
			mSpecialBG.transform.rotation = mCamera.transform.rotation;
			mSpecialBG.GetComponent<Animation>().Play();
		}
		if(cnt > 89 ){
			mode++;
			cnt = 0;
			mSpecialBG.SetActiveRecursively(false);
			mBody.SetActiveRecursively(false);
			mPlayer.gameObject.SetActiveRecursively(true);
			mPlayer.EffectInvi.SetActiveRecursively(false);
			mPlayer.mGuard.SetActiveRecursively(false);
			// The player is built from the first entry of each parts list, so none of those lists
			// may be empty.
			mPlayer.GenerateWeapon(EL_Singleton<WeaponDataList>.GetInstance().dataArray[0]);
			mPlayer.GenerateHead(EL_Singleton<HeadPartsDataList>.GetInstance().dataArray[0]);
			mPlayer.GenerateArm(EL_Singleton<ArmPartsDataList>.GetInstance().dataArray[0]);
			mPlayer.GenerateBody(EL_Singleton<BodyPartsDataList>.GetInstance().dataArray[0]);
			mPlayer.GenerateLeg(EL_Singleton<LegPartsDataList>.GetInstance().dataArray[0]);
			mPlayer.transform.position = new Vector3(0.0f,0.0f,1.0f);
			mPlayer.transform.rotation = mPlayer.transform.rotation * Quaternion.AngleAxis(90, Vector3.up);
			
			mPlayer.mModel.transform.Find("sword(Clone)").GetComponent<Animation>()["Special"].speed = 1.2f;
			mPlayer.mModel.transform.Find("sword(Clone)").GetComponent<Animation>().Play("Special");
			mCamera.transform.position = new Vector3(0.0f,2.0f,-3.5f);
			mCamera.transform.rotation = Quaternion.Euler(0.0f,0.0f,0.0f);

			mEffect.SetActive(true);
			mEffect.transform.parent = mPlayer.transform;
			mEffect.transform.localPosition = new Vector3(2.0f,2.0f,0.0f);
			EL_Singleton<GameSystem>.GetInstance().PlaySe(GameSystem.SE_SPECIAL);
			
		}
		break;
	}
	case 4:
	{
		cnt++;
		if(cnt==15){
			mZangeki.SetActiveRecursively(true);
			mBlack.SetActiveRecursively(true);
			alpha = 0;
			mBlack.GetComponent<Renderer>().material.color = new Color(1.0f,1.0f,1.0f,alpha);
			mBlack.transform.position = new Vector3(0.0f,0.0f,-2.5f);
			mAudioSource[2].Play();
		}
		else if(cnt>15){
			// alpha rises 0.5 per step from 0 and passes 10 after 21 steps (10.5), so the fade
			// ends at cnt 36.
			alpha += 0.5f;
			mBlack.GetComponent<Renderer>().material.color = new Color(1.0f,1.0f,1.0f,alpha);
		}
		if(alpha > 10){
			finishOP();
			Destroy(this);
		}
		break;
	}
		}

	}

	private void finishOP() {
		MenuManager.finishedOP = true;
		mPlayer.transform.rotation = Quaternion.identity;
		mPlayer.gameObject.SetActiveRecursively(true);
		UICamera.gameObject.SetActiveRecursively(true);
		System.GC.Collect();

		mBG.SetActiveRecursively(true);
		mSpecialBG.SetActiveRecursively(false);
		Destroy(gameObject);
		System.GC.Collect();
	}
}
