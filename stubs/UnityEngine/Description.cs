// The engine stand-in's own plain text format for placeholder prefabs, asset bundles and scene lines: an indented tree
// of objects ("!Name" made inactive), each with its components and the fields they set, and named text sections. See
// README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	internal static class Description
	{
		sealed class Context
		{
			public GameObject Root;
			public readonly Dictionary<string, string> Sections = new Dictionary<string, string>();
			public readonly List<Action> Deferred = new List<Action>();
		}

		/// <summary>Builds the asset tree of a description; the root is the asset (not in the scene).</summary>
		public static GameObject Parse(string p_text, string p_name)
		{
			Context ctx = new Context();
			List<string> objectLines = new List<string>();
			string section = null;
			StringBuilder sb = null;
			foreach (string raw in p_text.Replace("\r\n", "\n").Split('\n'))
			{
				if (raw.StartsWith("[[") && raw.TrimEnd().EndsWith("]]"))
				{
					if (section != null)
					{
						ctx.Sections[section] = sb.ToString();
					}
					section = raw.Trim().Trim('[', ']');
					sb = new StringBuilder();
				}
				else if (section != null)
				{
					sb.Append(raw).Append('\n');
				}
				else if (raw.Trim().Length > 0 && !raw.TrimStart().StartsWith("#"))
				{
					objectLines.Add(raw);
				}
			}
			if (section != null)
			{
				ctx.Sections[section] = sb.ToString();
			}
			List<GameObject> stack = new List<GameObject>();
			List<KeyValuePair<GameObject, string>> components = new List<KeyValuePair<GameObject, string>>();
			foreach (string line in objectLines)
			{
				int depth = line.Length - line.TrimStart('\t').Length;
				string[] path = SplitObjectLine(line.Trim(), out string tag, out string comps);
				GameObject go = new GameObject(path[path.Length - 1].TrimStart('!'), true) { m_Active = !path[path.Length - 1].StartsWith("!") };
				if (tag != null)
				{
					go.tag = tag;
				}
				if (depth == 0)
				{
					ctx.Root = go;
				}
				else
				{
					go.transform.AttachLocal(stack[depth - 1].transform);
				}
				stack.RemoveRange(depth, stack.Count - depth);
				stack.Add(go);
				components.Add(new KeyValuePair<GameObject, string>(go, comps));
			}
			if (ctx.Root == null)
			{
				ctx.Root = new GameObject(p_name, true) { m_Placeholder = true };
			}
			foreach (KeyValuePair<GameObject, string> kv in components)
			{
				AddComponents(kv.Key, kv.Value, ctx);
			}
			foreach (Action a in ctx.Deferred)
			{
				a();
			}
			return ctx.Root;
		}

		/// <summary>"Name[#Tag]: components" → the name split on '/', its tag and the component list.</summary>
		public static string[] SplitObjectLine(string p_line, out string p_tag, out string p_components)
		{
			int colon = p_line.IndexOf(':');
			string head = colon < 0 ? p_line : p_line.Substring(0, colon);
			p_components = colon < 0 ? string.Empty : p_line.Substring(colon + 1).Trim();
			int hash = head.IndexOf('#');
			p_tag = hash < 0 ? null : head.Substring(hash + 1).Trim();
			head = hash < 0 ? head : head.Substring(0, hash);
			return head.Trim().Split('/');
		}

		/// <summary>Adds "Type; Type(field = value, ...)" to an object, without waking them.</summary>
		public static List<Component> AddComponents(GameObject p_go, string p_spec, object p_context)
		{
			Context ctx = p_context as Context ?? new Context { Root = p_go };
			List<Component> made = new List<Component>();
			foreach (string spec in SplitTop(p_spec, ';'))
			{
				int open = spec.IndexOf('(');
				string typeName = (open < 0 ? spec : spec.Substring(0, open)).Trim();
				Type type = Engine.FindType(typeName);
				if (type == null)
				{
					Debug.LogError("Description: no type " + typeName);
					continue;
				}
				Component c = p_go.m_Components.FirstOrDefault(x => x.GetType() == type && !made.Contains(x)) ?? Engine.CreateComponent(p_go, type);
				made.Add(c);
				if (open >= 0)
				{
					string args = spec.Substring(open + 1, spec.LastIndexOf(')') - open - 1);
					foreach (string assign in SplitTop(args, ','))
					{
						int eq = assign.IndexOf('=');
						Set(c, assign.Substring(0, eq).Trim(), assign.Substring(eq + 1).Trim(), ctx);
					}
				}
			}
			if (p_context == null)
			{
				foreach (Action a in ctx.Deferred)
				{
					a();
				}
			}
			return made;
		}

		static void Set(object p_target, string p_member, string p_value, Context p_ctx)
		{
			for (Type t = p_target.GetType(); t != null; t = t.BaseType)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				FieldInfo f = t.GetField(p_member, flags);
				PropertyInfo p = f == null ? t.GetProperty(p_member, flags) : null;
				if (f != null || (p != null && p.CanWrite))
				{
					Type type = f != null ? f.FieldType : p.PropertyType;
					Action apply = () =>
					{
						object v = Value(p_value, type, p_ctx);
						if (f != null)
						{
							f.SetValue(p_target, v);
						}
						else
						{
							p.SetValue(p_target, v);
						}
					};
					if (p_value.Contains("@"))
					{
						p_ctx.Deferred.Add(apply);
					}
					else
					{
						apply();
					}
					return;
				}
			}
			Debug.LogError("Description: " + p_target.GetType().Name + " has no " + p_member);
		}

		static object Value(string p_text, Type p_type, Context p_ctx)
		{
			string s = p_text.Trim();
			if (s.StartsWith("["))
			{
				Type element = p_type.IsArray ? p_type.GetElementType() : p_type.GetGenericArguments()[0];
				List<object> items = SplitTop(s.Substring(1, s.Length - 2), ',').Select(x => Value(x, element, p_ctx)).ToList();
				IList list = p_type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(p_type);
				for (int i = 0; i < items.Count; i++)
				{
					if (p_type.IsArray)
					{
						list[i] = items[i];
					}
					else
					{
						list.Add(items[i]);
					}
				}
				return list;
			}
			if (s.StartsWith("\""))
			{
				return s.Substring(1, s.Length - 2).Replace("\\n", "\n").Replace("\\\"", "\"").Replace("\\\\", "\\");
			}
			if (s.StartsWith("@"))
			{
				Transform t = s.Length == 1 ? p_ctx.Root.transform : p_ctx.Root.transform.Find(s.Substring(1));
				if (t == null)
				{
					Debug.LogError("Description: no object " + s);
					return null;
				}
				return p_type == typeof(GameObject) ? t.gameObject : p_type == typeof(Transform) ? t : (object)t.gameObject.GetComponent(p_type);
			}
			if (s.StartsWith("$"))
			{
				string text = p_ctx.Sections[s.Substring(1)];
				return p_type == typeof(string) ? (object)text : new TextAsset(s.Substring(1), text);
			}
			string[] call = s.EndsWith(")") && s.Contains("(") ? SplitTop(s.Substring(s.IndexOf('(') + 1, s.Length - s.IndexOf('(') - 2), ',').ToArray() : null;
			if (s.StartsWith("clip("))
			{
				string clipName = (string)Value(call[0], typeof(string), p_ctx);
				float length = float.Parse(call[1], CultureInfo.InvariantCulture);
				return p_type == typeof(AudioClip) ? (object)new AudioClip(clipName, length) : new AnimationClip(clipName, length);
			}
			if (s.StartsWith("res("))
			{
				return Resources.Load((string)Value(call[0], typeof(string), p_ctx), p_type);
			}
			if (s.StartsWith("vec("))
			{
				float[] v = call.Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
				Vector3 v3 = new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
				return p_type == typeof(Vector2) ? (object)(Vector2)v3 : v3;
			}
			if (p_type.IsEnum)
			{
				return Enum.Parse(p_type, s);
			}
			return Convert.ChangeType(s, p_type, CultureInfo.InvariantCulture);
		}

		/// <summary>Splits on a separator outside quotes, parentheses and brackets.</summary>
		static IEnumerable<string> SplitTop(string p_text, char p_separator)
		{
			int depth = 0, start = 0;
			bool quoted = false;
			for (int i = 0; i <= p_text.Length; i++)
			{
				char c = i < p_text.Length ? p_text[i] : p_separator;
				if (quoted)
				{
					if (c == '\\')
					{
						i++;
					}
					else if (c == '"')
					{
						quoted = false;
					}
				}
				else if (c == '"')
				{
					quoted = true;
				}
				else if (c == '(' || c == '[')
				{
					depth++;
				}
				else if (c == ')' || c == ']')
				{
					depth--;
				}
				else if (c == p_separator && depth == 0)
				{
					string part = p_text.Substring(start, i - start).Trim();
					if (part.Length > 0)
					{
						yield return part;
					}
					start = i + 1;
				}
			}
		}
	}
}
