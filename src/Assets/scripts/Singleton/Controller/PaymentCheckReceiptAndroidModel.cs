/*	Google Play の領収書検証API (payment/check_receipt_android) の送信パラメータと応答
 */
using System;

/// <summary>
/// 送信パラメータ
/// </summary>
[Serializable]
public class PaymentCheckReceiptAndroidSendParam
{
	public string bandleIdentifier;
	public string developerPayload;
	public string orderId;
	public string packageName;
	public string productId;
	public string purchaseTime;
	public string purchaseToken;
	public string signature;
	public string originalJsonBase64;
}

/// <summary>
/// 応答
/// </summary>
[Serializable]
public class PaymentCheckReceiptAndroidModel : NetworkManager.ModelBase
{
	/// <summary>
	/// A const is not an instance field, so it is not part of the serialized response; it names the
	/// endpoint this model answers.
	/// </summary>
	public const string path = "payment/check_receipt_android";

	[Serializable]
	public class ResultData
	{
		public int checkResultFlag;			// サーバーの検証結果コード
		public bool IsValidReceipt;			// 正しい領収書か
		public string errorString;			// 表示するエラーメッセージ
	}

	/// <summary>
	/// Created up front, so result is not null even before any response data fills it in.
	/// </summary>
	public ResultData result = new ResultData();
}
