// Stand-in for Unity: Input, set for each frame by the host (the example).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		/// <summary>Keys pressed this frame, by name ("escape", "left", ...).</summary>
		public static readonly HashSet<string> keysDown = new HashSet<string>();
		public static bool mouseDown;
		public static Vector3 mousePosition;

		public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key.ToString().ToLowerInvariant()); }
	}
}
