/*	Google Analytics のMeasurement Protocol を扱うスタンドアロンスクリプト
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Queues Google Analytics Measurement Protocol hits in memory and posts them in batches from a
/// coroutine. The Track methods build request objects, appendData turns each one into a single
/// query-string line, and a request leaves the queue only after a successful post. Nothing is sent
/// until Send is called.
/// </summary>
public class AnalyticsManager : EL_Singleton<AnalyticsManager>
{
	/// <summary>
	/// None until Initialize runs, Ready when idle, Sending while the WaitForRequest coroutine owns
	/// the queue; Send starts a coroutine only from Ready.
	/// </summary>
	public enum StateType
	{
		None,
		Ready,
		Sending
	};

	#region Private Member
	/// <summary>
	/// GoogleAnalyticsのURL
	/// </summary>
	private static readonly string m_googleURL = "http://www.google-analytics.com/batch";

	/// <summary>
	/// トラッキング対象のバージョン
	/// </summary>
	private string m_version;
	/// <summary>
	/// トラッキング対象のアプリ名
	/// </summary>
	private string m_appname;
	/// <summary>
	/// GoogleAnalyticsで生成したトラッキングID
	/// </summary>
	private string m_trackingId;
	/// <summary>
	/// UUID
	/// </summary>
	private string m_customerId;
	/// <summary>
	/// 解像度(width, height)
	/// </summary>
	private string m_screenResolution;
	/// <summary>
	/// 端末論理解像度(width,height)
	/// </summary>
	private string m_viewportSize;
	/// <summary>
	/// ユーザー言語
	/// </summary>
	private string m_userLanguage;
	
	/// <summary>
	/// 状態
	/// </summary>
	private StateType State = StateType.None;

	/// <summary>
	/// イベントのスタック
	/// </summary>
	private List<TrackingRequest> requests = new List<TrackingRequest>();
	#endregion // Private Member
	
	#region EL_Singleton implementation
	protected override void Initialize ()
	{
		m_version = Property.Version;
		m_appname = Property.BundleIdentifier;
		
		m_trackingId = "UA-00000000-0";
		
		// The client ID is saved under ANALYTICS_CID so every session reports the same ID; a new
		// one is generated only when the stored value is missing or empty.
		m_customerId = PlayerPrefs.GetString ("ANALYTICS_CID", String.Empty);
		if (String.IsNullOrEmpty (m_customerId)) {
			String str;
			// The seed joins the elapsed time in milliseconds with a random int. For example,
			// Time.time 0.5 gives "500", plus "12345" gives "50012345"; that string's hash code,
			// which may be negative, follows "UID" to form the ID.
			str = (Time.time*1000).ToString ();
			str += new System.Random ().Next ();
			m_customerId = "UID" + str.GetHashCode().ToString ();
			PlayerPrefs.SetString ("ANALYTICS_CID", m_customerId);
			PlayerPrefs.Save ();
		}
		
		// iPhone以外は適当に埋めてます
		m_screenResolution = Screen.width + "x" + Screen.height;
		// Screen.width and Screen.height give the current game window size, while
		// currentResolution gives the display mode, so sr and vp can differ.
		m_viewportSize = Screen.currentResolution.width + "x" + Screen.currentResolution.height;
		m_userLanguage = Application.systemLanguage.ToString ();
		
		// 準備完了
		State = StateType.Ready;
		
		// とりあえず起動イベント
		TrackSession (true);
	}
	
	#endregion

	#region Public Member

	/// <summary>
	/// カスタム画面の送信
	/// </summary>
	/// <param name="key">タイトル名</param>
	/// <remarks>
	/// タイトル名はAnalyticsの画面遷移上に見える感じになります
	/// </remarks>
	public void TrackAppView(string key)
	{
		TrackingAppView request = new TrackingAppView ();
		// cd is the screen name sent with the appview hit type.
		request.cd = key;

		push (request);
	}

	/// <summary>
	/// イベントの送信
	/// </summary>
	/// <param name="category">カテゴリ</param>
	/// <param name="action">アクション</param>
	/// <param name="label">ラベル</param>
	/// <param name="value">値</param>
	public void TrackEvent(string category, string action, string label = "", int value = 0)
	{
		TrackingEvent request = new TrackingEvent ();
		request.ec = category;
		request.ea = action;
		request.el = label;
		// label defaults to empty and value to 0, so both are always written into the line; a null
		// category, action or label makes Uri.EscapeDataString throw when the batch is built.
		request.ev = value;

		push (request);
	}

	/// <summary>
	/// セッションの送信
	/// </summary>
	/// <param name="start">true=セッション開始 / false=セッション終了</param>
	public void TrackSession(bool start = true)
	{
		TrackingSession request = new TrackingSession ();
		if (start) {
			// The same value is sent as both the event action and the session-control parameter
			// (see appendData).
			request.sc = "start";
		} else {
			request.sc = "end";
		}
		push (request);
	}

	/// <summary>
	/// EC(e-commerce)取引追跡
	///		アプリ内決済などの取引の追跡
	/// </summary>
	/// <param name="transactionId">トランザクションID</param>
	/// <param name="itemId">アイテムID</param>
	public void TrackECommerce(string transactionId, string itemId, string category, string priceJPY)
	{
		string tid = transactionId;
		string cat = category;
		// When no transaction ID is given, one is generated from time and a random number the same
		// way as the client ID, and the item's variation field is set to NO_TRANSACTION_ID so
		// these purchases can be told apart.
		if (String.IsNullOrEmpty (tid)) {
			String str;
			str = (Time.time*1000).ToString ();
			str += new System.Random ().Next ();
			tid = str.GetHashCode ().ToString ();
			cat = "NO_TRANSACTION_ID";
		}
		
		// The transaction and item hits are queued back to back with the same ti, which links the
		// item to the transaction. priceJPY is sent as both the revenue and the item price, with
		// quantity fixed at 1 and currency JPY.
		TrackingECommerceTransaction request_t = new TrackingECommerceTransaction ();
		request_t.ti = tid;
		request_t.tr = priceJPY;
		push (request_t);

		TrackingECommerceItem request_i = new TrackingECommerceItem ();
		request_i.ti = tid;
		request_i.in_itemname = itemId;
		request_i.ic = itemId;
		request_i.ip = priceJPY;
		request_i.iv = cat;
		push (request_i);
	}

	#endregion

	#region Private Method

	/// <summary>
	/// リクエストをスタックに突っ込む
	/// </summary>
	/// <param name="request">リクエスト</param>
	private void push(TrackingRequest request)
	{
		// New requests are dropped once the queue holds more than 100 entries, so it grows to at
		// most 101 until a successful send removes some.
		if (requests.Count>100) {
			return;
		}
		
		requests.Add (request);
	}

	/// <summary>
	/// Must be called for anything to be transmitted. It returns without doing anything when there
	/// is no data, no network, or a send already running, and leaves the queue for a later call.
	/// </summary>
	public void Send()
	{
		Debug.Log ("AnalyticsManager Send");

		// 本番ビルド不可なら貯めたデータは吹っ飛ばす
		if (!Property.release) {
			// Outside release builds every queued hit is discarded here, so nothing is ever
			// posted.
			requests.Clear ();
		}

		// データ無かったら何もしない
		if (requests.Count <= 0) {
			return;
		}
		
		// 圏外の場合はリトライ
		if (!NetworkManager.IsConnectedNetwork ()) {
			return;
		}
		
		// 送信中
		if (State != StateType.Ready) {
			return;
		}
		// Set to Sending before the coroutine starts, so a second Send during the upload stops at
		// the state check instead of posting the same requests twice.
		State = StateType.Sending;
		
		// 送信を開始する
		StartCoroutine(WaitForRequest());
	}

	/// <summary>
	/// リクエストを送信する
	/// </summary>
	IEnumerator WaitForRequest()
	{
		// Sendキューにリクエストがなくなるまで順次送り続ける
		while (requests.Count>0) {

			// 送信中に圏外になった場合は諦める
			if (!NetworkManager.IsConnectedNetwork ()) {
				break;
			}

			// メッセージの生成
			StringWriter writer = new StringWriter();
			
			// 一度に20件を限度に生成する
			writer.NewLine = "\r\n";
			// Holds exactly the requests written into this batch so that only they are removed
			// after a successful post; pop order does not matter because removal is by reference.
			Stack<TrackingRequest> tmp = new Stack<TrackingRequest>();
			foreach(TrackingRequest request in requests) {
				// Stops at 20 lines per post; with 45 requests queued, the loop makes three posts
				// of 20, 20 and 5. Requests queued while a post is in flight are appended to the
				// list and picked up by a later pass.
				if (tmp.Count>=20) {		// Google Analyticsバッチリクエストの制限=20/1POST
					break;
				}
				appendData (ref writer, request);
				tmp.Push (request);		// 送ったと仮定して送信済みリストに積む
			}
			
			// GAのリクエストタグ(GET,POST)がなくてもGETで解釈してくれる模様
			WWW www = new WWW (m_googleURL, Encoding.UTF8.GetBytes (writer.ToString()));
			// Suspends the coroutine until the POST completes; the body is the CRLF-separated hit
			// lines encoded as UTF-8.
			yield return www;
			
			// エラー処理
			if (www.error != null) {
				Debug.Log ("AnalyticsManager WWW Error: " + www.error);
				// On error the batch stays in the queue and the loop ends, so the next Send
				// retries the same requests.
				break;		// 送信キュー残して終了
			}
			
			Debug.Log ("AnalyticsManager Send : " + writer.ToString ());
			writer.Dispose ();
			writer.Close ();

			// 送信済みリクエストをキューから削除
			while(tmp.Count>0) {
				TrackingRequest request = tmp.Pop ();
				requests.Remove (request);
			}
		}
		
		// Reached when the queue empties, the network drops or a post fails; after this Send can
		// start a new coroutine.
		State = StateType.Ready;
		yield break;
	}


	/// <summary>
	/// リクエスト行の作成
	/// </summary>
	/// <param name="writer">出力先</param>
	/// <param name="request">入力リクエスト</param>
	private void appendData(ref StringWriter writer, TrackingRequest request)
	{
		// Builds one line of key=value pairs by matching the request's TrackingType to its
		// concrete class. If the cast fails or the type has no case, the line stays empty and
		// nothing is written.
		string line = String.Empty;

		switch (request.TrackingType) {
		case TrackingRequest.TrackingTypeEnum.AppView: {
			TrackingAppView request_t = request as TrackingAppView;
			if (request_t!=null) {
				appendCommon (ref line);
				append (ref line, "t", request_t.t);
				append (ref line, "cd", request_t.cd);
			}
			break;
		}
			
		case TrackingRequest.TrackingTypeEnum.Session: {
			TrackingSession request_t = request as TrackingSession;
			if (request_t!=null) {
				appendCommon (ref line);
				append (ref line, "t", request_t.t);
				append (ref line, "ec", request_t.ec);
				// A session hit is an event whose action is the sc value, so start and end appear
				// as separate actions under the Session category.
				append (ref line, "ea", request_t.sc);
				append (ref line, "sc", request_t.sc);
			}
			break;
		}
			
		case TrackingRequest.TrackingTypeEnum.Event: {
			TrackingEvent request_t = request as TrackingEvent;
			if (request_t!=null) {
				appendCommon (ref line);
				append (ref line, "t", request_t.t);
				append (ref line, "ec", request_t.ec);
				append (ref line, "ea", request_t.ea);
				append (ref line, "el", request_t.el);
				append (ref line, "ev", request_t.ev.ToString());
			}
			break;
		}
		case TrackingRequest.TrackingTypeEnum.ECommerceTransaction: {
			TrackingECommerceTransaction request_t = request as TrackingECommerceTransaction;
			if (request_t!=null) {
				appendCommon (ref line);
				append (ref line, "t", request_t.t);
				append (ref line, "ti", request_t.ti);
				append (ref line, "tr", request_t.tr);
			}
			break;
		}
		case TrackingRequest.TrackingTypeEnum.ECommerceItem: {
			TrackingECommerceItem request_t = request as TrackingECommerceItem;
			if (request_t!=null) {
				appendCommon (ref line);
				append (ref line, "t", request_t.t);
				append (ref line, "ti", request_t.ti);
				append (ref line, "in", request_t.in_itemname);
				append (ref line, "cu", request_t.cu);
				append (ref line, "ic", request_t.ic);
				append (ref line, "ip", request_t.ip);
				append (ref line, "iq", request_t.iq);
				append (ref line, "iv", request_t.iv);
			}
			break;
		}
		}
		
		// 未対応だとここが空になる
		if (!String.IsNullOrEmpty(line)) {
			// Each non-empty line becomes one hit in the batch body, ended by the writer's CRLF
			// new line.
			writer.WriteLine (line);
		}
	}

	/// <summary>
	/// 共通パラメータの追加
	/// </summary>
	/// <param name="line">出力先</param>
	private void appendCommon(ref string line)
	{
		// Every hit begins with protocol version 1, the tracking ID, app name and version, then
		// the identity and device fields; the same stored customer ID goes out as both cid and
		// uid.
		append (ref line, "v", "1");
		append (ref line, "tid", m_trackingId);
		append (ref line, "an", m_appname);
		append (ref line, "av", m_version);
		append (ref line, "cid", m_customerId);
		append (ref line, "uid", m_customerId);
		append (ref line, "sr", m_screenResolution);
		append (ref line, "vp", m_viewportSize);
		append (ref line, "ul", m_userLanguage);
	}
	/// <summary>
	/// Appends k=v to src and puts an ampersand first when src already has content. For example, ""
	/// with v,1 gives "v=1", and then tid,X gives "v=1&amp;tid=X". Uri.EscapeDataString
	/// percent-encodes the value and throws on null, so every value passed in must be non-null.
	/// </summary>
	private void append(ref string src, string k, string v)
	{
		if (!string.IsNullOrEmpty(src)) {
			src = src + "&";
		}
		
		src = src + k + "=" + Uri.EscapeDataString(v);
	}
	#endregion // Private Method



	/// <summary>
	/// Base type for queued hits. TrackingType selects the appendData case, and each subclass's
	/// public field names match the Measurement Protocol parameters they fill.
	/// </summary>
	public abstract class TrackingRequest
	{
		public enum TrackingTypeEnum		// httpリクエストの区別用
		{
			AppView,
			Event,
			Session,
			ECommerceTransaction,
			ECommerceItem
		}
		
		public abstract TrackingTypeEnum TrackingType {
			get;
		}
	}

	public class TrackingAppView : TrackingRequest
	{
		public override TrackingTypeEnum TrackingType {
			get { 
				return TrackingTypeEnum.AppView;
			}
		}
		
		public string t = "appview";				// HIT-Type HOST-IOnly=appview
		public string cd = String.Empty;			// Screen name	+HOST-IOnly
	}
	public class TrackingSession : TrackingRequest
	{
		public override TrackingTypeEnum TrackingType {
			get { 
				return TrackingTypeEnum.Session;
			}
		}
		
		public string t = "event";					// HIT-Type
		public string ec = "Session";				// Event category
		/// <summary>
		/// TrackSession overwrites this with start or end.
		/// </summary>
		public string sc = "start";				// Session start session end	start / end / none
	}
	public class TrackingEvent : TrackingRequest
	{
		public override TrackingTypeEnum TrackingType {
			get { 
				return TrackingTypeEnum.Event;
			}
		}
		
		public string t = "event";					// HIT-Type
		public string ec = String.Empty;			// Event category This is a required argument
		public string ea = String.Empty;			// Event action This is a required argument
		public string el = String.Empty;			// [OPTIONAL] Event's label
		public int ev = 0;							// [OPTIONAL] Event value - numeric
	}
	public class TrackingECommerceTransaction : TrackingRequest
	{
		public override TrackingTypeEnum TrackingType {
			get { 
				return TrackingTypeEnum.ECommerceTransaction;
			}
		}
		
		public string t = "transaction";				// HIT-Type
		public string ti = String.Empty;				// ti	transaction ID
		public string tr = String.Empty;				// tr	transaction revenue					
	}
	public class TrackingECommerceItem : TrackingRequest
	{
		public override TrackingTypeEnum TrackingType {
			get { 
				return TrackingTypeEnum.ECommerceItem;
			}
		}
		
		public string t = "item";						// HIT-Type
		public string ti = String.Empty;				// ti	transaction ID
		/// <summary>
		/// Written under the parameter name in, which is a C# keyword and so cannot be a plain
		/// field name.
		/// </summary>
		public string in_itemname = String.Empty;		// in	item name
		public string ip = String.Empty;				// ip	item price				
		public string iq = "1";							// iq	item quantity
		public string ic = String.Empty;				// ic	item code / SKU
		public string iv = String.Empty;				// iv	application	
		
		public string cu = "JPY";						// cu	currency
	}

	
}
