// A stand-in for Unity's engine: time, input, levels, logging, gizmos, GUI and attributes. Not
// Unity itself; the host sets the input and reads what was drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 in this stub; in Unity deltaTime is the length of the last frame and
		/// varies.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Input
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> buttons = new HashSet<string>();

		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static void SetButton(string name, bool down) {
			if (down) {
				buttons.Add(name);
			} else {
				buttons.Remove(name);
			}
		}

		/// <summary>
		/// An unset axis gives 0 here, where Unity throws for an axis not defined in its input
		/// settings.
		/// </summary>
		public static float GetAxisRaw(string name) {
			float value;
			return axes.TryGetValue(name, out value) ? value : 0;
		}

		/// <summary>
		/// Same as the raw value here; Unity smooths GetAxis for keys and joysticks.
		/// </summary>
		public static float GetAxis(string name) { return GetAxisRaw(name); }
		public static bool GetButton(string name) { return buttons.Contains(name); }

		public static bool anyKey {
			get { return buttons.Count > 0 || axes.Any(a => !a.Key.StartsWith("Mouse") && a.Value != 0); }
		}
	}

	public static class Screen
	{
		public static bool lockCursor;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		// Destroys what DontDestroyOnLoad did not keep, then tells what is left.
		public static void LoadLevel(string name) {
			loadedLevelName = name;
			foreach (GameObject go in Scene.live.Where(go => !go.transform.parent)) {
				if (!go.kept) {
					Object.Destroy(go);
				}
			}
			Scene.SendMessage(Scene.live, "OnLevelWasLoaded", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static List<string> icons = new List<string>();
		public static void DrawIcon(Vector3 center, string name) { icons.Add(name); }
	}

	public static class GUI
	{
		public static List<string> labels = new List<string>();
		public static void Label(Rect position, string text) { labels.Add(text); }
	}

	public static class Resources { }

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
