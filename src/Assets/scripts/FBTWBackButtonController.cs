/*
 * Runs a touch-to-close overlay. init routes the UIButton to OnScreenTouched, sets the prompt text
 * and plays its animation once. A touch or the Escape key restores landscape orientation and
 * destroys the object.
 */
using UnityEngine;

public class FBTWBackButtonController : MonoBehaviour {
	
	public SpriteText	touchScreenText;
	
	public const int		HIDING_Z_POS = -260;
	
	private bool			isFaceBook;
	
	void Start ()
	{
		init();
	}
	
	public void init()
	{
		// ボタン登録
		GetComponent<UIButton>().scriptWithMethodToInvoke = this;
		// The method is looked up by this string, so renaming OnScreenTouched would silently stop
		// touches from closing the overlay.
		GetComponent<UIButton>().methodToInvoke = "OnScreenTouched";
		
		localizeText();
		
		// 点滅アニメーションをOnに
		touchScreenText.GetComponent<Animation>().wrapMode = WrapMode.Once;
		touchScreenText.GetComponent<Animation>().Play ();
	}
		
	private void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			switchBack2LandscapeAndDestroy ();
		}
	}
	
	public void OnScreenTouched ()
	{
		switchBack2LandscapeAndDestroy ();
	}
	
	private void localizeText ()
	{
		touchScreenText.Text = GameString.GetString ("CloseBlackScrnFBTWText");	
	}
	
	public void switchBack2LandscapeAndDestroy ()
	{
		Screen.orientation = ScreenOrientation.Landscape;
		Destroy (gameObject);
	}
}
