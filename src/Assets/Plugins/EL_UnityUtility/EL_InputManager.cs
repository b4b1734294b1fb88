/*
 * Copies the first current touch into a plain struct so callers can read its phase, position and
 * drag delta. With no touch it returns false and leaves the fields zeroed.
 */
using UnityEngine;

/// <summary>
/// The first touch of this frame.
/// </summary>
public static class EL_InputManager
{
	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static bool GetTouch(out Touch oTouch)
	{
		oTouch = new Touch();
		if (Input.touchCount == 0) {
			return false;
		}

		UnityEngine.Touch lTouch = Input.GetTouch(0);
		oTouch.phase = lTouch.phase;
		oTouch.position = lTouch.position;
		oTouch.deltaPosition = lTouch.deltaPosition;
		return true;
	}
}
