/*	Stand-in for the Twitter posting helper: no Twitter SDK is part of this tree.
 *	It logs the text that would be posted and posts nothing.
 */
using UnityEngine;

public static class SocialManager
{
	/// <summary>
	/// Twitterに投稿する
	/// </summary>
	public static void PostFeedTwitter(string iText)
	{
		Debug.Log("SocialManager PostFeedTwitter : " + iText);
	}
}
