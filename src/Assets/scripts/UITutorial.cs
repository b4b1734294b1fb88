/*
 * Drives the first-run tutorial as a step machine on currentTutorial. Public go* methods set the
 * next step and call HandlingTutorial, which runs the matching private display* method to move the
 * shared pointer, open a dialog or grant a present. Most step methods do nothing once the saved
 * tutorial status equals the finished value. Dialogs close by animation, and Update destroys each
 * one later, once the following step is current and its close clip has stopped. finishTutorial
 * saves the finished state and tears the objects down.
 */
using UnityEngine;

public class UITutorial : EL_Singleton<UITutorial> {
	
	/// <summary>
	/// Step values held in currentTutorial. 5 and 8 are not defined, and HandlingTutorial has no
	/// case for BATTLETUTORIAL, SELECTWEAPONMENU, WEAPONEQUIPTING, BACK2MAIN2 or FINISHED.
	/// </summary>
	public const int TUTORIALSTATUS_START = 0;
	public const int TUTORIALSTATUS_SELECTMISSIONMENU = 1;
	public const int TUTORIALSTATUS_SELECTMISSIONBUTTON = 2;
	public const int TUTORIALSTATUS_BATTLETUTORIAL = 3;
	public const int TUTORIALSTATUS_CUSTOMIZEMENU = 4;
	public const int TUTORIALSTATUS_SELECTWEAPONMENU = 6;
	public const int TUTORIALSTATUS_WEAPONLISTMENU = 7;
	public const int TUTORIALSTATUS_WEAPONEQUIPTING = 9;
	public const int TUTORIALSTATUS_WEAPONEQUIPTED = 10;
	public const int TUTORIALSTATUS_END1 = 11;
	public const int TUTORIALSTATUS_DISPCOINPRESENT = 12;
	public const int TUTORIALSTATUS_DISPBOOSTERPRESENT = 13;
	public const int TUTORIALSTATUS_DISPDROPPRESENT = 14;
	public const int TUTORIALSTATUS_BACK2MAIN1 = 15;
	public const int TUTORIALSTATUS_BACK2MAIN2 = 16;
	public const int TUTORIALSTATUS_FINISHED = 17;
	/// <summary>
	/// Equals BACK2MAIN1, the last step HandlingTutorial displays.
	/// </summary>
	public const int LAST_TUTORIAL = TUTORIALSTATUS_BACK2MAIN1;
	public const int DIALOG_OPEN = 0;
	public const int DIALOG_CLOSE = 1;

	/// <summary>
	/// Saved status written by finishTutorial; the guarded step methods compare GameData's saved
	/// status against it.
	/// </summary>
	const int SAVED_TUTORIAL_FINISHED = 4;
	/// <summary>
	/// Play status given to the stage data in finishTutorial.
	/// </summary>
	const int STAGE_PLAYABLE = 1;

	/// <summary>
	/// Current step, read by HandlingTutorial and Update and returned by getCurrentTutorial.
	/// </summary>
	public int currentTutorial = 0;
	public GameObject pointerObject;
	public GameObject tutorialStartObject;
	public GameObject tutorialEnd1Object;

	/// <summary>
	/// Each *Finished flag is set when its go* method starts closing that dialog, and Update
	/// requires it before destroying the dialog.
	/// </summary>
	bool tutorialEnd1Finished = false;
	public GameObject tutorialDispCoinPresentObject;
	bool tutorialDispCoinPresentFinished = false;
	public GameObject tutorialDispBoosterPresentObject;
	bool tutorialDispBoosterPresentFinished = false;
	public GameObject tutorialDispDropPresentObject;
	bool tutorialDispDropPresentFinished = false;

	public SpriteText presentTitleText;
	public SpriteText coinText;
	public SpriteText coinDescText;
	public SpriteText boosterText;
	public SpriteText boosterDescText;
	public SpriteText dropText;
	public SpriteText dropDescText;
	public SpriteText coinStatusText;
	public SpriteText boosterStatusText;
	public SpriteText dropStatusText;

