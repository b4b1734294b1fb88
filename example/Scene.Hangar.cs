// The start's scene: the main menu, the parts and weapon lists and the first-play tutorial.
using UnityEngine;

public static partial class Scene
{
	private static void WireHangar()
	{
		Root<UITutorial>("UITutorial");
	}
}
