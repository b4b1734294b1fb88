/*
 * Regenerates coins over time, up to MAX_COIN, through a lazily created shared instance. update
 * reads the cached UTC time and, on first use, loads the stored timestamp or seeds it with that
 * time. If coins are at the cap, it moves the timestamp to now and reports 0. Otherwise
 * processHealCoin credits whole elapsed intervals; when RetryNTPAtAddCoin is set, a fresh NTP time
 * is fetched first, but only if the cached time already shows one interval. handler receives a
 * success flag and the seconds until the next coin.
 */
using UnityEngine;
using System;

public class CoinState {
	private static CoinState coinState = null;
	public static CoinState getInstance(){
		if (coinState == null) {
			coinState = new CoinState();
		}
		return coinState;
	}
	/// <summary>
	/// Marks the start of the interval now in progress; it moves only by whole intervals, so
	/// partial progress is kept.
	/// </summary>
	private DateTime lastUpdatedDate;
	private bool init = false;
	
	public const int MAX_COIN = 5;
	
	public void update(Action<bool, int> handler) {
		EL_Singleton<NTPManager>.GetInstance().GetUtcNowFromCache((bool cacheResult, DateTime cacheUtcNow) =>
		{
			if (cacheResult == false) {
				handler(false, 0);
				return;
			} 

			if (init == false) {
				string storedLastUpdateTime = GameData.GetCoinUpDate();
                if (storedLastUpdateTime != null && storedLastUpdateTime != String.Empty)
                {
					lastUpdatedDate = DateTime.Parse(storedLastUpdateTime);
				} 
				else 
				{
					lastUpdatedDate = cacheUtcNow;
					GameData.SetCoinUpDate(lastUpdatedDate.ToString());
					GameData.Save(false);
				}
				init = true;
			}

			if (GameData.GetCoin() >= MAX_COIN) {
				lastUpdatedDate = cacheUtcNow;
				GameData.SetCoinUpDate(lastUpdatedDate.ToString());
				handler(true, 0);
				return;
			}

			if (EL_Singleton<ConfigManager>.GetInstance().Conf.CoinInterval.RetryNTPAtAddCoin == false) {
				processHealCoin(cacheUtcNow, handler);
			} else {
				TimeSpan span = cacheUtcNow - lastUpdatedDate;
				int unit = (int)(span.TotalMilliseconds / EL_Singleton<ConfigManager>.GetInstance().Conf.CoinInterval.CoinUpSpanms);
				if (unit > 0) {
					EL_Singleton<NTPManager>.GetInstance().GetUtcNowFromNTP((bool result, DateTime currentTime) =>
					{
					if (result) {
						processHealCoin(currentTime, handler);
					} else 
					{
						handler(false, 0);
					}
						return;
					});
				} else {
					handler(true, getRemainingSec(cacheUtcNow));
				}
			}

			return;
		});
	}

	/// <summary>
	/// Example with a 600000 ms interval and 25 minutes elapsed: unit is 2, coins go from 2 to 4,
	/// and lastUpdatedDate moves forward 20 minutes, keeping 5 minutes of progress; starting from 4
	/// coins, the total is capped at 5.
	/// </summary>
	void processHealCoin(DateTime currentTime, Action<bool, int> handler) {
		TimeSpan span = currentTime - lastUpdatedDate;
		int unit = (int)(span.TotalMilliseconds / EL_Singleton<ConfigManager>.GetInstance().Conf.CoinInterval.CoinUpSpanms);
		if (unit > 0) {
			if (GameData.GetCoin() + unit >= MAX_COIN) {
				GameData.SetCoin(MAX_COIN);
			} else {
				GameData.AddCoin(unit);
			}

			lastUpdatedDate = lastUpdatedDate.AddMilliseconds((double)unit * EL_Singleton<ConfigManager>.GetInstance().Conf.CoinInterval.CoinUpSpanms);
			GameData.SetCoinUpDate(lastUpdatedDate.ToString());
			GameData.Save(false);
		}

		handler(true, getRemainingSec(currentTime));
	}

	/// <summary>
	/// With a 600000 ms interval and 330000 ms elapsed: (600000-330000)/1000 gives 270 after
	/// truncation, and adding 1 gives 271.
	/// </summary>
	int getRemainingSec(DateTime UtcNow) {
		TimeSpan span = UtcNow - lastUpdatedDate;
		return (int)((EL_Singleton<ConfigManager>.GetInstance().Conf.CoinInterval.CoinUpSpanms - span.TotalMilliseconds) / 1000) + 1;
	}
}