	/// <summary>
	/// Prefab for the background that displayBlackBg instantiates lazily.
	/// </summary>
	public GameObject blackBgWindowPrefab;
	GameObject blackBgWindowObject;
	const float BLACKBG_WINDOW_ZPOS = -1200f;

	public GameObject tutorialStartArrowObject;
	public GameObject tutorialEnd1ArrowObject;
	public GameObject tutorialCoinPresentArrowObject;
	public GameObject tutorialBoosterPresentArrowObject;
	public GameObject tutorialDropPresentArrowObject;
	
	protected override void Initialize() {
	}
	
	/// <summary>
	/// Activates every tutorial object first. If the saved status is finished, everything is
	/// destroyed instead. Otherwise the texts are localized, the current step is displayed and a
	/// tutorial-start analytics event is sent.
	/// </summary>
	public void startTutorial() {
		this.dispHideAllObject(true);
		if ( GameData.GetTutorialStatus() == SAVED_TUTORIAL_FINISHED ) {
			this.destroyAllObject();
		}
		else {
			this.localize();
			this.HandlingTutorial();
			// Track Analytics
			AnalyticsManager t_analytics_instance = EL_Singleton<AnalyticsManager>.GetInstance();
			t_analytics_instance.TrackEvent(
				AnalyticsDefine.EVENT_CATEGORY_TUTORIAL,
				AnalyticsDefine.EVENT_TUTORIAL_START);
			t_analytics_instance.Send();
		}
	}
	
	void Start() {
	}
	
	void Update() {
		//戦闘中にチュートリアルスタートメニューを破棄
		if (this.currentTutorial == UITutorial.TUTORIALSTATUS_BATTLETUTORIAL) {
			// Once the battle step is current, the start dialog is destroyed on any frame in which
			// it still exists.
			if (null != this.tutorialStartObject) {
				GameObject.Destroy(this.tutorialStartObject);
			}
		}
		
		// Each dialog is destroyed only when it still exists, the step after it is current, its
		// close clip has stopped and its finished flag is set. For example, goDisplayCoinPresent
		// moves to step 12 and starts closing the end dialog, which is then destroyed on the first
		// Update after that clip ends.
		if( this.tutorialEnd1Object != null 
				&& this.currentTutorial == UITutorial.TUTORIALSTATUS_DISPCOINPRESENT 
				&& this.tutorialEnd1Object.GetComponent<Animation>().IsPlaying("DroppedPartsListMenu_Close") == false 
				&& this.tutorialEnd1Finished == true
			)
		{
			GameObject.Destroy(this.tutorialEnd1Object);
		}
		if( this.tutorialDispCoinPresentObject != null 
				&& this.currentTutorial == UITutorial.TUTORIALSTATUS_DISPBOOSTERPRESENT 
				&& this.tutorialDispCoinPresentObject.GetComponent<Animation>().IsPlaying("DroppedPartsListMenu_Close") == false 
				&& this.tutorialDispCoinPresentFinished == true
			)
		{
			GameObject.Destroy(this.tutorialDispCoinPresentObject);
		}
		if( this.tutorialDispBoosterPresentObject != null 
				&& this.currentTutorial == UITutorial.TUTORIALSTATUS_DISPDROPPRESENT 
				&& this.tutorialDispBoosterPresentObject.GetComponent<Animation>().IsPlaying("DroppedPartsListMenu_Close") == false 
				&& this.tutorialDispBoosterPresentFinished == true
			)
		{
			GameObject.Destroy(this.tutorialDispBoosterPresentObject);
		}
		if( this.tutorialDispDropPresentObject != null 
				&& this.currentTutorial == UITutorial.TUTORIALSTATUS_BACK2MAIN1 
				&& this.tutorialDispDropPresentObject.GetComponent<Animation>().IsPlaying("DroppedPartsListMenu_Close") == false 
				&& this.tutorialDispDropPresentFinished == true
			)
		{
			GameObject.Destroy(this.tutorialDispDropPresentObject);
		}
	}
	
