/*
 * Passes a press on a stage button up to the MissionButtonContainer after a press animation,
 * ignoring closed stages and overlapping presses.
 */
using UnityEngine;
using System.Collections;

public class MissionButtonOnPress : MonoBehaviour {

	private UIButton button;
	public MissionButton missionButton;
	public GameObject animationTarget;

	// Use this for initialization
	void Start () {
		button = GetComponent<UIButton>();
		// UIButton calls OnPressed by name, so renaming that method breaks the link.
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnPressed";
	}

	protected void OnPressed () {
		if (missionButton.getStageData().getPlayStatus() == StageData.IS_CLOSE) {
			return;
		}
		
		// While the shared GUIManager.ButtonFlag is set, presses here are dropped until the
		// coroutine below clears it.
		if(GUIManager.ButtonFlag) {
			return;
		}
		GUIManager.ButtonFlag = true;		
		StartCoroutine(dispathchButtonAnimation());
	}
	
	private IEnumerator dispathchButtonAnimation() {
		float wait = 0;
		if(this.animationTarget != null) {
		 	wait = GUIManager.addButtonPressAnimation01(this.animationTarget);
		}
		yield return new WaitForSeconds(wait);
		if(this.animationTarget != null) {
  			GUIManager.addButtonPressAnimation02(this.animationTarget);
		}
		SendMessageUpwards("OnPressMissionButton",  missionButton);
		SoundPool.PlaySE("SELECT");
		GUIManager.ButtonFlag = false;
	}
}
