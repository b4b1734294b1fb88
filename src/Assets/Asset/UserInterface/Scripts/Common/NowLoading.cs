/*
 * Shows Base only while NetworkManager reports a connection in progress, and places this object at
 * z -1300 on Awake.
 */
using UnityEngine;

public class NowLoading : MonoBehaviour {
	
	public GameObject Base;
	
	private void Awake() {
		this.Base.SetActive( false );
		this.gameObject.transform.position = new Vector3( 0f, 0f, -1300f );
	}
	
	private void Update() {
		// 通信中のみ表示する
		if( EL_Singleton<NetworkManager>.GetInstance().IsConnecting() != this.Base.activeSelf ){
			this.Base.SetActive( EL_Singleton<NetworkManager>.GetInstance().IsConnecting() );
		}
	}
	
}
