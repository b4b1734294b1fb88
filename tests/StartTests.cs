/*
 * Starts a game session, runs "wait 30", then checks the screen dump for the open start menu, its
 * two button texts, and the CLEAR background music.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheTitleOpensWithItsTextsAndPlaysClear()
	{
		using (GameSession lGame = new GameSession()) {
			string lScreen = lGame.Run("wait 30", "screen");

			// Each expected entry ends with "\n", so it only matches a complete line of the dump
			// rather than the start of a longer text.
			Assert.Contains("open: StartMenu\n", lScreen);
			Assert.Contains("GUI/StartMenu/StartButton/Text: Start\n", lScreen);
			Assert.Contains("GUI/StartMenu/OptionButton/Text: Options\n", lScreen);
			Assert.Equal("CLEAR", SoundPool.GetCurrentBGMID());
		}
	}
}
