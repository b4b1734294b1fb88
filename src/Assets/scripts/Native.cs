using UnityEngine;

public static class Native
{
	public static void OpenURL(string URL)
	{
		#if UNITY_EDITOR
		Application.OpenURL(URL);
		#elif UNITY_IPHONE
		MobileNativeSupporter.instance.OpenURL(URL);
		#elif UNITY_ANDROID
		try
		{
			AndroidJavaClass cls_Unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject obj_Activity = cls_Unity.GetStatic<AndroidJavaObject>("currentActivity");
			
			AndroidJavaClass cls_Uri = new AndroidJavaClass ("android.net.Uri");
			AndroidJavaObject obj_Uri = cls_Uri.CallStatic<AndroidJavaObject>("parse", URL); 
			
			AndroidJavaObject obj_Intent = new AndroidJavaObject("android.content.Intent", "android.intent.action.VIEW", obj_Uri);
			obj_Activity.Call("startActivity", obj_Intent);
			
			obj_Intent.Dispose();
			obj_Uri.Dispose();
			cls_Uri.Dispose();
			obj_Activity.Dispose();
			cls_Unity.Dispose();
		}
		
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}
		#endif
	}
	
	public static bool IsAdsRemoved()
	{
		#if UNITY_EDITOR
		return false;
		#elif UNITY_IPHONE
		return false;
		#elif UNITY_ANDROID
		return false;
		#endif
	}
	public static void enableDisableAdsTemporary(bool enableDisable)
	{
		#if UNITY_EDITOR
		EL_Singleton<AdstirAdManager>.GetInstance().SetVisibleBanner(enableDisable);
		#elif UNITY_IPHONE
		EL_Singleton<AdstirAdManager>.GetInstance().SetVisibleBanner(enableDisable);
		#elif UNITY_ANDROID
		EL_Singleton<AdstirAdManager>.GetInstance().SetVisibleBanner(enableDisable);
		#endif
	}

	public static void ShowMessage(string title, string message, string positiveButtonCaption)
	{
		if(!Property.release) return;
	}	
}
