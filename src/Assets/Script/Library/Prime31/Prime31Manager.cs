/*
 * Wraps Google Play in-app billing through Prime31's GoogleIAB events into a singleton driven by
 * the Status field. Initialize registers the native event handlers and starts initialisation. Buy
 * then, depending on Status, initialises first, buys directly or rejects the call. A purchase runs
 * purchase → consume → server receipt check, each step continued by a native or network callback,
 * and finally calls the caller's handler once and returns to Ready. Status, buyHandler,
 * currentProductId, currentTransactionId and currentPurchase are shared across these callbacks, so
 * only one purchase can be in flight at a time.
 */
using UnityEngine;
using System;
using System.Text;
using Prime31;


/// <summary>
/// Prime31 Plugin ラップ管理用
/// </summary>
public class Prime31Manager : EL_Singleton<Prime31Manager> {

	/// <summary>
	/// 処理結果の種類.
	/// </summary>
	public enum Result {
		Success,					// 成功.
		Cancel,						// キャンセル.
		ErrorReceipt,				// 領収書の正当性.
		ErrorInit,					// 初期化失敗.
		ErrorNetworkDisable,		// ネットワークが利用できない状態.
		ErrorChildLock,				// ペアレントフィルタでロックがかかっている.
		ErrorDuplicateProc,			// 購入処理中に再度呼んだ.
		ErrorSystem,				// ストアのシステムエラー.
	}

	/// <summary>
	/// ストアとの遷移.
	/// </summary>
	public enum StatusType {
		None,				//初期状態
		Init,				//初期化完了待ち
		Ready,				//購入
		Proccessing,		//購入処理中
		finishTransaction,	//終了要求
	}
	
	//===============================================================
	#region private変数
	private StatusType Status;
	/// <summary>
	/// Receives result, product id and transaction id. The third value always comes from
	/// currentTransactionId, which buyImpl resets to empty and only a successful consume fills.
	/// </summary>
	private Action<Prime31Manager.Result, string, string> buyHandler;
	/// <summary>
	/// Set only when initLib actually starts initialisation; OnNativeInit calls it once and clears
	/// it.
	/// </summary>
	private Action<bool> initHandler;
	private string currentProductId = string.Empty;
	private string currentTransactionId = string.Empty;
	/// <summary>
	/// Filled by the purchase-succeeded event and cleared by nativeBuy; receiptCheck reports
	/// ErrorSystem when it is still null.
	/// </summary>
	private Prime31.GooglePurchase currentPurchase = null;

	#endregion
	//===============================================================


	//===============================================================
	#region 公開メソッド
	
	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Initialize ()
	{
		Debug.Log ("Prime31Manager Initialize : ");
		this.nativeRegistCallBack ();

		// No handler is passed here, so the outcome of this first initialisation only changes
		// Status (Ready or back to None).
		this.initLib ();
	}

	/// <summary>
	/// ライブラリの初期化.
	/// </summary>
	/// <param name="handler">Handler.</param>
	private void initLib (Action<bool> handler = null)
	{
		Debug.Log ("Prime31Manager initLib :  : status = " + Status);

		// A call made while Status is Init, Ready or Proccessing gets false at once, as does any
		// call while the network is down.
		if (Status != StatusType.None || !this.nativeCanUse ()) {
			//初期化済みもしくは使える状態ではない
			if (handler != null) {
				handler (false);
			}
			return;
		}

		Debug.Log ("Prime31Manager initLib : ");
		// Status becomes Init before the native call, so a Buy arriving before the billing event
		// is rejected with ErrorDuplicateProc.
		Status = StatusType.Init;
		initHandler = handler;
		this.nativeInitLib ();
	}
	
	public void Buy (string pid, Action<Prime31Manager.Result, string, string> handler)
	{
		Debug.Log ("Prime31Manager Buy : " + pid +" : status = " + Status);
		// The network-error result reaches the handler only after the user dismisses the dialog.
		if (!NetworkManager.IsConnectedNetwork()) {
			//端末がネットワークに接続されていない
			GUIManager.OpenDialog (Menu_CommonDialog.DialogType.OK, "Network Error", "Please enable network setting", delegate(Menu_CommonDialog.ResultType result) {
				if (handler != null) {
					handler (Result.ErrorNetworkDisable, pid, string.Empty);
				}
			});
		} else {
			switch (Status) {
			// None means init has not run or has failed, since OnNativeInit resets to None on
			// failure; this path retries init and buys only if it succeeds.
			case StatusType.None:
				//初期化が完了していない
				this.initLib (delegate(bool result) {
					if (result) {
						this.buyImpl (pid, handler);
					} else {
						if (handler != null) {
							handler (Result.ErrorInit, pid, string.Empty);
						}
					}
				});
				break;

			case StatusType.Ready:
				this.buyImpl (pid, handler);
				break;
			
			// Init, Proccessing and finishTransaction all land here, so a second Buy during any
			// pending step is refused.
			case StatusType.Init:
			default:
				//トランザクションがすでに発行されている
				Debug.Log ("Buy Not ready : " + pid);
				if (handler != null) {
					handler (Result.ErrorDuplicateProc, pid, string.Empty);
				}
				break;
			}
		}
	}

