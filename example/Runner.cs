// The player's commands, one a line: wait, tap, touch, swipe, hold, key, screen, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Runner
{
	/// <summary>
	/// Frames stepped after each tap, touch and key, so the game has reacted before the next
	/// command runs.
	/// </summary>
	private const int FRAMES_AFTER_INPUT = 15;

	private readonly TextWriter mOut;

	public Runner(TextWriter iOut)
	{
		mOut = iOut;
	}

	/// <summary>
	/// Runs one command line; false when it asks to quit.
	/// </summary>
	public bool Run(string iLine)
	{
		// Spaces and tabs both split, and empty pieces are dropped, so a blank or all-space line
		// gives no arguments and is skipped while the run goes on.
		string[] lArgs = iLine.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (lArgs.Length == 0) {
			return true;
		}

		switch (lArgs[0]) {
		case "wait":
			Host.Step(Int(lArgs, 1));
			break;
		case "tap":
			Tap(lArgs[1]);
			break;
		case "touch":
			// A touch is a swipe of zero length with no hold: iFrom equals iTo, so only the Began
			// and Ended frames are sent.
			Touch(Point(lArgs, 1), Point(lArgs, 1), 0);
			break;
		case "swipe":
			Touch(Point(lArgs, 1), Point(lArgs, 3), 0);
			break;
		case "hold":
			Touch(Point(lArgs, 1), Point(lArgs, 1), Int(lArgs, 3));
			break;
		case "key":
			Key(lArgs[1]);
			break;
		case "screen":
			Screen();
			break;
		case "quit":
			return false;
		default:
			mOut.WriteLine("unknown command: " + lArgs[0]);
			break;
		}
		// Any command can also end the run when the game itself has asked to quit.
		return !Host.QuitRequested;
	}

	// Presses the EZGUI button at the path; a button the absent scene held is a placeholder made there,
	// wired to its menu as EZGUI_Button wires it.
	private void Tap(string iPath)
	{
		GameObject lObject = Find(iPath);
		UIButton lButton = lObject == null ? null : lObject.GetComponent<UIButton>();
		if (lButton == null) {
			mOut.WriteLine("no button at " + iPath);
			return;
		}
		if (!lObject.activeInHierarchy) {
			mOut.WriteLine("not shown: " + iPath);
			return;
		}
		// Only a button with nothing wired gets EZGUI_Button, so a button that already calls a
		// script keeps its own handler.
		if (lButton.scriptWithMethodToInvoke == null) {
			lObject.AddComponent<EZGUI_Button>();
		}
		lButton.Press();
		Host.Step(FRAMES_AFTER_INPUT);
	}

	// The object at the path, as GameObject.Find makes it; "name#N" is the N-th of the siblings of that name, as screen prints it.
	private static GameObject Find(string iPath)
	{
		string[] lNames = iPath.Split('/');
		GameObject lObject = GameObject.Find(lNames[0]);
		for (int i = 1; i < lNames.Length && lObject != null; i++) {
			string[] lName = lNames[i].Split('#');
			if (lName.Length == 1) {
				lObject = lObject.transform.Find(lNames[i]).gameObject;
				continue;
			}
			int lNumber = int.Parse(lName[1], CultureInfo.InvariantCulture);
			Transform lFound = null;
			foreach (Transform lChild in lObject.transform) {
				// The count reaches zero only at the N-th sibling of that name. "#1" is the first,
				// "#2" the second, and "#0" or a count past the siblings finds nothing.
				if (lChild.name == lName[0] && --lNumber == 0) {
					lFound = lChild;
				}
			}
			lObject = lFound == null ? null : lFound.gameObject;
		}
		return lObject;
	}

	// A finger down at iFrom, moved to iTo over a few frames, kept there iHoldFrames, then lifted.
	private void Touch(Vector2 iFrom, Vector2 iTo, int iHoldFrames)
	{
		const int MOVE_FRAMES = 5;
		Host.SetTouch(iFrom, TouchPhase.Began);
		Host.Step();
		if (iFrom != iTo) {
			for (int i = 1; i <= MOVE_FRAMES; i++) {
				// The finger moves in MOVE_FRAMES equal steps. From (0,0) to (100,0) it reports x
				// = 20, 40, 60, 80 and 100, so the last Moved frame is already at iTo.
				Host.SetTouch(iFrom + (iTo - iFrom) * ((float)i / MOVE_FRAMES), TouchPhase.Moved);
				Host.Step();
			}
		}
		for (int i = 0; i < iHoldFrames; i++) {
			Host.SetTouch(iTo, TouchPhase.Stationary);
			Host.Step();
		}
		Host.SetTouch(iTo, TouchPhase.Ended);
		Host.Step();
		// The touch is cleared only after the Ended frame has been stepped, so the game sees the
		// lift for one frame.
		Host.ClearTouch();
		Host.Step(FRAMES_AFTER_INPUT);
	}

	private void Key(string iName)
	{
		if (iName != "escape") {
			mOut.WriteLine("unknown key: " + iName);
			return;
		}
		Host.SetKey(KeyCode.Escape, true);
		Host.Step();
		Host.SetKey(KeyCode.Escape, false);
		Host.Step(FRAMES_AFTER_INPUT);
	}

	// The open menus, then every shown SpriteText as "path: text".
	private void Screen()
	{
		List<string> lOpen = new List<string>();
		foreach (string lName in Scene.MenuNames) {
			Menu lMenu = GUIManager.GetMenu(lName);
			if (lMenu != null && lMenu.IsOpen()) {
				lOpen.Add(lName);
			}
		}
		mOut.WriteLine("open: " + string.Join(", ", lOpen));

		Dictionary<GameObject, SpriteText> lTexts = new Dictionary<GameObject, SpriteText>();
		List<Transform> lRoots = new List<Transform>();
		// This also returns inactive texts. WriteTexts drops the hidden ones, and each root is
		// walked once, in the order its first text turns up.
		foreach (SpriteText lText in Resources.FindObjectsOfTypeAll<SpriteText>()) {
			lTexts[lText.gameObject] = lText;
			Transform lRoot = lText.transform;
			while (lRoot.parent != null) {
				lRoot = lRoot.parent;
			}
			if (!lRoots.Contains(lRoot)) {
				lRoots.Add(lRoot);
			}
		}
		foreach (Transform lRoot in lRoots) {
			WriteTexts(lTexts, lRoot, lRoot.name);
		}
	}

	private void WriteTexts(Dictionary<GameObject, SpriteText> iTexts, Transform iNode, string iPath)
	{
		if (!iNode.gameObject.activeInHierarchy) {
			return;
		}
		SpriteText lText;
		if (iTexts.TryGetValue(iNode.gameObject, out lText)) {
			// Newlines are escaped so that each text stays on one output line.
			mOut.WriteLine(iPath + ": " + lText.Text.Replace("\n", "\\n"));
		}
		Dictionary<string, int> lNumbers = new Dictionary<string, int>();
		foreach (Transform lChild in iNode) {
			int lNumber;
			lNumbers.TryGetValue(lChild.name, out lNumber);
			// Siblings are numbered as Find reads them: the first of a name is bare and the second
			// is "name#2".
			lNumbers[lChild.name] = ++lNumber;
			WriteTexts(iTexts, lChild, iPath + "/" + lChild.name + (lNumber > 1 ? "#" + lNumber : ""));
		}
	}

	private static int Int(string[] iArgs, int iIndex)
	{
		return int.Parse(iArgs[iIndex], CultureInfo.InvariantCulture);
	}

	private static Vector2 Point(string[] iArgs, int iIndex)
	{
		// The invariant culture makes "1.5" parse the same whatever the machine's locale is.
		return new Vector2(float.Parse(iArgs[iIndex], CultureInfo.InvariantCulture), float.Parse(iArgs[iIndex + 1], CultureInfo.InvariantCulture));
	}
}
