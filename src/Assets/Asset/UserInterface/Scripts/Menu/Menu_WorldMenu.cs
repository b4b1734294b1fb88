/*
 * A world menu whose only action is going back: both the back button and the back key close
 * WorldMenu and open MainMenu. It also tracks a sub-menu to close alongside it, and runs a garbage
 * collection at most every 2 seconds.
 */
using UnityEngine;

public class Menu_WorldMenu : Menu {
	
	public const string BACK_BUTTON = "BackButton";
	
	private float mGcTimer;
	private Menu mSubMenu;
	
	public override void Open( GameObject iResumeObject, bool iIsAnimation ){
		base.Open( iResumeObject, iIsAnimation );
		this.mSubMenu = null;
		this.AssignLocalizedStrings();
	}
	
	public override void Close( bool iIsAnimation ){
		if( this.mSubMenu != null ){
			this.mSubMenu.Close( true );
			this.mSubMenu = null;
		}
		base.Close( iIsAnimation );
	}
	
	private void AssignLocalizedStrings(){
	}
	
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton ){
		bool result = false;
		if( iButton.name == BACK_BUTTON ){
			result = this.OnMenuButtonPressedBackbutton();
		}
		// Stays false unless the back handler sets it, and that handler also returns false.
		return result;
	}
	
	private bool OnMenuButtonPressedBackbutton(){
		bool result = false;
		GUIManager.CloseMenu( "WorldMenu", null, true, false );
		GUIManager.OpenMenu( "MainMenu", null, true, true );
		return result;
	}
	
	public override void OnBackButton(){
		base.OnBackButton();
		this.OnMenuButtonPressedBackbutton();
	}
	
	private void OnUpgrade( Menu iMenu ){
	}
	
	protected override void Update(){
		base.Update();
		
		// 定期的にGCを行う
		if( Time.time - this.mGcTimer > 2f ){
			System.GC.Collect( 0 );
			this.mGcTimer = Time.time;
		}
		
		if( !this.IsControl() ){
			return;
		}
	}
	
	public bool IsHavingSubMenu(){
		return false;
	}
	
	protected override void OnClose( Menu iMenu ){
		if( this.mSubMenu == iMenu ){
			this.mSubMenu = null;
		}
		base.OnClose( iMenu );
	}
	
}
