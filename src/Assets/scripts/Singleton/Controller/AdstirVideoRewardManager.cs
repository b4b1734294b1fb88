/*
 * Wraps the AdstirVideoReward SDK to play a rewarded video and tell the caller whether it was
 * watched to the end. Show first asks MovieAdLimitManager whether a video is allowed, and on
 * refusal opens an explaining dialog. Otherwise _Show, which acts only from Hide, raises a black
 * background and a loading dialog, starts a 30-second load timer and requests the ad. SDK
 * callbacks move the state from Load to Showing and mark completion. Close, timeout, load failure
 * or cancelling the loading dialog all end in fin, which returns to Hide, records the view if
 * completed and hands the caller's handler the completed flag. Start must run before Show, because
 * it registers the callbacks and leaves None.
 */
using UnityEngine;

public class AdstirVideoRewardManager : EL_Singleton<AdstirVideoRewardManager>
{
	public enum StateType
	{
		None,
		Hide,
		Load,
		Showing,
	};
	
	private const string media = "MEDIA-00000000";
	private const int spot = 1;	// 既定のスポット番号
	private const float LOAD_TIMEOUT_SEC = 30f;
	private const float BLACKBG_WINDOW_ZPOS = -1240f;

	public GameObject blackBgWindowPrefab = null;
	protected GameObject blackBgWindowObject = null;

	StateType State = StateType.None;
	AdstirVideoReward videoReward;
	bool was_paused;
	System.Action<bool> handler;
	/// <summary>
	/// Set only by OnComplete; fin reads it to decide whether the view counts and what the handler
	/// receives, then resets it.
	/// </summary>
	bool completed = false;
	float loadTimeoutTimer = 0f;

	/// <summary>
	/// True between _Show and fin, while a video is loading or playing.
	/// </summary>
	public bool IsActiveMovie
	{
		get
		{
			if(this.State == StateType.Load || this.State == StateType.Showing)
			{
				return true;
			}
			return false;
		}
	}

	#region EL_Singleton implementation
	protected override void Initialize ()
	{
	}
		
	#endregion
	
	public void Start()
	{
		Debug.Log("AdstirVideoRewardManager Start Init");

		// 広告連携情報を設定
		AdstirVideoReward.Init(media, new int[] { spot } );
		
		// イベント登録
		AdstirVideoReward.OnLoad = OnLoad;
		AdstirVideoReward.OnFailToLoad = OnFailToLoad;
		AdstirVideoReward.OnComplete = OnComplete;
		AdstirVideoReward.OnCancel = OnCancel;
		AdstirVideoReward.OnClose = OnClose;
		
		this.State = StateType.Hide;
	}

