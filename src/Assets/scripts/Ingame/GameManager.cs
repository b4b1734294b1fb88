/*
 * Holds static frame-rate, time-step and pause state behind static accessors, reset in Initialize
 * when the singleton initialises. UpdateFPS derives the time step as 1/FPS and passes it to
 * EL_FrameAnimation. Pause and UpdateFPS both pass zero instead while paused, so frame animations
 * stop. Pause also forces a garbage collection and unloads unused assets. SoundPause mutes or
 * restores the AudioListener according to a string flag.
 */
using UnityEngine;
using System;

public class GameManager : EL_Singleton<GameManager>
{
	const string STAGE_RESOURCE_PATH_FORMAT = "Stages/Stage_{0:000}";
	const float STAGE_WIN_WAIT_SECONDS = 1.0f;
	const int FPS_SAMPLING_COUNT = 120;

	/// <summary>
	/// Overwritten with FPS_SAMPLING_COUNT in Initialize before the sample buffer is sized.
	/// </summary>
	static int sFpsSamplingCount = 30;

	private static int sFPS;
	private static int sFrameCount;
	private static float sTimeStep;
	private static bool sIsResult;
	private static bool sIsPause;
	private static bool sIsBeginProcess;
	private static bool sIsLose;

	private float mStageWinWaitSeconds;
	private int[] mFPSSamples;
	private int mFPSIndex;
	private int mAverageFPS;

	private bool mAppPause;

	public static GameObject mWeaponObject;

	#region static

	public static int GetFPS()
	{
		return sFPS;
	}

	public static int GetFrameCount()
	{
		return sFrameCount;
	}

	public static float GetTimeStep()
	{
		// Zero while paused; otherwise 1/FPS, for example about 0.0167 at 60 FPS.
		return !sIsPause ? sTimeStep : 0.0f;
	}

	public static float GetTime()
	{
		// Computed in double: 120 frames at 60 FPS gives 2.0 seconds.
		return (float)((double)sFrameCount / sFPS);
	}

	public static bool IsPause()
	{
		return sIsPause;
	}

	public static void BeginStage()
	{
	}

	public static void EndStage()
	{
	}

	public static bool IsResult()
	{
		return sIsResult;
	}

	public static void Pause(bool iIsPause)
	{
		sIsPause = iIsPause;

		// アニメーション系処理のみ一時停止
		EL_FrameAnimation.SetTimeStep(!sIsPause ? sTimeStep : 0.0f);

		// 念のため
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}

	void OnApplicationPause(bool iPause)
	{
		if (iPause)
		{
			// Only ever set to true here.
			mAppPause = true;
		}
	}

    public static void ToWin()
    {
    }

    public static void ToLose()
    {
    }
	#endregion static

	private void OnClosed(Menu iMenu)
	{
	}

	protected override void Initialize()
	{
		sFPS = 0;
		sFrameCount = 0;
		sTimeStep = 0.0f;
		sIsResult = false;
		sIsPause = false;
		sIsBeginProcess = false;
		sIsLose = false;

		mStageWinWaitSeconds = 0.0f;

		// FPS計算用
		sFpsSamplingCount = FPS_SAMPLING_COUNT;
		mFPSSamples = new int[sFpsSamplingCount];
		mFPSIndex = 0;
		mAverageFPS = 0;

		// 初期FPS 60
		UpdateFPS(60);
	}

	void Start()
	{
		Pause(false);

		Application.targetFrameRate = 60;
	}
	private static void UpdateFPS(int iNewFPS)
	{
		sFPS = iNewFPS;
		// For example, 60 gives 1/60, about 0.0167.
		sTimeStep = (float)(1.0 / sFPS);

		EL_FrameAnimation.SetTimeStep(!sIsPause ? sTimeStep : 0.0f);
	}
	void Update()
	{
		return;
	}

	public static void SoundPause(string flag)
	{
		// Only the exact, case-sensitive "true" pauses and mutes; any other value resumes at full
		// volume, and a null flag throws.
		if (flag.Equals("true"))
		{
			AudioListener.pause = true;
			AudioListener.volume = 0;
		}
		else
		{
			AudioListener.pause = false;
			AudioListener.volume = 1;
		}
	}
}
