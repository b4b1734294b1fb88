// The start's scene: the title, its dialogs and the menus it opens.
using UnityEngine;

public static partial class Scene
{
	private static void WireTitle()
	{
		// buttons with their labels under them, as the code names them
		Menu_StartMenu lStart = Menu<Menu_StartMenu>("StartMenu");
		// Each path must already exist under its owner. Slots calls transform.Find, which returns
		// null for a missing path, and the .gameObject after it then throws and ends Build midway.
		// Menu<T> reads the menus Build made under GUI, so this must run after that loop.
		lStart.AchievementsButton = Slots(Node(lStart, "GameCenter"), "AchievementsButton")[0];
		lStart.AchievementsButtonGPG = Slots(lStart, "AchievementsButton")[0];
		lStart.moreGamesButtonObject = Slots(lStart, "MoreGamesButton")[0];
		lStart.NewsButton = Slots(lStart, "NewsButton")[0];
		lStart.startButtonText = Slots<SpriteText>(lStart, "StartButton/Text")[0];
		lStart.helpButtonText = Slots<SpriteText>(lStart, "HelpButton/Text")[0];
		lStart.moreGamesButtonText = Slots<SpriteText>(lStart, "MoreGamesButton/Text")[0];
		lStart.AchievementsButtonText = Slots<SpriteText>(lStart, "AchievementsButton/Text")[0];
		lStart.OptionButtonText = Slots<SpriteText>(lStart, "OptionButton/Text")[0];
		lStart.NewsButtonText = Slots<SpriteText>(lStart, "NewsButton/Text")[0];
		// The balloon's label is found through the balloon's own path, so both fields depend on
		// the one FacebookBalloon object.
		lStart.FacebookBalloonText = Slots<SpriteText>(lStart, "FacebookBalloon/Text")[0];
		lStart.FacebookBalloon = Slots(lStart, "FacebookBalloon")[0];

		Menu_PolicyDialog lPolicy = Menu<Menu_PolicyDialog>("PolicyDialog");
		lPolicy.OKButtonText = Slots<SpriteText>(lPolicy, "OKButton/Text")[0];
		lPolicy.PolicyButtonText = Slots<SpriteText>(lPolicy, "PolicyButton/Text")[0];

		Menu_WebViewDialog lWebView = Menu<Menu_WebViewDialog>("WebViewDialog");
		lWebView.OKButton = Slots(lWebView, "OKButton")[0];
		lWebView.OKButtonText = Slots<SpriteText>(lWebView, "OKButton/Text")[0];

		Menu_CommonDialog lDialog = Menu<Menu_CommonDialog>("CommonDialog");
		lDialog.OKButton = Slots(lDialog, "OKButton")[0];
		lDialog.CancelButton = Slots(lDialog, "CancelButton")[0];
		lDialog.YesButton = Slots(lDialog, "YesButton")[0];
		lDialog.NoButton = Slots(lDialog, "NoButton")[0];
		lDialog.TimerIcon = Slots(lDialog, "TimerIcon")[0];
		lDialog.OKButtonText = Slots<SpriteText>(lDialog, "OKButton/Text")[0];
		lDialog.CancelButtonText = Slots<SpriteText>(lDialog, "CancelButton/Text")[0];
		lDialog.YesButtonText = Slots<SpriteText>(lDialog, "YesButton/Text")[0];
		lDialog.NoButtonText = Slots<SpriteText>(lDialog, "NoButton/Text")[0];
		// The elapsed-time label sits under the timer icon, so deactivating the icon hides it too.
		lDialog.ElaspedTimeText = Slots<SpriteText>(lDialog, "TimerIcon/Text")[0];

		// arrays the code indexes at fixed places
		Menu_OptionMenu lOption = Menu<Menu_OptionMenu>("OptionMenu");
		// Both arrays keep the order BgmOn, BgmOff, SeOn, SeOff, so button[i] and buttonText[i]
		// name the same button; for example, buttonText[2] is SeOn's label. Reordering one list
		// alone mismatches them.
		lOption.button = Slots<UIButton>(lOption, "BgmOn", "BgmOff", "SeOn", "SeOff");
		lOption.buttonText = Slots<SpriteText>(lOption, "BgmOn/Text", "BgmOff/Text", "SeOn/Text", "SeOff/Text");

		Menu_HelpMenu lHelp = Menu<Menu_HelpMenu>("HelpMenu");
		lHelp.HelpButtons = Slots<UIButton>(lHelp, "ButtonFlow", "ButtonOper", "ButtonCust", "ButtonItem");
		lHelp.GameFlowText = Slots<SpriteText>(lHelp, "ButtonFlow/Text")[0];
		lHelp.OperationText = Slots<SpriteText>(lHelp, "ButtonOper/Text")[0];
		lHelp.CustomizeText = Slots<SpriteText>(lHelp, "ButtonCust/Text")[0];
		lHelp.ItemText = Slots<SpriteText>(lHelp, "ButtonItem/Text")[0];
		// The policy label comes from ButtonPolicy, a path left out of the HelpButtons array,
		// which therefore holds four buttons and not five.
		lHelp.PolicyText = Slots<SpriteText>(lHelp, "ButtonPolicy/Text")[0];
	}
}
