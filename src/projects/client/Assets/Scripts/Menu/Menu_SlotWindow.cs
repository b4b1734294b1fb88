/*
 * Runs the three-reel slot animation and grants its reward. Open builds a fresh SimpleSlot, whose
 * constructor has already drawn the reward, picks the background from SimpleSlot.CurrentMode and
 * sets the state to Ready. Update then steps a state machine on each frame while the menu has
 * control. Reel 0 stops first, then reel 1, then reel 2, each only after its timer has run out and
 * it shows the reward, so all three land on the same item. The last state grants the reward,
 * saves, and leaves the machine idle.
 */
using UnityEngine;

public class Menu_SlotWindow : Menu
{
	public const string WindowName = "SlotWindow";
	public const string OK_BUTTON = "OKButton";
	public const string DEBUG_BUTTON = "DebugButton";

	public SpriteText titleText ;
	public SpriteText descText;
	public SpriteText OKButtonText;
	
	public SlotSet[] SlotSets;

	public GameObject SlotBG ;
	public GameObject SlotBGPink ;
	public GameObject OKButton ;
	public GameObject DebugButton ;

	private enum AnimationStateType : int
	{
		None,
		WaitNextState,
		Ready,
		StartRolling3,
		Rolling3,
		StartRolling2,
		Rolling2,
		StartRolling1,
		Rolling1,
		StopAll,
		ShowOKButton,
	}
	private AnimationStateType	State ;
	private AnimationStateType	NextState ;
	
	private float waitTimer ;
	private float stateTimer;
	private int tmpCount ;
	/// <summary>
	/// Counts down to the next one-step reel advance. It is reset to 0.1 s after each step, so a
	/// rolling reel moves about ten times a second.
	/// </summary>
	private float rollStepTimer;
	
	/// <summary>
	/// Replaced in Open and by the debug button, so the odds follow the CurrentMode that is in
	/// force at that moment.
	/// </summary>
	private SimpleSlot simpleSlot = new SimpleSlot() ;

	/// <summary>
	/// Open this instance.
	/// </summary>
	public override void Open( GameObject iResumeObject, bool iIsAnimation )
	{
		base.Open( iResumeObject, iIsAnimation );
 		AssignLocalizedStrings();
		
		simpleSlot	= new SimpleSlot() ;
		syncSlot() ;
		
		if(SimpleSlot.CurrentMode == SimpleSlot.ModeInfo.BattleAfter) {
			SlotBG.SetActive(true);
			SlotBGPink.SetActive(false);
		}
		else {
			SlotBG.SetActive(false);
			SlotBGPink.SetActive(true);
		}
		
		OKButton.SetActive(false);
		
		State = AnimationStateType.Ready ;
    	if (Property.release) DebugButton.SetActive(false);
	    	else                              DebugButton.SetActive(true);
		
	}
	
	/// <summary>
	/// Syncs the slot.
	/// </summary>
	private void syncSlot()
	{
		// Always copies three reels, so SlotSets needs at least three entries.
		for(int i = 0 ; i < 3 ; i ++) {
			SlotSets[i].gameObject.SetActive(true);
			SlotSets[i].SelectItem(simpleSlot.Slot[i]);
		}
	}
	
	/// <summary>
	/// Close the specified iIsAnimation.
	/// </summary>
	public override void Close( bool iIsAnimation )
	{
		base.Close( iIsAnimation );
		// Setting None stops the state machine, so a closed window does not keep rolling or grant
		// a reward.
		State = AnimationStateType.None ;
	}
	
