/*
 * Shows one part's detail popup and lets the player equip it. setPartsButton loads the part from
 * the pressed list button, fills in the title and icon, and shows either the slash and blunt
 * defense panels or the weapon type. updateDifferences then previews each of the four player stats
 * as if that part replaced the one in its slot. Child button presses arrive by message as
 * OnPartsDetailWindowButtonPressed and are routed by button name. Equip changes the collect status
 * of the old and new parts, saves them and the player, and refreshes the parent menu before
 * closing; Back only closes. A close plays the close clip, destroys the black backdrop and runs
 * CloseHandler, and Update destroys menuBackground once the clip has ended.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PartsDetailWindow : MonoBehaviour
{	
	/// <summary>
	/// Passed to animateDetailWindowContainer, which tests only DETAILWINDOW_OPEN, so any other
	/// value plays the close clip.
	/// </summary>
	public const int DETAILWINDOW_OPEN = 0;
	public const int DETAILWINDOW_CLOSE = 1;

	/// <summary>
	/// Compared with the GameObject name of the pressed child button to pick the action.
	/// </summary>
	private const string BACK_BUTTON = "BackButton";
	private const string EQUIP_BUTTON = "EquipButton";

	/// <summary>
	/// Z position that Start passes to displayBlackBg for the backdrop.
	/// </summary>
	private const float BLACKBG_WINDOW_ZPOS = -1200f;
	
	/// <summary>
	/// List button for the shown part; on Equip its PartsButtonParent is switched to the equipped
	/// look.
	/// </summary>
	private UIButton partsButton;
	/// <summary>
	/// Part being previewed; setPartsButton must set it before updateDifferences runs or any equip
	/// step reads it.
	/// </summary>
	private AbstractPartsData partsData;
	
	public GameObject partsImageObject;
	public BluntSlashDef slashDefObject;
	public BluntSlashDef bluntDefObject;
	public GameObject weaponTypeObject;
	
	public GameObject menuBackground;
	
	/// <summary>
	/// Must be set through setPartsListContainer before Equip is pressed, because Equip reads the
	/// current page's buttons from its PartsListContainer.
	/// </summary>
	private GameObject partsListContainerObject;
	
	public SpriteText HPDifferenceText;
	public SpriteText ATKDifferenceText;
	public SpriteText DEFDifferenceText;
	public SpriteText BARDifferenceText;
	public SpriteText partsTitleText;

	/// <summary>
	/// Must carry a Menu_MainMenu component by the time Equip runs, since Equip calls it twice.
	/// </summary>
	private GameObject parentWindow;

	/// <summary>
	/// Set when a close starts, so that Update waits for the close clip to stop and then destroys
	/// menuBackground.
	/// </summary>
	private bool isClosing = false;

	/// <summary>
	/// Both close paths call it and then set it to null, so it runs at most once for each
	/// assignment.
	/// </summary>
	public Action CloseHandler;
	
	/// <summary>
	/// Each format takes the old value as {0} and the new value as {1}; setStatusDifference picks
	/// one of the three by comparing the two values.
	/// </summary>
	private string increase = "[#3B2213]{0} -> [#FF0000]{1}";//red
	private string decrease = "[#3B2213]{0} -> [#0000FF]{1}";//blue
	private string noDifference = "[#3B2213]{0} -> {1}";//black

	public SpriteText equipButtonText;

	public GameObject blackBgWindowPrefab;
	/// <summary>
	/// Single backdrop instance, created by displayBlackBg when none exists and reused afterwards.
	/// </summary>
	private GameObject blackBgWindowObject;
	
	public void Start ()
	{
		applyLocalize ();

		displayBlackBg(BLACKBG_WINDOW_ZPOS);
	}
	
	public void Update ()
	{
		// Checked every frame after a close starts, so the menu is destroyed only after its close
		// clip has finished playing.
		if(isClosing &&
		   !this.menuBackground.GetComponent<Animation>().IsPlaying("DroppedPartsListMenu_Close")){
			
			UnityEngine.Object.Destroy(this.menuBackground);
		}
	}
	
	public void setPartsButton(UIButton uiButton)
	{
		this.partsButton = uiButton;
		// The part is read from the PartsButtonParent linked to the pressed button, not from the
		// button's own component.
		this.partsData = uiButton.GetComponent<PartsButton>().partsButtonParent.getPartsData();

		partsTitleText.Text = partsData.getName();

		// Builds the icon path by appending the part's icon name to the texture directory for its
		// type.
		string iconPath = AbstractPartsData.getTextureDirectory(partsData.getPartsType()) + partsData.getPartsIconName();
		Util.changeTexture(partsImageObject, iconPath);

		decideWeaponType();
	}
	
	public void setPartsListContainer(GameObject partsListContainerObject)
	{
		this.partsListContainerObject = partsListContainerObject;
	}

	/// <summary>
	/// Each row compares the player's current stat with the total the five slots would give with
	/// this part swapped in. For example, current HP 40 against a preview total of 45 uses the
	/// increase format.
	/// </summary>
	public void updateDifferences ()
	{
		setStatusDifference(HPDifferenceText, GameData.currentPlayerData.hp, getTotalHP());
		setStatusDifference(ATKDifferenceText, GameData.currentPlayerData.atk, getTotalAtk());
		setStatusDifference(DEFDifferenceText, GameData.currentPlayerData.def, getTotalDef());
		setStatusDifference(BARDifferenceText, GameData.currentPlayerData.barrier, getTotalBarrier());
	}
	
	/// <summary>
	/// Example: old 100 and new 120 picks increase, old 100 and new 80 picks decrease, and equal
	/// values use noDifference. Only the colour tag on the new value changes between the three.
	/// </summary>
	private void setStatusDifference (SpriteText spText, int oldPoint, int newPoint)
	{
		if (newPoint > oldPoint) {
			spText.Text = string.Format (increase, oldPoint, newPoint);
		} else if (newPoint < oldPoint) {
			spText.Text = string.Format (decrease, oldPoint, newPoint);
		} else {
			spText.Text = string.Format (noDifference, oldPoint, newPoint);
		}
	}
	
	public bool OnMenuButtonPressedBackbutton ()
	{
		// While the tutorial is unfinished the press is ignored, and false tells the caller that
		// nothing was closed.
		if (GameData.GetTutorialStatus () != GameData.TUTORIALSTATUS_FINISHED) {
			return false;
		}
		
		SoundPool.PlaySE ("CANCEL");

		// With isClosing set, Update destroys menuBackground once the close clip started on the
		// next line stops playing.
		isClosing = true;
		this.animateDetailWindowContainer(menuBackground, PartsDetailWindow.DETAILWINDOW_CLOSE);
		destroyBlackBg ();

		// closeハンドラーがある場合は実行
		if(this.CloseHandler != null) {
			this.CloseHandler();
			this.CloseHandler = null;
		}

		return true;
	}
	
	public void OnPartsDetailWindowButtonPressed (UIButton uiButton)
	{
		// A button with any other name falls through both branches and does nothing.
		if (uiButton.name == BACK_BUTTON) {

			OnMenuButtonPressedBackbutton ();
		
		} else if (uiButton.name == EQUIP_BUTTON) {
			
			// The order matters. The page's buttons are demoted first. Then updatePartsStatus
			// reads the slot's part from currentPlayerData, before updatePlayerStatus writes the
			// new part id into that slot and saves the player.
			List<GameObject> currentList = this.partsListContainerObject.GetComponent<PartsListContainer>().getCurrentPartsButtonList();
			this.updateCurrentPagePartsButtons(currentList);
			
			this.updatePartsStatus();
			
			// This runs after the page loop. If the shown part was already equipped, the loop has
			// just demoted its button, and this call shows it as equipped again.
			this.partsButton.GetComponent<PartsButton>().partsButtonParent.activateEquippedButton();
			
			this.updatePlayerStatus();
			
			//親のメニューを更新
			updateMainMenuInfo();
			
			this.parentWindow.GetComponent<Menu_MainMenu>().changePlayerEquipment();

			isClosing = true;
			this.animateDetailWindowContainer(menuBackground, PartsDetailWindow.DETAILWINDOW_CLOSE);
			// Equip closes the same way Back does, but it is not gated on the tutorial status, and
			// it also calls goTutorialEnd1.
			EL_Singleton<UITutorial>.GetInstance ().goTutorialEnd1 ();
			//装備音
			SoundPool.PlaySE("EQUIP");
			
			destroyBlackBg ();

			// closeハンドラーがある場合は実行
			if(this.CloseHandler != null) {
				this.CloseHandler();
				this.CloseHandler = null;
			}
		}
	}
	
	/// <summary>
	/// Only the buttons passed in, the current page, are checked. Each one that has the equipped
	/// flag and the same parts type as the shown part gets the open look and IS_OPENED status, and
	/// is saved.
	/// </summary>
	private void updateCurrentPagePartsButtons (List<GameObject> partsButtonList)
	{
		// 開放済みは開封済みに
		foreach(GameObject obj in partsButtonList) {
			PartsButtonParent buttonParent = obj.GetComponent<PartsButtonParent>();
			AbstractPartsData data = buttonParent.getPartsData();
			if(buttonParent.getFlag() == AbstractPartsData.IS_EQUIPPED &&
				this.partsData.getPartsType() == data.getPartsType()) {
				buttonParent.activateOpenButton();
				data.setCollectStatus(AbstractPartsData.IS_OPENED);
				EL_Singleton<GameData>.GetInstance().savePartsStatus(data);
			}
		}
	}
	
	private void updatePartsStatus ()
	{
		// This local shadows the field, so the shown part is reached through this.partsData below.
		AbstractPartsData partsData = null;
		// Picks the player's current part for the shown part's slot; any type other than head,
		// body, arm or leg is treated as the weapon slot.
		switch(this.partsData.getPartsType ()) {
		case AbstractPartsData.HEAD:
			partsData = GameData.currentPlayerData.head;
			break;
		case AbstractPartsData.BODY:
			partsData = GameData.currentPlayerData.body;
			break;
		case AbstractPartsData.ARM:
			partsData = GameData.currentPlayerData.arm;
			break;
		case AbstractPartsData.LEG:
			partsData = GameData.currentPlayerData.leg;
			break;
		default:
			partsData = GameData.currentPlayerData.weapon;
			break;
		}
		// If the slot holds no part, nothing is saved and the shown part is not marked equipped
		// either; only a log line is written.
		if(partsData != null) {
			partsData.setCollectStatus(AbstractPartsData.IS_OPENED);
			EL_Singleton<GameData>.GetInstance().savePartsStatus(partsData);
			Debug.Log("set " + partsData.id + " to IS_OPENED");
			this.partsData.setCollectStatus(AbstractPartsData.IS_EQUIPPED);
			EL_Singleton<GameData>.GetInstance().savePartsStatus(this.partsData);
			Debug.Log("set " + this.partsData.id + " to IS_EQUIPPED");
		} else {
			Debug.Log("ERROR! equipting parts is null!!");
		}
	}

	private void updatePlayerStatus ()
	{
		// Writes the shown part's id into the matching slot id; as in updatePartsStatus, every
		// other type goes to the weapon slot.
		switch (this.partsData.getPartsType ()) {
		case AbstractPartsData.HEAD:
			GameData.currentPlayerData.headparts_id = this.partsData.id;
			Debug.Log("head parts changed: " + this.partsData.id);
			break;
		case AbstractPartsData.BODY:
			GameData.currentPlayerData.bodyparts_id = this.partsData.id;
			Debug.Log("body parts changed: " + this.partsData.id);
			break;
		case AbstractPartsData.ARM:
			GameData.currentPlayerData.armparts_id = this.partsData.id;
			Debug.Log("arm parts changed: " + this.partsData.id);
			break;
		case AbstractPartsData.LEG:
			GameData.currentPlayerData.legparts_id = this.partsData.id;
			Debug.Log("leg parts changed: " + this.partsData.id);
			break;
		default:
			Debug.Log("weapon parts changed: " + this.partsData.id);
			GameData.currentPlayerData.weaponparts_id = this.partsData.id;
			break;
		}

		GameData.currentPlayerData.setEquipments();
		GameData.SavePlayerData ();

	}
	
	private void updateCurrentList ()
	{
	}
	
	private void updateMainMenuInfo ()
	{
		// Reloads the parent Menu_MainMenu's parameter display after updatePlayerStatus has saved
		// the new equipment.
		this.parentWindow.GetComponent<Menu_MainMenu>().loadPlayerParameters();
	}

	public void animateDetailWindowContainer (GameObject detailWindow, int openOrClose)
	{
		Animation anim = detailWindow.GetComponent<Animation>();
		// Only DETAILWINDOW_OPEN plays the open clip; every other value plays the close clip that
		// Update watches for.
		if(openOrClose == PartsDetailWindow.DETAILWINDOW_OPEN) {
			anim.Play("DroppedPartsListMenu_Open");
		} else {
			anim.Play("DroppedPartsListMenu_Close");
		}
	}

	public void displayBlackBg (float zpos)
	{
		// Reuses the existing backdrop. Unity's overloaded null check also reports a destroyed
		// object as null, so a call after destroyBlackBg creates a new one.
		if (blackBgWindowObject == null) {
			blackBgWindowObject = (GameObject)MonoBehaviour.Instantiate (this.blackBgWindowPrefab);
		}
		
		blackBgWindowObject.transform.position = new Vector3 (0, 0, zpos);
		
		Debug.Log ("displayBlackBg: " + Screen.width + ", " + Screen.height);
		// Sized to three times the screen in each direction and centred at x and y zero; for
		// example, a 1280 by 720 screen gives 3840 by 2160.
		blackBgWindowObject.GetComponent<UIButton> ().SetSize (Screen.width * 3f, Screen.height * 3f);
	}

	public void destroyBlackBg ()
	{
		if (blackBgWindowObject != null) {
			UnityEngine.Object.Destroy (blackBgWindowObject);	
		}
	}
	
	private void decideWeaponType ()
	{
		// 武器の詳細の時とそれ以外で切り分け
		if (this.partsData.getPartsType () != AbstractPartsData.WEAPON) {
			this.slashDefObject.gameObject.SetActiveRecursively (true);
			this.bluntDefObject.gameObject.SetActiveRecursively (true);
			this.slashDefObject.setPartsData (partsData);
			this.bluntDefObject.setPartsData (partsData);
			this.weaponTypeObject.SetActiveRecursively (false);
		} else {
			this.slashDefObject.gameObject.SetActiveRecursively (false);
			this.bluntDefObject.gameObject.SetActiveRecursively (false);
			this.weaponTypeObject.GetComponent<WeaponTypeDisplay> ().setWeaponType ((WeaponData)partsData);
		}
	}
	
	/// <summary>
	/// Sums HP over the five slots, putting the shown part in place of the player's part of the
	/// same class. For example, head 10, body 20, arm 5, leg 5 and weapon 0 total 40, and
	/// previewing a head with 15 gives 45. A part of none of these classes gives 0, and every
	/// player slot read must be non-null.
	/// </summary>
	private int getTotalHP ()
	{
		int totalHP = 0;
		if (this.partsData is HeadPartsData) {
			totalHP = (this.partsData.hp + GameData.currentPlayerData.body.hp +
				GameData.currentPlayerData.arm.hp + GameData.currentPlayerData.leg.hp +
				GameData.currentPlayerData.weapon.hp);
		} else if (this.partsData is BodyPartsData) {
			totalHP = (GameData.currentPlayerData.head.hp + partsData.hp +
				GameData.currentPlayerData.arm.hp + GameData.currentPlayerData.leg.hp +
				GameData.currentPlayerData.weapon.hp);
		} else if (this.partsData is ArmPartsData) {
			totalHP = (GameData.currentPlayerData.head.hp + GameData.currentPlayerData.body.hp +
				partsData.hp + GameData.currentPlayerData.leg.hp +
				GameData.currentPlayerData.weapon.hp);
		} else if (this.partsData is LegPartsData) {
			totalHP = (GameData.currentPlayerData.head.hp + GameData.currentPlayerData.body.hp +
				GameData.currentPlayerData.arm.hp + partsData.hp +
				GameData.currentPlayerData.weapon.hp);
		} else if (this.partsData is WeaponData) {
			totalHP = (GameData.currentPlayerData.head.hp + GameData.currentPlayerData.body.hp +
				GameData.currentPlayerData.leg.hp + GameData.currentPlayerData.arm.hp +
				partsData.hp);
		}
		
		return totalHP;
	}
	
	/// <summary>
	/// Same slot substitution as getTotalHP, applied to attack.
	/// </summary>
	private int getTotalAtk ()
	{
		int totalAtk = 0;
		if (this.partsData is HeadPartsData) {
			totalAtk = (this.partsData.atk + GameData.currentPlayerData.body.atk +
				GameData.currentPlayerData.arm.atk + GameData.currentPlayerData.leg.atk +
				GameData.currentPlayerData.weapon.atk);
		} else if (this.partsData is BodyPartsData) {
			totalAtk = (GameData.currentPlayerData.head.atk + partsData.atk +
				GameData.currentPlayerData.arm.atk + GameData.currentPlayerData.leg.atk +
				GameData.currentPlayerData.weapon.atk);
		} else if (this.partsData is ArmPartsData) {
			totalAtk = (GameData.currentPlayerData.head.atk + GameData.currentPlayerData.body.atk +
				partsData.atk + GameData.currentPlayerData.leg.atk +
				GameData.currentPlayerData.weapon.atk);
		} else if (this.partsData is LegPartsData) {
			totalAtk = (GameData.currentPlayerData.head.atk + GameData.currentPlayerData.body.atk +
				GameData.currentPlayerData.arm.atk + partsData.atk +
				GameData.currentPlayerData.weapon.atk);
		} else if (this.partsData is WeaponData) {
			totalAtk = (GameData.currentPlayerData.head.atk + GameData.currentPlayerData.body.atk +
				GameData.currentPlayerData.leg.atk + GameData.currentPlayerData.arm.atk +
				partsData.atk);
		}
		
		return totalAtk;
	}
	
	/// <summary>
	/// Same slot substitution as getTotalHP, applied to defense.
	/// </summary>
	private int getTotalDef ()
	{
		int totalDef = 0;
		if (this.partsData is HeadPartsData) {
			totalDef = (this.partsData.def + GameData.currentPlayerData.body.def +
				GameData.currentPlayerData.arm.def + GameData.currentPlayerData.leg.def +
				GameData.currentPlayerData.weapon.def);
		} else if (this.partsData is BodyPartsData) {
			totalDef = (GameData.currentPlayerData.head.def + partsData.def +
				GameData.currentPlayerData.arm.def + GameData.currentPlayerData.leg.def +
				GameData.currentPlayerData.weapon.def);
		} else if (this.partsData is ArmPartsData) {
			totalDef = (GameData.currentPlayerData.head.def + GameData.currentPlayerData.body.def +
				partsData.def + GameData.currentPlayerData.leg.def +
				GameData.currentPlayerData.weapon.def);
		} else if (this.partsData is LegPartsData) {
			totalDef = (GameData.currentPlayerData.head.def + GameData.currentPlayerData.body.def +
				GameData.currentPlayerData.arm.def + partsData.def +
				GameData.currentPlayerData.weapon.def);
		} else if (this.partsData is WeaponData) {
			totalDef = (GameData.currentPlayerData.head.def + GameData.currentPlayerData.body.def +
				GameData.currentPlayerData.leg.def + GameData.currentPlayerData.arm.def +
				partsData.def);
		}
		
		return totalDef;
	}
	
	/// <summary>
	/// Same slot substitution as getTotalHP, applied to barrier.
	/// </summary>
	private int getTotalBarrier ()
	{
		int totalBarrier = 0;
		if (this.partsData is HeadPartsData) {
			totalBarrier = (this.partsData.barrier + GameData.currentPlayerData.body.barrier +
				GameData.currentPlayerData.arm.barrier + GameData.currentPlayerData.leg.barrier +
				GameData.currentPlayerData.weapon.barrier);
		} else if (this.partsData is BodyPartsData) {
			totalBarrier = (GameData.currentPlayerData.head.barrier + partsData.barrier +
				GameData.currentPlayerData.arm.barrier + GameData.currentPlayerData.leg.barrier +
				GameData.currentPlayerData.weapon.barrier);
		} else if (this.partsData is ArmPartsData) {
			totalBarrier = (GameData.currentPlayerData.head.barrier + GameData.currentPlayerData.body.barrier +
				partsData.barrier + GameData.currentPlayerData.leg.barrier +
				GameData.currentPlayerData.weapon.barrier);
		} else if (this.partsData is LegPartsData) {
			totalBarrier = (GameData.currentPlayerData.head.barrier + GameData.currentPlayerData.body.barrier +
				GameData.currentPlayerData.arm.barrier + partsData.barrier +
				GameData.currentPlayerData.weapon.barrier);
		} else if (this.partsData is WeaponData) {
			totalBarrier = (GameData.currentPlayerData.head.barrier + GameData.currentPlayerData.body.barrier +
				GameData.currentPlayerData.leg.barrier + GameData.currentPlayerData.arm.barrier +
				partsData.barrier);
		}
		
		return totalBarrier;
	}
	
	//--------------------------
	// ローカライズを反映する
	//--------------------------
	private void applyLocalize ()
	{
		this.equipButtonText.Text = GameString.GetString ("Equip");
	}

	public GameObject getParentWindow ()
	{
		return this.parentWindow;
	}
	
	/// <summary>
	/// Must be called before Equip is pressed, since the Equip path reads Menu_MainMenu from this
	/// object.
	/// </summary>
	public void setParentWindow (GameObject parentWindow)
	{
		this.parentWindow = parentWindow;
	}
	
}
