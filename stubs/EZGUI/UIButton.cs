// Stand-in for the EZGUI UI plugin: UIButton, a sprite button. It keeps the sprite's size, offset,
// colour, state, UVs and hidden flag, and on a press calls the method named by methodToInvoke on
// scriptWithMethodToInvoke, as EZGUI does. Nothing is drawn; presses come from Press().
using System;
using System.Reflection;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// Whom to tell when the button is pressed, and the name of the (parameterless) method to call.
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	/// <summary>
	/// Press ignores this and always invokes. In EZGUI it selects which input event (a tap by
	/// default) triggers the method.
	/// </summary>
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;

	// Sprite size in world units (EZGUI's public fields).
	public float width;
	public float height;

	private bool isEnabled = true;
	private bool hidden;
	private bool started;
	private int state;
	private Color color = Color.white;
	private Vector3 offset = new Vector3(0f, 0f, 0f);
	private Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	// Whether the button reacts to input.
	public virtual bool controlIsEnabled
	{
		get { return isEnabled; }
		set { isEnabled = value; }
	}

	// The sprite's tint.
	public Color Color
	{
		get { return color; }
		set { color = value; }
	}

	// True once the sprite has run its Start.
	public bool Started
	{
		get { return started; }
	}

	// The index of the state the sprite shows (0 normal, 1 over, 2 active, 3 disabled).
	public int StateNum
	{
		get { return state; }
	}

	protected virtual void Start()
	{
		started = true;
	}

	public virtual void Hide(bool tf)
	{
		hidden = tf;
	}

	public bool IsHidden()
	{
		return hidden;
	}

	public virtual void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void SetState(int s)
	{
		state = s;
	}

	public void SetOffset(Vector3 o)
	{
		offset = o;
	}

	// The four corners of the sprite, centred on its offset:
	// upper left, lower left, lower right, upper right.
	public Vector3[] GetVertices()
	{
		float halfW = width * 0.5f;
		float halfH = height * 0.5f;
		return new Vector3[]
		{
			new Vector3(offset.x - halfW, offset.y + halfH, offset.z),
			new Vector3(offset.x - halfW, offset.y - halfH, offset.z),
			new Vector3(offset.x + halfW, offset.y - halfH, offset.z),
			new Vector3(offset.x + halfW, offset.y + halfH, offset.z),
		};
	}

	public Rect GetUVs()
	{
		return uvRect;
	}

	public void SetUVs(Rect uv)
	{
		uvRect = uv;
	}

	// EZGUI copies the UVs to the mesh here; there is no mesh, the UVs are already kept.
	public virtual void UpdateUVs()
	{
	}

	// A player's press on the button (stand-in only; the start program and tests call it).
	// A disabled, hidden or inactive button ignores it; otherwise the named method is called
	// without arguments, whatever its access level.
	public void Press()
	{
		if (!controlIsEnabled || hidden || !gameObject.activeInHierarchy)
		{
			return;
		}
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke))
		{
			return;
		}

		MethodInfo method = FindMethod(scriptWithMethodToInvoke.GetType(), methodToInvoke);
		if (method == null)
		{
			Debug.LogError("Trying to Invoke method: " + scriptWithMethodToInvoke.GetType().Name + "." + methodToInvoke + " couldn't be called.");
			return;
		}

		// As in Unity, an exception from the called method is printed and play goes on.
		try
		{
			method.Invoke(scriptWithMethodToInvoke, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	private static MethodInfo FindMethod(Type type, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = type; t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags))
			{
				if (m.Name == name && m.GetParameters().Length == 0)
				{
					return m;
				}
			}
		}
		return null;
	}
}
