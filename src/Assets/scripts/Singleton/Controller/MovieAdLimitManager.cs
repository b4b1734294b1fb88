/*	動画広告の視聴制限 (1日の視聴回数と視聴間隔)
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Limits movie ads with three PlayerPrefs keys: a UTC day number, the count for that day, and the
/// last watch time. EnableMovieAd checks the daily cap from ConfigManager first, then the interval.
/// Watched records one view.
/// </summary>
public class MovieAdLimitManager : EL_Singleton<MovieAdLimitManager>
{
	/// <summary>
	/// 視聴できるか. NONE と Success は同じ値 (視聴可)
	/// </summary>
	public enum ErrorCode
	{
		/// <summary>
		/// Because NONE and Success share 0, a check against either means the ad may be shown.
		/// </summary>
		NONE = 0,
		Success = 0,
		ErrorOverLimit,			// 本日の視聴上限
		ErrorInterval,			// 前回の視聴から間もない
	}

	private const string MOVIE_AD_SHOW_DAY = "MovieAdShowDay";			// 視聴回数を数えている日 (UTC, yyyyMMdd の int)
	private const string MOVIE_AD_SHOW_COUNT = "MovieAdShowCount";		// その日の視聴回数
	private const string MOVIE_AD_LAST_SHOW_TIME = "MovieAdLastShowTime";	// 最後に視聴した時刻 (UTC, ISO 8601)

	#region EL_Singleton implementation
	protected override void Initialize()
	{
	}
	#endregion

	/// <summary>
	/// 今、動画広告を視聴できるか
	/// </summary>
	public void EnableMovieAd(Action<ErrorCode> iHandler)
	{
		DateTime now = DateTime.UtcNow;
		ErrorCode code = ErrorCode.NONE;
		int count = getShowCountInDay(now);
		// With a cap of 0, every call returns ErrorOverLimit before the interval is looked at.
		if (count >= EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.MaxShowCountInDay) {
			code = ErrorCode.ErrorOverLimit;
		} else {
			DateTime lastShowTime;
			// If no time is stored or it cannot be parsed, TryParse fails and the interval check
			// is skipped.
			if (getLastShowTime(out lastShowTime) && (now - lastShowTime).TotalSeconds < EL_Singleton<ConfigManager>.GetInstance().Conf.MovieAd.ShowIntervalSec) {
				code = ErrorCode.ErrorInterval;
			}
		}
		Debug.Log("MovieAdLimitManager EnableMovieAd : count = " + count + ", code = " + (int)code);

		if (iHandler != null) {
			iHandler(code);
		}
	}

	/// <summary>
	/// 動画広告を視聴した
	/// </summary>
	public void Watched()
	{
		DateTime now = DateTime.UtcNow;
		// When the stored day differs from today, the count restarts at 1.
		int count = getShowCountInDay(now) + 1;
		PlayerPrefs.SetInt(MOVIE_AD_SHOW_DAY, toDayNumber(now));
		PlayerPrefs.SetInt(MOVIE_AD_SHOW_COUNT, count);
		// The time is written in invariant ISO 8601 form ending in Z, so getLastShowTime parses it
		// back as UTC.
		PlayerPrefs.SetString(MOVIE_AD_LAST_SHOW_TIME, now.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// iNow の日の視聴回数
	/// </summary>
	private int getShowCountInDay(DateTime iNow)
	{
		// A stored day from before today counts as zero views, so the daily count resets at UTC
		// midnight with no cleanup.
		if (PlayerPrefs.GetInt(MOVIE_AD_SHOW_DAY, 0) != toDayNumber(iNow)) {
			return 0;
		}
		return PlayerPrefs.GetInt(MOVIE_AD_SHOW_COUNT, 0);
	}

	private bool getLastShowTime(out DateTime oTime)
	{
		string stored = PlayerPrefs.GetString(MOVIE_AD_LAST_SHOW_TIME, string.Empty);
		return DateTime.TryParse(stored, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out oTime);
	}

	private static int toDayNumber(DateTime iUtc)
	{
		// Packs year, month and day into one decimal int shaped like yyyyMMdd.
		return iUtc.Year * 10000 + iUtc.Month * 100 + iUtc.Day;
	}
}
