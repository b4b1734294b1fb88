/*
 * Static helpers for texture and layer changes, weighted random choice, file logging, a web view
 * with a JavaScript click bridge, news display, and Facebook login or sharing with a one-time coin
 * bonus. The news path checks the network, stores the latest news number in PlayerPrefs under
 * "newsurl", opens a web view and acts on comma-separated commands sent back from the page.
 */
using UnityEngine;
using System.IO;
using System.Text;
using Prime31;

public static class Util
{
	public static GameObject getImage(float z, string name)
	{
		GameObject image = new GameObject();
		image.transform.position = new Vector3(0, 0, z);
		image.transform.localScale = Vector3.zero;
	    image.gameObject.AddComponent(new GUITexture().GetType());
	    image.GetComponent<GUITexture>().texture = (Texture2D)Resources.Load(name);
	    image.gameObject.GetComponent<GUITexture>().pixelInset = new Rect(10000,10000,128,128);
		return image;
	}
	
	public static float fixRate()
	{
		// Gives a scale factor relative to a width of 480 pixels, capped at 1. A 320-pixel screen
		// gives 0.667.
		if(Screen.width>480) return 1.0f;
		return (float)Screen.width/480;
	}
	
	/// <summary>
	/// Picks an index with probability proportional to its weight. For {1,3,6} the total is 10, and
	/// a roll of 4 passes the sums 1 and 4 and stops at index 2, where 10 first exceeds 4. An empty
	/// array returns -1.
	/// </summary>
	public static int dice(int[] data)
	{
			int totalDice = 0;
			int i;
			for(i=0; i<data.Length; i++)
			{
				totalDice += data[i];
			}

			int roll = Random.Range(0,totalDice);
          
            totalDice = 0;
            int result = -1;
			for(i=0; i<data.Length; i++)
			{      
				totalDice += data[i];
                if(totalDice > roll) {
                    result = i;
                    break;
                }
			}
			
			return result;
	}
	
	public static float GetFrameRate(float delta) {
        // Divides by a sixtieth of a second, so a delta of 0.033 s gives about 2.
        float FrameRate = 0.016666668f;
        return delta / FrameRate;
    }
	
	public static void logger(string line)
	{
		if(!Property.logging) return;
		// Appends one UTF-16 line to Property.logfile, opening and closing the file on each call.
		Encoding enc = Encoding.GetEncoding("UTF-16");

		StreamWriter sw = new StreamWriter(Property.logfile, true, enc);
		sw.WriteLine(line);
		sw.Close();
	}
	
	/// <summary>
	/// Changes the layer.
	/// </summary>
	/// <param name='gameObject'>
	/// 変更したいGameObject
	/// </param>
	/// <param name='newLayer'>
	/// 新しいレイヤー
	/// LayerMask.NameToLayer関数が便利です。
	/// </param>
	public static void changeLayer( GameObject gameObject, int newLayer ){
		
		if( null == gameObject ){
			return;
		}
		
		// 自身のレイヤーを設定する
		gameObject.layer = newLayer;
		
		// 子要素のレイヤーを設定する
		foreach( Transform n in gameObject.transform ){
			// もし、子要素がnullだった場合はスキップする
			if( null == n ){
				continue;
			}
			
			// 子要素を再帰的にたどりつつ、レイヤーを変更してく
			changeLayer( n.gameObject, newLayer);
		}
	}
	
	public static void changeTexture(GameObject gameObject, string texturePath) {
        // Leaves the material as it is when no Texture2D is found at the path. The object needs a
        // Renderer.
        Texture2D tex2d = (Texture2D)Resources.Load(texturePath, typeof(Texture2D) );

        if(tex2d!=null) {
            gameObject.GetComponent<Renderer>().material.mainTexture = tex2d;
        }
	}
	