	private void displayTutorialStart() {
		//ポインタアニメーションを非表示に
		this.pointerObject.SetActiveRecursively(false);
		//チュートリアルスタートメニューを表示
		this.animateMenuButtonContainer(this.tutorialStartObject, UITutorial.DIALOG_OPEN);
		//背景を表示
		this.displayBlackBg(BLACKBG_WINDOW_ZPOS);
		
		// Loop mode is set before Play so that the pointer clip repeats instead of stopping after
		// one pass.
		this.tutorialStartArrowObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		this.tutorialStartArrowObject.GetComponent<Animation>().Play("PointerAnimation");
	}
	
	/// <summary>
	/// Starts the start dialog's close animation, advances to SELECTMISSIONMENU and shows the
	/// pointer. The dialog itself is only destroyed by Update once the battle step is current.
	/// </summary>
	public void tutorialStartWindowTouched() {
		this.animateMenuButtonContainer(this.tutorialStartObject, UITutorial.DIALOG_CLOSE);
		this.currentTutorial = UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU;
		HandlingTutorial();
		//背景を非表示に
		this.destroyBlackBg();
	}
	
	/// <summary>
	/// Reactivates the pointer hidden by the start step and moves it to a fixed local position. Its
	/// looping wrap mode is set here and later steps keep it.
	/// </summary>
	private void displayMissionMenu() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			//ポインターの表示
			this.pointerObject.SetActiveRecursively(true);
			this.pointerObject.transform.localPosition = new Vector3(338f, 115f, -1300);
			this.pointerObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		}
	}
	
	public void goMissionButtonTutorial() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.currentTutorial = UITutorial.TUTORIALSTATUS_SELECTMISSIONBUTTON;
			HandlingTutorial();
		}
		
	}
	
	private void displayMissionButton() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.pointerObject.transform.localPosition = new Vector3(-218f, 31f, -1300);		
		}
	}
	
	/// <summary>
	/// Enters the battle step without calling HandlingTutorial: it only hides the pointer, and
	/// Update then removes the start dialog.
	/// </summary>
	public void goBattleTutorial() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.pointerObject.SetActiveRecursively(false);
			this.currentTutorial = UITutorial.TUTORIALSTATUS_BATTLETUTORIAL;
		}
	}
	
	/// <summary>
	/// Public, and also reached through HandlingTutorial for CUSTOMIZEMENU. It only shows and
	/// places the pointer, without changing currentTutorial.
	/// </summary>
	public void displayCustomizeMenuButton() {	
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {			
			this.pointerObject.SetActiveRecursively(true);
			this.pointerObject.transform.localPosition = new Vector3(338f, -76f, -1300);
		}
	}
	
	public void goWeaponListTutorial() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.currentTutorial = UITutorial.TUTORIALSTATUS_WEAPONLISTMENU;
			HandlingTutorial();
		}
	}

	private void displayWeaponListButton() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.pointerObject.transform.localPosition = new Vector3(248f, -55f, -1300);
		}
	}
	
	/// <summary>
	/// Jumps straight to WEAPONEQUIPTED; this class never sets WEAPONEQUIPTING (9).
	/// </summary>
	public void goWeaponEquiptTutorial() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.currentTutorial = UITutorial.TUTORIALSTATUS_WEAPONEQUIPTED;
			HandlingTutorial();
		}
	}
	
	private void displayWeaponEquiptButton() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.pointerObject.transform.localPosition = new Vector3(174f, -122f, -1300);
		}
	}

	public void goTutorialEnd1() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.currentTutorial = UITutorial.TUTORIALSTATUS_END1;
			HandlingTutorial();
		}
	}
	
	/// <summary>
	/// Hides the pointer, opens the end dialog over the black background and loops its arrow.
	/// </summary>
	private void displayTutorialEnd1() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			//ポインタアニメーションを非表示に
			this.pointerObject.SetActiveRecursively(false);
			//チュートリアル終了メニューを表示
			this.animateMenuButtonContainer(this.tutorialEnd1Object, UITutorial.DIALOG_OPEN);
			//背景を表示
			this.displayBlackBg(BLACKBG_WINDOW_ZPOS);

			this.tutorialEnd1ArrowObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			this.tutorialEnd1ArrowObject.GetComponent<Animation>().Play("PointerAnimation");
		}
	}
	
	/// <summary>
	/// The end dialog starts closing and the step becomes DISPCOINPRESENT before the coin dialog
	/// opens. The flag set afterwards lets Update destroy the end dialog once its close clip stops.
	/// </summary>
	public void goDisplayCoinPresent() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.animateMenuButtonContainer(this.tutorialEnd1Object, UITutorial.DIALOG_CLOSE);
			this.currentTutorial = UITutorial.TUTORIALSTATUS_DISPCOINPRESENT;
			HandlingTutorial();
			this.tutorialEnd1Finished = true;
			
			SoundPool.PlaySE("GET");
		}
	}
	
	/// <summary>
	/// Adds the configured tutorial coin bonus to the saved coin count on every call, so two calls
	/// grant it twice. "{0:000}" pads to at least three digits: 50 shows as 050, and 1250 stays
	/// 1250.
	/// </summary>
	private void displayCoinPresent() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.animateMenuButtonContainer(this.tutorialDispCoinPresentObject, UITutorial.DIALOG_OPEN);
			int coin = GameData.GetCoin() + EL_Singleton<ConfigManager>.GetInstance().Conf.StartUp.TutorialBonusCoin;
			GameData.SetCoin( coin );
			this.coinStatusText.Text = string.Format( "{0:000}", coin );

			this.tutorialCoinPresentArrowObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			this.tutorialCoinPresentArrowObject.GetComponent<Animation>().Play("PointerAnimation");
		}
	}
	
	public void goDisplayBoosterPresent() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.animateMenuButtonContainer(this.tutorialDispCoinPresentObject, UITutorial.DIALOG_CLOSE);
			this.currentTutorial = UITutorial.TUTORIALSTATUS_DISPBOOSTERPRESENT;
			HandlingTutorial();
			
			SoundPool.PlaySE("GET");
			this.tutorialDispCoinPresentFinished = true;
		}
	}
	
	/// <summary>
	/// Unlike the coin present, this sets the boost to the configured bonus rather than adding it,
	/// and the text shows the value read back from GameData.
	/// </summary>
	private void displayBoosterPresent() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.animateMenuButtonContainer(this.tutorialDispBoosterPresentObject, UITutorial.DIALOG_OPEN);
			GameData.SetBoost( EL_Singleton<ConfigManager>.GetInstance().Conf.StartUp.TutorialBonusBoost );
			this.boosterStatusText.Text = string.Format( "{0:000}", GameData.GetBoost() );

			this.tutorialBoosterPresentArrowObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			this.tutorialBoosterPresentArrowObject.GetComponent<Animation>().Play("PointerAnimation");
		}
	}
	
	public void goDisplayDropPresent() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.animateMenuButtonContainer(this.tutorialDispBoosterPresentObject, UITutorial.DIALOG_CLOSE);

			this.currentTutorial = UITutorial.TUTORIALSTATUS_DISPDROPPRESENT;
			HandlingTutorial();
			
			SoundPool.PlaySE("GET");
			this.tutorialDispBoosterPresentFinished = true;
		}
	}
	
	/// <summary>
	/// Likewise sets the drop count to the configured bonus rather than adding to it.
	/// </summary>
	private void displayDropPresent() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.animateMenuButtonContainer(this.tutorialDispDropPresentObject, UITutorial.DIALOG_OPEN);
			GameData.SetDrop( EL_Singleton<ConfigManager>.GetInstance().Conf.StartUp.TutorialBonusDrop );
			this.dropStatusText.Text = string.Format( "{0:000}", GameData.GetDrop() );

			this.tutorialDropPresentArrowObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			this.tutorialDropPresentArrowObject.GetComponent<Animation>().Play("PointerAnimation");
		}
	}
	
	/// <summary>
	/// Closes the drop dialog, points at the next target and removes the black background. Update
	/// destroys the drop dialog after its close clip once BACK2MAIN1 is current.
	/// </summary>
	public void goBack2Main1() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.animateMenuButtonContainer(this.tutorialDispDropPresentObject, UITutorial.DIALOG_CLOSE);

			this.currentTutorial = UITutorial.TUTORIALSTATUS_BACK2MAIN1;
			HandlingTutorial();
			this.tutorialDispDropPresentFinished = true;
			//背景を非表示に
			this.destroyBlackBg();
		}
	}
	
	private void displayBack2Main1() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			this.pointerObject.SetActiveRecursively(true);
			this.pointerObject.transform.localPosition = new Vector3(100f, 157f, -1300);
		}
	}
	
	/// <summary>
	/// Once the saved status is finished, the guard turns later calls into no-ops. Otherwise it
	/// saves the finished status, marks stage entry index 1 playable and saves it, and checks
	/// achievements. It then destroys the tutorial objects and sends the end event. Destroy is
	/// deferred to the end of the frame, so the analytics calls after destroyAllObject still run.
	/// </summary>
	public void finishTutorial() {
		if (GameData.GetTutorialStatus() != SAVED_TUTORIAL_FINISHED) {
			GameData.SetTutorialStatus( SAVED_TUTORIAL_FINISHED );
			this.currentTutorial = UITutorial.TUTORIALSTATUS_FINISHED;

			// ステージ2をプレイ可能にしておく
			StageData t_stage_data = EL_Singleton<StageDataList>.GetInstance().stageArray[ 1 ];
			t_stage_data.setPlayStatus(STAGE_PLAYABLE);
			EL_Singleton<GameData>.GetInstance().saveStageStatus(t_stage_data);
			GameData.Save(false);
			// アチーブメントをチェック
			EL_Singleton<GameCenterManager>.GetInstance().CheckAchievement(null);
			
			this.destroyAllObject();
			// Track Analytics
			AnalyticsManager t_analytics_instance = EL_Singleton<AnalyticsManager>.GetInstance();
			t_analytics_instance.TrackEvent(
				AnalyticsDefine.EVENT_CATEGORY_TUTORIAL,
				AnalyticsDefine.EVENT_TUTORIAL_END);
			t_analytics_instance.Send();
		}
	}
	
