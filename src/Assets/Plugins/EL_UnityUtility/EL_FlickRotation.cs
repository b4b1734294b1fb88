using UnityEngine;

/// <summary>
/// Turns its object around the vertical axis while a touch drags sideways.
/// </summary>
public class EL_FlickRotation : MonoBehaviour
{
	public float DegreesPerPixel = 0.5f;

	protected void Update()
	{
		EL_InputManager.Touch lTouch;
		if (EL_InputManager.GetTouch(out lTouch) && lTouch.phase == TouchPhase.Moved) {
			transform.RotateAround(transform.position, Vector3.up, -lTouch.deltaPosition.x * DegreesPerPixel);
		}
	}
}
