// Stand-in for the Unity engine's device parts: AndroidJavaClass/AndroidJavaObject and Handheld
// (each call is recorded in EngineHost.Calls), GUI.Button, GUIStyle, the script attributes, and the
// UnityEngine.UI namespace (nothing in it is used).
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string description;

		internal AndroidJavaObject(string description)
		{
			this.description = description;
		}

		public override string ToString()
		{
			return description;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName)
		{
			EngineHost.Calls.Add(description + ".GetStatic(" + fieldName + ")");
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(description + "." + fieldName);
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			string list = string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a == null ? "null" : a.ToString()));
			EngineHost.Calls.Add(description + ".CallStatic(" + methodName + (args.Length > 0 ? ", " + list : "") + ")");
		}
	}

	public enum FullScreenMovieControlMode
	{
		CancelOnInput,
	}

	public enum FullScreenMovieScalingMode
	{
		Fill,
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode,
			FullScreenMovieScalingMode scalingMode)
		{
			EngineHost.Calls.Add("Handheld.PlayFullScreenMovie(" + path + ", " + bgColor + ", " + controlMode + ", " + scalingMode + ")");
			return true;
		}
	}

	public class GUIStyle { }

	public static class GUI
	{
		// Nothing is drawn or clicked on the stand-in's immediate-mode GUI.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return false;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}

namespace UnityEngine.UI
{
	// Keeps the namespace in existence for `using UnityEngine.UI;`.
	internal static class Namespace { }
}
