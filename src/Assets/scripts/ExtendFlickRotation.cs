/*
 * Flick rotation component that keeps a rectangular touch area, set through setTouchArea, and
 * passes each frame's update on to its base class.
 */
using UnityEngine;

public class ExtendFlickRotation : EL_FlickRotation
{
	private Rect touchArea;

	public void setTouchArea(float x, float y, float w, float h)
	{
		touchArea = new Rect(x, y, w, h);
	}
	
	protected void Update ()
	{
		base.Update();
	}

	bool isInsideTouchArea()
	{
		EL_InputManager.Touch touch;
		if (!EL_InputManager.GetTouch(out touch)) {
			return false;
		}
		if (Input.touchCount > 1) {
			return false;
		}

		return false;
	}
}
