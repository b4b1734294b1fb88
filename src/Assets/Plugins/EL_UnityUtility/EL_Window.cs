/*
 * Runs a window through four states: closed, opening, opened and closing. Open and Close set the
 * state, tell the resume object, and start an optional animation clip. Update waits while that
 * clip plays, then moves Opening to Opened (FinishOpen, then OnOpened) or Closing to Closed
 * through EndClose. A close with no clip, no Animation component or an empty clip name ends inside
 * Close itself, while an open without a clip still ends on the next Update. Subclasses hook
 * FinishOpen and FinishClose.
 */
using UnityEngine;

/// <summary>
/// A window that opens and closes with the animation clips it is given,
/// telling its resume object OnOpen / OnOpened / OnClose / OnClosed.
/// </summary>
public class EL_Window : MonoBehaviour
{
	protected const string ANIMATION_SUFFIX_CLOSE = "_Close";

	private enum StateType
	{
		Closed,
		Opening,
		Opened,
		Closing,
	}

	private StateType mState = StateType.Closed;

	private GameObject mResumeObject = null;

	private string mOpenAnimation = null;

	private string mCloseAnimation = null;

	private string mPlayingAnimation = null;

	public void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		mResumeObject = iResumeObject;
		mState = StateType.Opening;
		SendToResumeObject("OnOpen");

		// FinishOpen runs from Update, after the caller's own setup
		mPlayingAnimation = iIsAnimation ? PlayAnimation(mOpenAnimation) : null;
	}

	public virtual void Close(bool iIsAnimation)
	{
		// A closed window ignores Close, so no OnClose or OnClosed is sent for it.
		if (mState == StateType.Closed) {
			return;
		}

		mState = StateType.Closing;
		SendToResumeObject("OnClose");

		mPlayingAnimation = iIsAnimation ? PlayAnimation(mCloseAnimation) : null;
		if (mPlayingAnimation == null) {
			EndClose();
		}
	}

	/// <summary>
	/// The resume object is replaced before closing, so the close messages go to this receiver
	/// rather than to the one passed to Open.
	/// </summary>
	public void Close(GameObject iResumeObject, bool iIsAnimation)
	{
		mResumeObject = iResumeObject;
		Close(iIsAnimation);
	}

	/// <summary>
	/// Open, or opening, or closing.
	/// </summary>
	public bool IsOpen()
	{
		return mState != StateType.Closed;
	}

	/// <summary>
	/// Open and idle: takes input.
	/// </summary>
	public virtual bool IsControl()
	{
		return mState == StateType.Opened;
	}

	public void SetAnimation_Open(string iName)
	{
		mOpenAnimation = iName;
	}

	public void SetAnimation_Close(string iName)
	{
		mCloseAnimation = iName;
	}

	protected virtual void Awake()
	{
		mState = StateType.Closed;
	}

	protected virtual void Update()
	{
		// GetComponent is reached only when a clip name is kept, and PlayAnimation keeps one only
		// when the component exists. Once the clip stops, the pending transition runs.
		if (mPlayingAnimation != null && GetComponent<Animation>().IsPlaying(mPlayingAnimation)) {
			return;
		}
		mPlayingAnimation = null;

		if (mState == StateType.Opening) {
			mState = StateType.Opened;
			FinishOpen();
			SendToResumeObject("OnOpened");
		} else if (mState == StateType.Closing) {
			EndClose();
		}
	}

	protected virtual void FinishOpen()
	{
	}

	protected virtual void FinishClose()
	{
	}

	private void EndClose()
	{
		mState = StateType.Closed;
		FinishClose();
		SendToResumeObject("OnClosed");
	}

	private string PlayAnimation(string iName)
	{
		Animation lAnimation = GetComponent<Animation>();
		// Returning null tells Open and Close that there is nothing to wait for.
		if (lAnimation == null || string.IsNullOrEmpty(iName)) {
			return null;
		}

		lAnimation.Play(iName);
		return iName;
	}

	private void SendToResumeObject(string iMessage)
	{
		if (mResumeObject != null) {
			mResumeObject.SendMessage(iMessage, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
