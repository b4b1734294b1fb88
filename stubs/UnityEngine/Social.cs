// Stand-in for the Unity engine (UnityEngine): Social, the platform sign-in and achievements; answers not signed in
// unless Host.SocialAuthenticated is set, and records reported progress in Host.ReportedAchievements.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get { return Host.SocialAuthenticated; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(Host.SocialAuthenticated); }
		}

		static readonly LocalUser s_LocalUser = new LocalUser();

		public static ILocalUser localUser { get { return s_LocalUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Host.ReportedAchievements[achievementID] = progress;
			if (callback != null) callback(Host.SocialAuthenticated);
		}

		public static void ShowAchievementsUI() { Debug.Log("ShowAchievementsUI"); }
	}
}
