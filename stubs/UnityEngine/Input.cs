// Stand-in for the Unity engine's Input, Touch, TouchPhase and KeyCode. The host sets the input
// through EngineHost (SetTouches, SetKey); "down" is true only in the first frame after.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public enum KeyCode
	{
		Escape = 27,
		R = 114,
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Touch[] touchList = new Touch[0];
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> keyDownFrame = new Dictionary<KeyCode, int>();

		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

		public static bool GetKey(KeyCode key)
		{
			return keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keyDownFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;
		}

		// A press becomes "down" in the next frame the host steps.
		internal static void SetKey(KeyCode key, bool down)
		{
			if (down && keysHeld.Add(key)) keyDownFrame[key] = Time.frameCount + 1;
			if (!down) keysHeld.Remove(key);
		}

		internal static void EndFrame()
		{
			touchList = new Touch[0];
		}

		internal static void Reset()
		{
			touchList = new Touch[0];
			keysHeld.Clear();
			keyDownFrame.Clear();
		}
	}
}
