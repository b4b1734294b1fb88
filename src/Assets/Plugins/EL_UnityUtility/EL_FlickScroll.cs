using UnityEngine;

/// <summary>
/// While enabled, sends OnScroll with the vertical drag of the touch.
/// </summary>
public class EL_FlickScroll : MonoBehaviour
{
	public bool Enable = false;

	void Update()
	{
		EL_InputManager.Touch lTouch;
		if (Enable && EL_InputManager.GetTouch(out lTouch) && lTouch.phase == TouchPhase.Moved) {
			SendMessage("OnScroll", lTouch.deltaPosition.y, SendMessageOptions.DontRequireReceiver);
		}
	}
}
