// Stand-in for the EZGUI UI plugin: POINTER_INFO, the pointer data EZGUI passes around.
// Only its input-event names are used (to say when a button invokes its method).
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		MOVE_OFF,
		RELEASE_OFF,
		DRAG
	}
}
