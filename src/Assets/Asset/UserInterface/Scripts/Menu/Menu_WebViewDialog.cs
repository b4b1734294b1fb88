/*
 * A modal dialog that shows url in an embedded web view above a black background. The first
 * message the page sends is stored in Result and closes the dialog through
 * GUIManager.CloseWebView; the OK button and back key close it the same way. On Close, Handler
 * receives Result once and the web view is destroyed. closeHandler runs once after the close
 * finishes.
 */
using UnityEngine;

public class Menu_WebViewDialog : Menu {
	
	public const string WindowName = "WebViewDialog";
	public const string OK_BUTTON = "OKButton";
	
	private const float BLACKBG_WINDOW_ZPOS = -1250f;
	
	public SpriteText OKButtonText;
	public GameObject OKButton;
	public UIButton Background;
	
	public System.Action<string> Handler;
	public System.Action closeHandler;
	
	private WebViewObject m_WebView;
	
	public string url = string.Empty;
	public string Result = string.Empty;
	
	public override void Open( GameObject iResumeObject, bool iIsAnimation ){
		base.Open( iResumeObject, iIsAnimation );
		this.AssignLocalizedStrings();
		// Result is cleared on each open, so Handler receives an empty string when the dialog
		// closes without a page message.
		this.Result = string.Empty;
		this.adjust();
		
		// A web view is created only if none exists. Close sets the field back to null, so the
		// next Open builds a fresh one.
		if( this.m_WebView == null ){
			this.m_WebView = Util.CreateWebView( this.url, delegate( string message ){
				Debug.Log( "WebView Event :" + message );
				this.Result = message;
				GUIManager.CloseWebView();
			}, true );
			
			if( this.m_WebView != null ){
				// The margins are 10% of the width on each side, 10% of the height above and 30%
				// below. On a 1280x720 screen that gives 128, 72, 128 and 216 pixels.
				int side = (int)( Screen.width * 0.1f );
				int top = (int)( Screen.height * 0.1f );
				int bottom = (int)( Screen.height * 0.3f );
				Debug.Log( "bottom = " + bottom );
				this.m_WebView.SetMargins( side, top, side, bottom );
			}
		}
	}
	
	protected override void FinishOpen(){
		this.displayBlackBg( BLACKBG_WINDOW_ZPOS );
		
		// 黒背景より手前に表示する
		Vector3 bgPosition = this.blackBgWindowObject.transform.position;
		Vector3 position = this.gameObject.transform.position;
		// The dialog's z is derived from the background's z minus 10, so it stays in front at
		// whatever depth displayBlackBg places the background.
		this.transform.position = new Vector3( position.x, position.y, bgPosition.z - 10f );
		
		base.FinishOpen();
	}
	
	public override void Close( bool iIsAnimation ){
		// Handler is nulled after the call, so it fires only once even if Close runs again.
		if( this.Handler != null ){
			this.Handler( this.Result );
			this.Handler = null;
		}
		
		if( this.m_WebView != null ){
			// DestroyImmediate removes the view object now rather than at frame end, before the
			// full collection that follows.
			Object.DestroyImmediate( this.m_WebView.gameObject );
			this.m_WebView = null;
			System.GC.Collect();
		}
		
		base.Close( iIsAnimation );
		this.destroyBlackBg();
	}
	
	private void AssignLocalizedStrings(){
		this.OKButtonText.Text = GameString.GetString( OK_BUTTON );
	}
	
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton ){
		bool result = false;
		if( iButton.name == OK_BUTTON ){
			GUIManager.CloseWebView();
		}
		return result;
	}
	
	public override void OnBackButton(){
		base.OnBackButton();
		GUIManager.CloseWebView();
	}
	
	protected override void Update(){
		base.Update();
	}
	
	protected override void FinishClose(){
		base.FinishClose();
		if( this.closeHandler != null ){
			this.closeHandler();
			this.closeHandler = null;
		}
	}
	
	// 画面サイズに合わせて背景とボタン位置を調整する
	private void adjust(){
		float height = DisplaySizeAdjustDefine.CalculatedScreenHeight;
		float width = DisplaySizeAdjustDefine.CalculatedScreenWidth;
		this.Background.SetSize( width, height );
		
		Vector3 buttonPosition = this.OKButton.transform.localPosition;
		// Places the button 85 units above the bottom edge, scaled by orthographic size over 240.
		// With height 480 and orthographic size 240, y is -240 + 85 = -155.
		float buttonY = height * -0.5f + 85f * ( DisplaySizeAdjustDefine.CalculatedOrthographic / 240f );
		this.OKButton.gameObject.transform.localPosition = new Vector3( buttonPosition.x, buttonY, buttonPosition.z );
	}
	
}
