// The start: does the host's part of the absent Unity player. It builds the scene, runs frames,
// and reads the player's commands from standard input, one a line; at the end of input it quits.
using System;
using System.IO;
using Ntp;
using UnityEngine;

public static class Program
{
	public static int Main(string[] iArgs)
	{
		string lPrefs = "playerprefs.json";
		for (int i = 0; i < iArgs.Length - 1; i++) {
			if (iArgs[i] == "--prefs") {
				lPrefs = iArgs[i + 1];
			}
		}
		Host.PrefsFile = Path.GetFullPath(lPrefs);

		using (NtpServer lNtp = new NtpServer()) {
			lNtp.Start();
			Scene.Build(lNtp.Port);

			Runner lRunner = new Runner(Console.Out);
			string lLine;
			while ((lLine = Console.ReadLine()) != null && lRunner.Run(lLine)) {
			}
			if (!Host.QuitRequested) {
				Application.Quit();
			}
		}
		return 0;
	}
}
