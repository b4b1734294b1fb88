/*	UIカメラの表示範囲 (800x480 の基準レイアウトを画面の縦横比に合わせたもの)
 */
using UnityEngine;

public static class DisplaySizeAdjustDefine
{
	private const float BASE_SCREEN_WIDTH = 800f;
	private const float BASE_SCREEN_HEIGHT = 480f;

	/// <summary>
	/// 画面の幅 (ワールド座標). 基準より横長の画面では高さ480のまま横に広げる
	/// </summary>
	public static float CalculatedScreenWidth
	{
		get
		{
			float aspect = (float)Screen.width / (float)Screen.height;
			// The ratio is compared with 800/480 ≈ 1.667. A 1920x1080 screen (aspect ≈ 1.778)
			// takes this branch and gets a width of 480 × 1.778 ≈ 853.
			if (aspect >= BASE_SCREEN_WIDTH / BASE_SCREEN_HEIGHT) {
				return BASE_SCREEN_HEIGHT * aspect;
			}
			return BASE_SCREEN_WIDTH;
		}
	}

	/// <summary>
	/// 画面の高さ (ワールド座標). 基準より縦長の画面では幅800のまま縦に広げる
	/// </summary>
	public static float CalculatedScreenHeight
	{
		get
		{
			float aspect = (float)Screen.width / (float)Screen.height;
			if (aspect >= BASE_SCREEN_WIDTH / BASE_SCREEN_HEIGHT) {
				return BASE_SCREEN_HEIGHT;
			}
			// A narrower screen keeps the width at 800. At 1024x768 (aspect ≈ 1.333) the height is
			// 800 / 1.333 = 600, and CalculatedOrthographic gives 300.
			return BASE_SCREEN_WIDTH / aspect;
		}
	}

	/// <summary>
	/// UIカメラの orthographicSize (画面の高さの半分. 基準では240)
	/// </summary>
	public static float CalculatedOrthographic
	{
		get
		{
			return CalculatedScreenHeight * 0.5f;
		}
	}
}
