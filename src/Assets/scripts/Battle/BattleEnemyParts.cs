using UnityEngine;

//For Item Dropps
//Determine what to be shown
public class BattleEnemyParts : MonoBehaviour {

	public GameObject knownPartsObject;
	public GameObject imageUIButtonObject;

	public GameObject bonusObject;
	public GameObject dropUsedPopupObject;
	public SpriteText dropUsedText;
	
	private AbstractPartsData partsData;


	public void setPartsData(AbstractPartsData partsData, bool isSpecial = false){
		this.partsData = partsData;
		
		if(playerHasTheParts()){
			//player already known the parts. Show the correct icon
			string textureDirectoryPath = AbstractPartsData.getTextureDirectory(partsData.getPartsType());
			string imgTextureForBtn = textureDirectoryPath + partsData.getPartsIconName();
			Util.changeTexture(imageUIButtonObject, imgTextureForBtn);
		}
		
		if(isSpecial == false){
			//item drop is not available
			bonusObject.SetActiveRecursively(false);
			bonusObject.GetComponent<Animation>().Stop();
		}else {
			//item drop is available
			//only display Special icon when special status. This timing is closing battle result window and displaying the enemy windows.
			
			bonusObject.SetActiveRecursively(true);
			bonusObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		}
		
		if(partsData.getGivenByDropItem() && isSpecial == false){
			dropUsedPopupObject.SetActiveRecursively(true);
			dropUsedPopupObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			dropUsedPopupObject.GetComponent<Animation>().Play();
		}else {
			dropUsedPopupObject.GetComponent<Animation>().wrapMode = WrapMode.Once;
			dropUsedPopupObject.GetComponent<Animation>().Stop();
			dropUsedPopupObject.SetActiveRecursively(false);

		}
		localizeText();
	}
	
	private void localizeText(){
		dropUsedText.Text = GameString.GetString("DropUsedGetItemText");
	}
	
	private bool playerHasTheParts(){
		AbstractPartsData existingPartsData =  BattleLogic.detectPartsDataFromPartsId(partsData.id);
		if(existingPartsData != null && existingPartsData.getCollectStatus() != AbstractPartsData.COLLECT_STATUS_NONE){
			return true;
		}
		
		return false;
	}
	
	//Use in BattleHowTo Texture guide
	public void displayParts(AbstractPartsData partsData){
		string textureDirectoryPath = AbstractPartsData.getTextureDirectory(partsData.getPartsType());
		string imgTextureForBtn = textureDirectoryPath + partsData.getPartsIconName();
		Util.changeTexture(imageUIButtonObject, imgTextureForBtn);
	}
	
	public float getWidth(){
		return knownPartsObject.GetComponent<UIButton>().width;
	}
	
	public float getHeight(){
		return knownPartsObject.GetComponent<UIButton>().height;
	}
}