/// <summary>
/// Performs the display for the current step only. It never changes the step itself, and steps
/// without a case do nothing.
/// </summary>
public void HandlingTutorial() {
		switch (this.currentTutorial) {
		case UITutorial.TUTORIALSTATUS_START: 
			this.displayTutorialStart();
			break;
		case UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU:
			this.displayMissionMenu();
			break;
		case UITutorial.TUTORIALSTATUS_SELECTMISSIONBUTTON:
			this.displayMissionButton();
			break;
		case UITutorial.TUTORIALSTATUS_CUSTOMIZEMENU:
			this.displayCustomizeMenuButton();
			break;
		case UITutorial.TUTORIALSTATUS_WEAPONLISTMENU:
			this.displayWeaponListButton();
			break;
		case UITutorial.TUTORIALSTATUS_WEAPONEQUIPTED:
			this.displayWeaponEquiptButton();
			break;
		case UITutorial.TUTORIALSTATUS_END1:
			this.displayTutorialEnd1();
			break;
		case UITutorial.TUTORIALSTATUS_DISPCOINPRESENT:
			this.displayCoinPresent();
			break;
		case UITutorial.TUTORIALSTATUS_DISPBOOSTERPRESENT:
			this.displayBoosterPresent();
			break;
		case UITutorial.TUTORIALSTATUS_DISPDROPPRESENT:
			this.displayDropPresent();
			break;
		case UITutorial.TUTORIALSTATUS_BACK2MAIN1:
			this.displayBack2Main1();
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Any value other than DIALOG_OPEN plays the close clip, whose name is the one Update waits
	/// on.
	/// </summary>
	private void animateMenuButtonContainer(GameObject menuButtonContainer, int openOrClose) {
		Animation animation = menuButtonContainer.GetComponent<Animation>();
		if (openOrClose == UITutorial.DIALOG_OPEN) {
			animation.Play("DroppedPartsListMenu_Open");
		}
		else {
			animation.Play("DroppedPartsListMenu_Close");
		}
	}
	
	/// <summary>
	/// Fills the present texts from GameString keys, which must match the string tables exactly as
	/// spelled here.
	/// </summary>
	private void localize() {
		this.presentTitleText.Text = GameString.GetString("Presents");
		this.coinText.Text = GameString.GetString("PresentCoin");
		this.coinDescText.Text = GameString.GetString("PrecentCoinDesc");
		this.boosterText.Text = GameString.GetString("PresentBooster");
		this.boosterDescText.Text = GameString.GetString("PresentBoosterDesc");
		this.dropText.Text = GameString.GetString("PresentDrop");
		this.dropDescText.Text = GameString.GetString("PresentDropDesc");
	}
	
	public int getCurrentTutorial() {
		return this.currentTutorial;
	}
	
	/// <summary>
	/// Destroy(this) removes only this component, not its GameObject; the black background is not
	/// destroyed here.
	/// </summary>
	public void destroyAllObject() {
		GameObject.Destroy(this.pointerObject);
		GameObject.Destroy(this.tutorialStartObject);
		GameObject.Destroy(this.tutorialEnd1Object);
		GameObject.Destroy(this.tutorialDispCoinPresentObject);
		GameObject.Destroy(this.tutorialDispBoosterPresentObject);
		GameObject.Destroy(this.tutorialDispDropPresentObject);
		GameObject.Destroy(this);
	}
	
	/// <summary>
	/// Sets the active state of the pointer and the five dialogs; SetActiveRecursively applies it
	/// to their children as well.
	/// </summary>
	public void dispHideAllObject(bool dispHide) {
		this.pointerObject.SetActiveRecursively(dispHide);
		this.tutorialStartObject.SetActiveRecursively(dispHide);
		this.tutorialEnd1Object.SetActiveRecursively(dispHide);
		this.tutorialDispCoinPresentObject.SetActiveRecursively(dispHide);
		this.tutorialDispBoosterPresentObject.SetActiveRecursively(dispHide);
		this.tutorialDispDropPresentObject.SetActiveRecursively(dispHide);
	}
	
	/// <summary>
	/// Reuses the existing background and instantiates the prefab only when the field is null. It
	/// then moves the background to (0, 0, zpos) and sizes it to three times the screen, so a 1080
	/// by 1920 screen gives 3240 by 5760.
	/// </summary>
	public void displayBlackBg(float zpos) {
		if (this.blackBgWindowObject == null) {
			this.blackBgWindowObject = GameObject.Instantiate(this.blackBgWindowPrefab) as GameObject;
		}
		this.blackBgWindowObject.transform.position = new Vector3(0, 0, zpos);
		this.blackBgWindowObject.GetComponent<UIButton>().SetSize(Screen.width * 3f, Screen.height * 3f);	//ゲームビューは異常にデカイので、大きく
	}
	
	/// <summary>
	/// The field stays set. After destruction completes, Unity's == null reports true for it, so
	/// the next displayBlackBg creates a fresh instance.
	/// </summary>
	public void destroyBlackBg() {
		if (this.blackBgWindowObject != null) {
			GameObject.Destroy(this.blackBgWindowObject);
		}
	}
}
