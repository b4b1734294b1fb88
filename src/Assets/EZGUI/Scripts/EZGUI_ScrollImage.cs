/*
 * Shows a RenderSize window onto a larger image drawn by a UIButton, shrinking the quad and
 * cropping its UVs as the position changes. Setup caches the full size and UVs once, and
 * SetPosition does nothing until it has done so.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class EZGUI_ScrollImage : MonoBehaviour
{
	public Vector2 RenderSize;

	private bool		mIsSetup;
	private UIButton	mButton;
	private Vector2		mImageSize;
	private Rect		mImageUVs;

	//------------------------------------------------------------------------

	public void Setup()
	{
		if ( mIsSetup )
		{
			return;
		}

		mButton = GetComponent<UIButton>();
		mButton.controlIsEnabled = false;

		// Returns without setting mIsSetup, so a later call can retry once the button has started.
		if ( mButton.Started == false )
		{
			return;
		}

		Vector3[] vertices = mButton.GetVertices();
		// Width is taken from vertex 2 minus vertex 0, height from vertex 0 minus vertex 1.
		mImageSize.x = vertices[ 2 ].x - vertices[ 0 ].x;
		mImageSize.y = vertices[ 0 ].y - vertices[ 1 ].y;
		
		mImageUVs = mButton.GetUVs();

		SetPosition( Vector2.zero );

		mIsSetup = true;
	} 

	// トータルのサイズを返す
	public Vector2 GetImageSize()
	{
		return mImageSize;
	} 

	// 描画位置の設定
	public void SetPosition( Vector2 iPosition )
	{
		if ( mIsSetup == false )
		{
			return;
		}

		Vector2 position = iPosition;
		// Negative positions let the image slide partly out of the window.
		position.x = Mathf.Clamp( position.x, -RenderSize.x, mImageSize.x );
		position.y = Mathf.Clamp( position.y, -RenderSize.y, mImageSize.y );

		Vector2 size = mImageSize - position;
		if ( position.x < 0 ){ size.x = RenderSize.x + position.x; }
		// With RenderSize.y 100 and position.y -30, the visible height is 70, and offset.y becomes
		// (100-70)*0.5 = 15, negated to -15.
		if ( position.y < 0 ){ size.y = RenderSize.y + position.y; }
		size.x = Mathf.Clamp( size.x, 0, RenderSize.x );
		size.y = Mathf.Clamp( size.y, 0, RenderSize.y );

		Vector2 offset = ( RenderSize - size ) * 0.5f;
		if ( position.x > 0 ){ offset.x *= -1; }
		if ( position.y < 0 ){ offset.y *= -1; }
		mButton.SetOffset( offset );
		mButton.SetSize( size.x, size.y );

		position.x = Mathf.Max( position.x, 0 );

		Rect uvs = mImageUVs;

		uvs.width  = mImageUVs.width  * ( size.x / mImageSize.x );
		uvs.height = mImageUVs.height * ( size.y / mImageSize.y );

		uvs.x =         position.x / mImageSize.x;
		// With an image height of 300, a window of 100 and position.y 50, the crop starts halfway
		// up, at (300-150)/300 = 0.5.
		uvs.y = ( mImageSize.y - ( position.y + RenderSize.y ) ) / mImageSize.y;

		uvs.x = Mathf.Min( mImageUVs.x + ( mImageUVs.width  * uvs.x ), ( mImageUVs.x + mImageUVs.width  ) );
		uvs.y = Mathf.Max( mImageUVs.y + ( mImageUVs.height * uvs.y ),   mImageUVs.y                      );
	
		mButton.SetUVs( uvs );
		mButton.UpdateUVs();
	} 

	//------------------------------------------------------------------------

	private void Awake()
	{
	}

	private void Start()
	{
		Setup();

		// Turns the image's collider off; presses are handled by the container's own button.
		mButton.GetComponent<BoxCollider>().enabled = false;
	}
}
