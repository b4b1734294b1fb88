// The scene the start builds, for a test: a fresh world, the loopback SNTP answerer, and the player's commands.
using System;
using System.IO;
using Ntp;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameSession : IDisposable
{
	private readonly NtpServer mNtp = new NtpServer();
	private readonly StringWriter mOut = new StringWriter();
	private readonly Runner mRunner;

	public GameSession(string iPrefsFile = null)
	{
		Host.Reset();
		GUIManager.ButtonFlag = false;
		if (iPrefsFile != null) {
			Host.PrefsFile = iPrefsFile;
		}
		mNtp.Start();
		Scene.Build(mNtp.Port);
		mRunner = new Runner(mOut);
	}

	/// <summary>
	/// Runs the commands and answers what they printed (the game's log lines go to the console).
	/// </summary>
	public string Run(params string[] iCommands)
	{
		mOut.GetStringBuilder().Clear();
		foreach (string lCommand in iCommands) {
			mRunner.Run(lCommand);
		}
		return mOut.ToString();
	}

	public void Dispose()
	{
		mNtp.Dispose();
	}
}