	public void Update()
	{
		if(State == StateType.Load)
		{
			// Counts down only in Load, starting at 30 seconds. Once the summed frame times pass
			// that, the load is abandoned and a timeout dialog opens after the loading dialog has
			// closed.
			loadTimeoutTimer -= Time.deltaTime;
			if(loadTimeoutTimer<0f)
			{
				Debug.Log("AdstirVideoRewardManager Timeout");
				EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_MOVIE_AD,
				                                                        AnalyticsDefine.EVENT_MOVIE_AD_TIMEOUT);
				fin(() => 
				    {
						GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK, GameString.GetString("MovieAdLoadingTimeoutTitle"), GameString.GetString("MovieAdLoadingTimeoutDetail"), (result) =>
						{
						});
					}
				);
			}
		}
	}

	public void Show( System.Action<bool> handler )
	{
		Debug.Log("AdstirVideoRewardManager Show");

		// On refusal the handler receives false after the user dismisses the dialog; any code
		// other than Success, ErrorOverLimit and ErrorInterval is reported as a network problem.
		EL_Singleton<MovieAdLimitManager>.GetInstance().EnableMovieAd((MovieAdLimitManager.ErrorCode code) => 
		                                                              {
			if (code == MovieAdLimitManager.ErrorCode.Success)
			 {
				_Show(handler);
			}
			else if (code == MovieAdLimitManager.ErrorCode.ErrorOverLimit)
			{
				GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK, GameString.GetString("MovieAdOverLimitTitle"), string.Format(GameString.GetString("MovieAdOverLimitDetail"), EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.MaxShowCountInDay), (result) =>
				                      {
					if (handler != null)
					{
						handler.Invoke(false);
					}
				});
			}
			else if (code == MovieAdLimitManager.ErrorCode.ErrorInterval)
			{
				int intervalSec = EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.ShowIntervalSec;
				GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK, GameString.GetString("MovieAdIntervalTitle"), string.Format(GameString.GetString("MovieAdIntervalDetail"), intervalSec), (result) =>
				                      {
					if (handler != null)
					{
						handler.Invoke(false);
					}
				});
			}
			else
			{
				GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK, GameString.GetString("NoNetworkTitle"), GameString.GetString("NoNetworkDetail"), (result) =>
				                      {
					if (handler != null)
					{
						handler.Invoke(false);
					}
				});
			}
		});
	}
	private void _Show( System.Action<bool> handler )
	{
		// Only one video runs at a time; a call in any other state, including None before Start,
		// reports false to the handler at once.
		if(this.State == StateType.Hide)
		{
			displayBlackBg(BLACKBG_WINDOW_ZPOS);
			loadTimeoutTimer = LOAD_TIMEOUT_SEC;
			this.handler = handler;
			this.completed = false;
			this.State = StateType.Load;
			Debug.Log("AdstirVideoRewardManager GUIManager.OpenDialog (Menu_CommonDialog.DialogType.TIMER");
			GUIManager.OpenDialog(Menu_CommonDialog.DialogType.TIMER, GameString.GetString("MovieAdLoadingTitle"), GameString.GetString("MovieAdLoadingDetail"), (result) => 
			{
				// Cancelling the loading dialog ends the session; if the load callback arrives
				// later, the state is no longer Load and the ad is not shown.
				if(result==Menu_CommonDialog.ResultType.Cancel)
				{
					fin();
				}
			});
			AdstirVideoReward.Load(spot);
		}
		else if(handler != null)
		{
			handler.Invoke(false);
		}
	}
	
	private void OnLoad( int spot )
	{
		Debug.Log("Loaded.");

		EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_MOVIE_AD,
		                                                        AnalyticsDefine.EVENT_MOVIE_AD_LOAD);

		if(this.State == StateType.Load)
		{
			GUIManager.CloseDialog();
			AdstirVideoReward.Show(spot);
			this.State = StateType.Showing;
		}
	}
	private void OnFailToLoad( int spot )
	{
		Debug.Log("Failed to load.");

		EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_MOVIE_AD,
		                                                        AnalyticsDefine.EVENT_MOVIE_AD_LOAD_FAILED);

		if(this.State == StateType.Load)
		{
			fin(() => 
			    {
					GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK, GameString.GetString("MovieAdLoadingTimeoutTitle"), GameString.GetString("MovieAdLoadingTimeoutDetail"), (result) =>
					{
					});
				}
			);
		}
	}
	private void OnComplete( int spot )
	{
		Debug.Log("Rewarded");
		EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_MOVIE_AD,
		                                                        AnalyticsDefine.EVENT_MOVIE_AD_COMPLETED);
		// The handler receives true only if this callback has run before fin.
		completed = true;
	}
	private void OnCancel( int spot )
	{
		// Only records the cancel and leaves the state unchanged; the session ends later through
		// fin.
		Debug.Log("Canceld.");
		EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_MOVIE_AD,
		                                                        AnalyticsDefine.EVENT_MOVIE_AD_CANCEL);
	}
	private void OnClose( int spot )
	{
		Debug.Log("Interstitial Closed.");
		fin();
	}
	private void OnApplicationPause( bool pauseStatus )
	{
		Debug.Log ("AndroidPause.");
		this.was_paused = pauseStatus;
		
		// SDK pause and resume are forwarded only while a video is loading or playing.
		if( this.State != StateType.Load && this.State != StateType.Showing )
			return;
		
		if( pauseStatus ) {
			AdstirVideoReward.AndroidPause();
		} else {
			AdstirVideoReward.AndroidResume();
		}
	}

	void fin( System.Action functionHandler = null )
	{
		// Guard so that close, failure, timeout and cancel, which can each reach fin, run the
		// cleanup and the handler only once per session.
		if(this.State == StateType.Hide)
		{
			return;
		}
		this.State = StateType.Hide;

		if( completed ) {
			EL_Singleton<MovieAdLimitManager>.GetInstance().Watched();
		}
		destroyBlackBg();
		GUIManager.CloseDialog( () => {
			if(this.handler != null) {
				// The field is cleared before the call, so a handler that starts a new Show does
				// not have its new handler wiped; completed is reset afterwards.
				System.Action<bool> tmp = this.handler;
				this.handler = null;
				tmp(this.completed);
				this.completed = false;
			}
			// Runs inside the CloseDialog callback, so follow-up dialogs from timeout and failure
			// open only after the loading dialog is closed.
			if(functionHandler != null) {
				functionHandler();
			}
		});
	}

	private void displayBlackBg(float zpos)
	{
		// The window is instantiated once and reused; Unity reports a destroyed object as null, so
		// after destroyBlackBg a later call creates a new one.
		if (this.blackBgWindowObject == null) {
			this.blackBgWindowObject = (GameObject)GameObject.Instantiate(this.blackBgWindowPrefab);
		}
		this.blackBgWindowObject.transform.position = new Vector3(0f, 0f, zpos);
		UIButton button = this.blackBgWindowObject.GetComponent<UIButton>();
		// Three times the screen in each direction, e.g. 3240 by 5760 on a 1080 by 1920 screen.
		button.SetSize( Screen.width*3f, Screen.height*3f );
	}

	private void destroyBlackBg()
	{
		if (this.blackBgWindowObject != null) {
			GameObject.Destroy(this.blackBgWindowObject);
		}
	}
}
