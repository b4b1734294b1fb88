/*
 * Shows a tabbed help screen whose contents are built from prefabs and textures kept under
 * Resources/Help. Open resets to the first tab, fills the localized labels, puts the three help
 * textures on their materials, and instantiates that tab's prefabs into the scroll list. A tab
 * button sets currentHelp to a value from 0 to 3, clears the list and refills it for that index,
 * and updateButtonColor then marks the matching button. The policy button opens a yes/no dialog
 * before a web view, or an OK dialog when there is no network. FinishClose empties the list and
 * drops the texture references before asking Unity to unload unused assets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Menu_HelpMenu : Menu {
	public Material HelpMaterial;
	private Texture2D HelpTexture;
	public Material HelpMaterial2;
	private Texture2D HelpTexture2;
	public Material HelpMaterial3;
	private Texture2D HelpTexture3;
	public SpriteText HelpMenuText;
	public SpriteText GameFlowText;
	public SpriteText OperationText;
	public SpriteText CustomizeText;
	public SpriteText ItemText;
	public SpriteText PolicyText;
	public UIButton[] HelpButtons;
	public UIScrollList HelpScrollArea;
	private List<GameObject> currentList = new List<GameObject> ();
	private int currentHelp = 0;
	private float mGcTimer;
	private Menu mSubMenu;

	public const string BACK_BUTTON = "BackButton";
	public const string POLICY_BUTTON = "ButtonPolicy";
	
	public override void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		base.Open(iResumeObject, iIsAnimation);
		
		mSubMenu = null;
		AssignLocalizedStrings ();

		// Reopening the menu always starts on the flow tab (index 0), whichever tab was shown last
		// time.
		currentHelp = 0;
		LoadTextures ();
		LoadHelpResources ();
	}
	
	public override void Close(bool iIsAnimation)
	{
		if (mSubMenu != null) {
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		
		base.Close(iIsAnimation);
	}

	private void AssignLocalizedStrings(){
		HelpMenuText.Text = GameString.GetString ("HelpTitle");
		GameFlowText.Text = GameString.GetString ("HelpFlow");
		OperationText.Text = GameString.GetString ("HelpOperation");
		CustomizeText.Text = GameString.GetString ("HelpCustomize");
		ItemText.Text = GameString.GetString ("HelpItem");
		PolicyText.Text = GameString.GetString ("HelpPolicy");
	}

	private void LoadTextures(){
		HelpTexture = Resources.Load( "Help/Help01", typeof(Texture2D) ) as Texture2D;
		HelpMaterial.mainTexture = HelpTexture;

		HelpTexture2 = Resources.Load( "Help/Help02", typeof(Texture2D) ) as Texture2D;
		HelpMaterial2.mainTexture = HelpTexture2;
		
		HelpTexture3 = Resources.Load( "Help/Help03", typeof(Texture2D) ) as Texture2D;
		HelpMaterial3.mainTexture = HelpTexture3;
	}

	/// <summary>
	/// Both the material slot and the field are cleared first, because UnloadUnusedAssets can only
	/// free a texture that nothing still references.
	/// </summary>
	private void ReleaseTextures(){
		HelpMaterial.mainTexture = null;
		HelpTexture = null;
		HelpMaterial2.mainTexture = null;
		HelpTexture2 = null;
		HelpMaterial3.mainTexture = null;
		HelpTexture3 = null;
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Each tab index loads a fixed set of prefabs by path. For example, index 1 loads Help_Oper0
	/// and then Help_Oper1, and index 3 loads only Help_Item0. An index outside 0 to 3 adds
	/// nothing, but the buttons are still updated.
	/// </summary>
	private void LoadHelpResources(){
		switch (currentHelp) {
		case 0:
			GameObject loader1 = Resources.Load ("Help/Help_Flow1", typeof(GameObject))as GameObject;
			GameObject flow1Text = UnityEngine.Object.Instantiate (loader1) as GameObject;
			HelpScrollArea.AddItem (flow1Text);
			break;
		case 1:
			for (int i = 0; i < 2; i++) {
				GameObject loader = Resources.Load ("Help/Help_Oper" + i, typeof(GameObject))as GameObject;
				GameObject operationText = UnityEngine.Object.Instantiate (loader) as GameObject;
				HelpScrollArea.AddItem (operationText);
			}
			break;
		case 2:
			for (int i = 0; i < 2; i++) {
				GameObject loader = Resources.Load ("Help/Help_Cust" + i, typeof(GameObject))as GameObject;
				GameObject customizeText = UnityEngine.Object.Instantiate (loader) as GameObject;
				HelpScrollArea.AddItem (customizeText);
			}
			break;
		case 3:
			for (int i = 0; i < 1; i++) {
				GameObject loader = Resources.Load ("Help/Help_Item" + i, typeof(GameObject))as GameObject;
				GameObject itemText = UnityEngine.Object.Instantiate (loader) as GameObject;
				HelpScrollArea.AddItem (itemText);
			}
			break;
		}
		updateButtonColor ();
	}

	/// <summary>
	/// HelpButtons must be in tab order, because element i is matched against currentHelp. The
	/// selected button gets state 0 and every other button gets state 3.
	/// </summary>
	private void updateButtonColor(){
		for (int i = 0; i < HelpButtons.Length; i++) {
			if (i == currentHelp) {
				HelpButtons[i].SetState(0);
			}else{
				HelpButtons[i].SetState(3);
			}
		}
	}

	/// <summary>
	/// ClearList(true) is what empties the scroll area; call it before LoadHelpResources, or the
	/// new tab's items would be added after the old ones.
	/// </summary>
	private void UnloadHelpResources(){
		HelpScrollArea.ClearList (true);
		currentList.Clear ();
	}
	
	protected override bool OnMenuButtonPressed(EZGUI_Button iButton) {
		bool ret = false;

		if (iButton.name == BACK_BUTTON) {
			OnMenuButtonPressedBackbutton();
		} else if(iButton.name == POLICY_BUTTON) {
			if(NetworkManager.IsConnectedNetwork()){
				GUIManager.OpenDialog(Menu_CommonDialog.DialogType.YesNo,
				                      GameString.GetString("OpenPolicyTitle"),
				                      GameString.GetString("OpenPolicyDetail"),
									  delegate( Menu_CommonDialog.ResultType result ){
										if(result == Menu_CommonDialog.ResultType.Yes){
											// When the web view returns, the tab button states are
											// applied again so the current tab stays marked.
											GUIManager.OpenWebView(Property.PolicyURL,delegate(string webResult) {
												updateButtonColor();
											});
										}
									  });
			}else{
				GUIManager.OpenDialog(Menu_CommonDialog.DialogType.OK,
				                      GameString.GetString("NoNetworkTitle"),
				                      GameString.GetString("NoNetworkDetail"),
				                      delegate( Menu_CommonDialog.ResultType result ){
										return;
									  });
			}
			// This runs as soon as a dialog is requested, before the user has answered it.
			updateButtonColor();
		}else{
			// The old index is kept only to decide whether to play the select sound. Pressing the
			// tab that is already shown plays no sound but still rebuilds its list, and so does an
			// unknown button name. Only this branch returns true.
			int currentHelpCache = currentHelp;

			switch(iButton.name) {
			case "ButtonFlow":
				currentHelp = 0;
				break;
			case "ButtonOper":
				currentHelp = 1;
				break;
			case "ButtonCust":
				currentHelp = 2;
				break;
			case "ButtonItem":
				currentHelp = 3;
				break;
			default:
				break;
			}

			if(currentHelpCache != currentHelp){
				SoundPool.PlaySE("SELECT");
			}
			UnloadHelpResources();
			LoadHelpResources();
			ret = true;
		}
		
		return ret;
	}
	
	private bool OnMenuButtonPressedBackbutton() {
		bool ret = false;

		GUIManager.CloseMenu("HelpMenu", null, true, false);
		GUIManager.OpenMenu ("StartMenu", null, true,true);
		SoundPool.PlaySE ("CANCEL");

		return ret;
	}

	public override void OnBackButton() {
		base.OnBackButton();
		OnMenuButtonPressedBackbutton ();
	}

	private void OnUpgrade(Menu iMenu) {
	}
	
	/// <summary>
	/// mGcTimer starts at 0, so the first generation-0 collection happens once Time.time passes 2
	/// seconds, and then at most once every 2 seconds.
	/// </summary>
	protected override void Update() {
		base.Update();
		if(Time.time - mGcTimer > 2.0f) {
			GC.Collect(0);
			mGcTimer = Time.time;
		}
		
		if(!IsControl())
			return;
	}
	
	public bool IsHavingSubMenu() {
		return false;
	}
	
	/// <summary>
	/// The list is emptied before the textures are released, so the instantiated items are cleared
	/// before the unused-asset pass runs.
	/// </summary>
	protected override void FinishClose() {
		base.FinishClose();

		mSubMenu = null;
		UnloadHelpResources ();
		ReleaseTextures();
	}
}
