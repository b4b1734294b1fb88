/*
 * Shows the parts dropped in the current stage as a popup built on the stage-clear menu. The base
 * Open calls this class's init, which makes one part image for each ID in GameData's
 * droppedPartsIdList, lays them out in a row and then shows the stars. Tapping the screen or
 * pressing back closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;


public class Menu_DroppedItemListMenu : Menu_StageClearMenu
{
	public SpriteText		droppedItemListTitleText;
	public SpriteText		descText;

	protected override void	AssignLocalizedStrings()
	{
		base.AssignLocalizedStrings();
		
		droppedItemListTitleText.Text	= GameString.GetString( "DroppedPartsList" );
		descText.Text					= GameString.GetString( "DroppedPartsDesc" );
	}

	/// <summary>
	/// Unlike the base init, this adds no special part and does not mark drops as newly opened.
	/// With an empty ID list it shows the none text and returns before layout and before
	/// displayStars, which also saves the star count.
	/// </summary>
	protected override void init()
	{
		droppedPartsList  = new List<GameObject>();

		
		List<string> droppedPartsIDList = EL_Singleton<GameData>.GetInstance().droppedPartsIdList;
		if (droppedPartsIDList.Count == 0)
		{
     		noneText.gameObject.SetActiveRecursively( true );
			noneText.Text	= noneString;
			
			return;

		}
		noneText.gameObject.SetActiveRecursively( false );
		
		foreach(string partsId in droppedPartsIDList)
		{

			//パーツデータの生成とパーツスプライトへのセット
			AbstractPartsData partsData = BattleLogic.detectPartsDataFromPartsId( partsId );
			GameObject partsImage = (GameObject)Instantiate( enemyPartsImagePrefab );
			partsImage.GetComponent<BattleEnemyParts>().setPartsData(partsData, false);
			partsImage.GetComponent<BattleEnemyParts>().displayParts(partsData);

			partsImage.transform.parent	= partsParent;
			
			droppedPartsList.Add( partsImage );			
			
		}
		
		placeDroppedPartsInOrder();
		displayStars();

	}




	/// <summary>
	/// Every button plays the select sound, but only the screen-tap button closes the popup, and
	/// the result is always false.
	/// </summary>
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton )
	{
		bool isHavingControl		= false;
		SoundPool.PlaySE( "SELECT" );

		if (iButton.name == SCREENTAPBUTTON){

			OnMenuButtonPressedBackbutton();

		}
		
		return isHavingControl ;
	}
	
	private bool	OnMenuButtonPressedBackbutton()
	{
		bool isHavingControl		= false;

		GUIManager.CloseSecondaryPopUpMenu("DroppedItemListWindow",null , true );

		return isHavingControl ;
	}

	public override void OnBackButton()
	{
		Debug.Log("OnBackButton : " + gameObject.name);
		OnMenuButtonPressedBackbutton();
	}
}
