// Stand-in for the EZGUI UI plugin: EZTransition, one of a panel's show/hide transitions.
// The transitions are blank (no animation): a started transition runs until the end of its
// frame, or until End() is called, and then tells its panel it has finished.
public class EZTransition
{
	private UIPanelBase panel;
	private bool running;

	internal void Start(UIPanelBase owner)
	{
		panel = owner;
		running = true;
	}

	// Ends the transition now, as if its animation had finished.
	public void End()
	{
		if (!running)
		{
			return;
		}
		running = false;
		if (panel != null)
		{
			panel.TransitionCompleted(this);
		}
	}
}
