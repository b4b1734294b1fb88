// Stand-in for the Unity engine (UnityEngine): Host is NOT Unity API. It is the stand-in's hook for the start program
// and the tests: it runs frames (what Unity's player loop does), feeds input, resets the world between tests, and
// exposes the machine-side answers (network reachability, sign-in) and what the game reported (quit, achievements).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		static string s_PrefsFile;

		// Where Resources.Load looks for files (src/Assets/Resources is copied there at build).
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

		// Where PlayerPrefs are kept. Setting it loads the file if it exists, else starts from empty prefs.
		public static string PrefsFile
		{
			get { return s_PrefsFile; }
			set
			{
				s_PrefsFile = value;
				PlayerPrefs.Load(value);
			}
		}

		// Set by Application.Quit.
		public static bool QuitRequested;

		// What Application.internetReachability answers (this machine: not reachable).
		public static NetworkReachability InternetReachability = NetworkReachability.NotReachable;

		// Whether the platform sign-in (Social.localUser) is signed in.
		public static bool SocialAuthenticated;

		// Every Social.ReportProgress call: achievement id -> last progress reported.
		public static Dictionary<string, double> ReportedAchievements = new Dictionary<string, double>();

		// Frames run so far.
		public static int FrameCount { get { return Engine.FrameCount; } }

		// One frame: Start of new scripts, FixedUpdate, Update, coroutines, Invoke, LateUpdate, then the end of frame
		// (animations end, Destroy takes effect). Game time advances 1/30 s.
		public static void Step() { Engine.Step(); }

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++) Engine.Step();
		}

		// Destroys every object without callbacks and clears time, input, prefs, the answers above and the plugin stand-ins.
		public static void Reset()
		{
			Engine.Reset();
			Resources.Reset();
			Animation.Reset();
			Input.Reset();
			Time.timeScale = 1f;
			Random.InitState(0);
			s_PrefsFile = null;
			PlayerPrefs.Load(null);
			QuitRequested = false;
			InternetReachability = NetworkReachability.NotReachable;
			SocialAuthenticated = false;
			ReportedAchievements.Clear();
			// the plugin stand-ins start fresh too: no billing listeners, payments, fills or skips of the world before
			Prime31.GoogleIAB.Reset();
			AdstirVideoReward.Reset();
		}

		// The one touch on the screen for the coming frames, until changed (pixels, origin bottom left).
		public static void SetTouch(Vector2 position, TouchPhase phase) { Input.SetTouch(position, phase); }

		// No finger on the screen (touchCount 0).
		public static void ClearTouch() { Input.ClearTouch(); }

		// Holds or releases a key; GetKeyDown sees the change in the next frame.
		public static void SetKey(KeyCode key, bool held) { Input.SetKey(key, held); }
	}
}
