// Stand-in for the Unity engine (UnityEngine.Input): keys, mouse and touches set by the host, read by the game.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, Home = 278, Menu = 319 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static bool held, wasHeld, frameHeld, mouseDown, mouseUp;

		public static void PressKey(KeyCode k) { pending.Add(k); }
		public static void SetMouse(Vector3 pos, bool isHeld) { mousePosition = pos; held = isHeld; }

		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		/// <summary>
		/// Same as GetKeyDown: true only in the frame of the press, unlike Unity, where GetKey
		/// stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode k) { return down.Contains(k); }
		public static bool GetMouseButton(int button) { return button == 0 && frameHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		// No touch screen: the host drives the mouse.
		public static Touch[] touches { get { return new Touch[0]; } }
		public static int touchCount { get { return 0; } }

		internal static void Reset()
		{
			pending.Clear(); down.Clear();
			held = wasHeld = frameHeld = mouseDown = mouseUp = false;
			mousePosition = Vector3.zero;
		}

		internal static void BeginFrame()
		{
			down.UnionWith(pending);
			pending.Clear();
			frameHeld = held;
			mouseDown = held && !wasHeld;
			mouseUp = !held && wasHeld;
			wasHeld = held;
		}

		internal static void EndFrame()
		{
			down.Clear();
			mouseDown = mouseUp = false;
		}
	}
}
