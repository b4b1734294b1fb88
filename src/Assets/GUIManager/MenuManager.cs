/*
 * Drives the battle HUD and the top-level menus. On start it opens the start menu and hides both
 * win markers. Battle code calls FightWon or FightLost to mark the winner and pass the outcome to
 * BattleLogic. The Set* helpers write current GameData counters into whatever SpriteText label a
 * caller passes, padded to at least three digits. Child objects are found by fixed hierarchy paths
 * under GameInfo/GameInfo, so renaming those objects breaks the lookups.
 */
using UnityEngine;

public class MenuManager : EL_Singleton<MenuManager> {
	public static bool finishedOP = false;
	
	// Initializes the game state
	protected override void Initialize(){
		
	}
	
	
	// Use this for initialization
	void Start () {
		GUIManager.OpenMenu("StartMenu",null,false,true);
		ResetWonButtons();
	}
	
	public void CallStartMenu () {
		GUIManager.OpenMenu("StartMenu",null,false,true);
	}
	
	void Update(){
		
	}

	public void OnPressedPauseButton() {
		
        // While the isDamageSelf flag is set, the pause button opens no menu and instead applies
        // 99999 damage to player 1.
        if (EL_Singleton<GameData>.GetInstance().isDamageSelf)
        {
            EL_Singleton<GameSystem>.GetInstance().mPlayer1.AddDamage(99999, 100, 0, 0, 0,0,0);
        }
        else
        {
            GUIManager.OpenMenu("PauseMenu");
        }
	}
	
	public void ResetWonButtons(){
		transform.Find("GameInfo/GameInfo/P1_Won/Won").gameObject.active = false;
		transform.Find("GameInfo/GameInfo/P2_Won/Won").gameObject.active = false;
	}

    public void ResetDroppedItemNum() {
        // This is the same text SetDropItemNum produces for an empty drop list.
        transform.Find("GameInfo/GameInfo/ItemDropNum/Text").GetComponent<SpriteText>().Text = "x 000";
    }
	
	public void FightWon(){
		transform.Find("GameInfo/GameInfo/P1_Won/Won").gameObject.active = true;
		BattleLogic.getInstance().FightWon();

        SpriteText dropItemNumText = transform.Find("GameInfo/GameInfo/ItemDropNum/Text").GetComponent<SpriteText>();
        // The drop counter is refreshed only on a win; FightLost leaves whatever text was there
        // before.
        SetDropItemNum(dropItemNumText);
        
	}
	
	public void FightLost(){
		transform.Find("GameInfo/GameInfo/P2_Won/Won").gameObject.active = true;
		BattleLogic.getInstance().FightLost();
	}
	
	public void BattleResult(){
	}
	
	public void Continue(){
		GUIManager.OpenMenu("ContinueWindow",null, true, false, true);
	}

    public void StageResult()
    {
        GUIManager.OpenMenu("StageClearWindow", null, true, false, true);
    }

    public void SetDropItemNum(SpriteText spriteText) {

        // The 000 custom format pads to at least three digits without truncating, so 7 items gives
        // "x 007" and 1234 gives "x 1234".
        string dropItemsNum = string.Format("x {0:000}", EL_Singleton<GameData>.GetInstance().droppedPartsIdList.Count);
        spriteText.Text = dropItemsNum;
    }


    public void SetCoinNum(SpriteText spriteText) {

        string coinNum = string.Format("{0:000}", GameData.GetCoin());
        spriteText.Text = coinNum;
    }

    public void SetBoostNum(SpriteText spriteText) {

        string boostNum = string.Format("{0:000}", GameData.GetBoost());
        spriteText.Text = boostNum;
    }

    public void SetDropNum(SpriteText spriteText) {

        string dropNum = string.Format("{0:000}", GameData.GetDrop());
        spriteText.Text = dropNum;
    }
	
	public void SetBPNum(SpriteText spriteText){
		
		spriteText.Text = string.Format("{0:000}",GameData.GetBP());
	}
}
