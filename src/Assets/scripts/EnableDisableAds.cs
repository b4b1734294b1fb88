/*
 * Passes an ad enable or disable flag straight to Native.enableDisableAdsTemporary.
 */
using UnityEngine;

public class EnableDisableAds : MonoBehaviour {
	
	void Start() {
		
	}
	
	void Update() {
	
	}
	
	public void callNativeEnableDisableAds(bool enableDisable) {
		Native.enableDisableAdsTemporary(enableDisable);
	}
	
}
