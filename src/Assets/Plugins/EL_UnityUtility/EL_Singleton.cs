using UnityEngine;

/// <summary>
/// One instance per type: the object of the scene, or one made on a new object.
/// Initialize() runs once, from Awake.
/// </summary>
public class EL_Singleton<T> : MonoBehaviour where T : EL_Singleton<T>
{
	private static T sInstance = null;

	private bool mIsInitialized = false;

	/// <summary>
	/// The instance; found in the scene if it was not awake yet (an active object first), else made on a new object.
	/// A destroyed instance is still answered when no other one exists.
	/// </summary>
	public static T GetInstance()
	{
		if (sInstance == null) {
			T[] lFound = Resources.FindObjectsOfTypeAll<T>();
			// Only an active object is returned here; lFound also holds inactive ones and is used
			// only when no active one exists.
			T lActive = FindObjectOfType<T>();
			if (lActive != null) {
				sInstance = lActive;
			} else if (lFound.Length > 0) {
				sInstance = lFound[0];
			} else if ((object)sInstance == null) {
				sInstance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
		}
		return sInstance;
	}

	protected virtual void Awake()
	{
		// Awake takes the slot only while it is empty, so a second instance wakes without running
		// Initialize.
		if (sInstance == null) {
			sInstance = (T)this;
		}

		if (sInstance == this && !mIsInitialized) {
			mIsInitialized = true;
			Initialize();
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected virtual void Initialize()
	{
	}
}
