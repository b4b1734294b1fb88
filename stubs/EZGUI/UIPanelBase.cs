// Stand-in for the EZGUI UI plugin: UIPanelBase, a panel of controls that is brought in and
// dismissed through transitions. The transitions are blank: one started by BringIn or Dismiss
// ends at the end of the frame (LateUpdate), or when its End() is called; then the delegates added
// with AddTempTransitionDelegate are called once and forgotten.
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
	public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

	private EZTransition[] transitions = NewTransitions();

	private EZTransition current;
	private TransitionCompleteDelegate tempTransCompleteDel;
	private bool isEnabled = true;

	// Whether the panel's controls react to input.
	public virtual bool controlIsEnabled
	{
		get { return isEnabled; }
		set { isEnabled = value; }
	}

	public EZTransition GetTransition(UIPanelManager.SHOW_MODE mode)
	{
		return transitions[(int)mode];
	}

	public virtual void BringIn()
	{
		StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
	}

	public virtual void Dismiss()
	{
		StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
	}

	// Adds a delegate called once, when the running (or next) transition finishes.
	public void AddTempTransitionDelegate(TransitionCompleteDelegate del)
	{
		tempTransCompleteDel += del;
	}

	private void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		// A transition still running is cut short, as EZGUI does.
		if (current != null)
		{
			current.End();
		}
		current = GetTransition(mode);
		current.Start(this);
	}

	protected virtual void LateUpdate()
	{
		if (current != null)
		{
			current.End();
		}
	}

	// A copy made by Instantiate has its own transitions, none running, and no delegates.
	internal override void OnCloned()
	{
		base.OnCloned();
		transitions = NewTransitions();
		current = null;
		tempTransCompleteDel = null;
	}

	// One per UIPanelManager.SHOW_MODE, in its order.
	private static EZTransition[] NewTransitions()
	{
		return new EZTransition[] { new EZTransition(), new EZTransition(), new EZTransition(), new EZTransition() };
	}

	internal void TransitionCompleted(EZTransition transition)
	{
		if (current == transition)
		{
			current = null;
		}
		TransitionCompleteDelegate del = tempTransCompleteDel;
		tempTransCompleteDel = null;
		if (del != null)
		{
			del(this, transition);
		}
	}
}
