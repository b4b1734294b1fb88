/*
 * Wraps an EZGUI UIButton so its presses reach the nearest EZGUI_Controller above it. Awake walks
 * up the parent chain and, if it finds a controller, points the UIButton's callback at OnPressed
 * by method name; OnPressed then forwards this button to the controller. The button also carries a
 * system role, an untyped parameter with typed accessors, and a tint-based highlight.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class EZGUI_Button : MonoBehaviour {

	public enum SystemID
	{
		NONE=0,
		BACK,
		OK,
		CANCEL,
		YES,
		NO,
		OK_ONLY,
	};
	
	public bool			useClickSound		= false;
	public SystemID		SystemButtonID		= SystemID.NONE;
	
	public string		ClickSoundName		= string.Empty;
	
	private UIButton			mButton				= null;
	private BoxCollider			mCollider			= null;
	private EZGUI_Controller	mController			= null;
	private object				mParameter			= null;
	
	public void				SetEnable(bool iEnable)		{ mButton.controlIsEnabled = iEnable; }
	public bool				IsEnable()					{ return mButton.controlIsEnabled; }
	
	/// <summary>
	/// Toggles only the collider, so the button still draws but cannot be hit.
	/// </summary>
	public void				SetControl(bool iEnable)	{ GetCollider().enabled = iEnable; }
	public bool				IsControl()					{ return GetCollider().enabled; }
	
	public void				SetHide(bool iIsHide)		{ mButton.Hide(iIsHide);	}
	public bool				IsHidden()					{ return mButton.IsHidden();	}
	
	public UIButton			GetButton()					{ return mButton;	}
	
	
	public bool				IsParameterType<T_TYPE>()	{ return ( mParameter == null ) ? false : (mParameter is T_TYPE);	}
	public void				SetParameter<T_TYPE>(T_TYPE iParameter)	{ mParameter = iParameter;	}
	/// <summary>
	/// The cast throws if the stored value is of another type, so check with IsParameterType first.
	/// </summary>
	public T_TYPE			GetParameter<T_TYPE>()				{ return (T_TYPE)mParameter;	}

	public void SetHighlight()
	{
		gameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
	}
	public void UnsetHightlight()
	{
		// The unhighlighted state tints the material to half grey at full alpha.
		gameObject.GetComponent<Renderer>().material.SetColor("_Color", new Color(0.5f,0.5f,0.5f,1.0f));
	}

	void Awake()
	{
		mButton		= this.GetComponent<UIButton>();
		mCollider	= this.GetComponent<BoxCollider>();
		mController	= null;
		mParameter	= null;
		
		// 親のEZGUI_Controllerを登録
		for(Transform t=this.transform.parent; t != null; t = t.parent)
		{
			mController	= t.GetComponent<EZGUI_Controller>();
			if( mController != null )
				break;
		}

		// Without a controller ancestor the callback is left unset, so presses are not forwarded.
		if(mController != null)
		{
			mButton.scriptWithMethodToInvoke	= this;
			mButton.methodToInvoke				= "OnPressed";
		}
	}
	
	private BoxCollider GetCollider()
	{
		if( mCollider == null )
			mCollider = this.GetComponent<BoxCollider>();
		
		return mCollider;
	}
	
	private void OnPressed()
	{
		// 直接相手にメッセージを伝える
		mController.OnButtonPressed(this);
	}
	
	public void PressSimulate()
	{
		// Requires that Awake found a controller.
		mController.OnButtonPressed(this);
	}
}