	#endregion
	//===============================================================



	//===============================================================
	#region プライベートメソッド

	/// <summary>
	/// 開発環境用の処理.
	/// </summary>
	/// <param name="productId">Product identifier.</param>
	private void buyDevelop (string pid, Action<Prime31Manager.Result, string, string> handler)
	{
		Debug.Log ("Prime31Manager buyDevelop : ");
		if (handler != null) {
			handler (Result.Success, pid, "Develop");
		}
	}

	/// <summary>
	/// Buys the impl.
	/// </summary>
	/// <returns>The impl.</returns>
	/// <param name="productId">Product identifier.</param>
	private void buyImpl (string pid, Action<Prime31Manager.Result, string, string> handler)
	{
		Debug.Log ("Prime31Manager buyImpl : ");
		//購入処理に移行
		Status = StatusType.Proccessing;
		buyHandler = handler;
		currentTransactionId = string.Empty;
		this.nativeBuy (pid);
	}

	private void OnNativeInit(bool success, string error)
	{
		Debug.Log ("Prime31Manager OnNativeInit : " + success + " : " + error);
		
		// On failure Status returns to None rather than staying Init, so the next Buy tries to
		// initialise again.
		if (success) {
			Status = StatusType.Ready;
		} else {
			Status = StatusType.None;
		}
		
		if (initHandler != null) {
			initHandler (success);
			initHandler = null;
		}
		
	}
	private void OnNativePurchased(bool success, bool canceled, string productId, int errorCode)
	{
		Debug.Log ("Prime31Manager OnNativePurchased : " + success + " :  " + productId + " : " + errorCode);
		if (success) {
			// Status stays Proccessing; the flow continues in the consume-succeeded or
			// consume-failed event.
			this.nativeConsume (productId);
			
		} else if (canceled) {
			this.CallCallBackHandler (Prime31Manager.Result.Cancel, productId, string.Empty);
			// The handler runs before Status becomes Ready, so a Buy issued from inside this
			// handler is still refused with ErrorDuplicateProc.
			Status = StatusType.Ready;

		} else {
			// Reporting ErrorSystem and resetting to Ready wait until the error dialog is
			// dismissed; until then Buy calls are refused.
			GUIManager.OpenDialog (Menu_CommonDialog.DialogType.OK, "Error", "Error Code " + errorCode.ToString (), delegate(Menu_CommonDialog.ResultType result) {
				this.CallCallBackHandler (Prime31Manager.Result.ErrorSystem, productId, string.Empty);
				Status = StatusType.Ready;
			});
		}
	}
	private void OnNativeAfterConsumed(bool success, string productId, string error)
	{
		Debug.Log ("Prime31Manager OnNativeAfterConsumed : " + success + " :  " + productId + " : " + error);
		if (success) {
			this.receiptCheck ();
		} else {
			this.CallCallBackHandler (Prime31Manager.Result.ErrorSystem, productId, currentTransactionId);
			Status = StatusType.Ready;
		}
	}
	private void OnAfterReceiptCheck(Prime31Manager.Result result, string productId)
	{
		// Unlike the cancel path, Status is Ready before the handler runs, so the handler may
		// start another purchase.
		Status = StatusType.Ready;
		this.CallCallBackHandler (result, productId, currentTransactionId);
	}

	/// <summary>
	/// コールバックを呼ぶ.
	/// </summary>
	/// <param name="result">Result.</param>
	/// <param name="productId">Product identifier.</param>
	/// <param name="transactionId">Transaction identifier.</param>
	private void CallCallBackHandler (Prime31Manager.Result result, string productId, string transactionId)
	{
		if (buyHandler != null) {
			// The handler is detached before it is invoked, so it fires at most once, and a new
			// buyHandler installed by a Buy inside it is not cleared afterwards.
			Action<Prime31Manager.Result, string, string> tmp = buyHandler;
			buyHandler = null;
			tmp (result, productId, currentTransactionId);
		}
	}

	#endregion
	//===============================================================


	//===============================================================
	#region Android Prime31 Native 実装部

	private void nativeInitLib()
	{
		string key =
			"YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
		Prime31.GoogleIAB.init(@key);
	}

	private void nativeRegistCallBack()
	{
		//先にEventHandlerに登録を完了しておく
		GoogleIABManager.billingSupportedEvent += androidBillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent +=androidBillingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent += androidPurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += androidPurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += androidConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += androidConsumePurchaseFailedEvent;
	}

	private void nativeBuy(string pid)
	{
		currentProductId = pid;
		currentPurchase = null;
		GoogleIAB.purchaseProduct (pid);
	}
	private void nativeConsume(string pid)
	{
		GoogleIAB.consumeProduct (pid);
	}

