// Stand-in for the Unity player: starts the first scene (or the scene or component named on the command line), runs
// frames, and reads typed lines as the touch screen and keys (wait, click, press, release, drag, key, add, show, quit).
// Unless http_proxy already points at one, it starts the server stand-in and points http_proxy at it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	static GameObject s_Pressed;
	static Vector3 s_PressPos;
	static bool s_Dragged;

	public static int Main(string[] p_args)
	{
		int at = Array.IndexOf(p_args, "--data");
		string scene = p_args.Where((a, i) => !a.StartsWith("--") && i != at + 1).FirstOrDefault() ?? "1.MenuScene";
		string data = at >= 0 && at + 1 < p_args.Length ? p_args[at + 1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-player");
		StandInServer server = null;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")))
		{
			server = StandInServer.Start(Path.Combine(data, "server"));
			Environment.SetEnvironmentVariable("http_proxy", server.ProxyUrl);
		}
		Engine.Boot(scene, Path.Combine(data, "player"));
		Engine.Frame();
		string line;
		while (!Engine.Quitting && (line = Console.ReadLine()) != null)
		{
			Execute(line);
		}
		server?.Dispose();
		return 0;
	}

	/// <summary>Carries out one typed line.</summary>
	public static void Execute(string p_line)
	{
		string[] words = p_line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
		case "":
			return;
		case "wait":
			for (int n = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameTime); n > 0 && !Engine.Quitting; n--)
			{
				Engine.Frame();
			}
			return;
		case "click":
			GameObject go = Find(arg);
			if (go == null && GUI.Shown.Contains(arg))
			{
				GUI.Click(arg);
				break;
			}
			go = go ?? MakeButton(arg);
			if (go != null)
			{
				Press(go, Vector3.zero);
				Release(go);
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			break;
		case "press":
			string[] at = arg.Split(' ');
			float dx = 0f, dy = 0f;
			bool offset = at.Length > 2 && float.TryParse(at[at.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx) & float.TryParse(at[at.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy);
			string pressed = offset ? string.Join(" ", at.Take(at.Length - 2)) : arg;
			Press(Find(pressed) ?? MakeButton(pressed), offset ? new Vector3(dx, dy, 0f) : Vector3.zero);
			break;
		case "release":
			Release(Find(arg) ?? MakeButton(arg));
			break;
		case "drag":
			string[] parts = arg.Split(' ');
			string dragged = string.Join(" ", parts.Take(parts.Length - 2));
			Drag(Find(dragged) ?? MakeButton(dragged), float.Parse(parts[parts.Length - 2], CultureInfo.InvariantCulture), float.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture));
			break;
		case "key":
			Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg));
			Engine.Frame();
			break;
		case "add":
			GameObject added = new GameObject(arg);
			added.transform.parent = Engine.SceneRoot.transform;
			added.AddComponent(arg);
			break;
		case "show":
			Show();
			return;
		case "quit":
			Engine.Quitting = true;
			return;
		default:
			Engine.Log.WriteLine("commands: wait SECONDS | click NAME | press NAME | release NAME | drag NAME DX DY | key KEYCODE | add NAME | show | quit");
			return;
		}
		Engine.Frame();
	}

	static GameObject Find(string p_name)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().LastOrDefault(t => Named(t, p_name))?.gameObject;
	}

	/// <summary>"A/B" names the object B whose parent is A (one of many objects named B, as a note's "note3/BaseNote").</summary>
	static bool Named(Transform p_t, string p_path)
	{
		int slash = p_path.LastIndexOf('/');
		return p_t != null && p_t.name == p_path.Substring(slash + 1) && (slash < 0 || Named(p_t.parent, p_path.Substring(0, slash)));
	}

	/// <summary>A scene button not there yet (a plain name, not "A/B") is made under the scene root with that scene's event receiver.</summary>
	static GameObject MakeButton(string p_name)
	{
		GameObject root = Engine.SceneRoot;
		Type receiver = root != null && !p_name.Contains("/") ? Engine.FindType(root.name + "_EventReceiver") : null;
		if (receiver == null)
		{
			Engine.Log.WriteLine("[player] no active object " + p_name);
			return null;
		}
		GameObject go = new GameObject(p_name);
		go.transform.parent = root.transform;
		go.AddComponent(receiver);
		Engine.Log.WriteLine("[player] made " + p_name + " with " + receiver.Name);
		Engine.Frame();
		return go;
	}

	/// <summary>An EZ GUI control gets the pointer event through its input hook.</summary>
	static void Pointer(GameObject p_go, string p_event, Vector3 p_devicePos)
	{
		foreach (Component c in p_go.GetComponents<Component>())
		{
			MethodInfo hook = c.GetType().GetMethod("PointerEvent");
			if (hook != null)
			{
				hook.Invoke(c, new object[] { Enum.Parse(hook.GetParameters()[0].ParameterType, p_event), p_devicePos });
			}
		}
	}

	/// <summary>Presses at the object's centre, or that many pixels off it.</summary>
	static void Press(GameObject p_go, Vector3 p_offset)
	{
		if (p_go == null)
		{
			return;
		}
		s_Pressed = p_go;
		s_Dragged = false;
		Vector3 p = p_go.transform.position;
		s_PressPos = new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, 0f) + p_offset;
		Input.mousePosition = s_PressPos;
		p_go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Pointer(p_go, "PRESS", s_PressPos);
	}

	static void Release(GameObject p_go)
	{
		if (p_go == null)
		{
			return;
		}
		p_go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Pointer(p_go, s_Pressed == p_go && !s_Dragged ? "TAP" : "RELEASE", s_Pressed == p_go ? s_PressPos : Input.mousePosition);
		s_Pressed = null;
	}

	static void Drag(GameObject p_go, float p_dx, float p_dy)
	{
		if (p_go == null)
		{
			return;
		}
		s_Dragged = true;
		s_PressPos += new Vector3(p_dx, p_dy, 0f);
		Input.mousePosition = s_PressPos;
		p_go.SendMessage("OnDrag", new Vector2(p_dx, p_dy), SendMessageOptions.DontRequireReceiver);
		Pointer(p_go, "DRAG", s_PressPos);
	}

	/// <summary>The active objects, indented by depth, with the text of their labels.</summary>
	static void Show()
	{
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
		{
			Show(root, 0);
		}
		foreach (string label in GUI.Shown)
		{
			Engine.Log.WriteLine("[GUI.Button] " + label);
		}
	}

	static void Show(Transform p_t, int p_depth)
	{
		if (!p_t.gameObject.active)
		{
			return;
		}
		string text = string.Join(" ", p_t.GetComponents<Component>().Select(c => c.GetType().GetProperty("text")?.GetValue(c) as string ?? c.GetType().GetField("text")?.GetValue(c) as string).Where(s => !string.IsNullOrEmpty(s)).Select(s => "\"" + s + "\""));
		Engine.Log.WriteLine(new string(' ', p_depth * 2) + p_t.name + (text.Length > 0 ? " " + text : string.Empty));
		foreach (Transform child in p_t)
		{
			Show(child, p_depth + 1);
		}
	}
}
