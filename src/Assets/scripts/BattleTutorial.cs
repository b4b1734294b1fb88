/*
 * Runs a scripted battle tutorial as a state machine: the caller calls Init once, then DoUpdate
 * every frame, and reads back the mode it returns. Each step waits on page1Pressed, which
 * OnPage1Pressed sets. When it is set, the step hides or shows overlay elements and moves to the
 * next MODE_* value, often by incrementing mode, so the constants must stay consecutive. The touch
 * and swipe steps project the opponent's upper or lower part (gs.mPlayer2.mParts[0] or [1]) to the
 * screen every frame and place the range marker, pointer and hint there. Later steps attach the
 * pointer to buttons, show text looked up by GameString key, and end in MODE_PLAY.
 */
using UnityEngine;

public class BattleTutorial : MonoBehaviour {
	public const int MODE_PAGE1 = 0;
	public const int MODE_UP_TOUCH = 1;
	public const int MODE_UP_SWIPE = 2;
	public const int MODE_LOW_TOUCH = 3;
	public const int MODE_LOW_SWIPE = 4;
	public const int MODE_DEFFENCE_EX = 5;
	public const int MODE_DEFFENCE = 6;
	public const int MODE_DEFFENCE2 = 7;
	public const int MODE_SPECIAL_EX = 8;
	public const int MODE_SPECIAL = 9;
	public const int MODE_END = 10;
	public const int MODE_END_2 = 11;
	public const int MODE_PLAY = 12;

	public int WAIT_TIME;

	public Camera mCamera;
	public UIButton mPage1;
	public UIButton mBg;
	public UIButton mRange;
	public UIButton mPointer;
	public UIButton mTap;
	public UIButton mSwipe;
	public UIButton mGuard;
	public UIButton mBS;
	public UIButton mSpe;
	public UIButton mSwipeH;
	public UIButton BSButton;
	public UIButton GButton;
	public UIButton sp;
	public SpriteText mText1;
	public SpriteText mText2;

	/// <summary>
	/// mode holds one of the MODE_* values; cnt counts frames down after a press before a counted
	/// step advances; animCnt drives the sliding pointer in the swipe steps.
	/// </summary>
	private int mode,cnt,animCnt;
	private bool page1Pressed = false;

	private GameSystem gs;
	private Vector3 highPos,lowPos,tmp;

	/// <summary>
	/// Hides every overlay element at load so nothing appears before Init runs.
	/// </summary>
	void Awake () {
		mPage1.gameObject.SetActiveRecursively (false);
		mBg.gameObject.SetActiveRecursively (false);
		mRange.gameObject.SetActiveRecursively (false);
		mPointer.gameObject.SetActiveRecursively (false);
		mTap.gameObject.SetActiveRecursively (false);
		mSwipe.gameObject.SetActiveRecursively (false);
		mGuard.gameObject.SetActiveRecursively (false);
		mBS.gameObject.SetActiveRecursively (false);
		mSpe.gameObject.SetActiveRecursively (false);
		mSwipeH.gameObject.SetActiveRecursively (false);
	}

	/// <summary>
	/// Shows page one with its background, resets mode and the press flag, hides the step elements
	/// and caches GameSystem; it must run before DoUpdate, whose touch and swipe steps read gs.
	/// </summary>
	public void Init(){
		mPage1.gameObject.SetActiveRecursively (true);
		mBg.gameObject.SetActiveRecursively (true);
		mode = MODE_PAGE1;
		page1Pressed = false;
		mRange.gameObject.SetActiveRecursively (false);
		mPointer.gameObject.SetActiveRecursively (false);
		mTap.gameObject.SetActiveRecursively (false);
		mSwipe.gameObject.SetActiveRecursively (false);
		mText1.gameObject.SetActiveRecursively (false);
		mText2.gameObject.SetActiveRecursively (false);
		mSwipeH.gameObject.SetActiveRecursively (false);

		gs = EL_Singleton<GameSystem>.GetInstance ();
	}
	
