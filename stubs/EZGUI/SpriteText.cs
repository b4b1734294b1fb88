// Stand-in for the EZGUI UI plugin: SpriteText, a text label. It holds its text; nothing is drawn.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	private string text = "";

	// The text shown by the label (never null).
	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}
}
