// Stand-in for the Adstir ad plugin: AdstirPlugin, the banner ad. No ad is fetched or drawn;
// it keeps whether the banner is shown and what was asked for.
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
	public string Media { get; private set; }
	public int Spot { get; private set; }
	public int Width { get; private set; }
	public int Height { get; private set; }
	public Layout ShownLayout { get; private set; }

	public void ShowAd(string media, int spot, int width, int height, Layout layout)
	{
		Media = media;
		Spot = spot;
		Width = width;
		Height = height;
		ShownLayout = layout;
		IsShown = true;
	}

	public void HideAd()
	{
		IsShown = false;
	}
}
