/*
 * Drives the title screen menu. Open sets which buttons and badges show, the localized texts and
 * the title BGM. It may also log in to the game service and, on this instance's first Open, sends
 * start analytics and loads stage status. OnMenuButtonPressed dispatches by button name: most
 * buttons close this menu and open another through GUIManager, while the achievements, news and
 * Facebook buttons act in place. Close shuts any tracked sub-menu and the web view made by
 * CreateHeaderWebView before closing itself.
 */
using UnityEngine;

public class Menu_StartMenu : Menu {
	
	/// <summary>
	/// These are matched against the pressed button's name. ACHIEVEMENTS_BUTTON and NEWS_BUTTON
	/// also serve as GameString keys.
	/// </summary>
	public const string START_BUTTON = "StartButton";
	public const string HELP_BUTTON = "HelpButton";
	public const string MOREGAMES_BUTTON = "MoreGamesButton";
	public const string ACHIEVEMENTS_BUTTON = "AchievementsButton";
	public const string OPTION_BUTTON = "OptionButton";
	public const string NEWS_BUTTON = "NewsButton";
	public const string FACEBOOK_BUTTON = "FacebookButton";
	
	public GameObject moreGamesButtonObject;
	public GameObject moreNewGamesButtonObject;
	public GameObject startButtonObject;
	public GameObject AchievementsButton;
	public GameObject AchievementsButtonGPG;
	public GameObject NewsButton;
	public GameObject NewsNewMarkButton;
	public GameObject FacebookBalloon;
	
	// テキストオブジェクトの取得
	public SpriteText startButtonText;
	public SpriteText helpButtonText;
	public SpriteText moreGamesButtonText;
	public SpriteText AchievementsButtonText;
	public SpriteText OptionButtonText;
	public SpriteText NewsButtonText;
	public SpriteText FacebookBalloonText;
	
	private WebViewObject m_WebView;
	private float mGcTimer;
	private Menu mSubMenu;
	
	private bool IsFirstShow = true;
	
	public override void Open( GameObject iResumeObject, bool iIsAnimation ){
		base.Open( iResumeObject, iIsAnimation );
		this.mSubMenu = null;
		
		// The GPG achievements button replaces the plain one, and the more-games button is hidden
		// on every Open.
		this.AchievementsButton.SetActive( false );
		this.AchievementsButtonGPG.SetActive( true );
		this.moreGamesButtonObject.SetActive( false );
		// The new-mark badge is recomputed from Util.HasNoReadNews each time the menu opens.
		this.NewsNewMarkButton.SetActive( Util.HasNoReadNews() );
		this.updateFacebookButton();
		
		// Tutorial objects are destroyed only once the tutorial status is finished.
		if( GameData.GetTutorialStatus() == GameData.TUTORIALSTATUS_FINISHED ){
			EL_Singleton<UITutorial>.GetInstance().destroyAllObject();
		}
		
		// 文字列設定
		this.AssignLocalizedStrings();
		
		// Playback is skipped when CLEAR is already the current BGM, so reopening the menu does
		// not restart the track.
		if( SoundPool.GetCurrentBGMID() != "CLEAR" ){
			SoundPool.PlayBGM( "CLEAR" );
		}
		
		Native.enableDisableAdsTemporary( true );
		
		Debug.Log( "SystemInfo.systemMemorySize = " + SystemInfo.systemMemorySize );
		// Auto-login needs both at least 1024 MB of reported system memory and the saved
		// auto-login setting. The login result is ignored.
		if( SystemInfo.systemMemorySize >= 1024 && GameData.IsAutoLoginGameCenter ){
			Debug.Log( "AutoLogin" );
			EL_Singleton<GameCenterManager>.GetInstance().Login( delegate( bool success ){
			});
		}
		
		// IsFirstShow is per instance, so the start analytics and loadStageStatus run on the first
		// Open of this object, not on every return to the title.
		if( this.IsFirstShow ){
			this.IsFirstShow = false;
			
			// 初回起動のみ送信
			if( PlayerPrefs.GetInt( "send_first_start_event", 0 ) == 0 ){
				PlayerPrefs.SetInt( "send_first_start_event", 1 );
				PlayerPrefs.Save();
				EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent( AnalyticsDefine.EVENT_CATEGORY_FIRST_START, AnalyticsDefine.EVENT_FIRST_START, string.Empty, 0 );
			}
			EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent( AnalyticsDefine.EVENT_CATEGORY_APP_START, AnalyticsDefine.EVENT_APP_START, string.Empty, 0 );
			EL_Singleton<AnalyticsManager>.GetInstance().Send();
			EL_Singleton<GameData>.GetInstance().loadStageStatus();
		}
	}
	
