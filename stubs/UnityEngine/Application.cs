// Stand-in for the Unity engine: Application, Screen, Input, Handheld, QualitySettings, Caching, Debug and
// the inspector attributes. Input is state that the host sets; the console is the log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, WindowsPlayer = 2, Android = 11, IPhonePlayer = 8, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { English = 10, Korean = 23, Japanese = 22, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

	public static class Application
	{
		static string s_ContentRoot;

		/// <summary>
		/// The folder that holds Assets/ (not an engine member): the GAME_ROOT setting, else the first
		/// ancestor of the working directory (or of the program's folder) that has an Assets folder.
		/// </summary>
		public static string ContentRoot
		{
			get
			{
				if (s_ContentRoot == null)
					s_ContentRoot = _FindRoot();
				return s_ContentRoot;
			}
			set { s_ContentRoot = value; }
		}

		static string _FindRoot()
		{
			string env = Environment.GetEnvironmentVariable("GAME_ROOT");
			if (!string.IsNullOrEmpty(env))
				return Path.GetFullPath(env);
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Assets")))
						return d.FullName;
			return Directory.GetCurrentDirectory();
		}

		public static string dataPath
		{
			get { return Path.Combine(ContentRoot, "Assets"); }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "StreamingAssets"); }
		}

		public static string persistentDataPath
		{
			// A folder beside the program, where Unity gives a per-app user data folder.
			get { return Path.Combine(AppContext.BaseDirectory, "persistent"); }
		}

		public static string temporaryCachePath
		{
			// The system temp folder, shared with other programs, where Unity gives the app its
			// own cache folder.
			get { return Path.GetTempPath(); }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static RuntimePlatform platform
		{
			// Always Android, and isEditor above is always false, wherever this runs; in Unity
			// both depend on the actual player.
			get { return RuntimePlatform.Android; }
		}

		public static string version { get; set; } = "1.0.0";
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static bool isQuitting
		{
			get { return EngineLoop.QuitRequested; }
		}

		// The host stops running frames once EngineLoop.QuitRequested is set.
		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 480;
		public static float dpi { get; set; } = 320f;
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// Changes width and height at once; Unity applies a new resolution only after the
			// current frame, and its width and height cannot be set directly.
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None = 0, Escape = 27, Return = 13, Space = 32 }

	// Input state set by the host (start/ or a test); nothing reads a device.
	public static class Input
	{
		static readonly bool[] s_Held = new bool[3];
		static readonly bool[] s_Down = new bool[3];
		static readonly bool[] s_Up = new bool[3];
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		public static List<Touch> touches { get; } = new List<Touch>();
		public static bool multiTouchEnabled { get; set; } = true;

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetMouseButton(int button) { return s_Held[button]; }
		public static bool GetMouseButtonDown(int button) { return s_Down[button]; }
		public static bool GetMouseButtonUp(int button) { return s_Up[button]; }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

		/// <summary>Host side: press or release a mouse button; Down/Up hold until ClearFrameInput.</summary>
		public static void SetMouseButton(int button, bool held)
		{
			if (held && !s_Held[button])
				s_Down[button] = true;
			if (!held && s_Held[button])
				s_Up[button] = true;
			s_Held[button] = held;
		}

		public static void SetKeyDown(KeyCode key)
		{
			s_KeysDown.Add(key);
		}

		/// <summary>Host side: clears the one-frame Down/Up flags (call after a frame).</summary>
		public static void ClearFrameInput()
		{
			for (int i = 0; i < 3; i++)
				s_Down[i] = s_Up[i] = false;
			s_KeysDown.Clear();
		}
	}

	public static class Handheld
	{
		public static int vibrateCount { get; private set; }

		public static void Vibrate()
		{
			// Only counts the calls, which a test can read from vibrateCount; nothing vibrates.
			vibrateCount++;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class Caching
	{
		public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
		/// <summary>
		/// Clears nothing and always reports success.
		/// </summary>
		public static bool ClearCache() { return true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// The context object is ignored; only the message is printed.
		/// </summary>
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarningFormat(string format, params object[] args) { Console.WriteLine("Warning: " + string.Format(format, args)); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogErrorFormat(string format, params object[] args) { Console.Error.WriteLine("Error: " + string.Format(format, args)); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
	}

	//---------------------------------------------------------------
	// Attributes

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute() { }
		/// <summary>
		/// The height is dropped, unlike Unity, which keeps it in a height field.
		/// </summary>
		public SpaceAttribute(float height) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}
}
