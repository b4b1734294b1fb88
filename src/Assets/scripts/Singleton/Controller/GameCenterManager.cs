/*	実績 (GameCenter / Google Play Games) のログインと報告
 */
using System;
using UnityEngine;

/// <summary>
/// Wraps Unity's Social API. Login authenticates the local user, CheckAchievement reports the
/// listed achievements that AchievementManager marks completed, and ResetAchievement clears their
/// local records.
/// </summary>
public class GameCenterManager : EL_Singleton<GameCenterManager>
{
	/// <summary>
	/// チェックする実績
	/// </summary>
	private static readonly string[] sAchievementIds = new string[] {
		AchievementDefine.FINISH_TUTORIAL,
		AchievementDefine.STAGE_CLEAR_003,
		AchievementDefine.STAGE_CLEAR_010,
		AchievementDefine.STAGE_CLEAR_030,
		AchievementDefine.STAGE_CLEAR_060,
		AchievementDefine.STAGE_CLEAR_120,
		AchievementDefine.FIRST_USE_BOOST,
		AchievementDefine.FIRST_USE_DROP,
		AchievementDefine.PARTS_010,
		AchievementDefine.PARTS_020,
		AchievementDefine.PARTS_040,
		AchievementDefine.PARTS_080,
		AchievementDefine.PARTS_160,
		AchievementDefine.PARTS_ALL,
		AchievementDefine.WEAPON_005,
		AchievementDefine.WEAPON_010,
		AchievementDefine.WEAPON_020,
		AchievementDefine.WEAPON_040,
		AchievementDefine.WEAPON_080,
		AchievementDefine.WEAPON_ALL,
	};

	/// <summary>
	/// 次にメインメニューを開いたときに実績をチェックする
	/// </summary>
	public bool NeedAchievementCheck { get; set; }

	#region EL_Singleton implementation
	protected override void Initialize()
	{
		NeedAchievementCheck = false;
	}
	#endregion

	/// <summary>
	/// ログイン
	/// </summary>
	/// <param name="iHandler">ログインできたか</param>
	public void Login(Action<bool> iHandler)
	{
		Debug.Log("GameCenterManager Login");
		// The handler is called from Authenticate's callback with its success flag, not directly
		// by Login.
		Social.localUser.Authenticate((bool success) => {
			Debug.Log("GameCenterManager Login : " + success);
			if (iHandler != null) {
				iHandler(success);
			}
		});
	}

	/// <summary>
	/// 実績をチェックしてローカルに記録し、ログイン中なら達成済みの実績を報告する
	/// </summary>
	/// <param name="iHandler">チェックしたらtrue (null可)</param>
	public void CheckAchievement(Action<bool> iHandler)
	{
		AchievementManager manager = EL_Singleton<AchievementManager>.GetInstance();
		// Authentication is read once, before the loop. When it is false, completed achievements
		// are passed over and nothing is reported or queued for later.
		bool authenticated = Social.localUser.authenticated;
		foreach (string id in sAchievementIds) {
			AchievementChecker checker = manager.GetAchievement(id);
			// IDs with no checker and achievements not yet completed are skipped.
			if (checker == null || !checker.IsCompleted()) {
				continue;
			}
			if (authenticated) {
				// The callback logs this per-iteration copy of the ID.
				string reportId = id;
				// 100 is full completion. The report's result is only logged.
				Social.ReportProgress(reportId, 100.0, (bool success) => {
					Debug.Log("GameCenterManager ReportProgress : " + reportId + " => " + success);
				});
			}
		}

		// The handler gets true after every loop, whether or not anything was reported.
		if (iHandler != null) {
			iHandler(true);
		}
	}

	/// <summary>
	/// ローカルの実績記録を消す (デバッグ用)
	/// </summary>
	public void ResetAchievement()
	{
		AchievementManager manager = EL_Singleton<AchievementManager>.GetInstance();
		foreach (string id in sAchievementIds) {
			AchievementChecker checker = manager.GetAchievement(id);
			if (checker != null) {
				// Only the local record is cleared; nothing is sent through Social.
				checker.TurnOffToLocal();
			}
		}
	}
}