	/// <summary>
	/// Shows a login prompt until the first Facebook login, then a share prompt until the first
	/// news post, and hides the balloon after both.
	/// </summary>
	private void updateFacebookButton(){
		if( !GameData.IsFirstFacebookLogin ){
			this.FacebookBalloon.SetActive( true );
			this.FacebookBalloonText.Text = GameString.GetString( "FacebookFirstLogin" );
		}else if( !GameData.IsFirstFacebookPostNews ){
			this.FacebookBalloon.SetActive( true );
			this.FacebookBalloonText.Text = GameString.GetString( "FacebookLetsShare" );
		}else{
			this.FacebookBalloon.SetActive( false );
		}
	}
	
	public override void Close( bool iIsAnimation ){
		// A tracked sub-menu is closed and forgotten before this menu closes.
		if( this.mSubMenu != null ){
			this.mSubMenu.Close( true );
			this.mSubMenu = null;
		}
		this.DestroyWebView();
		base.Close( iIsAnimation );
	}
	
	public void CreateHeaderWebView(){
		if( NetworkManager.IsConnectedNetwork() ){
			string window = "landscape";
			string market = "googleplay";
			// The request fixes language ja_JP, version 2, a landscape window and the googleplay
			// market, and adds the bundle identifier as app. Page messages go to OnEvent.
			this.m_WebView = Util.CreateWebView( Property.ApiUrl + "ads/create?lang=ja_JP&version=2&app=" + Property.BundleIdentifier + "&window=" + window + "&market=" + market, this.OnEvent, true );
			if( this.m_WebView != null ){
				// 画面下部に表示する
				float heightRate = 0.2f;
				// The view takes the bottom fifth of the screen. On a 720-pixel-high screen,
				// height is 144, so the top margin is 576.
				int height = (int)( Screen.height * heightRate );
				this.m_WebView.SetMargins( 0, Screen.height - height, 0, 0 );
			}
		}
	}
	
	public void DestroyWebView(){
		if( this.m_WebView != null ){
			Object.Destroy( this.m_WebView.gameObject );
		}
	}
	
	private void OnEvent( string message ){
		// Only messages containing http are opened as external URLs; any other message is ignored.
		if( message.Contains( "http" ) ){
			Application.OpenURL( message );
		}
	}
	
