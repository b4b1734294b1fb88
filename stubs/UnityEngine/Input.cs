// Stand-in for the Unity engine (UnityEngine): Input, touches and keys as fed by Host (nothing real is read).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static bool s_HasTouch;
		static Touch s_Touch;
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_HeldLastFrame = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

		/// <summary>
		/// At most one touch is ever reported here, fed by SetTouch, where Unity reports one touch
		/// for each finger on the screen.
		/// </summary>
		public static int touchCount { get { return s_HasTouch ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (!s_HasTouch || index != 0) throw new ArgumentException("Index out of bounds.");
			return s_Touch;
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

		// At the start of each frame: which keys went down since the last frame.
		internal static void BeginFrame()
		{
			s_Down.Clear();
			foreach (KeyCode k in s_Held) if (!s_HeldLastFrame.Contains(k)) s_Down.Add(k);
			s_HeldLastFrame.Clear();
			s_HeldLastFrame.UnionWith(s_Held);
		}

		internal static void SetTouch(Vector2 position, TouchPhase phase)
		{
			Vector2 delta = phase == TouchPhase.Began || !s_HasTouch ? Vector2.zero : position - s_Touch.position;
			s_Touch = new Touch { position = position, deltaPosition = delta, deltaTime = Time.deltaTime, phase = phase };
			s_HasTouch = true;
		}

		internal static void ClearTouch() { s_HasTouch = false; }

		internal static void SetKey(KeyCode key, bool held)
		{
			if (held) s_Held.Add(key);
			else s_Held.Remove(key);
		}

		internal static void Reset()
		{
			s_HasTouch = false;
			s_Held.Clear();
			s_HeldLastFrame.Clear();
			s_Down.Clear();
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Menu = 319
	}
}
