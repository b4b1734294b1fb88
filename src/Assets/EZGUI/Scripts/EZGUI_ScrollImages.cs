/*
 * Stacks numbered child scroll images vertically and scrolls them together inside a RenderSize
 * window. Setup places each child whose name parses as an integer into the slot of that number and
 * accumulates their total size. SetPosition clamps the shared position and gives each image that
 * position minus the heights of the images before it. A press enables flick scrolling. While
 * nothing is touched, Update eases the position back into range.
 */
using UnityEngine;

[RequireComponent( typeof( EL_FlickScroll ) )]
[RequireComponent( typeof( UIButton ) )]
public class EZGUI_ScrollImages : MonoBehaviour
{
	public	Vector2		RenderSize;
	public	int			MaxImageCount;
	public	float		BackSpeed;

	private EL_FlickScroll		mFlickScroll;
	private UIButton			mUIButton;
	private EZGUI_ScrollImage[]	mImages;
	private int					mImageCount;
	private Vector2				mTotalSize;
	private	Vector2				mPosition;

	//------------------------------------------------------------------------

	public void Setup()
	{
		mImageCount = 0;
		mTotalSize = Vector2.zero;

		foreach ( Transform childTransform in transform )
		{
			EZGUI_ScrollImage childImage = childTransform.GetComponent<EZGUI_ScrollImage>();
			if ( childImage == null )
			{
				continue;
			}

			int index;
			// Children named "0", "1" and so on fill those slots. Any other name is skipped, and
			// each index must be below MaxImageCount.
			if ( int.TryParse( childImage.name, out index ) == false )
			{
				continue;
			}

			childImage.RenderSize = RenderSize;
			childImage.Setup();

			Vector2 size = childImage.GetImageSize();
			if ( size.x > mTotalSize.x )
			{
				mTotalSize.x = size.x;
			}
			// Width is the widest image and height is the sum; images of 100x300 and 80x200 give
			// 100x500.
			mTotalSize.y += size.y;
			mImages[ index ] = childImage;
			++mImageCount;
		}

		SetPosition( Vector2.zero );
	} 

	// トータルのサイズを返す
	public Vector2 GetTotalSize()
	{
		return mTotalSize;
	} 

	// 描画位置の設定
	public void SetPosition( Vector2 iPosition )
	{
		mPosition = iPosition;
		mPosition.x = Mathf.Clamp( mPosition.x, -RenderSize.x, mTotalSize.x );
		mPosition.y = Mathf.Clamp( mPosition.y, -RenderSize.y, mTotalSize.y );

		Vector2 position = mPosition;

		for ( int i = 0; i < mImageCount; ++i )
		{
			mImages[ i ].SetPosition( position );
			// With position.y 350 and a first image 300 high, the second image gets 50.
			position.y -= mImages[ i ].GetImageSize().y;
		}
	} 

	//------------------------------------------------------------------------

	private void OnPressed()
	{
		mFlickScroll.Enable = true;
	} 

	private void OnScroll( float iVelocity )
	{
		mPosition.y += iVelocity;
	} 

	private void Awake()
	{
		mFlickScroll = GetComponent<EL_FlickScroll>();
		mUIButton    = GetComponent<UIButton>();
		// Sized in Awake, so it exists before Start calls Setup.
		mImages      = new EZGUI_ScrollImage[ MaxImageCount ];
		mImageCount  = 0;
		mTotalSize   = Vector2.zero;

		mUIButton.SetSize( RenderSize.x, RenderSize.y );

		// The button calls OnPressed on press, which enables flick scrolling.
		mUIButton.whenToInvoke = POINTER_INFO.INPUT_EVENT.PRESS;
		mUIButton.scriptWithMethodToInvoke = this;
		mUIButton.methodToInvoke = "OnPressed";
	}

	private void Start()
	{
		Setup();
	}

	private void Update()
	{
		EL_InputManager.Touch touch;
		if ( EL_InputManager.GetTouch( out touch ) == false )
		{
			mFlickScroll.Enable = false;

			if ( mPosition.y < 0 )
			{
				// Each frame closes part of the gap: y -40 with BackSpeed 0.2 becomes -32.
				mPosition.y += ( 0 - mPosition.y ) * BackSpeed;
			}
			else if ( mPosition.y > mTotalSize.y - RenderSize.y )
			{
				mPosition.y += ( mTotalSize.y - RenderSize.y - mPosition.y ) * BackSpeed;
			}
		}

		SetPosition( mPosition );
	}
}
