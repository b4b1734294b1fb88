/*
 * Scales from the localScale captured in Awake: factors under 1 shrink y by the factor, and others
 * divide x by it, so 2 halves x.
 */
using UnityEngine;

public class ResolutionAdjustment : MonoBehaviour {
	Vector3 mDefaultScale;
	
	void OnResolutionAdjustment( float iScaleWidth ) {
		Vector3 t_target = mDefaultScale;
		if( iScaleWidth < 1f ) {
			t_target.y *= iScaleWidth;	
		}
		else {
			t_target.x *= ( 1f / iScaleWidth )	;
		}
		transform.localScale = t_target;		
	}

	void Awake() {
		mDefaultScale = transform.localScale;
	}
}