    public static WebViewObject CreateWebView(string url, System.Action<string> callback, bool visible = false)
    {
		Debug.Log("CreateWebView 1");
        var webView = new GameObject("WebView").AddComponent<WebViewObject>();
        if (webView == null) {
            return null;
        }
		Debug.Log("CreateWebView 2 : " + url);
        // Makes an opaque web view with a fixed mobile user agent and the caller's callback, then
        // loads url and sets visibility before the scripts are injected.
        webView.Init(
            cb: callback,
            transparent: false,
            ua: "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",
            err: null,
            ld: null,
            enableWKWebView: false);
        webView.LoadURL(url);
        webView.SetVisibility(visible);
		Debug.Log("CreateWebView 3");

        switch (Application.platform) {
        case RuntimePlatform.OSXEditor:
        case RuntimePlatform.OSXPlayer:
        case RuntimePlatform.IPhonePlayer:
            // On macOS and iOS, this defines window.Unity.call, which passes a message by briefly
            // inserting an iframe whose source is "unity:" followed by the message.
            webView.EvaluateJS(
                "window.addEventListener('load', function() {" +
                "\twindow.Unity = {" +
                "\t\tcall:function(msg) {" +
                "\t\t\tvar iframe = document.createElement('IFRAME');" +
                "\t\t\tiframe.setAttribute('src', 'unity:' + msg);" +
                "\t\t\tdocument.documentElement.appendChild(iframe);" +
                "\t\t\tiframe.parentNode.removeChild(iframe);" +
                "\t\t\tiframe = null;" +
                "\t\t}" +
                "\t}" +
                "}, false);");
            break;
        }
        // Registered on every platform: after load, any click on the page calls Unity.call with
        // "clicked".
        webView.EvaluateJS(
            "window.addEventListener('load', function() {" +
            "\twindow.addEventListener('click', function() {" +
            "\t\tUnity.call('clicked');" +
            "\t}, false);" +
            "}, false);");
        return webView;
    }
	
	public static bool HasNoReadNews()
	{
		// Returns true only when the tutorial is finished, the network is up and the stored number
		// is below the configured one. PlayerPrefs gives 0 for a missing key, so a configured
		// value of 5 with no stored value gives true.
		if (GameData.GetTutorialStatus() != GameData.TUTORIALSTATUS_FINISHED) return false;
		if (!NetworkManager.IsConnectedNetwork()) return false;

		int newsNumber = EL_Singleton<ConfigManager>.GetInstance().Conf.News.NewsNumberAndroid;
		if (PlayerPrefs.GetInt("newsurl") >= newsNumber) return false;

		return true;
	}


	/**
	 * お知らせ表示
	 */
	public static void ShowNews(System.Action handler=null)
	{
		if (!NetworkManager.IsConnectedNetwork())
		{
			GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK,
								  GameString.GetString("NoNetworkTitle"),
								  GameString.GetString("NoNetworkDetail"),
								  delegate(Menu_CommonDialog.ResultType result){
									  if (handler != null) handler();
								  });
		}
		else
		{
			EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_NEWS, AnalyticsDefine.EVENT_NEWS_READ, string.Empty, 0);

			string url = EL_Singleton<ConfigManager>.GetInstance().Conf.News.NewsUrlAndroid;
			int newsNumber = EL_Singleton<ConfigManager>.GetInstance().Conf.News.NewsNumberAndroid;
			// Marks the news as read before the page opens. The stored number only ever rises.
			if (PlayerPrefs.GetInt("newsurl") < newsNumber) {
				PlayerPrefs.SetInt("newsurl", newsNumber);
				PlayerPrefs.Save();
			}
			
