// Stand-in for the EZGUI UI plugin: UIPanelManager, which in EZGUI switches between panels.
// Only its names for the four panel transitions are used.
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	public enum SHOW_MODE
	{
		BringInForward,
		BringInBack,
		DismissForward,
		DismissBack
	}
}
