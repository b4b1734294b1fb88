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

	private static readonly HashSet<int> spots = new HashSet<int>();
	private static readonly HashSet<int> loaded = new HashSet<int>();
	private static int fills;
	private static int cancels;

	public static void Init(string media, int[] spots)
	{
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
	}

	public static void AndroidResume()
	{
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

	// Stand-in only (tests): forgets queued fills and skips, and loaded videos.
	public static void Reset()
	{
		fills = 0;
		cancels = 0;
		loaded.Clear();
	}

	private static void Call(Action<int> callback, int spot)
	{
		if (callback != null)
		{
			callback(spot);
		}
	}
}
