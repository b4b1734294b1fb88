/*
 * A confirmation pop-up that starts a stage by paying either one coin or the configured BP cost
 * per play. Open fills in texts showing the balances before and after payment, and puts a black
 * background behind the window. Each OK button checks the balance, except before the tutorial is
 * finished, when the stage starts free. startwithCoinOrBP then closes the pop-up, deducts, saves
 * and calls MissionButtonContainer.startStage. Both the close button and the back key close the
 * pop-up and remove the background.
 */
using UnityEngine;

public class Menu_UseCoinForBattleWindow : Menu {
	
	public const string WindowsName = "UseCoinFortBattleWindow";
	public const string OK_BUTTON_COIN = "OKButtonCoin";
	public const string OK_BUTTON_BP = "OKButtonBP";
	public const string CLOSE_BUTTON = "CloseButton";
	
	private const float BLACKBG_WINDOW_ZPOS = -1200f;
	
	// テキストオブジェクトの取得
	public SpriteText titleText;
	public SpriteText descText;
	public SpriteText coinText;
	public SpriteText bpText;
	public SpriteText OKButtonCoinText;
	public SpriteText OKButtonBPText;
	
	public override void Open( GameObject iResumeObject, bool iIsAnimation ){
		base.Open( iResumeObject, iIsAnimation );
		this.AssignLocalizedStrings();
		this.displayBlackBg( BLACKBG_WINDOW_ZPOS );
	}
	
	private void AssignLocalizedStrings(){
		this.titleText.Text = GameString.GetString( "AlertStartStageTitle" );
		this.descText.Text = GameString.GetString( "AlertStartStageDesc" );
		
		// コインの使用前後
		if( GameData.GetCoin() >= 1 ){
			string coinFormat = GameString.GetString( "CoinUseResult" );
			this.coinText.Text = string.Format( coinFormat, GameData.GetCoin(), GameData.GetCoin() - 1 );
		}else{
			string coinFormat = GameString.GetString( "CoinNum" );
			this.coinText.Text = string.Format( coinFormat, GameData.GetCoin() );
		}
		
		// BPの使用前後
		int onePlayBP = EL_Singleton<ConfigManager>.GetInstance().Conf.BP.OnePlay;
		// BP follows the same pattern with the configured cost. With OnePlay 10 and 25 BP, the
		// text shows 25 and 15; below the cost, only the current BP appears.
		if( GameData.GetBP() >= onePlayBP ){
			string bpFormat = GameString.GetString( "BPUseResult" );
			this.bpText.Text = string.Format( bpFormat, GameData.GetBP(), GameData.GetBP() - onePlayBP );
		}else{
			string bpFormat = GameString.GetString( "BPNum" );
			this.bpText.Text = string.Format( bpFormat, GameData.GetBP() );
		}
		
		this.OKButtonCoinText.Text = GameString.GetString( "BattleStartCoin" );
		this.OKButtonBPText.Text = string.Format( GameString.GetString( "BattleStartBP" ), onePlayBP );
	}
	
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton ){
		bool result = false;
		
		if( iButton.name == OK_BUTTON_COIN ){
			// Before the tutorial is finished, either button starts the stage regardless of
			// balance, and startwithCoinOrBP deducts nothing.
			if( GameData.GetTutorialStatus() != GameData.TUTORIALSTATUS_FINISHED ){
				this.startwithCoinOrBP( true );
			}else if( GameData.GetCoin() >= 1 ){
				this.startwithCoinOrBP( true );
			}else{
				GUIManager.OpenDialog( Menu_CommonDialog.DialogType.OK, GameString.GetString( "AlertStartStageTitle" ), GameString.GetString( "CoinIsNotEnough" ),
				delegate( Menu_CommonDialog.ResultType dialogResult ){
				});
			}
		}else if( iButton.name == OK_BUTTON_BP ){
			if( GameData.GetTutorialStatus() != GameData.TUTORIALSTATUS_FINISHED ){
				this.startwithCoinOrBP( false );
			}else if( GameData.GetBP() >= EL_Singleton<ConfigManager>.GetInstance().Conf.BP.OnePlay ){
				this.startwithCoinOrBP( false );
			}else{
				GUIManager.OpenDialog( Menu_CommonDialog.DialogType.OK, GameString.GetString( "AlertStartStageTitle" ), GameString.GetString( "BPIsNotEnough" ),
				delegate( Menu_CommonDialog.ResultType dialogResult ){
				});
			}
		}else if( iButton.name == CLOSE_BUTTON ){
			GUIManager.CloseSecondaryPopUpMenu( WindowsName, null, true );
			SoundPool.PlaySE( "CANCEL" );
			this.destroyBlackBg();
		}
		
		return result;
	}
	
	// コインかBPを消費してステージを開始する
	private void startwithCoinOrBP( bool coin ){
		// The pop-up closes before payment. The balance is not rechecked here, so callers must
		// have verified it unless the tutorial is unfinished.
		GUIManager.CloseSecondaryPopUpMenu( WindowsName, null, true );
		
		if( coin ){
			if( GameData.GetTutorialStatus() == GameData.TUTORIALSTATUS_FINISHED ){
				GameData.SetCoin( GameData.GetCoin() - 1 );
				// Saving immediately stores the payment before the stage starts.
				GameData.Save( false );
			}
		}else if( GameData.GetTutorialStatus() == GameData.TUTORIALSTATUS_FINISHED ){
			GameData.SetBP( GameData.GetBP() - EL_Singleton<ConfigManager>.GetInstance().Conf.BP.OnePlay );
			GameData.Save( false );
		}
		
		MissionButtonContainer.startStage();
		SoundPool.PlaySE( "SELECT" );
		this.destroyBlackBg();
	}
	
	public override void OnBackButton(){
		base.OnBackButton();
		GUIManager.CloseSecondaryPopUpMenu( WindowsName, null, true );
		SoundPool.PlaySE( "CANCEL" );
		this.destroyBlackBg();
	}
	
}
