// Stand-in for the web view plugin: WebViewObject, a native web page shown over the game.
// No page is loaded or drawn; it keeps the URL, margins, visibility and the scripts run in the
// page, and SendPageMessage plays the page sending a message to the game.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	private Action<string> callback;
	private List<string> evaluatedJS = new List<string>();

	public string Url { get; private set; }
	public bool Visible { get; private set; }
	public (int left, int top, int right, int bottom) Margins { get; private set; }

	// The scripts run in the page, in order.
	public IReadOnlyList<string> EvaluatedJS
	{
		get { return evaluatedJS; }
	}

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
		evaluatedJS.Add(js);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Margins = (left, top, right, bottom);
	}

	public void SetVisibility(bool v)
	{
		Visible = v;
	}

	// A copy made by Instantiate keeps its own list of scripts.
	internal override void OnCloned()
	{
		base.OnCloned();
		evaluatedJS = new List<string>(evaluatedJS);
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
