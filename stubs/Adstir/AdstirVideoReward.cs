// Stand-in for the Adstir ad plugin: AdstirVideoReward, the rewarded video ad. No video is
// fetched or played. A load finds no ad (OnFailToLoad) unless FillNext was called; a loaded video
// shown with Show is watched to the end (OnComplete, OnClose) unless CancelNext was called
// (OnCancel, OnClose). Callbacks run at once, on the caller's thread.
using System;
using System.Collections.Generic;

public class AdstirVideoReward
{
	public static Action<int> OnLoad;
	public static Action<int> OnFailToLoad;
	public static Action<int> OnComplete;
	public static Action<int> OnCancel;
	public static Action<int> OnClose;

	private static string media;
	private static readonly HashSet<int> spots = new HashSet<int>();
	private static readonly HashSet<int> loaded = new HashSet<int>();
	private static int fills;
	private static int cancels;
	private static bool paused;

	// The media id given to Init, and whether the app is paused.
	public static string Media { get { return media; } }
	public static bool IsPaused { get { return paused; } }

	public static void Init(string media, int[] spots)
	{
		AdstirVideoReward.media = media;
		foreach (int spot in spots)
		{
			AdstirVideoReward.spots.Add(spot);
		}
	}

	// Loads a video for a spot given to Init; there is one only if FillNext was called.
	public static void Load(int spot)
	{
		if (spots.Contains(spot) && fills > 0)
		{
			fills--;
			loaded.Add(spot);
			Call(OnLoad, spot);
		}
		else
		{
			Call(OnFailToLoad, spot);
		}
	}

	// Plays the video loaded for the spot; does nothing if none is loaded.
	public static void Show(int spot)
	{
		if (!loaded.Remove(spot))
		{
			return;
		}
		if (cancels > 0)
		{
			cancels--;
			Call(OnCancel, spot);
		}
		else
		{
			Call(OnComplete, spot);
		}
		Call(OnClose, spot);
	}

	public static void AndroidPause()
	{
		paused = true;
	}

	public static void AndroidResume()
	{
		paused = false;
	}

	// Stand-in only (tests): whether a video is loaded for the spot and not yet shown.
	public static bool IsLoaded(int spot)
	{
		return loaded.Contains(spot);
	}

	// Stand-in only (tests): the next Load finds a video.
	public static void FillNext()
	{
		fills++;
	}

	// Stand-in only (tests): the next video shown is skipped by the player instead of watched.
	public static void CancelNext()
	{
		cancels++;
	}

	// Stand-in only (tests): forgets queued fills and skips, loaded videos and the pause.
	public static void Reset()
	{
		fills = 0;
		cancels = 0;
		loaded.Clear();
		paused = false;
	}

	private static void Call(Action<int> callback, int spot)
	{
		if (callback != null)
		{
			callback(spot);
		}
	}
}