	private void AssignLocalizedStrings()
	{
		titleText.Text 		= GameString.GetString( "SlotTitle");
		descText.Text		= string.Empty ;
		OKButtonText.Text 	= GameString.GetString( OK_BUTTON );
	}
	
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton )
	{
		bool isHavingControl = false;		
		if (iButton.name == OK_BUTTON)	{
			GUIManager.CloseMenu( WindowName, null, true, true );
			
			GUIManager.OpenMenu("MainMenu", null, true, false );
			
			SoundPool.PlaySE( "SELECT" );
			SoundPool.PlayBGM( "MENU" );
		}
		else if (iButton.name == DEBUG_BUTTON)	{
			// The debug button draws a new reward and restarts from Ready without closing the
			// window.
			simpleSlot = new SimpleSlot() ;
			syncSlot();
			
			State = AnimationStateType.Ready ;
		}
		return isHavingControl;
	}

	public override void OnBackButton ()
	{
		base.OnBackButton ();
	}
	
	protected override	void Update()
	{
		base.Update();

		if (!IsControl())
		{
			return;
		}
		
		switch(State){
		case AnimationStateType.WaitNextState :
			waitTimer -= Time.deltaTime ;
			if(waitTimer <= 0) {
				State = NextState ;
			}
			break ;
		
		
		case AnimationStateType.Ready :
			WaitNext(AnimationStateType.StartRolling3, 0.5f) ;
			SoundPool.PlaySE( "SELECT" );
			descText.Text = string.Empty ;
			break ;
			
		case AnimationStateType.StartRolling3 :
			
			stateTimer = 2.0f ;
			// Reel 0 moves two steps and reel 1 one step before rolling starts, so from the
			// all-Coin start the reels show Drop, Boost and Coin.
			simpleSlot.Run(true, false, false) ;
			simpleSlot.Run(true, true, false) ;
			syncSlot();
			
			WaitNext(AnimationStateType.Rolling3, 0.0f) ;
			
			break ;
			
		case AnimationStateType.Rolling3 :
			
			stateTimer -= Time.deltaTime ;
			rollStepTimer -= Time.deltaTime ;
			if(rollStepTimer <= 0) {
				simpleSlot.Run(true, true, true) ;
				syncSlot();
				rollStepTimer = 0.1f ;
			}	
			
			// The reels cycle through all four items, so once the 2 s minimum has passed, reel 0
			// stops on the reward within four steps.
			if(stateTimer <= 0 && simpleSlot.IsHit(0)) {
                SoundPool.PlaySE( "GET" );
				SlotSets[0].Effect.SetActive(true) ;
				WaitNext(AnimationStateType.StartRolling2, 0.0f) ;
			}
			
			break ;
			
		case AnimationStateType.StartRolling2 :
			
			stateTimer = 0.5f ;
			
			WaitNext(AnimationStateType.Rolling2, 0.0f) ;
			
			break ;
			
		case AnimationStateType.Rolling2 :
			
			stateTimer -= Time.deltaTime ;
			rollStepTimer -= Time.deltaTime ;
			if(rollStepTimer <= 0) {
				simpleSlot.Run(false, true, true) ;
				syncSlot();
				rollStepTimer = 0.1f ;
			}			
			
			if(stateTimer <= 0 && simpleSlot.IsHit(1)) {
				SoundPool.PlaySE( "GET" );
				SlotSets[1].Effect.SetActive(true) ;
				WaitNext(AnimationStateType.StartRolling1, 0.0f) ;
			}
			
			break ;
			
		case AnimationStateType.StartRolling1 :
			
			// A Drop or Boost reward gets a 2 s last reel instead of 0.5 s.
			if(simpleSlot.Reward == SimpleSlot.ItemTypeInfo.Drop ||
				simpleSlot.Reward == SimpleSlot.ItemTypeInfo.Boost) {
				stateTimer = 2.0f ;
			}
			else {
				stateTimer = 0.5f ;
			}
			WaitNext(AnimationStateType.Rolling1, 0.0f) ;
			
			break ;
			
		case AnimationStateType.Rolling1 :
			
			stateTimer -= Time.deltaTime ;
			rollStepTimer -= Time.deltaTime ;
			if(rollStepTimer <= 0) {
				simpleSlot.Run(false, false, true) ;
				syncSlot();
				rollStepTimer = 0.1f ;
			}	
			
			if(stateTimer <= 0 && simpleSlot.IsHit(2)) {
				SoundPool.PlaySE( "GET" );
				SlotSets[2].Effect.SetActive(true) ;
				WaitNext(AnimationStateType.StopAll, 0.0f) ;
			}
			
			break ;
			
		case AnimationStateType.StopAll :
			
			WaitNext(AnimationStateType.ShowOKButton, 0.5f) ;
			
			break ;
			
		case AnimationStateType.ShowOKButton : 
			OKButton.SetActive(true) ;
			// This runs once per spin, because State becomes None right after. BP adds the
			// configured SlotRewardBP amount and formats that amount into the text.
			switch(simpleSlot.Reward) {
				case SimpleSlot.ItemTypeInfo.Coin :
					descText.Text = GameString.GetString("SlotRewardCoin") ; 
					GameData.AddCoin(1) ;
				break;
				case SimpleSlot.ItemTypeInfo.Boost :
					descText.Text = GameString.GetString("SlotRewardBoost") ; 
					GameData.AddBoost(1) ;
				break;
				case SimpleSlot.ItemTypeInfo.Drop :
					descText.Text = GameString.GetString("SlotRewardDrop") ; 
					GameData.AddDrop(1) ;
				break;
				case SimpleSlot.ItemTypeInfo.BP :
					descText.Text = string.Format(GameString.GetString("SlotRewardBP"), EL_Singleton<ConfigManager>.GetInstance().Conf.BP.SlotRewardBP) ; 
					GameData.AddBP(EL_Singleton<ConfigManager>.GetInstance().Conf.BP.SlotRewardBP) ;
				break;
			} ;
			GameData.Save(false) ;
			State = AnimationStateType.None ;
			break ;
		}
	}
	
	/// <summary>
	/// A time of zero or less switches state at once, and the new state runs on the next Update.
	/// Otherwise the WaitNextState case counts waitTimer down first. For example,
	/// WaitNext(StartRolling3, 0.5f) from Ready starts the rolling about half a second later.
	/// </summary>
	private void WaitNext(AnimationStateType next, float time)
	{
		if(time <= 0) {
			State = next ;
		}
		else {
			State = AnimationStateType.WaitNextState ;
			NextState = next ;
			waitTimer = time ;
		}
	}
}
