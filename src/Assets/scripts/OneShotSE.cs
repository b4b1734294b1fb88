/*
 * Plays clip SE once at Start and counts elapsed time; once that reaches the clip length, the
 * object replays SE if its AudioSource loops, and otherwise destroys itself.
 */
using UnityEngine;

public class OneShotSE : MonoBehaviour {
	public AudioClip SE;
	float mLength;
	float mSeconds;

	void Start() {
		mLength = SE.length;
		mSeconds = 0f;
		GetComponent<AudioSource>().PlayOneShot( SE );
	}

	void Update() {
		if( mLength <= mSeconds ) {
			if( GetComponent<AudioSource>().loop ) {
				LoopRestart();
			}
			else {
				Destroy( gameObject );
			}
		}
		mSeconds += Time.deltaTime;
	}

	void LoopRestart() {
		mSeconds = 0;
		GetComponent<AudioSource>().PlayOneShot( SE );		
	}
}
