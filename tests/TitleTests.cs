using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TitleTests
{
	private static bool IsOpen(string iMenu)
	{
		return GUIManager.GetMenu(iMenu).IsOpen();
	}

	// J2, J3: the first start shows the policy, its OK leads to the main menu; later starts go there at once
	[Fact]
	public void StartShowsThePolicyOnceThenTheMainMenu()
	{
		using (GameSession lGame = new GameSession()) {
			lGame.Run("wait 30", "tap GUI/StartMenu/StartButton");
			Assert.True(IsOpen("PolicyDialog"));

			lGame.Run("tap GUI/PolicyDialog/OKButton");
			Assert.True(IsOpen("MainMenu"));
			Assert.Equal("MENU", SoundPool.GetCurrentBGMID());

			// Escape goes back from the main menu to the title. Because the policy was accepted,
			// the second Start skips the policy dialog.
			lGame.Run("key escape", "tap GUI/StartMenu/StartButton");
			Assert.True(IsOpen("MainMenu"));
			Assert.False(IsOpen("PolicyDialog"));
		}
	}

	// J2: offline, the title's network buttons say so
	[Theory]
	[InlineData("NewsButton")]
	[InlineData("AchievementsButton")]
	[InlineData("FacebookButton")]
	public void OfflineNetworkButtonsShowTheNoNetworkDialog(string iButton)
	{
		using (GameSession lGame = new GameSession()) {
			string lScreen = lGame.Run("wait 30", "tap GUI/StartMenu/" + iButton, "screen");

			Assert.Contains("GUI/CommonDialog/titleText: No Connection\n", lScreen);
			lGame.Run("tap GUI/CommonDialog/OKButton");
			Assert.False(IsOpen("CommonDialog"));
			Assert.True(IsOpen("StartMenu"));
		}
	}

	// J2: online, News opens the news page and clears the unread mark for good
	[Fact]
	public void OnlineNewsOpensTheNewsPageAndClearsTheUnreadMark()
	{
		using (GameSession lGame = new GameSession())
		using (Network lNet = new Network()) {
			// This is set before any frame runs, so the title opens with the tutorial already
			// counted as finished.
			PlayerPrefs.SetInt("TutorialStatus", GameData.TUTORIALSTATUS_FINISHED);
			lGame.Run("wait 30");
			// The mark is looked up once and checked again later, which proves it is hidden rather
			// than destroyed.
			GameObject lMark = GameObject.Find("GUI/StartMenu/NewsNewMarkButton");
			Assert.True(lMark.activeSelf);

			lGame.Run("tap GUI/StartMenu/NewsButton");
			Assert.True(IsOpen("WebViewDialog"));
			Assert.Equal(EL_Singleton<ConfigManager>.GetInstance().Conf.News.NewsUrlAndroid, Object.FindObjectOfType<WebViewObject>().Url);
			Assert.False(lMark.activeSelf);
			// The unread state itself is cleared, not only the mark on screen.
			Assert.False(Util.HasNoReadNews());

			lGame.Run("tap GUI/WebViewDialog/OKButton");
			Assert.False(IsOpen("WebViewDialog"));
			// Closing the dialog removes the web view object, not just its window.
			Assert.Null(Object.FindObjectOfType<WebViewObject>());
		}
	}

	// J2: online but not signed in, the sign-in is asked, refused, and nothing is shown
	[Fact]
	public void OnlineAchievementsAsksTheSignInAndShowsNothingWhenRefused()
	{
		using (GameSession lGame = new GameSession())
		using (Network lNet = new Network()) {
			lGame.Run("wait 30");
			// The sign-in attempt appears only in the log, so the tap's log output is captured and
			// searched.
			Assert.Contains("GameCenterManager Login : False\n", GameSession.Log(() => lGame.Run("tap GUI/StartMenu/AchievementsButton")));
			Assert.False(IsOpen("CommonDialog"));
			Assert.True(IsOpen("StartMenu"));
			Assert.Empty(Host.ReportedAchievements);
		}
	}

	// J2, J6: the back key on the title asks to quit; No keeps the game, Yes quits
	[Fact]
	public void BackKeyOnTheTitleAsksToQuit()
	{
		using (GameSession lGame = new GameSession()) {
			string lScreen = lGame.Run("wait 30", "key escape", "screen");
			Assert.Contains("GUI/CommonDialog/titleText: Quit\n", lScreen);
			Assert.Contains("GUI/CommonDialog/YesButton/Text: Yes\n", lScreen);
			// Quit is asked as a Yes/No dialog, so it has no OK button.
			Assert.DoesNotContain("GUI/CommonDialog/OKButton/Text", lScreen);

			lGame.Run("tap GUI/CommonDialog/NoButton");
			Assert.False(Host.QuitRequested);
			Assert.True(IsOpen("StartMenu"));

			lGame.Run("key escape", "tap GUI/CommonDialog/YesButton");
			Assert.True(Host.QuitRequested);
		}
	}

	// J3: online, the policy button asks first, then shows the policy page, closed by OK or the back key
	[Fact]
	public void PolicyButtonShowsThePolicyPageAfterYes()
	{
		using (GameSession lGame = new GameSession())
		using (Network lNet = new Network()) {
			// The first Start shows the policy dialog. Answering No to the confirmation must leave
			// the web view closed.
			lGame.Run("wait 30", "tap GUI/StartMenu/StartButton", "tap GUI/PolicyDialog/PolicyButton", "tap GUI/CommonDialog/NoButton");
			Assert.False(IsOpen("WebViewDialog"));

			lGame.Run("tap GUI/PolicyDialog/PolicyButton", "tap GUI/CommonDialog/YesButton");
			Assert.True(IsOpen("WebViewDialog"));
			Assert.Equal("https://api.game.example/other/privacy_policy_br_idn.txt", Object.FindObjectOfType<WebViewObject>().Url);

			// The first back key closes only the web view. The second closes the policy dialog.
			lGame.Run("key escape");
			Assert.False(IsOpen("WebViewDialog"));
			Assert.True(IsOpen("PolicyDialog"));

			lGame.Run("key escape");
			Assert.True(IsOpen("StartMenu"));
		}
	}

	// J4: BGM and SE switched off and on, the matching buttons shown, saved, obeyed by SoundPool
	[Fact]
	public void OptionsSwitchMusicAndSoundAndSaveThem()
	{
		using (GameSession lGame = new GameSession()) {
			lGame.Run("wait 30", "tap GUI/StartMenu/OptionButton", "tap GUI/OptionMenu/BgmOn", "tap GUI/OptionMenu/SeOn");

			// Tapping the On buttons switches sound off, which is stored as 0.
			Assert.Equal(0, PlayerPrefs.GetInt("UseBGM"));
			Assert.Equal(0, PlayerPrefs.GetInt("UseSE"));
			// With music off, no BGM id is current. With sound off, PlaySE returns null.
			Assert.Equal("", SoundPool.GetCurrentBGMID());
			Assert.Null(SoundPool.PlaySE("SELECT"));
			// The button matching the current state is the one shown.
			Assert.False(GameObject.Find("GUI/OptionMenu/BgmOn").activeSelf);
			Assert.True(GameObject.Find("GUI/OptionMenu/BgmOff").activeSelf);

			// BgmOff turns music back on. The title music starts again on return.
			lGame.Run("tap GUI/OptionMenu/BgmOff", "key escape");
			Assert.Equal(1, PlayerPrefs.GetInt("UseBGM"));
			Assert.True(IsOpen("StartMenu"));
			Assert.Equal("CLEAR", SoundPool.GetCurrentBGMID());
		}
	}

	// J5: the help pages by their buttons, the policy button offline, back to the title
	[Fact]
	public void HelpPagesFollowTheirButtons()
	{
		using (GameSession lGame = new GameSession()) {
			lGame.Run("wait 30", "tap GUI/StartMenu/HelpButton", "tap GUI/HelpMenu/ButtonCust");
			Menu_HelpMenu lHelp = (Menu_HelpMenu)GUIManager.GetMenu("HelpMenu");
			// These are the StateNum values after ButtonCust is chosen. Only the third button
			// differs.
			Assert.Equal(new[] { 3, 3, 0, 3 }, System.Array.ConvertAll(lHelp.HelpButtons, b => b.StateNum));
			Assert.Equal(2, lHelp.HelpScrollArea.Count);

			string lScreen = lGame.Run("tap GUI/HelpMenu/ButtonPolicy", "screen");
			// Offline, the policy button gives the no-connection dialog instead of the web view.
			Assert.Contains("GUI/CommonDialog/titleText: No Connection\n", lScreen);

			lGame.Run("tap GUI/CommonDialog/OKButton", "tap GUI/HelpMenu/BackButton");
			Assert.True(IsOpen("StartMenu"));
			// Leaving the help menu empties its scroll area.
			Assert.Equal(0, lHelp.HelpScrollArea.Count);
		}
	}

	// J6: each dialog form calls its handler once, with the button pressed (or the back key's answer)
	[Theory]
	[InlineData(Menu_CommonDialog.DialogType.OK, "tap GUI/CommonDialog/OKButton", Menu_CommonDialog.ResultType.OK)]
	[InlineData(Menu_CommonDialog.DialogType.YesNo, "tap GUI/CommonDialog/YesButton", Menu_CommonDialog.ResultType.Yes)]
	[InlineData(Menu_CommonDialog.DialogType.YesNo, "key escape", Menu_CommonDialog.ResultType.No)]
	[InlineData(Menu_CommonDialog.DialogType.TIMER, "tap GUI/CommonDialog/CancelButton", Menu_CommonDialog.ResultType.Cancel)]
	public void DialogHandlersGetTheAnswerOnce(Menu_CommonDialog.DialogType iType, string iAnswer, Menu_CommonDialog.ResultType iResult)
	{
		using (GameSession lGame = new GameSession()) {
			lGame.Run("wait 30");
			System.Collections.Generic.List<Menu_CommonDialog.ResultType> lResults = new System.Collections.Generic.List<Menu_CommonDialog.ResultType>();
			// Each handler call appends its result, so repeated calls would show up in the list.
			GUIManager.OpenDialog(iType, "T", "D", lResults.Add);
			lGame.Run("wait 2", iAnswer);
			Assert.False(IsOpen("CommonDialog"));

			// Closing again after the answer must not call the handler a second time.
			GUIManager.CloseDialog();
			lGame.Run("wait 2");
			Assert.Equal(new[] { iResult }, lResults);
		}
	}

	// J6: the back key goes to the web view first, then the dialog, then the pop-up, then the menu
	[Fact]
	public void BackKeyClosesTheFrontmostFirst()
	{
		using (GameSession lGame = new GameSession()) {
			lGame.Run("wait 30", "tap GUI/StartMenu/OptionButton");
			// Each opens above the last. The back key must close them in reverse order.
			GUIManager.OpenSecondaryPopUpMenu("ItemUsedWindow");
			GUIManager.OpenDialog(Menu_CommonDialog.DialogType.YesNo, "T", "D");
			GUIManager.OpenWebView("http://127.0.0.1/");
			lGame.Run("wait 2");

			lGame.Run("key escape");
			Assert.False(IsOpen("WebViewDialog"));
			Assert.True(IsOpen("CommonDialog"));
			lGame.Run("key escape");
			Assert.False(IsOpen("CommonDialog"));
			Assert.True(IsOpen("ItemUsedWindow"));
			lGame.Run("key escape");
			Assert.False(IsOpen("ItemUsedWindow"));
			Assert.True(IsOpen("OptionMenu"));
			lGame.Run("key escape");
			Assert.True(IsOpen("StartMenu"));
		}
	}

	// J7: a new save gets the start coins and the default parts equipped; the next start finds what was saved
	[Fact]
	public void TheNextStartFindsWhatTheFirstSaved()
	{
		// Both sessions share this file, so the second start reads what the first saved.
		string lPrefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		try {
			using (GameSession lGame = new GameSession(lPrefs)) {
				lGame.Run("wait 30");
				Assert.Equal(EL_Singleton<ConfigManager>.GetInstance().Conf.StartUp.StartUpCoinNumber, GameData.GetCoin());
				Assert.Equal(AbstractPartsData.COLLECT_STATUS_EQUIPPED, PlayerPrefs.GetInt("HeadParts_P_head0000"));
				Assert.Equal(AbstractPartsData.COLLECT_STATUS_EQUIPPED, PlayerPrefs.GetInt("WeaponData_Long00"));

				// Tapping SeOn switches sound effects off, which the second start checks.
				lGame.Run("tap GUI/StartMenu/OptionButton", "tap GUI/OptionMenu/SeOn");
				GameData.SetUseVIBE(true);
				GameData.SetCoin(2);
				// Coins and settings are saved here. The stage status is saved separately through
				// saveStageStatus.
				GameData.Save();
				StageData lStage = EL_Singleton<StageDataList>.GetInstance().stageArray[1];
				lStage.setPlayStatus(StageData.IS_OPEN);
				EL_Singleton<GameData>.GetInstance().saveStageStatus(lStage);
				lGame.Run("quit");
			}
			// the app starts afresh: no setting kept in memory
			typeof(GameData).GetField("sUseVIBE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			using (GameSession lGame = new GameSession(lPrefs)) {
				lGame.Run("wait 30");
				Assert.Equal(2, GameData.GetCoin());
				Assert.False(GameData.GetUseSE());
				Assert.True(GameData.GetUseVIBE());
				Assert.Equal("P_head0000", GameData.currentPlayerData.headparts_id);
				Assert.Equal(StageData.IS_OPEN, EL_Singleton<StageDataList>.GetInstance().stageArray[1].getPlayStatus());
				// Only the stage opened by hand is saved as open. The next one stays closed.
				Assert.Equal(StageData.IS_CLOSE, EL_Singleton<StageDataList>.GetInstance().stageArray[2].getPlayStatus());
			}
		} finally {
			// The file is removed even when an assertion fails.
			File.Delete(lPrefs);
		}
	}
}
