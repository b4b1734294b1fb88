// Stand-in for the Adstir ad plugin: AdstirPlugin, the banner ad. No ad is fetched or drawn;
// it keeps whether the banner is shown.
using UnityEngine;

public class AdstirPlugin : MonoBehaviour
{
	public enum Layout
	{
		DontCare,
		Top,
		Bottom
	}

	public bool IsShown { get; private set; }

	/// <summary>
	/// The arguments are ignored here. The Adstir plugin uses them to fetch a banner and place it.
	/// </summary>
	public void ShowAd(string media, int spot, int width, int height, Layout layout)
	{
		IsShown = true;
	}

	public void HideAd()
	{
		IsShown = false;
	}
}