	/// <summary>
	/// Advances at most one step per call and returns the resulting mode; once MODE_PLAY is reached
	/// no case matches, so every later call just returns MODE_PLAY.
	/// </summary>
	public int DoUpdate(){
		switch (mode) {
		case MODE_PAGE1:
			if(page1Pressed){
				mode++;
				page1Pressed = false;
				mPage1.gameObject.SetActiveRecursively (false);
				mBg.gameObject.SetActiveRecursively (false);
				cnt = WAIT_TIME;

				mRange.gameObject.SetActiveRecursively (true);
				mPointer.gameObject.SetActiveRecursively (true);
				mTap.gameObject.SetActiveRecursively (true);

				// This value sets the upper-touch step's delay: after a press, cnt falls from 15
				// and the step advances when it reaches -1, 16 frames later.
				cnt=15;
			}
			break;
		case MODE_UP_TOUCH:
			// Flattens the upper part's position to z 0, moves from mCamera's position towards it
			// by at most 0.8 units, projects the result through gs.mCamera and shifts it so the
			// screen centre becomes the origin.
			highPos=gs.mPlayer2.mParts[0].transform.position;
			highPos = new Vector3(highPos.x,highPos.y,0);
			highPos = Vector3.MoveTowards(mCamera.transform.position,highPos,0.8f);
			tmp = gs.mCamera.WorldToScreenPoint(highPos);
			tmp -= Vector3.right * (Screen.width/2);
			tmp -= Vector3.up * (Screen.height/2);
			// adjustRange takes and returns a Vector2, so z is dropped here and tmp.z becomes 0,
			// which puts the pointer and hint at z -10. Example: on a 1600x960 screen a point at
			// pixel (1200,700) becomes (400,220) after centring and (200,110) in 800x480 layout
			// units.
			tmp = adjustRange(tmp);
			mRange.transform.localPosition = tmp;
			mPointer.transform.localPosition = new Vector3(tmp.x+50,tmp.y-30,tmp.z-10);
			mPointer.GetComponent<Animation>().Play();
			mTap.transform.localPosition = new Vector3(tmp.x,tmp.y+60,tmp.z-10);
			// page1Pressed is not cleared until the step advances, so a single press keeps cnt
			// counting down every frame while the elements stay hidden.
			if (page1Pressed) {
				cnt--;
				mRange.gameObject.SetActiveRecursively (false);
				mPointer.gameObject.SetActiveRecursively (false);
				mTap.gameObject.SetActiveRecursively (false);
				if(cnt<0){
					cnt = WAIT_TIME;
					mode++;
					mPointer.GetComponent<Animation>().Stop();

					mRange.gameObject.SetActiveRecursively (true);
					mPointer.gameObject.SetActiveRecursively (true);
					mSwipe.gameObject.SetActiveRecursively (true);
					animCnt=15;
					page1Pressed = false;

					// Gives the upper-swipe step a 45-frame delay after its press.
					cnt=44;
				}
			}
			break;
		case MODE_UP_SWIPE:
			highPos=gs.mPlayer2.mParts[0].transform.position;
			highPos = new Vector3(highPos.x,highPos.y,0);
			highPos = Vector3.MoveTowards(mCamera.transform.position,highPos,0.8f);
			tmp = gs.mCamera.WorldToScreenPoint(highPos);
			tmp -= Vector3.right * (Screen.width/2);
			tmp -= Vector3.up * (Screen.height/2);
			tmp = adjustRange(tmp);
			mRange.transform.localPosition = tmp;
			mPointer.GetComponent<Animation>().Stop();
			// Holds the pointer at unit scale while its animation is stopped; in this step only
			// its position moves, driven by animCnt below.
			mPointer.transform.localScale = Vector3.one;
			mSwipe.transform.localPosition = new Vector3(tmp.x,tmp.y+60,tmp.z-10);

			// Trace from animCnt 15: at values 14 to -14 the pointer slides from tmp.x-140 to
			// tmp.x+140 in steps of 10, at -15 to -25 it holds still, and at -26 the counter
			// resets, so one loop lasts 41 frames.
			animCnt--;
			if(animCnt>-15){
				mPointer.transform.localPosition = new Vector3(tmp.x-animCnt*10,tmp.y-20,tmp.z-10);
			}else if(animCnt<-25){
				animCnt=15;
			}
			if (page1Pressed) {
				cnt--;
				mRange.gameObject.SetActiveRecursively (false);
				mPointer.gameObject.SetActiveRecursively (false);
				mSwipe.gameObject.SetActiveRecursively (false);
				if(cnt<0){
					cnt = WAIT_TIME;
					mode++;
					mPointer.GetComponent<Animation>().Stop();

					mRange.gameObject.SetActiveRecursively (true);
					mPointer.gameObject.SetActiveRecursively (true);
					mTap.gameObject.SetActiveRecursively (true);

					// Moves the elements onto the lower part (mParts[1]) in the same frame as the
					// switch, so they do not appear for a frame at the upper part's spot.
					lowPos=gs.mPlayer2.mParts[1].transform.position;
					tmp = gs.mCamera.WorldToScreenPoint(lowPos);
					tmp -= Vector3.right * (Screen.width/2);
					tmp -= Vector3.up * (Screen.height/2);
					tmp = adjustRange(tmp);
					mTap.gameObject.SetActiveRecursively (true);
					mRange.transform.localPosition = tmp;
					mPointer.transform.localPosition = new Vector3(tmp.x+50,tmp.y-30,tmp.z-10);
					// The animation was stopped above, so it is restarted for the tap
					// demonstration.
					if(!mPointer.GetComponent<Animation>().isPlaying ){
						mPointer.GetComponent<Animation>().Play();
					}

					page1Pressed = false;
					// Lower-touch delay: 24 frames after the press.
					cnt=23;
					lowPos=gs.mPlayer2.mParts[1].transform.position;
					lowPos = new Vector3(lowPos.x,lowPos.y,0);
					lowPos = Vector3.MoveTowards(mCamera.transform.position,lowPos,0.8f);
					
					tmp = gs.mCamera.WorldToScreenPoint(lowPos);
					tmp -= Vector3.right * (Screen.width/2);
					tmp -= Vector3.up * (Screen.height/2);
					tmp = adjustRange(tmp);
					mRange.transform.localPosition = tmp;
					mPointer.transform.localPosition = new Vector3(tmp.x+50,tmp.y-30,tmp.z-10);
					mTap.transform.localPosition = new Vector3(tmp.x,tmp.y+60,tmp.z-10);
				} 
			}
			break;
		case MODE_LOW_TOUCH:

			lowPos=gs.mPlayer2.mParts[1].transform.position;
			lowPos = new Vector3(lowPos.x,lowPos.y,0);
			lowPos = Vector3.MoveTowards(mCamera.transform.position,lowPos,0.8f);
			
			tmp = gs.mCamera.WorldToScreenPoint(lowPos);
			tmp -= Vector3.right * (Screen.width/2);
			tmp -= Vector3.up * (Screen.height/2);
			tmp = adjustRange(tmp);
			mRange.transform.localPosition = tmp;
			mPointer.transform.localPosition = new Vector3(tmp.x+50,tmp.y-30,tmp.z-10);
			mTap.transform.localPosition = new Vector3(tmp.x,tmp.y+60,tmp.z-10);
			if (page1Pressed) {
				cnt--;
				mRange.gameObject.SetActiveRecursively (false);
				mPointer.gameObject.SetActiveRecursively (false);
				mTap.gameObject.SetActiveRecursively (false);
				if(cnt<0){
					cnt = WAIT_TIME;
					mode++;
					mPointer.GetComponent<Animation>().Stop();

					mRange.gameObject.SetActiveRecursively (true);
					mPointer.gameObject.SetActiveRecursively (true);
					mSwipe.gameObject.SetActiveRecursively (true);
					animCnt=15;
					page1Pressed = false;
					// Lower-swipe delay: 35 frames after the press.
					cnt=34;
					lowPos=gs.mPlayer2.mParts[1].transform.position;
					lowPos = new Vector3(lowPos.x,lowPos.y,0);
					lowPos = Vector3.MoveTowards(mCamera.transform.position,lowPos,0.8f);
					
					tmp = gs.mCamera.WorldToScreenPoint(lowPos);
					tmp -= Vector3.right * (Screen.width/2);
					tmp -= Vector3.up * (Screen.height/2);
					tmp = adjustRange(tmp);
					mRange.transform.localPosition = tmp;
					mPointer.GetComponent<Animation>().Stop();
					mPointer.transform.localScale = Vector3.one;
					mSwipe.transform.localPosition = new Vector3(tmp.x,tmp.y+60,tmp.z-10);
				} 
			}
			break;
		case MODE_LOW_SWIPE:
			lowPos=gs.mPlayer2.mParts[1].transform.position;
			lowPos = new Vector3(lowPos.x,lowPos.y,0);
			lowPos = Vector3.MoveTowards(mCamera.transform.position,lowPos,0.8f);
			
			tmp = gs.mCamera.WorldToScreenPoint(lowPos);
			tmp -= Vector3.right * (Screen.width/2);
			tmp -= Vector3.up * (Screen.height/2);
			tmp = adjustRange(tmp);
			mRange.transform.localPosition = tmp;
			mPointer.GetComponent<Animation>().Stop();
			mPointer.transform.localScale = Vector3.one;
			mSwipe.transform.localPosition = new Vector3(tmp.x,tmp.y+60,tmp.z-10);

			animCnt--;
			if(animCnt>-15){
				mPointer.transform.localPosition = new Vector3(tmp.x-animCnt*10,tmp.y-20,tmp.z-10);
			}else if(animCnt<-25){
				animCnt=15;
			}
			if (page1Pressed) {
				cnt--;
				mSwipe.gameObject.SetActiveRecursively (false);
				mPointer.gameObject.SetActiveRecursively (false);
				mRange.gameObject.SetActiveRecursively (false);
				if(cnt<0){
					cnt = WAIT_TIME;
					mode++;
					mPointer.GetComponent<Animation>().Stop();
					page1Pressed = false;
					// Ends the gesture steps: shows the background, the mBS and mGuard panels, and
					// two texts looked up by key and placed at y 80 and -100.
					mBg.gameObject.SetActiveRecursively (true);
					mBS.gameObject.SetActiveRecursively (true);
					mGuard.gameObject.SetActiveRecursively (true);

					mText1.gameObject.SetActiveRecursively (true);
					mText2.gameObject.SetActiveRecursively (true);
					mText1.Text = GameString.GetString("BattleTuto1-1");
					mText1.transform.localPosition=new Vector3(0,80,-10);
					mText2.Text = GameString.GetString("BattleTuto1-3");
					mText2.transform.localPosition=new Vector3(0,-100,-10);
					page1Pressed = false;
				}
			}
			break;
		case MODE_DEFFENCE_EX:
			if (page1Pressed) {
				// Unlike the counted steps, this switch happens on the first frame after the
				// press, with no cnt delay.
				mode = MODE_DEFFENCE;
				cnt = WAIT_TIME;
				mBg.gameObject.SetActiveRecursively (false);
				mBS.gameObject.SetActiveRecursively (false);
				mGuard.gameObject.SetActiveRecursively (false);

				mText1.gameObject.SetActiveRecursively (false);
				mText2.gameObject.SetActiveRecursively (false);
				mPointer.gameObject.SetActiveRecursively (true);
				// Parenting the pointer to BSButton makes the offset (100,10,-10) relative to that
				// button, so the pointer follows the button.
				mPointer.transform.parent = BSButton.gameObject.transform;
				mPointer.transform.localPosition = new Vector3(100,10,-10);
				page1Pressed = false;
			}

			break;
		case MODE_DEFFENCE:

			if (page1Pressed) {
				page1Pressed=false;
				mode=MODE_DEFFENCE2;
				mPointer.gameObject.SetActiveRecursively (true);
				// The same offset is reused under GButton.
				mPointer.transform.parent = GButton.gameObject.transform;
				mPointer.transform.localPosition = new Vector3(100,10,-10);
			}

			break;
		case MODE_DEFFENCE2:
			if (page1Pressed) {
				mode=MODE_SPECIAL_EX;
				// The pointer goes back under this object before it is hidden, so it no longer
				// follows GButton.
				mPointer.transform.parent = this.gameObject.transform;
				mPointer.gameObject.SetActiveRecursively (false);
				mBg.gameObject.SetActiveRecursively (true);
				mSpe.gameObject.SetActiveRecursively (true);
				page1Pressed = false;
				
				mText1.Text = GameString.GetString("BattleTuto2-1");
				mText1.gameObject.SetActiveRecursively (true);
				// mText2 is shown again without a new Text, so it still holds the BattleTuto1-3
				// string set at the end of the lower-swipe step.
				mText2.gameObject.SetActiveRecursively (true);
				mText1.transform.localPosition=new Vector3(0,70,-10);
				
			}

			break;
		case MODE_SPECIAL_EX:
			if (page1Pressed) {
				mode = MODE_SPECIAL;
				mBg.gameObject.SetActiveRecursively (false);
				mSpe.gameObject.SetActiveRecursively (false);
				cnt = WAIT_TIME;
				// Calls AddEx(100) on the local player as the special step begins; the pointer is
				// then placed at the centre of sp and its animation started.
				gs.myPlayer.AddEx (100);
				mText1.gameObject.SetActiveRecursively (false);
				mText2.gameObject.SetActiveRecursively (false);
				page1Pressed = false;
				// Special-step delay: 51 frames after the press.
				cnt=50;
				mPointer.gameObject.SetActiveRecursively (true);
				mPointer.transform.parent = sp.gameObject.transform;
				mPointer.transform.localPosition = new Vector3(0,0,-10);
				if(!mPointer.GetComponent<Animation>().isPlaying ){
					mPointer.GetComponent<Animation>().Play();
				}
			}
			break;
		case MODE_SPECIAL:
			if (page1Pressed) {
				cnt--;
				mPointer.gameObject.SetActiveRecursively (false);
				if(cnt<0){
					mode=MODE_END;
					mBg.gameObject.SetActiveRecursively (true);
					page1Pressed = false;
					mText1.Text = GameString.GetString("BattleTuto3-1");
					mText1.gameObject.SetActiveRecursively (true);
					mText1.transform.localPosition=new Vector3(0,0,-10);
				}
			}
			break;
		case MODE_END:
			if (page1Pressed) {
				mText1.Text = GameString.GetString("BattleTuto3-2");
				// This shift uses position, not localPosition, so the 50 is measured in world
				// units.
				mText1.transform.position+=Vector3.up*50;
				mSwipeH.gameObject.SetActiveRecursively (true);
				mode=MODE_END_2;
				page1Pressed = false;
				mPointer.transform.parent=this.gameObject.transform;
			}
			break;
		case MODE_END_2:
			if (page1Pressed) {
				mBg.gameObject.SetActiveRecursively (false);
				mText1.gameObject.SetActiveRecursively (false);
				mSwipeH.gameObject.SetActiveRecursively (false);
				// MODE_PLAY has no case, so this is the last transition.
				mode=MODE_PLAY;
				page1Pressed = false;
			}
			break;
		}

		return mode;

	}
	/// <summary>
	/// This is the single input every step reads; the flag stays set until the current step clears
	/// it.
	/// </summary>
	public void OnPage1Pressed(){
		page1Pressed = true;
	}
	/// <summary>
	/// Hides the pointer without changing mode.
	/// </summary>
	public void delPointer(){
		mPointer.gameObject.SetActiveRecursively (false);
	}
	public int GetMode(){
		return mode;
	}

	/// <summary>
	/// Rescales a centre-relative pixel offset to an 800x480 layout by dividing x by
	/// Screen.width/800 and y by Screen.height/480. On a 1280x720 screen an offset of (320,150)
	/// becomes (200,100).
	/// </summary>
	Vector2 adjustRange(Vector2 tmp){
		float x = tmp.x/(Screen.width/800f);
		float y = tmp.y/(Screen.height/480f);
		
		tmp.x = x;
		tmp.y = y;
		
		return tmp;
	}
}
