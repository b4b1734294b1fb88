/*
 * Runs a menu built on a UIPanel: Boot shows it and Terminate hides it, each starting a panel
 * transition. Each of them registers OnTransitionComplete, which matches the finished transition
 * against the cached bring-in and dismiss transitions and calls OnBootFinish or OnTerminateFinish.
 * Every stage is also sent by SendMessage to a resume object, if one is set. BootChild passes the
 * parent's own gameObject as the child's resume object, so the parent's OnBringIn disables its
 * buttons and its OnDismissFinish re-enables them. Awake must run before Boot or Terminate,
 * because it caches the panel and its transitions.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class EZGUI_Menu : EZGUI_Controller
{
	private	const string MESSAGE_ON_BRING_IN		 = "OnBringIn";
	private	const string MESSAGE_ON_BRING_IN_FINISH	 = "OnBringInFinish";
	private	const string MESSAGE_ON_DISMISS			 = "OnDismiss";
	private	const string MESSAGE_ON_DISMISS_FINISH	 = "OnDismissFinish";

	public bool DismissOnAwake;
	public bool DismissOnStart;

	private UIPanel			mPanel;
	private EZTransition	mBringIn;
	private EZTransition	mDismiss;
	/// <summary>
	/// Awake sets this to true. It becomes false only when a dismiss finishes, or when
	/// DismissOnAwake or DismissOnStart hides the menu.
	/// </summary>
	private bool			mIsBoot;

	/// <summary>
	/// Receiver of the notification messages; while it is null, no messages are sent.
	/// </summary>
	private GameObject		mResumeObject;
	/// <summary>
	/// Only one child is tracked; booting another child terminates the previous one first.
	/// </summary>
	private EZGUI_Menu		mChild;

	// ------------------------------------------------------------------------

	// 表示開始
	public virtual void Boot( GameObject iResumeObject )
	{
		mIsBoot = true;
		
		mResumeObject = iResumeObject;
		mPanel.BringIn();
		// Registered after BringIn, so OnBootFinish runs when this bring-in transition completes.
		mPanel.AddTempTransitionDelegate( OnTransitionComplete );
		
		CallbackMessage( MESSAGE_ON_BRING_IN );
	}

	// 表示終了
	public void Terminate( GameObject iResumeObject )
	{
		// Replaces the receiver before dismissing, so the dismiss messages go to the new object;
		// null silences them.
		mResumeObject = iResumeObject;
		
		Terminate();
	} 

	// 表示終了
	public virtual void Terminate()
	{
		// Terminating a parent also terminates its open child and restores the parent's own
		// buttons.
		if ( mChild != null )
		{
			mChild.Terminate();
			mChild = null;

			SetEnable( true );
		}

		mPanel.Dismiss();
		mPanel.AddTempTransitionDelegate( OnTransitionComplete );

		CallbackMessage( MESSAGE_ON_DISMISS );
	} 

	// 起動状態か？
	public bool IsBoot()
	{
		return mIsBoot;
	} 

	// 全てのボタンの動作をON/OFF
	public void SetEnable( bool iEnable )
	{
		// Before Awake has cached the panel, this does nothing.
		if ( mPanel == null )
		{
			return;
		}

		mPanel.controlIsEnabled = iEnable;

		EZGUI_Button[] buttons = GetComponentsInChildren<EZGUI_Button>();
		foreach( EZGUI_Button button in buttons )
		{
			button.SetControl( iEnable );
		}
	} 

	// ボタンを押された
	public override void OnButtonPressed( EZGUI_Button iButton )
	{
		switch( iButton.SystemButtonID )
		{
		case EZGUI_Button.SystemID.BACK: Terminate(); break;
		}
	} 

	// 子メニューを起動
	public void BootChild( EZGUI_Menu iMenu )
	{
		if ( mChild != null )
		{
			// Terminate(null) drops the old child's receiver, so its dismiss messages never reach
			// this parent.
			mChild.Terminate( null );
		}

		iMenu.Boot( gameObject );
		mChild = iMenu;
	} 

	// 起動完了
	protected virtual void OnBootFinish()
	{
		CallbackMessage( MESSAGE_ON_BRING_IN_FINISH );
	} 

	// 終了完了
	protected virtual void OnTerminateFinish()
	{
		mIsBoot = false;
		CallbackMessage( MESSAGE_ON_DISMISS_FINISH );
	} 

	// 起動通知時に呼ばれるよ
	protected virtual void OnBringIn( EZGUI_Menu iMenu )
	{
		SetEnable( false );
	} 

	// 起動完了通知時に呼ばれるよ
	protected virtual void OnBringInFinish( EZGUI_Menu iMenu )
	{
	} 

	// 終了通知時に呼ばれるよ
	protected virtual void OnDismiss( EZGUI_Menu iMenu )
	{
	} 

	// 終了完了通知時に呼ばれるよ
	protected virtual void OnDismissFinish( EZGUI_Menu iMenu )
	{
		// Clears the child only if the finished menu is the current child.
		if ( mChild == iMenu )
		{
			mChild = null;
		}

		SetEnable( true );
	} 

	// 自身を通知
	protected void CallbackMessage( string iFunction )
	{
		CallbackMessage( iFunction, this );
	} 

	// パラメータありで通知
	protected void CallbackMessage( string iFunction, object iParameter )
	{
		if ( mResumeObject == null )
		{
			return;
		}

		mResumeObject.SendMessage( iFunction, iParameter, SendMessageOptions.DontRequireReceiver );
	} 

	// ボタン名からプレフィックスを除去して返す
	protected string GetValueFromPrefix( string iString, string iPrefix )
	{
		// For example, "Stage_12" with the prefix "Stage_" returns "12". A string no longer than
		// the prefix returns null, as does one that does not start with it.
		if ( iString.Length <= iPrefix.Length )
		{
			return null;
		}

		if ( iString.Substring( 0, iPrefix.Length ) != iPrefix )
		{
			return null;
		}

		return iString.Substring( iPrefix.Length );		
	} 

	// 通知先オブジェクトを返す
	protected GameObject GetResumeObject()
	{
		return mResumeObject;
	} 

	//------------------------------------------------------------------------

	protected override void Awake()
	{
		base.Awake();

		mPanel = GetComponent<UIPanel>();
		mBringIn = mPanel.GetTransition( UIPanelManager.SHOW_MODE.BringInForward );
		mDismiss = mPanel.GetTransition( UIPanelManager.SHOW_MODE.DismissForward );

		// The menu counts as shown from Awake unless one of the dismiss flags hides it.
		mIsBoot = true;
		mResumeObject = null;
		mChild = null;

		if ( DismissOnAwake )
		{
			mPanel.Dismiss();
			// Ends the dismiss transition at once, so the menu starts hidden without animating.
			mDismiss.End();
			mIsBoot = false;
		}
	}

	public void Update()
	{
		// Escape works as back only while the controls are enabled, so a parent that has a booted
		// child ignores it.
		if( mPanel.controlIsEnabled == false ){ return; }
		if ( Input.GetKeyDown( KeyCode.Escape ) ){ Terminate(); return; }
	} 

	protected virtual void Start()
	{
		if ( DismissOnStart )
		{
			mPanel.Dismiss();
			mDismiss.End();
			mIsBoot = false;
		}
	}

	private void OnTransitionComplete( UIPanelBase iPanel, EZTransition iTransition )
	{
		if ( iTransition == mBringIn )
		{
			OnBootFinish();
		}
		else if ( iTransition == mDismiss )
		{
			OnTerminateFinish();
		}
	} 
}
