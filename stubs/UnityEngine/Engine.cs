// Stand-in for the Unity engine's player loop: the objects in the scene, the lifecycle messages, messages by name,
// Invoke, coroutines, destruction, scene loading from Scenes.txt and the fixed-step clock (1/30 s a frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace UnityEngine
{
	/// <summary>
	/// Each Frame runs, in this order, any pending scene load, Later actions, Start, Update, due
	/// Invokes, coroutines, LateUpdate, component ticks, OnGUI and then due destroys. Code that
	/// relies on finer points of Unity's timing only sees this order and clock.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_Doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo[]> s_Methods = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static readonly List<KeyValuePair<int, Action>> s_Later = new List<KeyValuePair<int, Action>>();
		static string s_PendingScene;
		static AsyncOperation s_PendingOp;

		internal static int s_Frame;
		internal static float s_Time;

		/// <summary>Where Debug.Log and the player write.</summary>
		public static TextWriter Log = Console.Out;

		/// <summary>The first object of the scene loaded last.</summary>
		public static GameObject SceneRoot { get; private set; }

		/// <summary>Set by Application.Quit.</summary>
		public static bool Quitting { get; set; }

		class InvokeEntry
		{
			public MonoBehaviour Target;
			public string Method;
			public float Due;
			public float Repeat;
		}

		/// <summary>Starts the player on a scene ("1.MenuScene") or on a component named by its class (a test harness).</summary>
		public static void Boot(string p_sceneOrComponent, string p_dataPath)
		{
			// The game's scripts, as the player loads its script assembly.
			AssemblyLoadContext.GetLoadContext(typeof(Engine).Assembly).LoadFromAssemblyName(new AssemblyName("Game"));
			Application.s_PersistentDataPath = p_dataPath;
			Directory.CreateDirectory(p_dataPath);
			Type component = p_sceneOrComponent.Contains(".") || SceneLine(p_sceneOrComponent) != null ? null : FindType(p_sceneOrComponent);
			if (component != null && typeof(Component).IsAssignableFrom(component))
			{
				// As a scene holding just that script: its empty serialized fields get blank objects.
				SceneRoot = MakePlaceholder(p_sceneOrComponent, null);
				List<Component> made = new List<Component> { CreateComponent(SceneRoot, component) };
				FillSerializedFields(made[0], made);
				made.ForEach(Awaken);
			}
			else
			{
				LoadScene(p_sceneOrComponent);
			}
		}

		/// <summary>Runs an action at the start of the next frame (a plug-in's callback).</summary>
		public static void Later(Action p_action) { s_Later.Add(new KeyValuePair<int, Action>(s_Frame, p_action)); }

		internal static IEnumerable<GameObject> SceneObjects() { return s_Objects; }

		internal static void Register(GameObject p_go) { s_Objects.Add(p_go); }

		/// <summary>Runs one frame of 1/30 s.</summary>
		public static void Frame()
		{
			s_Time = s_Frame * FrameTime;
			s_Frame++;
			if (s_PendingScene != null)
			{
				string scene = s_PendingScene;
				AsyncOperation op = s_PendingOp;
				s_PendingScene = null;
				s_PendingOp = null;
				LoadScene(scene);
				if (op != null)
				{
					op.m_Done = true;
				}
			}
			foreach (KeyValuePair<int, Action> later in s_Later.ToArray())
			{
				if (later.Key < s_Frame)
				{
					s_Later.Remove(later);
					later.Value();
				}
			}
			RunStarts();
			ForEachLive("Update");
			RunInvokes();
			RunCoroutines();
			ForEachLive("LateUpdate");
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Active && !go.m_Destroyed)
				{
					foreach (Component c in go.m_Components.ToArray())
					{
						c.Tick(FrameTime);
					}
				}
			}
			GUI.BeginFrame();
			ForEachLive("OnGUI");
			RunDestroys(false);
			Input.EndFrame();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				// Only the object's own active flag is checked, so a script on a child of an
				// inactive parent still gets Start, Update and LateUpdate here, unlike Unity,
				// which requires the object to be active in the hierarchy.
				if (!go.m_Active || go.m_Destroyed)
				{
					continue;
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is MonoBehaviour b && b.m_Enabled && !b.m_Destroyed && go.m_Active && !go.m_Destroyed)
					{
						yield return b;
					}
				}
			}
		}

		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour b in Live())
				{
					if (b.m_Awoken && !b.m_Started)
					{
						b.m_Started = again = true;
						if (CallMethod(b, "Start", null, false, out _) is IEnumerator routine)
						{
							StartCoroutine(b, routine, "Start");
						}
					}
				}
			}
		}

		static void ForEachLive(string p_message)
		{
			foreach (MonoBehaviour b in Live())
			{
				if (b.m_Started && HasMethod(b.GetType(), p_message))
				{
					CallMethod(b, p_message, null, false, out _);
				}
			}
		}

		/// <summary>Sends OnApplicationPause / OnApplicationQuit style messages to every live script.</summary>
		public static void Broadcast(string p_message, object p_value)
		{
			foreach (MonoBehaviour b in Live())
			{
				CallMethod(b, p_message, p_value, p_value != null, out _);
			}
		}

		// ---- components and lifecycle ----

		internal static Component CreateComponent(GameObject p_go, Type p_type)
		{
			if (p_type == typeof(Transform))
			{
				return p_go.transform;
			}
			Component c = (Component)Activator.CreateInstance(p_type, true);
			c.m_GameObject = p_go;
			p_go.m_Components.Add(c);
			return c;
		}

		internal static void Awaken(Component p_c)
		{
			if (p_c is Behaviour b && !b.m_Awoken && !b.m_Destroyed && p_c.m_GameObject != null && !p_c.m_GameObject.m_IsAsset && p_c.m_GameObject.m_Active)
			{
				b.m_Awoken = true;
				CallMethod(b, "Awake", null, false, out _);
				Refresh(b);
			}
		}

		internal static void Refresh(Behaviour p_b)
		{
			GameObject go = p_b.m_GameObject;
			if (go == null || !p_b.m_Awoken || p_b.m_Destroyed)
			{
				return;
			}
			bool live = p_b.m_Enabled && go.m_Active;
			if (live && !p_b.m_OnEnableSent)
			{
				p_b.m_OnEnableSent = true;
				CallMethod(p_b, "OnEnable", null, false, out _);
			}
			else if (!live && p_b.m_OnEnableSent)
			{
				p_b.m_OnEnableSent = false;
				CallMethod(p_b, "OnDisable", null, false, out _);
			}
		}

		internal static void SetActive(GameObject p_go, bool p_value)
		{
			if (p_go.m_Active == p_value || p_go.m_Destroyed)
			{
				return;
			}
			p_go.m_Active = p_value;
			// Only this object's own components get Awake, OnEnable or OnDisable and lose their
			// coroutines. Unlike Unity, the scripts on its children are not told when a parent is
			// switched on or off.
			foreach (Component c in p_go.m_Components.ToArray())
			{
				if (c is Behaviour b)
				{
					if (p_value && !b.m_Awoken)
					{
						Awaken(b);
					}
					else
					{
						Refresh(b);
					}
					if (!p_value && b is MonoBehaviour mb)
					{
						StopCoroutines(mb, null);
					}
				}
			}
		}

		internal static GameObject MakePlaceholder(string p_name, Transform p_parent)
		{
			GameObject go = new GameObject(p_name, p_parent != null && p_parent.gameObject.m_IsAsset);
			go.m_Placeholder = true;
			go.transform.AttachLocal(p_parent);
			return go;
		}

		// ---- messages by name ----

		public static Type FindType(string p_name)
		{
			if (s_Types.TryGetValue(p_name, out Type found))
			{
				return found;
			}
			foreach (Assembly a in AssemblyLoadContext.GetLoadContext(typeof(Engine).Assembly).Assemblies)
			{
				found = a.GetType(p_name) ?? a.GetType("UnityEngine." + p_name);
				if (found != null)
				{
					break;
				}
			}
			s_Types[p_name] = found;
			return found;
		}

		static MethodInfo[] Methods(Type p_type, string p_name)
		{
			string key = p_type.FullName + ":" + p_name;
			if (!s_Methods.TryGetValue(key, out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = p_type; t != null && t != typeof(object); t = t.BaseType)
				{
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == p_name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
				}
				s_Methods[key] = found = list.ToArray();
			}
			return found;
		}

		static bool HasMethod(Type p_type, string p_name) { return Methods(p_type, p_name).Length > 0; }

		/// <summary>Calls a method by name, public or not, passing the value only where it takes one.</summary>
		public static object CallMethod(object p_target, string p_name, object p_value, bool p_hasValue, out bool p_found)
		{
			MethodInfo[] methods = Methods(p_target.GetType(), p_name);
			p_found = methods.Length > 0;
			if (!p_found)
			{
				return null;
			}
			MethodInfo m = null;
			if (p_hasValue)
			{
				m = methods.FirstOrDefault(x => x.GetParameters().Length == 1 && (p_value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(p_value)));
			}
			m = m ?? methods.FirstOrDefault(x => x.GetParameters().Length == 0) ?? methods[0];
			object[] args = new object[m.GetParameters().Length];
			if (args.Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				args[0] = p_hasValue && (p_value == null || pt.IsInstanceOfType(p_value)) ? p_value : pt.IsValueType ? Activator.CreateInstance(pt) : null;
			}
			try
			{
				return m.Invoke(m.IsStatic ? null : p_target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static bool Send(GameObject p_go, string p_method, object p_value, bool p_hasValue, SendMessageOptions p_options)
		{
			bool any = false;
			foreach (Component c in p_go.m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_Destroyed)
				{
					CallMethod(c, p_method, p_value, p_hasValue, out bool found);
					any |= found;
				}
			}
			if (!any && p_options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + p_method + " has no receiver! (" + p_go.name + ")");
			}
			return any;
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour p_target, string p_method, float p_time, float p_repeat)
		{
			s_Invokes.Add(new InvokeEntry { Target = p_target, Method = p_method, Due = s_Time + p_time, Repeat = p_repeat });
		}

		internal static void CancelInvoke(MonoBehaviour p_target, string p_method)
		{
			s_Invokes.RemoveAll(e => e.Target == (object)p_target && (p_method == null || e.Method == p_method));
		}

		internal static bool IsInvoking(MonoBehaviour p_target, string p_method)
		{
			return s_Invokes.Any(e => e.Target == (object)p_target && (p_method == null || e.Method == p_method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.Where(x => x.Due <= s_Time + FrameTime * 0.5f).OrderBy(x => x.Due).ToArray())
			{
				if (!s_Invokes.Contains(e))
				{
					continue;
				}
				if (e.Repeat > 0f)
				{
					e.Due += e.Repeat;
				}
				else
				{
					s_Invokes.Remove(e);
				}
				if (!e.Target.m_Destroyed)
				{
					CallMethod(e.Target, e.Method, null, false, out bool found);
					if (!found)
					{
						Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
					}
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour p_owner, IEnumerator p_routine, string p_method)
		{
			Coroutine co = new Coroutine { m_Routine = p_routine, m_Method = p_method, m_Owner = p_owner };
			Step(co);
			if (!co.m_Done)
			{
				s_Coroutines.Add(co);
			}
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour p_owner, string p_method)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Owner == (object)p_owner && (p_method == null || co.m_Method == p_method))
				{
					co.m_Done = true;
					s_Coroutines.Remove(co);
				}
			}
		}

		/// <summary>Runs a coroutine up to its next yield, and notes what it waits for.</summary>
		static void Step(Coroutine p_co)
		{
			bool more;
			try
			{
				more = p_co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				p_co.m_Done = true;
				return;
			}
			object current = p_co.m_Routine.Current;
			if (current is IEnumerator nested)
			{
				current = StartCoroutine(p_co.m_Owner, nested, null);
			}
			// Any other yielded value waits exactly one frame. A yielded AsyncOperation resumes on
			// the next frame even if its load is not done, where Unity waits for it to finish.
			// WaitForEndOfFrame resumes in the next frame's coroutine pass, where Unity resumes it
			// at the end of the same frame.
			p_co.m_Wait = current is WaitForSeconds w ? (object)(s_Time + w.m_Seconds) : current is Coroutine ? current : s_Frame;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done)
				{
					continue;
				}
				if (co.m_Owner.m_Destroyed)
				{
					co.m_Done = true;
				}
				else if (co.m_Wait is float due ? s_Time + FrameTime * 0.5f >= due : co.m_Wait is Coroutine inner ? inner.m_Done : (int)co.m_Wait < s_Frame)
				{
					Step(co);
				}
				if (co.m_Done)
				{
					s_Coroutines.Remove(co);
				}
			}
		}

		// ---- destruction ----

		internal static void Destroy(Object p_obj, float p_t)
		{
			if (!ReferenceEquals(p_obj, null) && !p_obj.m_Destroyed)
			{
				s_Doomed.Add(new KeyValuePair<Object, float>(p_obj, s_Time + p_t));
			}
		}

		static void RunDestroys(bool p_all)
		{
			foreach (KeyValuePair<Object, float> d in s_Doomed.ToArray())
			{
				if (p_all || d.Value <= s_Time + FrameTime * 0.5f)
				{
					s_Doomed.Remove(d);
					DestroyNow(d.Key);
				}
			}
		}

		internal static void DestroyNow(Object p_obj)
		{
			if (ReferenceEquals(p_obj, null) || p_obj.m_Destroyed)
			{
				return;
			}
			if (p_obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_Children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					DestroyComponent(c);
				}
				go.m_Destroyed = true;
				go.transform.m_Destroyed = true;
				go.transform.AttachLocal(null);
				s_Objects.Remove(go);
			}
			else if (p_obj is Component c && !(c is Transform))
			{
				DestroyComponent(c);
				c.m_GameObject.m_Components.Remove(c);
			}
			else
			{
				p_obj.m_Destroyed = true;
				p_obj.OnDestroyAsset();
			}
		}

		static void DestroyComponent(Component p_c)
		{
			if (p_c is Transform)
			{
				return;
			}
			if (p_c is Behaviour b && b.m_Awoken)
			{
				if (b.m_OnEnableSent)
				{
					b.m_OnEnableSent = false;
					CallMethod(b, "OnDisable", null, false, out _);
				}
				CallMethod(b, "OnDestroy", null, false, out _);
			}
			if (p_c is MonoBehaviour mb)
			{
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
			}
			p_c.m_Destroyed = true;
		}

		// ---- scenes ----

		internal static void RequestScene(string p_name, AsyncOperation p_op)
		{
			s_PendingScene = p_name;
			s_PendingOp = p_op;
		}

		static string SceneLine(string p_name)
		{
			return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Scenes.txt"))
				.FirstOrDefault(l => l.StartsWith(p_name + " = ", StringComparison.Ordinal));
		}

		/// <summary>Destroys what is not kept across loads, then makes the scene's objects from its line in Scenes.txt.</summary>
		static void LoadScene(string p_name)
		{
			string line = SceneLine(p_name);
			if (line == null)
			{
				Debug.LogError("Level '" + p_name + "' couldn't be loaded because it is not in Scenes.txt");
				return;
			}
			Log.WriteLine("[scene] " + p_name);
			RunDestroys(true);
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.transform.parent == null && !go.m_DontDestroy)
				{
					DestroyNow(go);
				}
			}
			Application.s_LoadedLevelName = p_name;
			SceneRoot = null;
			List<Component> made = new List<Component>();
			foreach (string spec in line.Substring(p_name.Length + 3).Split(new[] { " | " }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] path = Description.SplitObjectLine(spec.Trim(), out string tag, out string components);
				Transform parent = null;
				foreach (string part in path)
				{
					string name = part.TrimStart('!');
					Transform t = parent == null ? s_Objects.FirstOrDefault(o => o.transform.parent == null && o.name == name)?.transform : parent.Find(name);
					parent = t ?? MakePlaceholder(name, parent).transform;
					parent.gameObject.m_Active &= name == part;
				}
				GameObject go = parent.gameObject;
				go.m_Placeholder = true;
				SceneRoot = SceneRoot ?? go.transform.root.gameObject;
				if (tag != null)
				{
					go.tag = tag;
				}
				made.AddRange(Description.AddComponents(go, components, null));
			}
			foreach (Component c in made.ToArray())
			{
				if (c is MonoBehaviour && c.GetType().Assembly != typeof(Engine).Assembly)
				{
					FillSerializedFields(c, made);
				}
			}
			foreach (Component c in made)
			{
				Awaken(c);
			}
		}

		/// <summary>As Unity's deserialization of a scene script: empty reference fields (and empty items of reference
		/// arrays, named field_index) get blank objects of their type.</summary>
		static void FillSerializedFields(Component p_c, List<Component> p_made)
		{
			for (Type t = p_c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsNotSerialized)
					{
						continue;
					}
					Type ft = f.FieldType;
					object value = f.GetValue(p_c);
					if (value is Array items && IsSceneReference(ft.GetElementType()))
					{
						for (int i = 0; i < items.Length; i++)
						{
							items.SetValue(items.GetValue(i) ?? Blank(f.Name + "_" + i, ft.GetElementType(), p_c, p_made), i);
						}
					}
					if (value != null)
					{
						continue;
					}
					// A null field of a plain serializable class matches none of these cases and
					// stays null here, while Unity's serializer gives it a new instance.
					if (ft == typeof(string))
					{
						value = string.Empty;
					}
					else if (ft.IsArray)
					{
						value = Array.CreateInstance(ft.GetElementType(), 0);
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						value = Activator.CreateInstance(ft);
					}
					else if (IsSceneReference(ft))
					{
						// Unlike Unity, where an unassigned object reference in a scene stays
						// null, the field gets a blank child object holding a component of its
						// type.
						value = Blank(f.Name, ft, p_c, p_made);
					}
					else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(TextAsset))
					{
						value = Activator.CreateInstance(ft, true);
						((Object)value).name = f.Name;
					}
					if (value != null)
					{
						f.SetValue(p_c, value);
					}
				}
			}
		}

		static bool IsSceneReference(Type p_type)
		{
			return p_type != null && (p_type == typeof(GameObject) || typeof(Component).IsAssignableFrom(p_type));
		}

		/// <summary>A blank object named after the field, below the script's object (the one the scene line placed there,
		/// if any), holding a component of the field's type.</summary>
		static object Blank(string p_name, Type p_type, Component p_owner, List<Component> p_made)
		{
			GameObject blank = p_owner.transform.m_Children.FirstOrDefault(t => t.name == p_name)?.gameObject ?? MakePlaceholder(p_name, p_owner.transform);
			Type concrete = p_type == typeof(Collider) ? typeof(BoxCollider) : p_type == typeof(Renderer) ? typeof(MeshRenderer) : p_type;
			Component c = blank.m_Components.FirstOrDefault(p_type.IsInstanceOfType);
			if (p_type == typeof(GameObject) || c != null || concrete.IsAbstract)
			{
				return p_type == typeof(GameObject) ? blank : (object)c;
			}
			c = CreateComponent(blank, concrete);
			p_made.Add(c);
			return c;
		}
	}
}
