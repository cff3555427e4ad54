// Stand-in for the Unity engine's statics: Time, Application, Screen, Debug, Input (fed by the player's typed keys),
// GUI.Button (clicked by the player's typed label), Handheld, LayerMask, and the attributes and enums the code names.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.s_Time; } }
		/// <summary>
		/// This is not multiplied by timeScale, as Unity's deltaTime is.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float fixedDeltaTime { get { return Engine.FrameTime; } }
		/// <summary>
		/// This is the game clock, not wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return Engine.s_Time; } }
		public static float timeSinceLevelLoad { get { return Engine.s_Time; } }
		public static int frameCount { get { return Engine.s_Frame; } }
		public static float timeScale = 1f;
	}

	public static class Application
	{
		internal static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "player-data");
		internal static string s_LoadedLevelName = string.Empty;

		/// <summary>
		/// Fixed to Android, while Unity reports the running platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
		public static string persistentDataPath { get { return s_PersistentDataPath; } }
		public static int targetFrameRate = 30;
		public static bool runInBackground;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void LoadLevel(string p_name) { Engine.RequestScene(p_name, null); }

		public static AsyncOperation LoadLevelAsync(string p_name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestScene(p_name, op);
			return op;
		}

		public static void Quit()
		{
			Engine.Log.WriteLine("[application] Quit");
			Engine.Broadcast("OnApplicationQuit", null);
			Engine.Quitting = true;
		}

		public static void OpenURL(string p_url) { Engine.Log.WriteLine("[application] OpenURL " + p_url); }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;

		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
		public bool allowSceneActivation = true;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed in every case, unlike Unity's actual screen.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static int sleepTimeout;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Debug
	{
		public static void Log(object p_message) { Engine.Log.WriteLine(p_message); }
		public static void LogWarning(object p_message) { Engine.Log.WriteLine("Warning: " + p_message); }
		public static void LogError(object p_message) { Engine.Log.WriteLine("Error: " + p_message); }
		public static void LogException(Exception p_exception) { Engine.Log.WriteLine("Exception: " + p_exception); }
		public static void Log(object p_message, Object p_context) { Log(p_message); }
		public static void LogWarning(object p_message, Object p_context) { LogWarning(p_message); }
		public static void LogError(object p_message, Object p_context) { LogError(p_message); }
		public static void DrawLine(Vector3 p_start, Vector3 p_end, Color p_color) { }
		/// <summary>
		/// Does nothing, while Unity pauses the editor.
		/// </summary>
		public static void Break() { }
	}

	/// <summary>Keys and the pointer, as the player's typed lines set them.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Release = new HashSet<KeyCode>();

		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition;
		public static bool anyKeyDown { get { return s_Down.Count > 0; } }
		/// <summary>
		/// No touches and no mouse buttons are ever reported.
		/// </summary>
		public static int touchCount { get { return 0; } }

		/// <summary>A typed key: down (and held) this frame, up the next.</summary>
		public static void Press(KeyCode p_key)
		{
			s_Down.Add(p_key);
			s_Held.Add(p_key);
			s_Release.Add(p_key);
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			foreach (KeyCode k in s_Release)
			{
				if (s_Held.Remove(k))
				{
					s_Up.Add(k);
				}
			}
			s_Release.RemoveWhere(k => s_Up.Contains(k));
		}

		public static bool GetKeyDown(KeyCode p_key) { return s_Down.Contains(p_key); }
		public static bool GetKey(KeyCode p_key) { return s_Held.Contains(p_key); }
		public static bool GetKeyUp(KeyCode p_key) { return s_Up.Contains(p_key); }
		public static bool GetMouseButton(int p_button) { return false; }
		public static bool GetMouseButtonDown(int p_button) { return false; }
		public static bool GetMouseButtonUp(int p_button) { return false; }
	}

	/// <summary>GUI.Button is pressed by the player typing its label; the labels drawn each frame are kept for `show`.</summary>
	public static class GUI
	{
		internal static readonly List<string> s_Drawn = new List<string>();
		static string s_Clicked;

		public static GUISkin skin;
		public static Color color = Color.white;

		/// <summary>The buttons drawn in the last frame.</summary>
		public static IList<string> Shown { get { return s_Drawn; } }

		/// <summary>The next frame's GUI.Button with this label returns true.</summary>
		public static void Click(string p_label) { s_Clicked = p_label; }

		internal static void BeginFrame()
		{
			s_Drawn.Clear();
		}

		public static bool Button(Rect p_position, string p_text)
		{
			s_Drawn.Add(p_text);
			if (s_Clicked == p_text)
			{
				s_Clicked = null;
				return true;
			}
			return false;
		}

		public static bool Button(Rect p_position, string p_text, GUIStyle p_style) { return Button(p_position, p_text); }

		public static void Label(Rect p_position, string p_text) { }

		public static void Label(Rect p_position, string p_text, GUIStyle p_style) { }

		public static void Box(Rect p_position, string p_text) { }

		public static void DrawTexture(Rect p_position, Texture p_image) { }
	}

	public sealed class Event
	{
		/// <summary>
		/// This is always present, while Unity's Event.current is null outside GUI event handling.
		/// </summary>
		public static Event current { get; } = new Event();

		/// <summary>The pointer in GUI coordinates (y down from the top).</summary>
		public Vector2 mousePosition { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
	}

	public class GUIStyle
	{
	}

	public class GUISkin : Object
	{
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Log.WriteLine("[device] Vibrate"); }
	}

	public struct LayerMask
	{
		static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", string.Empty, "Water" };

		public int value;

		/// <summary>Layers from 8 up are the project's own; a name gets the next free number when first asked.</summary>
		public static int NameToLayer(string p_name)
		{
			// Unity returns -1 for a name not in its settings, but here an unknown name is added.
			// The first such name pads the list to 8 entries and gets 8, and the next gets 9.
			int i = s_Names.IndexOf(p_name);
			if (i < 0)
			{
				while (s_Names.Count < 8)
				{
					s_Names.Add(string.Empty);
				}
				s_Names.Add(p_name);
				i = s_Names.Count - 1;
			}
			return i;
		}

		public static implicit operator int(LayerMask p_mask) { return p_mask.value; }
		public static implicit operator LayerMask(int p_value) { return new LayerMask { value = p_value }; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type p_type) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string p_menu) { }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Menu = 319
	}
}
