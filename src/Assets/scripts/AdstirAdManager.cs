/*
 * Shows or hides one 320x50 banner through the ad plugin and remembers whether it is visible.
 */
using UnityEngine;

public class AdstirAdManager : EL_Singleton<AdstirAdManager> {

	private const string media_banner   = "YOUR_ADSTIR_MEDIA_ID";
	private const int spot_banner       = 1;

	public AdstirPlugin adstirPlugin;
	public bool IsVisibleBanner;

	protected override void Initialize(){
	}

	public void SetVisibleBanner(bool visible){
		if (string.IsNullOrEmpty (media_banner)){
			return;
		}
		// Repeated calls with the same state make no plugin call.
		if (IsVisibleBanner == visible)
			return;
		try {
			if (visible) {
				adstirPlugin.ShowAd(media_banner, spot_banner, 320, 50, AdstirPlugin.Layout.DontCare);
			} else {
				adstirPlugin.HideAd();
			}
			// Set only after the plugin call succeeds; if it throws, the old state is kept, so a
			// later call tries again.
			IsVisibleBanner = visible;
		} catch (System.Exception ex) {
			Debug.LogException (ex);
		}
	}
}
