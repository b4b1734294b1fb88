/*
 * Plays sound effects and background music by string ID from prefab lists set in the inspector.
 * Initialize copies both lists into statics and builds an ID map over each. After that, the static
 * calls look up a prefab and spawn it through the pool's Generate. Only one BGM object is tracked
 * at a time, together with its ID and a paused flag.
 */
using System;
using UnityEngine;

public class SoundPool : EL_ObjectPool<SoundPool> {
	/// <summary>
	/// Inspector entry pairing an ID with a sound prefab; it exposes the ID to the ID map and
	/// orders entries by their ID strings.
	/// </summary>
	[Serializable]
	public class SoundKeyValuePair : EL_IDMapValue<string>, IComparable<SoundKeyValuePair> {
		public string ID;
		public GameObject Object;

		public SoundKeyValuePair() {
			ID = string.Empty;
			Object = null;
		}
		
		public string GetID() { return ID; }
		// comparing ID
		public int CompareTo( SoundKeyValuePair other ) { return ID.CompareTo( other.ID ); }
	}

	public SoundKeyValuePair[] Sounds;
	public SoundKeyValuePair[] BGMs;

	static SoundKeyValuePair[] sSounds;
	static EL_IDMap<string, SoundKeyValuePair> sSoundMap;
	static SoundKeyValuePair[] sBGMs;
	static EL_IDMap<string, SoundKeyValuePair> sBGMMap;
    static string sCurrentBGMID = string.Empty;
	static GameObject sCurrentBGM;
    static bool IsPaused = false;

	/// <summary>
	/// Returns null without playing when SE is turned off in GameData, the ID is unknown or its
	/// prefab is empty; otherwise returns the spawned object.
	/// </summary>
	public static GameObject PlaySE( string iID ) {
		if( GameData.GetUseSE() == false ) {
			return null;
		}
		if( sSoundMap.ContainsKey( iID ) == false ) {
			return null;
		}
		if( sSoundMap[ iID ].Object == null ) {
			return null;
		}
		return Generate( sSoundMap[ iID ].Object, Vector3.zero, Quaternion.identity );
	}

	public static GameObject PlayBGM( string iID ) {
		if( GameData.GetUseBGM() == false ) {
			return null;
		}
		// The current BGM is stopped before the lookup, so a call with an unknown ID still leaves
		// no BGM playing.
		StopBGM();
		if( sBGMMap.ContainsKey( iID ) == false ) {
			return null;
		}
		if( sBGMMap[iID].Object == null ) {
			return null;
		}
		sCurrentBGM = Generate( sBGMMap[ iID ].Object, Vector3.zero, Quaternion.identity );
        sCurrentBGMID = iID;

        SoundPool.IsPaused = false;

        return sCurrentBGM;
	}

	public static void PauseBGM() {
		if( sCurrentBGM != null ) {
            SoundPool.IsPaused = true;
			sCurrentBGM.GetComponent<AudioSource>().Pause();
		}
	}
	
	/// <summary>
	/// Resumes only a BGM paused by PauseBGM; a stopped or freshly started track is left alone.
	/// </summary>
	public static void ReplayBGM() {
		if( GameData.GetUseBGM() == false ) {
			return;
		}

        if( (sCurrentBGM != null) && SoundPool.IsPaused )
        {
            sCurrentBGM.GetComponent<AudioSource>().Play();
            SoundPool.IsPaused = false;
        }
	}

	public static void StopBGM() {
		if( sCurrentBGM != null ) {
			GameObject.Destroy( sCurrentBGM );
			sCurrentBGM = null;
            sCurrentBGMID = string.Empty;
		}
	}

    public static string GetCurrentBGMID()
    {
        return sCurrentBGMID;
    }

	/// <summary>
	/// The static play methods depend on the maps built here. Disabling the component afterwards
	/// stops its per-frame Update.
	/// </summary>
	protected override void Initialize() {
		base.Initialize();

		sSounds = Sounds;
		sSoundMap = new EL_IDMap<string, SoundKeyValuePair>( sSounds, string.Empty );
		
		sBGMs = BGMs;
		sBGMMap = new EL_IDMap<string, SoundKeyValuePair>( sBGMs, string.Empty );
		
		enabled = false;
	}

}