			// The handler runs first on every message. The message is then split at commas:
			// "openurl,X" opens X, "facebook" starts a login with the bonus, and "sharefacebook"
			// posts a share.
			GUIManager.OpenWebView (url, delegate(string message) {
				if( handler != null ) handler();
				
				if (!string.IsNullOrEmpty(message)) {
					string[] param = message.Split(new char[]{','});
					if (param != null && param.Length > 0) {
						string cmd = param[0];
						if (cmd == "openurl" && param.Length > 1) {
							EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_NEWS, AnalyticsDefine.EVENT_NEWS_OPEN_URL, string.Empty, 0);
							Native.OpenURL(param[1]);
						}

						if (cmd == "facebook"){
							FacebookLoginWithLoginBonusOrNot();
						}

						if (cmd == "sharefacebook") {
							FacebookShareWithNoBonus();
						}
					}
				}
			});
		}
	}

	/**
	 * facebookの投稿。
	 * ニュースからの遷移時に使用
	 */
	public static void FacebookShareWithNoBonus(System.Action<bool> handler = null)
	{
		// Facebook投稿中にアプリが落ちてしまっていたため、回転を固定する
		Screen.orientation = ScreenOrientation.Portrait;

		// Portrait stays set until this callback restores LandscapeLeft. A successful post records
		// the first news post once, and also pays the first-login coin bonus if it has not been
		// paid, saving each change.
		EL_Singleton<FacebookSDKManager>.GetInstance().PostFacebookShare(delegate(bool result){
			Screen.orientation = ScreenOrientation.LandscapeLeft;

			if( result ){
				if( !GameData.IsFirstFacebookPostNews ){
					EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_FACEBOOK, AnalyticsDefine.EVENT_FACEBOOK_FIRST_POST, string.Empty, 0);
					GameData.TurnOnFirstFacebookPostNews();
					GameData.Save();
				}
				// ログイン済みならここでコイン付与
				if (!GameData.IsFirstFacebookLogin) {
					EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_FACEBOOK, AnalyticsDefine.EVENT_FACEBOOK_FIRST_LOGIN, string.Empty, 0);
					GameData.TurnOnFirstFacebookLogin();
					GameData.AddCoin(EL_Singleton<ConfigManager>.GetInstance().Conf.StartUp.FacebookFirstLogin);
					GameData.Save();
					SoundPool.PlaySE("GET");
				}
			}

			if( handler != null ) handler(result);
		});
	}

	/**
	 * facebookログインで且つ初回ログインボーナスが残ってれば、BPコインを付与する。
	 */
	public static void FacebookLoginWithLoginBonusOrNot(System.Action<bool> handler = null)
	{
		// Facebook投稿中にアプリが落ちてしまっていたため、回転を固定する
		Screen.orientation = ScreenOrientation.Portrait;

		// While GameData.IsFirstFacebookLogin is false, a successful login tracks the event, sets
		// the flag, adds the configured coins, saves and plays "GET", so later logins skip the
		// bonus. handler receives the result either way.
		EL_Singleton<FacebookSDKManager>.GetInstance().Login(delegate(bool result) {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			
			if (result) {
				//初回だったら
				if (!GameData.IsFirstFacebookLogin) {
					EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent(AnalyticsDefine.EVENT_CATEGORY_FACEBOOK, AnalyticsDefine.EVENT_FACEBOOK_FIRST_LOGIN, string.Empty, 0);
					GameData.TurnOnFirstFacebookLogin();
					GameData.AddCoin(EL_Singleton<ConfigManager>.GetInstance().Conf.StartUp.FacebookFirstLogin);
					GameData.Save();
					SoundPool.PlaySE("GET");
				}
			}

			if (handler != null) handler(result);
		});
	}
	
	public static void goReview()
	{
		// Choosing Yes opens the store page through a market URI built from
		// Property.BundleIdentifier.
		GUIManager.OpenDialog(Menu_CommonDialog.DialogType.YesNo,
							  GameString.GetString("ReviewTitle"),
							  GameString.GetString("ReviewMessage"),
							  delegate(Menu_CommonDialog.ResultType result){
								  if( result == Menu_CommonDialog.ResultType.Yes ){
									  string url = "market://details?id="+Property.BundleIdentifier;
									  Native.OpenURL(url);
								  }
							  });
	}

	public static string MarketURL
	{
		get
		{
			return "http://play.google.com/store/apps/details?id="+Property.BundleIdentifier;
		}
	}

	public static string GetKumaImageURL(string imgFileName)
	{
		// Builds an image address by placing imgFileName in a fixed path and appending ".png".
		return "http://images.game.example/res/images/" + imgFileName + ".png";
	}

	/**
	 * IDN画像
	 */
	public static string FacebookImageURL {
		get {
			return "http://img.game.example/resource/other/broboidn/broboidn_facebook.png";
        }
    }



}
