// The start's scene: the title, its dialogs and the menus it opens.
using UnityEngine;

public static partial class Scene
{
	private static void WireTitle()
	{
		// buttons and their labels, where fields name them apart
		Menu_StartMenu lStart = Menu<Menu_StartMenu>("StartMenu");
		lStart.AchievementsButton = Slots(Node(lStart, "GameCenter"), "AchievementsButton")[0];
		lStart.AchievementsButtonGPG = Slots(lStart, "AchievementsButton")[0];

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
		lDialog.ElaspedTimeText = Slots<SpriteText>(lDialog, "TimerIcon/Text")[0];

		// arrays the code indexes at fixed places
		Menu_OptionMenu lOption = Menu<Menu_OptionMenu>("OptionMenu");
		lOption.button = Slots<UIButton>(lOption, "BgmOn", "BgmOff", "SeOn", "SeOff");
		lOption.buttonText = Slots<SpriteText>(lOption, "BgmOn/Text", "BgmOff/Text", "SeOn/Text", "SeOff/Text");

		Menu_HelpMenu lHelp = Menu<Menu_HelpMenu>("HelpMenu");
		lHelp.HelpButtons = Slots<UIButton>(lHelp, "ButtonFlow", "ButtonOper", "ButtonCust", "ButtonItem");
	}
}
