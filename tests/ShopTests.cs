// The shop, the video rewards, the banner, the gacha, the daily present, the free coins, analytics, social
// and the debug menu, through the scene the start builds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Prime31;
using UnityEngine;
using Xunit;

public class ShopTests
{
	// A new save with the tutorial done and the news read, on the title (the app starts afresh: no coin state kept).
	private static GameSession NewGame()
	{
		// The coin state is static and outlives a GameSession, so it is cleared before the session
		// is made; otherwise the coins and countdown of the last test would carry into this one.
		typeof(CoinState).GetField("coinState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		GameSession lGame = new GameSession();
		PlayerPrefs.SetInt("TutorialStatus", GameData.TUTORIALSTATUS_FINISHED);
		PlayerPrefs.SetInt("policyok", 1);
		PlayerPrefs.SetInt("newsurl", 1);
		return lGame;
	}

	// Runs frames until iDone holds: answers from other threads (server time, HTTP) take real time.
	private static void Until(GameSession iGame, Func<bool> iDone)
	{
		// At most 300 frames with 10 ms sleeps, about 3 seconds. On timeout it returns without
		// failing, and the assertions that follow report the failure.
		for (int i = 0; i < 300 && !iDone(); i++) {
			iGame.Run("wait 1");
			Thread.Sleep(10);
		}
	}

	// The title, then the main menu once it has asked for the server time.
	private static void ToMainMenu(GameSession iGame)
	{
		// -1 marks "not yet asked"; the wait ends once the main menu has set it to 0 or more.
		GameData.bootType = -1;
		iGame.Run("wait 30", "tap GUI/StartMenu/StartButton");
		Until(iGame, () => GameData.bootType >= 0);
	}

	// No server time: the time server's port answers nothing.
	private static void NoServerTime()
	{
		// Port 0 takes a free port from the system. The socket is closed when the using ends, so
		// NtpPort is left on a port nothing listens on.
		using (UdpClient lClosed = new UdpClient(0, AddressFamily.InterNetwork)) {
			EL_Singleton<NTPManager>.GetInstance().NtpPort = ((IPEndPoint)lClosed.Client.LocalEndPoint).Port;
		}
	}

	// J23: packs paid in the shop's tiles: consumed, the receipt checked at the API, the coins, boosts and drops added,
	// saved and shown.
	[Fact]
	public void PaidPacksAreCheckedAddedSavedAndShown()
	{
		using (GameSession lGame = NewGame())
		using (Network lNet = new Network(VALID)) {
			ToMainMenu(lGame);
			lGame.Run("tap GUI/MainMenu/PlusButton");
			// Each tuple is the tile, the buy button, the saved key and the count expected. The
			// key also names the order, so its receipt request can be found.
			foreach ((string lTile, string lItem, string lKey, int lCount) in new[] { ("Coin", "ShopItem1", "Coin", 8), ("Booster", "ShopItem2", "Boost", 10), ("Drop", "ShopItem4", "Drop", 16) }) {
				GoogleIAB.QueuePaidPurchase("GPA." + lKey);
				lGame.Run("tap GUI/ShopMenu/" + lTile + "TouchScreen", "tap GUI/ItemBuyWindow/" + lItem);
				// The count is awaited because the receipt check is answered on another thread.
				Until(lGame, () => PlayerPrefs.GetInt(lKey) == lCount);

				Assert.Contains("/payment/check_receipt_android HTTP/", lNet.Find("GPA." + lKey)[0]);
				// Counts are shown with three digits, so 8 shows as 008.
				Assert.Contains("GUI/ShopMenu/" + lTile.ToLower() + "NumText: " + lCount.ToString("000") + "\n", lGame.Run("screen"));
			}
			// The pack was consumed, so it is not held as owned afterwards.
			Assert.False(GoogleIAB.IsOwned(ItemShop.ITEM_COIN1));
		}
	}

	private const string VALID = "{\"result\":{\"IsValidReceipt\":true}}";
	private const string INVALID = "{\"result\":{\"IsValidReceipt\":false}}";

	// J23: each purchase result and its dialogs (each closed with OK), and the coins it leaves; a null result is an
	// invalid receipt.
	[Theory]
	[InlineData(false, false, null, "200 OK", VALID, false, "Network Error|No Connection", 5)]
	[InlineData(true, false, null, "200 OK", VALID, false, "", 5)]
	[InlineData(true, true, "Item not owned", "200 OK", VALID, false, "SYSTEM ERROR", 5)]
	[InlineData(true, true, null, "500 Internal Server Error", VALID, false, "SYSTEM ERROR", 5)]
	[InlineData(true, true, null, "200 OK", "{\"result\":null}", false, "No Video", 5)]
	[InlineData(true, true, null, "200 OK", "{\"result\":{\"errorString\":\"Receipt refused\"}}", false, "Receipt refused|No Video", 5)]
	[InlineData(true, true, null, "200 OK", INVALID, true, "Thanks for watching!\\nReward: 1", 6)]
	public void APurchaseResultGivesItsDialogs(bool iOnline, bool iPaid, string iConsumeError, string iStatus, string iAnswer, bool iVideo, string iDialogs, int iCoins)
	{
		using (GameSession lGame = NewGame())
		using (Network lNet = iOnline ? new Network(iAnswer) : null) {
			if (lNet != null) {
				lNet.Status = iStatus;
			}
			ToMainMenu(lGame);
			lGame.Run("tap GUI/MainMenu/PlusButton", "tap GUI/ShopMenu/CoinTouchScreen");
			if (iPaid) {
				GoogleIAB.QueuePaidPurchase("GPA.0002");
			}
			if (iConsumeError != null) {
				GoogleIAB.QueueConsumeFailure(iConsumeError);
			}
			if (iVideo) {
				AdstirVideoReward.FillNext();
			}
			lGame.Run("tap GUI/ItemBuyWindow/ShopItem1");
			// RemoveEmptyEntries makes an empty iDialogs wait for no dialog at all.
			foreach (string lDialog in iDialogs.Split('|', StringSplitOptions.RemoveEmptyEntries)) {
				Until(lGame, () => lGame.Run("screen").Contains(lDialog));
				// Each dialog is read after five frames and closed with OK, so the next one can
				// open.
				Assert.Contains(lDialog, lGame.Run("wait 5", "screen", "tap GUI/CommonDialog/OKButton"));
			}
			// Once all dialogs are closed, only the shop menu may be open.
			Assert.StartsWith("open: ShopMenu\n", lGame.Run("screen"));
			Assert.Equal(iCoins, GameData.GetCoin());
			// An unsaved Coin key reads as 5, so rows that add nothing pass whether or not a save
			// was made.
			Assert.Equal(iCoins, PlayerPrefs.GetInt("Coin", 5));
		}
	}

	private const string COUNTER = "GUI/MainMenu/coinCountUpControlObject/coinCounterPrefab(Clone)/";

	// J24: the main menu's video offer watched: BP given, saved, shown and counted.
	[Fact]
	public void AWatchedVideoGivesBPAndTheNextWaits()
	{
		using (GameSession lGame = NewGame()) {
			ToMainMenu(lGame);
			AdstirVideoReward.FillNext();
			string lScreen = lGame.Run("tap " + COUNTER + "MovieAdButton", "screen");

			// The "\\n" is a backslash and an n in the dialog's text, not a line break, so the
			// screen shows it as those two characters.
			Assert.Contains("GUI/CommonDialog/descText: Thanks for watching!\\nReward: 5\n", lScreen);
			Assert.Contains("GUI/MainMenu/CoinStatus/BPBg/Text: 005\n", lScreen);
			Assert.Equal(5, PlayerPrefs.GetInt("BP"));
			Assert.Equal(1, PlayerPrefs.GetInt("MovieAdShowCount"));
		}
	}

	// J24: the daily limit and the interval (kept as the limit manager keeps them), a skipped video and no fill.
	[Theory]
	[InlineData(0, 10, -1, true, false, "You can watch 10 videos a day.", 0, 10)]
	[InlineData(-1, 10, -1, true, false, "Reward: 5", 5, 1)]
	[InlineData(0, 1, 10, true, false, "You can watch a video every 30 seconds.", 0, 1)]
	[InlineData(0, 1, 31, true, false, "Reward: 5", 5, 2)]
	[InlineData(0, 1, -1, true, true, "open: ShopMenu\n", 0, 1)]
	[InlineData(0, 0, -1, false, false, "No video is available now.", 0, 0)]
	public void TheVideoLimitsRefuseWithTheirMessages(int iShowDay, int iShowCount, int iSecondsSinceLast, bool iFill, bool iSkip, string iMessage, int iBP, int iCount)
	{
		using (GameSession lGame = NewGame()) {
			DateTime lNow = DateTime.UtcNow;
			// The day is kept as an int of the form yyyyMMdd. 0 is today and -1 yesterday, so a
			// count of 10 blocks only today.
			PlayerPrefs.SetInt("MovieAdShowDay", int.Parse(lNow.AddDays(iShowDay).ToString("yyyyMMdd")));
			PlayerPrefs.SetInt("MovieAdShowCount", iShowCount);
			if (iSecondsSinceLast >= 0) {
				// 10 seconds ago falls inside the 30-second interval and is refused; 31 is
				// allowed.
				PlayerPrefs.SetString("MovieAdLastShowTime", lNow.AddSeconds(-iSecondsSinceLast).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'"));
			}
			if (iFill) {
				AdstirVideoReward.FillNext();
			}
			if (iSkip) {
				// Cancelled after the fill, the video gives no BP and leaves the count at 1.
				AdstirVideoReward.CancelNext();
			}
			ToMainMenu(lGame);
			string lScreen = lGame.Run("tap GUI/MainMenu/PlusButton", "tap GUI/ShopMenu/AdTouchScreen", "screen");

			Assert.Contains(iMessage, lScreen);
			Assert.Contains("GUI/ShopMenu/bpNumText: " + iBP.ToString("000") + "\n", lScreen);
			Assert.Equal(iBP, PlayerPrefs.GetInt("BP"));
			Assert.Equal(iCount, PlayerPrefs.GetInt("MovieAdShowCount"));
		}
	}

	// The slot's draw fixed at iValue (of 100) for the body, then a random one again.
	private static void Draw(int iValue, Action iBody)
	{
		FieldInfo lRandom = typeof(SimpleSlot).GetField("cRandom", BindingFlags.NonPublic | BindingFlags.Static);
		lRandom.SetValue(null, new FixedDraw(iValue));
		try {
			iBody();
		} finally {
			// The random draw is put back in finally, so a failed body never leaves later tests
			// drawing a fixed value.
			lRandom.SetValue(null, new System.Random());
		}
	}

	private sealed class FixedDraw : System.Random
	{
		private readonly int mValue;

		public FixedDraw(int iValue)
		{
			mValue = iValue;
		}

		/// <summary>
		/// Only Next(int) is overridden, and it returns iValue whatever the bound, so iValue has to
		/// stay below the bound of 100 or the draw falls outside every band.
		/// </summary>
		public override int Next(int iMaxValue)
		{
			return mValue;
		}
	}

	// J26: the gacha: not enough BP, then its video's BP; the BP spent, the reels stop on the prize drawn, the prize
	// added and saved; OK back to the main menu.
	[Fact]
	public void TheGachaSpendsBPAndTheReelsStopOnThePrize()
	{
		using (GameSession lGame = NewGame()) {
			PlayerPrefs.SetInt("BP", 5);
			PlayerPrefs.SetInt("DailyPresent", 0);
			PlayerPrefs.SetString("BootServerTime", DateTime.UtcNow.ToString());
			ToMainMenu(lGame);
			string lScreen = lGame.Run("tap GUI/MainMenu/ShopButton", "tap GUI/GachaMenu/OKButton", "screen");
			Assert.Contains("GUI/CommonDialog/descText: Not enough BP.\n", lScreen);
			AdstirVideoReward.FillNext();
			lScreen = lGame.Run("tap GUI/CommonDialog/OKButton", "tap GUI/GachaMenu/MovieAdButton", "tap GUI/CommonDialog/OKButton", "screen");
			// 5 BP plus the video's 5 makes 10, and one turn spends all 10.
			Assert.Contains("GUI/GachaMenu/bpText: BP: 10 -> 0\n", lScreen);

			// A draw of 0 is a Drop in both modes.
			Draw(0, () => lGame.Run("tap GUI/GachaMenu/OKButton"));
			Assert.Equal(0, PlayerPrefs.GetInt("BP"));
			// 240 frames let the reels come to a stop before the screen is read.
			lScreen = lGame.Run("wait 240", "screen");
			Menu_SlotWindow lSlot = (Menu_SlotWindow)GUIManager.GetMenu("SlotWindow");
			Assert.All(lSlot.SlotSets, s => Assert.True(s.Drop.activeSelf && !s.Coin.activeSelf && !s.Boost.activeSelf && !s.BP.activeSelf));
			Assert.Contains("GUI/SlotWindow/descText: You got a Drop!\n", lScreen);
			Assert.Equal(1, PlayerPrefs.GetInt("Drop"));
			Assert.StartsWith("open: MainMenu\n", lGame.Run("tap GUI/SlotWindow/OKButton", "screen"));
		}
	}

	// J26: the bands of the draw, at their edges: after a battle Drop 1, Boost 16, Coin 16, BP the rest; the gacha Drop 2, Boost 13, Coin 85.
	[Theory]
	[InlineData(SimpleSlot.ModeInfo.BattleAfter, 0, SimpleSlot.ItemTypeInfo.Drop)]
	[InlineData(SimpleSlot.ModeInfo.BattleAfter, 1, SimpleSlot.ItemTypeInfo.Boost)]
	[InlineData(SimpleSlot.ModeInfo.BattleAfter, 16, SimpleSlot.ItemTypeInfo.Boost)]
	[InlineData(SimpleSlot.ModeInfo.BattleAfter, 17, SimpleSlot.ItemTypeInfo.Coin)]
	[InlineData(SimpleSlot.ModeInfo.BattleAfter, 32, SimpleSlot.ItemTypeInfo.Coin)]
	[InlineData(SimpleSlot.ModeInfo.BattleAfter, 33, SimpleSlot.ItemTypeInfo.BP)]
	[InlineData(SimpleSlot.ModeInfo.MainSlot, 1, SimpleSlot.ItemTypeInfo.Drop)]
	[InlineData(SimpleSlot.ModeInfo.MainSlot, 2, SimpleSlot.ItemTypeInfo.Boost)]
	[InlineData(SimpleSlot.ModeInfo.MainSlot, 14, SimpleSlot.ItemTypeInfo.Boost)]
	[InlineData(SimpleSlot.ModeInfo.MainSlot, 15, SimpleSlot.ItemTypeInfo.Coin)]
	[InlineData(SimpleSlot.ModeInfo.MainSlot, 99, SimpleSlot.ItemTypeInfo.Coin)]
	public void TheSlotDrawsFromItsBands(SimpleSlot.ModeInfo iMode, int iDraw, SimpleSlot.ItemTypeInfo iPrize)
	{
		// CurrentMode is static and is set before the slot is made. The bands are BattleAfter:
		// Drop 0, Boost 1–16, Coin 17–32, BP 33–99. MainSlot: Drop 0–1, Boost 2–14, Coin 15–99.
		SimpleSlot.CurrentMode = iMode;
		Draw(iDraw, () => Assert.Equal(iPrize, new SimpleSlot().Reward));
	}

	// J27: on a new UTC day the gacha gives the present: a boost (a drop every fifth) and BP, saved, once a day.
	[Fact]
	public void ANewDayGivesThePresentOnce()
	{
		using (GameSession lGame = NewGame()) {
			PlayerPrefs.SetString("BootServerTime", DateTime.UtcNow.AddDays(-1).ToString());
			PlayerPrefs.SetInt("DailyPresent", 0);
			// Counts of 0 and 5 have given a drop and counts of 2 and 3 a boost, so this fourth
			// present is a boost.
			PlayerPrefs.SetInt("DailyPresentsGivien", 3);
			ToMainMenu(lGame);
			string lScreen = lGame.Run("tap GUI/MainMenu/ShopButton", "screen");

			Assert.StartsWith("open: GachaMenu, DailyPresentWindow\n", lScreen);
			Assert.Contains("GUI/DailyPresentWindow/GetDesc2Text: You got a Booster!\n", lScreen);
			Assert.Contains("GUI/DailyPresentWindow/GetDesc3Text: And 10 BP!\n", lScreen);
			lScreen = lGame.Run("tap GUI/DailyPresentWindow/ButtonReceive", "screen");
			Assert.Contains("GUI/GachaMenu/bpText: BP: 10 -> 0\n", lScreen);
			// The given count goes from 3 to 4, and DailyPresent stays 0 after it is received.
			Assert.Equal(new[] { 1, 10, 4, 0 }, new[] { PlayerPrefs.GetInt("Boost"), PlayerPrefs.GetInt("BP"), PlayerPrefs.GetInt("DailyPresentsGivien"), PlayerPrefs.GetInt("DailyPresent") });

			// A second opening on the same day shows no present window.
			Assert.StartsWith("open: GachaMenu\n", lGame.Run("tap GUI/GachaMenu/CloseButton", "tap GUI/MainMenu/ShopButton", "screen"));
		}
	}

	// J27: the day change by server time, the every-fifth drop and the first and no-connection forms of the text.
	[Theory]
	[InlineData(-1, -1, 0, true, "Welcome! Here is a present.", "Drop")]
	[InlineData(0, 0, 0, true, null, null)]
	[InlineData(0, 1, 2, true, "Daily present!", "Boost")]
	[InlineData(1, 0, 5, true, "Daily present!", "Drop")]
	[InlineData(-1, -1, 0, false, "Daily present!", "Drop")]
	[InlineData(1, 0, 2, false, null, null)]
	public void ThePresentFollowsTheServerDay(int iBootDaysAgo, int iFlag, int iGiven, bool iServerTime, string iText, string iItem)
	{
		using (GameSession lGame = NewGame()) {
			// -1 leaves BootServerTime unset, which gives the welcome form of the text.
			if (iBootDaysAgo >= 0) {
				PlayerPrefs.SetString("BootServerTime", DateTime.UtcNow.AddDays(-iBootDaysAgo).ToString());
			}
			if (iFlag >= 0) {
				// Flag 1 gives a present on the same day as the boot; flag 0 on that day gives
				// none.
				PlayerPrefs.SetInt("DailyPresent", iFlag);
			}
			PlayerPrefs.SetInt("DailyPresentsGivien", iGiven);
			if (!iServerTime) {
				NoServerTime();
			}
			ToMainMenu(lGame);
			string lScreen = lGame.Run("tap GUI/MainMenu/ShopButton", "screen", "tap GUI/DailyPresentWindow/ButtonReceive");

			Assert.Equal(iText != null, lScreen.StartsWith("open: GachaMenu, DailyPresentWindow\n"));
			if (iText != null) {
				Assert.Contains("GUI/DailyPresentWindow/GetDesc1Text: " + iText + "\n", lScreen);
				Assert.Equal(1, PlayerPrefs.GetInt(iItem));
				Assert.Equal(10, PlayerPrefs.GetInt("BP"));
			}
		}
	}

	// J28: below five a coin comes back per half hour of server time, saved, and the countdown keeps what was left over.
	[Fact]
	public void ACoinComesBackPerHalfHour()
	{
		using (GameSession lGame = NewGame()) {
			PlayerPrefs.SetInt("Coin", 3);
			// 35 minutes at 3 coins gives one coin, and 5 minutes carry over. The next coin is
			// then 25:00 away and CoinUpDate sits 5 minutes back.
			PlayerPrefs.SetString("CoinUpDate", DateTime.UtcNow.AddMinutes(-35).ToString());
			ToMainMenu(lGame);
			Until(lGame, () => GameData.GetCoin() == 4);

			string lScreen = lGame.Run("wait 10", "screen");
			// Both 25:0x and 24:5x are accepted because a second may pass before the screen is
			// read.
			Assert.Matches("coinCounterText: Next coin in \\[#2f0202\\](25:0|24:5)\\d\n", lScreen);
			Assert.Contains("GUI/MainMenu/CoinStatus/CoinBg/Text: 004\n", lScreen);
			Assert.Equal(4, PlayerPrefs.GetInt("Coin"));
			Assert.InRange((DateTime.UtcNow - DateTime.Parse(PlayerPrefs.GetString("CoinUpDate"))).TotalMinutes, 4.9, 5.1);
		}
	}

	// J28: five coins kept for hours, then one spent on a stage: it comes back half an hour after the spending.
	[Fact]
	public void ACoinSpentAfterHoursAtFiveComesBackInHalfAnHour()
	{
		using (GameSession lGame = NewGame()) {
			PlayerPrefs.SetInt("Coin", 5);
			// Ten hours at five coins give nothing to count. The half hour starts only when a coin
			// is spent.
			PlayerPrefs.SetString("CoinUpDate", DateTime.UtcNow.AddHours(-10).ToString());
			ToMainMenu(lGame);
			StartStage(lGame, "OKButtonCoin");
			lGame.Run("tap " + HUD + "PauseButton", "tap GUI/PauseMenu/GiveUpButton", "tap GUI/AlertWindow/OKButton");
			Until(lGame, () => lGame.Run("screen").Contains("coinCounterText: "));

			Assert.Matches("coinCounterText: Next coin in \\[#2f0202\\](30:0|29:5)\\d\n", lGame.Run("screen"));
			Assert.Equal(4, GameData.GetCoin());
		}
	}

	// J28: the countdown, coins added up to five, the first start of the count, no server time, and the video offer at five.
	[Theory]
	[InlineData(3, 605, true, 3, "Next coin in \\[#2f0202\\]19:5\\d")]
	[InlineData(1, 3900, true, 3, "Next coin in \\[#2f0202\\](25:0|24:5)\\d")]
	[InlineData(3, 3900, true, 5, "Watch a video!")]
	[InlineData(3, -1, true, 3, "Next coin in \\[#2f0202\\](30:0|29:5)\\d")]
	[InlineData(3, 3900, false, 3, "Offline")]
	[InlineData(5, 36000, true, 5, "Watch a video!")]
	public void CoinsComeBackUpToFive(int iCoins, int iSecondsAgo, bool iServerTime, int iNowCoins, string iCounter)
	{
		using (GameSession lGame = NewGame()) {
			PlayerPrefs.SetInt("Coin", iCoins);
			if (iSecondsAgo >= 0) {
				// 605 s leaves 30:00 − 10:05 = 19:55. 3900 s (65 min) adds two coins with 5 min
				// over, capped at five. -1 leaves no CoinUpDate, so the count starts at 30:00.
				PlayerPrefs.SetString("CoinUpDate", DateTime.UtcNow.AddSeconds(-iSecondsAgo).ToString());
			}
			if (!iServerTime) {
				NoServerTime();
			}
			ToMainMenu(lGame);
			Until(lGame, () => GameData.GetCoin() == iNowCoins && lGame.Run("screen").Contains("coinCounterText: "));

			Assert.Matches("coinCounterText: " + iCounter + "\n", lGame.Run("wait 10", "screen"));
			Assert.Equal(iNowCoins, GameData.GetCoin());
		}
	}

	// J29: events kept while offline are posted, twenty lines a batch, when online; a failed post keeps them for the next.
	[Fact]
	public void TheEventsArePostedInBatchesWhenOnline()
	{
		using (GameSession lGame = NewGame()) {
			ToMainMenu(lGame);
			for (int i = 0; i < 25; i++) {
				EL_Singleton<AnalyticsManager>.GetInstance().TrackEvent("Test", "Event" + i);
			}
			using (Network lNet = new Network()) {
				lNet.Status = "503 Service Unavailable";
				lGame.Run("tap GUI/MainMenu/PlusButton", "tap GUI/ShopMenu/BackButton");
				Until(lGame, () => lNet.Find("google-analytics.com/batch").Count == 1);
				lNet.Status = "200 OK";
				// the main menu sends at each opening (not while a post is on its way)
				Until(lGame, () => {
					// Each opening of the main menu sends one batch, so the menu is reopened until
					// three posts are seen.
					lGame.Run("tap GUI/MainMenu/PlusButton", "tap GUI/ShopMenu/BackButton");
					return lNet.Find("google-analytics.com/batch").Count == 3;
				});

				List<string> lPosts = lNet.Find("POST http://www.google-analytics.com/batch ");
				Assert.Equal(3, lPosts.Count);
				// The failed 503 post is sent again unchanged: its batch was kept and not dropped.
				Assert.Equal(lPosts[0], lPosts[1]);
				// The first line is cut off at its first "\n", and the rest is split at CRLF into
				// one line per event.
				string[] lLines = lPosts[1].Split('\n', 2)[1].Split("\r\n", StringSplitOptions.RemoveEmptyEntries);
				// 25 tracked events plus the session start come to 26 lines: 20 in the first batch
				// and the rest in the third, which ends with Event24.
				Assert.Equal(20, lLines.Length);
				Assert.StartsWith("v=1&tid=UA-00000000-0&an=jp.brarovik.fightingidnx&", lLines[0]);
				Assert.EndsWith("&t=event&ec=Session&ea=start&sc=start", lLines[0]);
				Assert.Contains("&t=event&ec=Test&ea=Event24&el=&ev=0\r\n", lPosts[2]);
			}
		}
	}

	// J30: the title's Facebook button: the bonus dialog, then the sign-in: logged in, the bonus once, saved; then a share.
	[Fact]
	public void AFacebookLoginGivesItsBonusOnce()
	{
		using (GameSession lGame = NewGame())
		using (Network lNet = new Network()) {
			FacebookSDKManager.StandInLoggedIn = true;
			try {
				string lScreen = lGame.Run("wait 30", "tap GUI/StartMenu/FacebookButton", "screen");
				Assert.Contains("GUI/CommonDialog/descText: Log in with Facebook to get 3 coins!\n", lScreen);
				lScreen = lGame.Run("tap GUI/CommonDialog/OKButton", "screen");
				Assert.Contains("GUI/StartMenu/FacebookBalloon/Text: Share the game with friends!\n", lScreen);
				// 5 coins plus the 3-coin bonus make 8.
				Assert.Equal(new[] { 8, 1 }, new[] { PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("FIRST_FACEBOOK_LOGIN") });

				lScreen = lGame.Run("tap GUI/StartMenu/FacebookButton", "screen");
				Assert.StartsWith("open: StartMenu\n", lScreen);
				Assert.DoesNotContain("FacebookBalloon", lScreen);
				// The second tap shares instead, and the coins stay at 8.
				Assert.Equal(new[] { 8, 1 }, new[] { PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("FIRST_FACEBOOK_POST_NEWS") });
			} finally {
				FacebookSDKManager.StandInLoggedIn = false;
			}
		}
	}

	// J30: not logged in, and the news page's messages (each closes the page): a link, a login, a share.
	[Fact]
	public void TheFacebookButtonAndTheNewsPageMessages()
	{
		using (GameSession lGame = NewGame())
		using (Network lNet = new Network()) {
			lGame.Run("wait 30", "tap GUI/StartMenu/FacebookButton", "tap GUI/CommonDialog/OKButton");
			// Not logged in, no bonus is given and no coin key is saved.
			Assert.Equal(new[] { 5, 0 }, new[] { PlayerPrefs.GetInt("Coin", 5), PlayerPrefs.GetInt("FIRST_FACEBOOK_LOGIN") });

			string lLog = GameSession.Log(() => Page(lGame, "openurl,http://news.game.example/page"));
			Assert.Contains("OpenURL: http://news.game.example/page\n", lLog);
			FacebookSDKManager.StandInLoggedIn = true;
			try {
				Page(lGame, "facebook");
				Assert.Equal(new[] { 8, 1 }, new[] { PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("FIRST_FACEBOOK_LOGIN") });
				Page(lGame, "sharefacebook");
				Assert.Equal(new[] { 8, 1 }, new[] { PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("FIRST_FACEBOOK_POST_NEWS") });
			} finally {
				FacebookSDKManager.StandInLoggedIn = false;
			}
		}
	}

	// The title's news page sends the message, which closes it.
	private static void Page(GameSession iGame, string iMessage)
	{
		Assert.StartsWith("open: StartMenu, WebViewDialog\n", iGame.Run("tap GUI/StartMenu/NewsButton", "screen"));
		GameObject.Find("WebView").GetComponent<WebViewObject>().SendPageMessage(iMessage);
		Assert.StartsWith("open: StartMenu\n", iGame.Run("wait 5", "screen"));
	}

	private const string HUD = "MenuManager/GameInfo/GameInfo/";

	// From the main menu: the first stage paid with the button given, and its fight started.
	private static GameSystem StartStage(GameSession iGame, string iPay)
	{
		iGame.Run("tap GUI/MainMenu/MissionButton", "tap GUI/MissionSelectMenu/MissionControlContainer/MissionButtonContainer/missionButtonPrefab(Clone)");
		iGame.Run("tap GUI/UseCoinFortBattleWindow/" + iPay, "wait 10", "tap GUI/BattleStartWindow2/ScreenTapButton");
		return NextFight(iGame);
	}

	private static GameSystem NextFight(GameSession iGame)
	{
		GameSystem lSystem = EL_Singleton<GameSystem>.GetInstance();
		// Waits up to 400 frames for GetMode() to reach 1, the mode EndStage fights in.
		for (int i = 0; i < 400 && lSystem.GetMode() != 1; i++) {
			iGame.Run("wait 1");
		}
		return lSystem;
	}

	// The first stage's two fights, won by touches on the rival with the debug menu's super power, or lost by
	// the pause button with its damage-self.
	private static void EndStage(GameSession iGame, bool iWin)
	{
		GameData lData = EL_Singleton<GameData>.GetInstance();
		for (int lFight = 0; lFight < 2; lFight++) {
			GameSystem lSystem = NextFight(iGame);
			lData.isSuperPower = iWin;
			lData.isDamageSelf = !iWin;
			for (int i = 0; i < 20 && lSystem.GetMode() == 1; i++) {
				// i % 2 alternates the touches between the rival's first two parts.
				Vector3 lPixel = lSystem.mCamera.WorldToScreenPoint(lSystem.mPlayer2.mParts[i % 2].position);
				iGame.Run(iWin ? string.Format("touch {0:F0} {1:F0}", lPixel.x, lPixel.y) : "tap " + HUD + "PauseButton");
			}
			// The wait ends when the mode returns to 0 or the game pauses.
			for (int i = 0; i < 400 && lSystem.GetMode() != 0 && !lSystem.IsOnPause(); i++) {
				iGame.Run("wait 1");
			}
			iGame.Run("wait 10");
		}
		// Both flags are cleared so later stages fight normally.
		lData.isSuperPower = lData.isDamageSelf = false;
	}

	// J25: the banner on the menus, hidden in a fight, shown while it pauses.
	[Fact]
	public void TheBannerShowsOnMenusAndHidesInAFight()
	{
		using (GameSession lGame = NewGame()) {
			ToMainMenu(lGame);
			AdstirPlugin lBanner = EL_Singleton<AdstirAdManager>.GetInstance().adstirPlugin;
			Assert.True(lBanner.IsShown);
			StartStage(lGame, "OKButtonCoin");
			Assert.False(lBanner.IsShown);
			lGame.Run("tap " + HUD + "PauseButton");
			Assert.True(lBanner.IsShown);
			lGame.Run("tap " + HUD + "PauseButton");
			Assert.False(lBanner.IsShown);
		}
	}

	// J24: the no-coin alert of a lost stage's continue: its video gives a coin.
	[Fact]
	public void TheNoCoinAlertsVideoGivesACoin()
	{
		using (GameSession lGame = NewGame()) {
			PlayerPrefs.SetInt("Coin", 0);
			PlayerPrefs.SetInt("BP", 10);
			ToMainMenu(lGame);
			StartStage(lGame, "OKButtonBP");
			EndStage(lGame, false);
			AdstirVideoReward.FillNext();
			string lScreen = lGame.Run("tap GUI/ContinueWindow/UseButton", "tap GUI/AlertWindow/MovieAdButton", "screen");

			Assert.Contains("GUI/CommonDialog/descText: Thanks for watching!\\nReward: 1\n", lScreen);
			Assert.Equal(1, PlayerPrefs.GetInt("Coin"));
		}
	}

	// J30: the stage clear's Facebook post over its black screen, which a tap closes; its Twitter button is hidden.
	// J26: then the after-battle slot, free.
	[Fact]
	public void TheStageClearPostsToFacebook()
	{
		using (GameSession lGame = NewGame()) {
			ToMainMenu(lGame);
			StartStage(lGame, "OKButtonCoin");
			EndStage(lGame, true);
			lGame.Run("tap GUI/BattleResultWindow/NextButton", "tap GUI/ItemUsedWindow/OKButton");
			FacebookSDKManager.StandInLoggedIn = true;
			try {
				Assert.Contains("not shown: GUI/StageClearWindow/TwitterButton", lGame.Run("tap GUI/StageClearWindow/TwitterButton"));
				string lScreen = lGame.Run("tap GUI/StageClearWindow/FacebookButton", "screen");
				Assert.Contains("GUI/StageClearWindow/fbBackGround/fbtwblackbackground/touchScreenText: Tap to close\n", lScreen);
				// The post is shown in portrait, and the game turns back to landscape once it is
				// closed.
				Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
			} finally {
				FacebookSDKManager.StandInLoggedIn = false;
			}
			lGame.Run("tap GUI/StageClearWindow/fbBackGround/fbtwblackbackground");
			Assert.Equal(ScreenOrientation.Landscape, Screen.orientation);
			Assert.DoesNotContain("fbtwblackbackground", lGame.Run("screen"));
			Assert.StartsWith("open: SlotWindow\n", lGame.Run("tap GUI/StageClearWindow/ScreenTapButton", "screen"));
			Assert.Equal(SimpleSlot.ModeInfo.BattleAfter, SimpleSlot.CurrentMode);
		}
	}

	// J31: the debug menu, only when not a release: coins to the most, no coins, a free slot, all reset.
	[Fact]
	public void TheDebugMenuOutsideARelease()
	{
		using (GameSession lGame = NewGame()) {
			ToMainMenu(lGame);
			Property.release = false;
			try {
				// The main menu is reopened after release is cleared, so its debug button is
				// there.
				lGame.Run("tap GUI/MainMenu/BackMenuButton", "tap GUI/StartMenu/StartButton", "tap GUI/MainMenu/DebugMode/DebugButton", "tap GUI/DebugMenu/AddCoinButton");
				// The 999s are not saved: the saved Coin key still reads as its default of 5.
				Assert.Equal(new[] { 999, 999, 999, 5 }, new[] { GameData.GetCoin(), GameData.GetBoost(), GameData.GetDrop(), PlayerPrefs.GetInt("Coin", 5) });
				lGame.Run("tap GUI/DebugMenu/NoCoinButton");
				Assert.Equal(new[] { 0, 0, 0 }, new[] { PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("Boost"), PlayerPrefs.GetInt("Drop") });

				Draw(0, () => lGame.Run("tap GUI/DebugMenu/TwitterButton"));
				Assert.Contains("GUI/SlotWindow/descText: You got a Drop!\n", lGame.Run("wait 240", "screen"));
				Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("Drop"), PlayerPrefs.GetInt("BP") });

				lGame.Run("tap GUI/SlotWindow/OKButton", "tap GUI/MainMenu/DebugMode/DebugButton", "tap GUI/DebugMenu/AllResetButton");
				// All reset deletes the saved keys, so coins read as the starting 5 again.
				Assert.False(PlayerPrefs.HasKey("Drop") || PlayerPrefs.HasKey("TutorialStatus"));
				Assert.Equal(new[] { 5, 0 }, new[] { GameData.GetCoin(), GameData.GetDrop() });
			} finally {
				Property.release = true;
			}
		}
	}
}
