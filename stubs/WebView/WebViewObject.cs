// Stand-in for the web view plugin: WebViewObject, a native web page shown over the game.
// No page is loaded or drawn; it keeps the URL, and SendPageMessage plays the page sending a message to the game.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	private Action<string> callback;

	public string Url { get; private set; }

	public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
	{
		// Only the message callback matters: no page loads, so none fails or finishes loading.
		callback = cb;
	}

	public void LoadURL(string url)
	{
		Url = url;
	}

	public void EvaluateJS(string js)
	{
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool v)
	{
	}

	// Stand-in only (tests and the start program): the page sends a message to the game.
	public void SendPageMessage(string message)
	{
		if (callback != null)
		{
			callback(message);
		}
	}
}