	private void AssignLocalizedStrings(){
		this.startButtonText.Text = GameString.GetString( "StartTitle" );
		this.helpButtonText.Text = GameString.GetString( "Help" );
		this.moreGamesButtonText.Text = GameString.GetString( "MoreGames" );
		this.AchievementsButtonText.Text = GameString.GetString( ACHIEVEMENTS_BUTTON );
		this.OptionButtonText.Text = GameString.GetString( "Option" );
		this.NewsButtonText.Text = GameString.GetString( NEWS_BUTTON );
	}
	
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton ){
		// No branch changes result, so this override always returns false.
		bool result = false;
		
		if( iButton.name == START_BUTTON ){
			// 初回はポリシーを表示する
			if( PlayerPrefs.GetInt( "policyok", 0 ) == 0 ){
				PlayerPrefs.SetInt( "policyok", 1 );
				PlayerPrefs.Save();
				GUIManager.CloseMenu( "StartMenu", null, true, true );
				GUIManager.OpenMenu( "PolicyDialog", null, true, false );
				SoundPool.PlaySE( "SELECT" );
			}else{
				GUIManager.CloseMenu( "StartMenu", null, true, true );
				GUIManager.OpenMenu( "MainMenu", null, true, false );
				SoundPool.PlaySE( "SELECT" );
				SoundPool.PlayBGM( "MENU" );
			}
		}else if( iButton.name == HELP_BUTTON ){
			GUIManager.CloseMenu( "StartMenu", null, true, true );
			GUIManager.OpenMenu( "HelpMenu", null, true, false );
			SoundPool.PlaySE( "SELECT" );
			SoundPool.PlayBGM( "MENU" );
		}else if( iButton.name == OPTION_BUTTON ){
			GUIManager.CloseMenu( "StartMenu", null, true, true );
			GUIManager.OpenMenu( "OptionMenu", null, true, false );
			SoundPool.PlaySE( "SELECT" );
			SoundPool.PlayBGM( "MENU" );
		}else if( iButton.name == MOREGAMES_BUTTON ){
			// Offline, only a native message box appears, but the select sound and MENU BGM play
			// in both cases.
			if( !NetworkManager.IsConnectedNetwork() ){
				Native.ShowMessage( GameString.GetString( "RankingNetworkErrorTitle" ), GameString.GetString( "RankingNetworkErrorMessage" ), GameString.GetString( "RankingUserNameErrorButtonCaption" ) );
			}else{
				GUIManager.CloseMenu( "StartMenu", null, true, true );
				GUIManager.OpenMenu( "RecommendAppMenu", null, true, false );
			}
			SoundPool.PlaySE( "SELECT" );
			SoundPool.PlayBGM( "MENU" );
		}else if( iButton.name == ACHIEVEMENTS_BUTTON ){
			// Authenticated users see achievements at once. Offline users get a dialog. Online
			// users are logged in, achievements are checked, and then the UI opens; a failed login
			// shows nothing.
			if( Social.localUser.authenticated ){
				Social.ShowAchievementsUI();
			}else if( !NetworkManager.IsConnectedNetwork() ){
				GUIManager.OpenDialog( Menu_CommonDialog.DialogType.OK, GameString.GetString( "NoNetworkTitle" ), GameString.GetString( "NoNetworkDetail" ),
				delegate( Menu_CommonDialog.ResultType dialogResult ){
				});
			}else{
				// ログイン後に実績を確認して表示する
				EL_Singleton<GameCenterManager>.GetInstance().Login( delegate( bool success ){
					if( success ){
						EL_Singleton<GameCenterManager>.GetInstance().CheckAchievement( delegate( bool checkResult ){
							Social.ShowAchievementsUI();
						});
					}
				});
			}
		}else if( iButton.name == NEWS_BUTTON ){
			// The badge is cleared as soon as the news is requested, without waiting for the news
			// view to close.
			Util.ShowNews( null );
			this.NewsNewMarkButton.SetActive( false );
		}else if( iButton.name == FACEBOOK_BUTTON ){
			if( !NetworkManager.IsConnectedNetwork() ){
				GUIManager.OpenDialog( Menu_CommonDialog.DialogType.OK, GameString.GetString( "NoNetworkTitle" ), GameString.GetString( "NoNetworkDetail" ),
				delegate( Menu_CommonDialog.ResultType dialogResult ){
				});
			}else{
				this.procFacebookButton();
			}
		}
		
		return result;
	}
	
	private void procFacebookButton(){
		if( !GameData.IsFirstFacebookLogin ){
			// The dialog text embeds the configured FacebookFirstLogin value. After it is
			// dismissed, login runs and the balloon is refreshed whatever the result.
			string detail = string.Format( GameString.GetString( "FacebookFirstLoginDetail" ), EL_Singleton<ConfigManager>.GetInstance().Conf.StartUp.FacebookFirstLogin );
			GUIManager.OpenDialog( Menu_CommonDialog.DialogType.OK, GameString.GetString( "FacebookDialogGetCoinTitle" ), detail,
			delegate( Menu_CommonDialog.ResultType dialogret ){
				Util.FacebookLoginWithLoginBonusOrNot( delegate( bool result ){
					this.updateFacebookButton();
				});
			});
		}else{
			// After the first login, this button shares with no bonus. The balloon is refreshed
			// either way, but the analytics event is tracked only on success.
			Util.FacebookShareWithNoBonus( delegate( bool result ){
				this.updateFacebookButton();
				if( result ){
					EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent( AnalyticsDefine.EVENT_CATEGORY_FACEBOOK, AnalyticsDefine.EVENT_FACEBOOK_POST_START_MENU, string.Empty, 0 );
				}
			});
		}
	}
	
	private void checkAdRemoved(){
		bool isAdsRemoved = GameData.IsAdsRemoved();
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
	
	public override void OnBackButton(){
		base.OnBackButton();
		// Back asks a Yes/No question. Only Yes quits the application; No leaves the menu as it
		// is.
		GUIManager.OpenDialog( Menu_CommonDialog.DialogType.YesNo, GameString.GetString( "StartMenuBackKeyTitle" ), GameString.GetString( "StartMenuBackKeyDetail" ),
		delegate( Menu_CommonDialog.ResultType result ){
			Debug.Log( "result = " + result );
			if( result == Menu_CommonDialog.ResultType.Yes ){
				Debug.Log( "Application.Quit()" );
				Application.Quit();
			}
		});
	}
	
}
