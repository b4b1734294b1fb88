/*	Stand-in for the Facebook SDK wrapper: the Facebook SDK is not part of this tree.
 *	It logs what would be sent and answers not logged in / not posted (false),
 *	unless StandInLoggedIn is set (by a test), in which case login and posts succeed.
 */
using System;
using UnityEngine;

public class FacebookSDKManager : EL_Singleton<FacebookSDKManager>
{
	/// <summary>
	/// ログイン (と投稿) が成功するか
	/// </summary>
	public static bool StandInLoggedIn = false;

	#region EL_Singleton implementation
	protected override void Initialize()
	{
	}
	#endregion

	/// <summary>
	/// ログイン
	/// </summary>
	public void Login(Action<bool> iHandler)
	{
		Debug.Log("FacebookSDKManager Login : " + StandInLoggedIn);
		if (iHandler != null) {
			iHandler(StandInLoggedIn);
		}
	}

	/// <summary>
	/// アプリのシェア投稿
	/// </summary>
	public void PostFacebookShare(Action<bool> iHandler)
	{
		Debug.Log("FacebookSDKManager PostFacebookShare : " + StandInLoggedIn);
		if (iHandler != null) {
			iHandler(StandInLoggedIn);
		}
	}

	/// <summary>
	/// テキストと画像の投稿
	/// </summary>
	public void PostFacebookText(string iTitle, string iText, string iImageUrl, Action<bool> iHandler)
	{
		Debug.Log("FacebookSDKManager PostFacebookText : " + iTitle + " / " + iText + " / " + iImageUrl + " : " + StandInLoggedIn);
		if (iHandler != null) {
			iHandler(StandInLoggedIn);
		}
	}
}
