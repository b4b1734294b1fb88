/*
 * Keeps the main-menu coin label and a small coin-counter panel up to date. init writes the coin
 * count, creates the panel once under this object, loads its format string and hides it; it has to
 * run before Update can show the countdown text. Update polls every 0.2 seconds and skips while a
 * button press or reward video is active. It uses nowUpdate so only one asynchronous check runs at
 * a time, and every branch clears it when it finishes. Depending on tutorial state and coin count,
 * the panel shows nothing, a video-ad offer, a refill countdown or a no-network message.
 */
using UnityEngine;
using System;

public class CoinCountUpControl : MonoBehaviour {
	public GameObject		coinCounterPrefab;
	
	/// <summary>
	/// Null until init creates it; every later use checks for null, so Update does nothing visible
	/// with the panel before init.
	/// </summary>
	private CoinCounter	coinCounterObject;
	
	public SpriteText		mainMenuCoinText;

	private string noCoinStringFormat;
	
	/// <summary>
	/// Seconds gathered since the last poll; Update resets it to zero each time a poll runs.
	/// </summary>
	private float limit;

	/// <summary>
	/// True while a coin-state or ad-check request is waiting for its callback, so Update starts no
	/// second request on top of it.
	/// </summary>
	private bool nowUpdate;
	
	public void init ()
	{
		// The "000" format pads to three digits: 7 coins shows "007", while 1234 stays "1234".
		mainMenuCoinText.Text = string.Format ("{0:000}", GameData.GetCoin ());
		
		instantiateNoCoinCounter ();
		
		AssignLocalizeStrings ();
		
		SetVisibleNoCoinCounter (false);
	}
	
	private void instantiateNoCoinCounter ()
	{
		// This guard lets init run more than once and keep reusing the same panel instead of
		// creating another copy.
		if (coinCounterObject == null) {
			GameObject instantiatedObject = (GameObject)Instantiate (coinCounterPrefab);
			coinCounterObject = instantiatedObject.GetComponent<CoinCounter> ();
		
			coinCounterObject.transform.parent = transform;
			coinCounterObject.transform.localPosition = new Vector3 (72f, 04f, -20f);
			coinCounterObject.gameObject.SetActive (false);
		}
	}
	
	private void SetVisibleNoCoinCounter (bool visible)
	{
		if (coinCounterObject != null) {
			coinCounterObject.gameObject.SetActive (visible);
		}
	}
		
	private void Update ()
	{
		// Throttles the poll: at 60 frames per second the deltas reach 0.2 after about 12 frames,
		// and only that frame goes on.
		limit += Time.deltaTime;
		if (limit < 0.2f) {
			return;
		}
		limit = 0f;
		
		if (GUIManager.ButtonFlag)
			return;
		
		if (EL_Singleton<AdstirVideoRewardManager>.GetInstance ().IsActiveMovie) {
			return;
		}
		
		if (!nowUpdate) {
			nowUpdate = true;
			// マップに行くまでは None
			if (GameData.GetTutorialStatus () != GameData.TUTORIALSTATUS_FINISHED) {
				// 何も表示しない
				SetVisibleNoCoinCounter (false);
				// No callback is pending in this branch, so the flag is cleared right away.
				nowUpdate = false;
				
			} else if (GameData.GetCoin () >= CoinState.MAX_COIN) {
				// コイン数更新
				mainMenuCoinText.Text = string.Format ("{0:000}", GameData.GetCoin ());
				// The coin-state callback here is empty; in this branch only the ad-check callback
				// below clears nowUpdate.
				CoinState.getInstance ().update (delegate(bool result, int remaininSec) {});
				
				// 映像広告チェック
				EL_Singleton<MovieAdLimitManager>.GetInstance ().EnableMovieAd (delegate(MovieAdLimitManager.ErrorCode code) {
					if (code == MovieAdLimitManager.ErrorCode.NONE) {
						// 映像広告あり
						if (coinCounterObject != null && coinCounterObject.coinCounterText != null) {
							coinCounterObject.coinCounterText.Text = GameString.GetString ("MovieAdKoinDescTextShort");
							SetVisibleNoCoinCounter (true);
				
							coinCounterObject.MovieAdButtonObj.SetActive (true);
						}
						nowUpdate = false;
					} else {
						// 映像広告なし
						SetVisibleNoCoinCounter (false);
						nowUpdate = false;
					}
				});
				
				// コインなし
			} else {
				
				// 残りコインをチェック
				CoinState.getInstance ().update (delegate(bool result, int remaininSec) {
					// result true means the refill check succeeded, so the count is rewritten
					// before the panel is decided.
					if (result) {
						// コイン取得成功
						
						// 常に　5貯まっていたら、残量枠は表示しない
						if (GameData.GetCoin () >= CoinState.MAX_COIN) {
							// コイン数更新
							mainMenuCoinText.Text = string.Format ("{0:000}", GameData.GetCoin ());
							
							SetVisibleNoCoinCounter (false);
						} else {
							// コイン数更新
							mainMenuCoinText.Text = string.Format ("{0:000}", GameData.GetCoin ());
			
							// 常にコインが貯まってないかチェック
							// 5コイン貯まっていたら、消す
							if (GameData.GetCoin () >= CoinState.MAX_COIN) {
								SetVisibleNoCoinCounter (false);
							} else {
								// 残量あり
								if (remaininSec > 0 && coinCounterObject != null && coinCounterObject.coinCounterText != null) {
									SetVisibleNoCoinCounter (true);
									coinCounterObject.coinCounterText.Text = String.Format (noCoinStringFormat, getTimeString (remaininSec));
									
									EL_Singleton<MovieAdLimitManager>.GetInstance ().EnableMovieAd (delegate(MovieAdLimitManager.ErrorCode code) {
										if (code == MovieAdLimitManager.ErrorCode.NONE) {
											// 映像広告あり
											coinCounterObject.MovieAdButtonObj.SetActive (true);
										} else {
											// 映像広告なし
											coinCounterObject.MovieAdButtonObj.SetActive (false);
										}
									});
								} else {
									SetVisibleNoCoinCounter (false);
								}
							}
						}
					} else {
						// 常に　5
						if (GameData.GetCoin () >= CoinState.MAX_COIN) {
							SetVisibleNoCoinCounter (false);
						} else {
							// ネットができなかった場合、残量枠は出しつづける
							if (coinCounterObject != null && coinCounterObject.coinCounterText != null) {
								coinCounterObject.coinCounterText.Text = GameString.GetString ("NoNetworkShort");
								SetVisibleNoCoinCounter (true);
							}
						}
					}
					// Runs after every outcome of the refill check, so polling resumes on the next
					// 0.2 second tick.
					nowUpdate = false;
				});
			}
		}
	}
	
	/// <summary>
	/// Splits seconds into minutes and seconds: 125 gives 2 and 5, so the text ends "02:05". 6000
	/// gives "100:00" because 00 is only a minimum width. Zero or negative input returns an empty
	/// string.
	/// </summary>
	private string getTimeString (int sec)
	{
		if (sec > 0) {
			int min = sec / 60;
			int newSec = sec % 60;
			
			return string.Format ("[#2f0202]{0:00}:{1:00}", min, newSec);
		} else {
			return string.Empty;
		}
	}
	
	private void AssignLocalizeStrings ()
	{
		noCoinStringFormat = GameString.GetString ("NoCoinCounterText");
	}
}
