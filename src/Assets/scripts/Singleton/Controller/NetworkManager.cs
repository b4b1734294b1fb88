/*	ゲームAPIサーバーとの通信 (JSONをPOSTしてJSONを受け取る)
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class NetworkManager : EL_Singleton<NetworkManager>
{
	/// <summary>
	/// 通信結果の種類
	/// </summary>
	public enum ErrorType
	{
		Success,			// 成功
		NetworkError,		// 通信できなかった (サーバーエラーを含む)
		ParseError,			// 応答を解釈できなかった
	}

	/// <summary>
	/// 応答モデルの基底
	/// </summary>
	[Serializable]
	public abstract class ModelBase
	{
		/// <summary>
		/// Error is left out of JSON, so a response cannot set it; WaitForRequest assigns it after
		/// parsing.
		/// </summary>
		[NonSerialized]
		public ErrorType Error = ErrorType.Success;
	}

	/// <summary>
	/// 通信中のリクエスト数
	/// </summary>
	private int mConnectingCount = 0;

	#region EL_Singleton implementation
	protected override void Initialize()
	{
	}
	#endregion

	/// <summary>
	/// 端末がネットワークに接続されているか
	/// </summary>
	public static bool IsConnectedNetwork()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// 通信中か
	/// </summary>
	public bool IsConnecting()
	{
		return mConnectingCount > 0;
	}

	/// <summary>
	/// APIリクエスト
	/// </summary>
	/// <param name="iPath">APIのパス (Property.ApiUrl からの相対)</param>
	/// <param name="iParam">送信パラメータ (JSONにしてPOSTする)</param>
	/// <param name="iCallback">結果. 失敗時も Error を設定したモデルを渡す</param>
	/// <param name="iOption">オプション</param>
	public void Request<TSend, TModel>(string iPath, TSend iParam, Action<TModel> iCallback, string iOption) where TModel : ModelBase, new()
	{
		// The request runs as a coroutine on this object, so iCallback is called on a later frame,
		// not inside this call.
		StartCoroutine(WaitForRequest<TSend, TModel>(iPath, iParam, iCallback));
	}

	/// <summary>
	/// リクエストを送信して応答を待つ
	/// </summary>
	private IEnumerator WaitForRequest<TSend, TModel>(string iPath, TSend iParam, Action<TModel> iCallback) where TModel : ModelBase, new()
	{
		string url = Property.ApiUrl + iPath;
		string json = JsonUtility.ToJson(iParam);
		Debug.Log("NetworkManager Request : " + url + " " + json);

		// The count goes up before the send and down once the response arrives, so IsConnecting is
		// true while any request is waiting.
		mConnectingCount++;
		WWW www = new WWW(url, Encoding.UTF8.GetBytes(json));
		yield return www;
		mConnectingCount--;

		TModel model = null;
		ErrorType error = ErrorType.Success;
		// On a transport error the body is not parsed at all.
		if (www.error != null) {
			Debug.Log("NetworkManager WWW Error: " + www.error);
			error = ErrorType.NetworkError;
		} else {
			Debug.Log("NetworkManager Response : " + www.text);
			try {
				model = JsonUtility.FromJson<TModel>(www.text);
			} catch (Exception e) {
				Debug.Log("NetworkManager Parse Error: " + e.Message);
			}
			if (model == null) {
				error = ErrorType.ParseError;
			}
		}
		// Dispose comes after error and text have been read.
		www.Dispose();

		// The callback always gets a model; on failure it is a fresh TModel with default fields
		// and Error set.
		if (model == null) {
			model = new TModel();
		}
		model.Error = error;

		if (iCallback != null) {
			iCallback(model);
		}
	}
}
