// The engine stand-in's Instantiate: copies an object tree with its components' serialized fields, points references
// inside the tree at the copies, and wakes the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Instantiate(Object p_original, Vector3? p_position, Quaternion? p_rotation)
		{
			if (p_original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = p_original as GameObject ?? (p_original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = p_original.CloneAsset();
				copy.m_Id = Object.NewId();
				copy.name = p_original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject root = CloneTree(source, map, made);
			root.name = source.name + "(Clone)";
			if (p_position.HasValue)
			{
				root.transform.position = p_position.Value;
				root.transform.rotation = p_rotation.Value;
			}
			foreach (Component c in made)
			{
				Remap(c, map);
			}
			foreach (Component c in made)
			{
				Engine.Awaken(c);
			}
			return p_original is Component ? map[p_original] : root;
		}

		static GameObject CloneTree(GameObject p_source, Dictionary<Object, Object> p_map, List<Component> p_made)
		{
			GameObject go = new GameObject(p_source.name) { tag = p_source.tag, layer = p_source.layer };
			go.m_Active = p_source.m_Active;
			go.m_Placeholder = p_source.m_Placeholder;
			p_map[p_source] = go;
			p_map[p_source.transform] = go.transform;
			go.transform.localPosition = p_source.transform.localPosition;
			go.transform.localRotation = p_source.transform.localRotation;
			go.transform.localScale = p_source.transform.localScale;
			foreach (Component c in p_source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				Component copy = Engine.CreateComponent(go, c.GetType());
				CopyFields(c, copy);
				p_map[c] = copy;
				p_made.Add(copy);
			}
			foreach (Transform child in p_source.transform.m_Children)
			{
				CloneTree(child.gameObject, p_map, p_made).transform.AttachLocal(go.transform);
			}
			return go;
		}

		/// <summary>Engine and widget components keep all their state; the project's scripts their serialized fields.</summary>
		static void CopyFields(Component p_source, Component p_copy)
		{
			for (Type t = p_source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Cloner).Assembly;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)
						|| (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
					{
						continue;
					}
					f.SetValue(p_copy, Copy(f.GetValue(p_source)));
				}
			}
			if (p_source is Behaviour b)
			{
				((Behaviour)p_copy).m_Enabled = b.m_Enabled;
			}
			if (p_source is MonoBehaviour m)
			{
				((MonoBehaviour)p_copy).useGUILayout = m.useGUILayout;
			}
		}

		/// <summary>Lists and arrays are copied (their engine-owned items too, as an animation's states).</summary>
		static object Copy(object p_value)
		{
			if (p_value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(CopyItem(copy.GetValue(i)), i);
				}
				return copy;
			}
			if (p_value is IList list && p_value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(p_value.GetType());
				foreach (object item in list)
				{
					copy.Add(CopyItem(item));
				}
				return copy;
			}
			return Serialized(p_value);
		}

		static object CopyItem(object p_item)
		{
			return p_item is AnimationState s ? new AnimationState { clip = s.clip, name = s.name, speed = s.speed, weight = s.weight, layer = s.layer, wrapMode = s.wrapMode, blendMode = s.blendMode } : Serialized(p_item);
		}

		/// <summary>A [Serializable] class of the project is serialized by value: the copy gets its own instance.</summary>
		static object Serialized(object p_value)
		{
			Type t = p_value?.GetType();
			if (t == null || !t.IsClass || !t.IsSerializable || t.Assembly == typeof(object).Assembly || p_value is Object)
			{
				return p_value;
			}
			object copy = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
				{
					f.SetValue(copy, Copy(f.GetValue(p_value)));
				}
			}
			return copy;
		}

		/// <summary>
		/// Only references held directly in a component's fields and in its lists or arrays are
		/// pointed at the copies. References inside a nested [Serializable] object still point at
		/// the original tree, whereas Unity remaps those too.
		/// </summary>
		static void Remap(Component p_c, Dictionary<Object, Object> p_map)
		{
			for (Type t = p_c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					object v = f.GetValue(p_c);
					if (v is Object o && p_map.TryGetValue(o, out Object mapped))
					{
						f.SetValue(p_c, mapped);
					}
					else if (v is IList list)
					{
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] is Object item && p_map.TryGetValue(item, out Object m))
							{
								list[i] = m;
							}
						}
					}
				}
			}
		}

		sealed class ReferenceComparer : IEqualityComparer<Object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();

			public bool Equals(Object p_a, Object p_b) { return ReferenceEquals(p_a, p_b); }

			public int GetHashCode(Object p_o) { return p_o.m_Id; }
		}
	}
}
