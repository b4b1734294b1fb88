/*
 * Shows one stage entry on the stage select screen. setStageData stores the StageData, then fills
 * in the stage number and the boss head icon. Depending on the play status it shows a looping new
 * marker, a blacked-out icon or the earned stars. The stored StageData and the UIButton are handed
 * out through getters, and disable clears the button's callback target and method name.
 */
using UnityEngine;
using System;

public class MissionButton : MonoBehaviour {
	/// <summary>
	/// Only setStageData assigns this, and the other methods read it, so they must not run before
	/// it has been called.
	/// </summary>
	StageData stageData;
	UIButton mButton;	
	public SpriteText stageText;
	public GameObject bossImage;
	public GameObject starContainerObject;
	public GameObject star1Object;
	public GameObject star2Object;
	public GameObject star3Object;
	public GameObject newObject;

	public void setStageData(StageData stageData) { 
		this.stageData = stageData;
		// The shown number is the stage's position in StageDataList plus one, padded to three
		// digits, so position 4 shows "005".
		stageText.Text = String.Format("{0:000}", EL_Singleton<StageDataList>.GetInstance().getStagePos(stageData.stage_id) + 1);
		string bossHeadIconPath = getBossHeadIconPath();
		Util.changeTexture(bossImage, bossHeadIconPath);
		// Open stages show the looping new animation and no stars. Closed stages tint the boss
		// icon black. Any other status shows the stars.
		if (stageData.getPlayStatus() == StageData.IS_OPEN) {
			starContainerObject.SetActiveRecursively(false);
			newObject.SetActiveRecursively(true);
			newObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			newObject.GetComponent<Animation>().Play("newIconAnimation");
			bossImage.GetComponent<UIButton>().Color = new Color(255f, 255f, 255f, 255f);
		}
		else if (stageData.getPlayStatus() == StageData.IS_CLOSE) {
			starContainerObject.SetActiveRecursively(false);
			newObject.SetActiveRecursively(false);
			newObject.GetComponent<Animation>().Stop();
			bossImage.GetComponent<UIButton>().Color = new Color(0f, 0f, 0f, 255f);
		} else {
			starContainerObject.SetActiveRecursively(true);
			newObject.SetActiveRecursively(false);
			newObject.GetComponent<Animation>().Stop();
			bossImage.GetComponent<UIButton>().Color = new Color(255f, 255f, 255f, 255f);
			detectStarNum();
		}
	}

	private void detectStarNum() {
		// A star count outside 0 to 3 matches no branch and leaves the three star objects as they
		// were.
		if (stageData.getStarNum() == 0) {
			star1Object.active = false;
			star2Object.active = false;
			star3Object.active = false;			
		} else if (stageData.getStarNum() == 1) {
			star1Object.active = true;
			star2Object.active = false;
			star3Object.active = false;
		} else if (stageData.getStarNum() == 2) {
			star1Object.active = true;
			star2Object.active = true;
			star3Object.active = false;
		} else if (stageData.getStarNum() == 3) {
			star1Object.active = true;
			star2Object.active = true;
			star3Object.active = true;
		}
	}
	
	private string getBossHeadIconPath() {
		string bossId = stageData.getBossId();
		EnemyData bossData = EL_Singleton<EnemyDataList>.GetInstance().getEnemyDataById(bossId);
		HeadPartsData headData = EL_Singleton<HeadPartsDataList>.GetInstance().getParts(bossData.headparts_id);
		return AbstractPartsData.getTextureDirectory(headData.getPartsType()) + headData.getPartsIconName();
	}

	public void disable() {
		mButton.scriptWithMethodToInvoke = null;
		mButton.methodToInvoke = String.Empty;
	}
	
	public StageData getStageData() {
		return stageData;
	}

	public UIButton getUIButton() {
		return mButton;
	}
}