	private bool nativeCanUse()
	{
		if (!NetworkManager.IsConnectedNetwork ()) {
			return false;
		}
		
		return true;
	}

	private void receiptCheck ()
	{
		// Needs the GooglePurchase saved by the purchase-succeeded event; without it the purchase
		// ends with ErrorSystem.
		if (currentPurchase != null) {
			PaymentCheckReceiptAndroidSendParam sendParam = new PaymentCheckReceiptAndroidSendParam ();
			sendParam.bandleIdentifier = Property.BundleIdentifier;
			sendParam.developerPayload = currentPurchase.developerPayload;
			sendParam.orderId = currentPurchase.orderId;
			sendParam.packageName = currentPurchase.packageName;
			sendParam.productId = currentPurchase.productId;
			sendParam.purchaseTime = currentPurchase.purchaseTime.ToString ();
			sendParam.purchaseToken = currentPurchase.purchaseToken;
			sendParam.signature = currentPurchase.signature;
			
			if (!string.IsNullOrEmpty (currentPurchase.originalJson)) {
				// The raw purchase JSON is sent as Base64 of its UTF-8 bytes; when it is empty the
				// field is left unset.
				sendParam.originalJsonBase64 = Convert.ToBase64String (Encoding.GetEncoding ("utf-8").GetBytes (currentPurchase.originalJson));
			}

			NetworkManager.GetInstance ().Request<PaymentCheckReceiptAndroidSendParam, PaymentCheckReceiptAndroidModel> (PaymentCheckReceiptAndroidModel.path, sendParam, delegate(PaymentCheckReceiptAndroidModel res) {
				Debug.Log ("PaymentCheckReceiptAndroidModel : Error -> " + res.Error + "");
				Debug.Log ("PaymentCheckReceiptAndroidModel : checkResultFlag -> " + res.result.checkResultFlag + "");
				Debug.Log ("PaymentCheckReceiptAndroidModel : IsValidReceipt -> " + res.result.IsValidReceipt + "");
				// Mapping: valid receipt gives Success; invalid with an error text shows a dialog,
				// then gives ErrorReceipt; invalid without text gives ErrorReceipt; a failed
				// request gives ErrorSystem.
				if (res.Error == NetworkManager.ErrorType.Success) {
					//結果を確認する
					if (res.result.IsValidReceipt) {
						//正しい領収書です
						OnAfterReceiptCheck (Prime31Manager.Result.Success, currentProductId);
					} else if (!string.IsNullOrEmpty (res.result.errorString)) {
						//エラーメッセージが与えられている
						GUIManager.OpenDialog (Menu_CommonDialog.DialogType.OK, "ERROR", res.result.errorString, delegate(Menu_CommonDialog.ResultType r) {
							OnAfterReceiptCheck (Prime31Manager.Result.ErrorReceipt, currentProductId);
						});
					} else {
						//不正な領収書
						OnAfterReceiptCheck (Prime31Manager.Result.ErrorReceipt, currentProductId);
					}
					
				} else {
					//問い合わせ失敗
					OnAfterReceiptCheck (Prime31Manager.Result.ErrorSystem, currentProductId);
				}
			},
			                                                                                                             string.Empty);
		} else {
			OnAfterReceiptCheck (Prime31Manager.Result.ErrorSystem, currentProductId);
		}
	}

	/// <Summary>
	/// Native CallBack用
	/// </Summary>

	void androidBillingSupportedEvent()
	{
		Debug.Log ("androidBillingSupportedEvent");
		this.OnNativeInit(true, string.Empty);
	}
	void androidBillingNotSupportedEvent( string error )
	{
		Debug.Log ("androidBillingNotSupportedEvent: " + error);
		this.OnNativeInit(false, error);
	}
	void androidPurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log ("androidPurchaseSucceededEvent: " + purchase);
		currentPurchase = purchase;
		this.OnNativePurchased(true, false, purchase.productId, 0);
	}
	void androidPurchaseFailedEvent( string error, int response )
	{
		Debug.Log( "androidPurchaseFailedEvent: " + error + ", response: " + response );
		bool canceled = false;
		// Only response -1005 is treated as Cancel; any other code takes the error-dialog path in
		// OnNativePurchased.
		if(response == -1005){
			canceled = true;
		}
		// The failure event carries no product id, so the one recorded by nativeBuy is reported.
		this.OnNativePurchased(false, canceled, currentProductId, response);

	}
	void androidConsumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log("androidConsumePurchaseSucceededEvent: " + purchase);
		// The consumed purchase's orderId becomes the transaction id later passed to the buy
		// handler.
		currentTransactionId = purchase.orderId;
		this.OnNativeAfterConsumed(true, purchase.productId, string.Empty);
	}
	void androidConsumePurchaseFailedEvent( string error )
	{
		Debug.Log("androidConsumePurchaseFailedEvent: " + error );
		// The failure event carries no product id, so the one recorded by nativeBuy is used.
		this.OnNativeAfterConsumed(false, currentProductId, error);
	}

	#endregion
	//===============================================================

}
