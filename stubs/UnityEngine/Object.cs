// Stand-in for the Unity engine's Object: names, destroyed-equals-null, Instantiate, Destroy and the object searches.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal int m_Id = NewId();
		internal bool m_Destroyed;
		string m_Name = string.Empty;

		internal static int NewId() { return ++s_NextId; }

		public virtual string name { get { return m_Name; } set { m_Name = value ?? string.Empty; } }

		public int GetInstanceID() { return m_Id; }

		static bool IsNull(Object p_o) { return ReferenceEquals(p_o, null) || p_o.m_Destroyed; }

		public static implicit operator bool(Object p_o) { return !IsNull(p_o); }

		public static bool operator ==(Object p_a, Object p_b)
		{
			bool a = IsNull(p_a), b = IsNull(p_b);
			return a || b ? a && b : ReferenceEquals(p_a, p_b);
		}

		public static bool operator !=(Object p_a, Object p_b) { return !(p_a == p_b); }

		public override bool Equals(object p_o) { return p_o is Object o ? this == o : p_o == null && IsNull(this); }

		public override int GetHashCode() { return m_Id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Lets an asset (an asset bundle) let go of what it holds when destroyed.</summary>
		internal virtual void OnDestroyAsset() { }

		/// <summary>A copy of an asset (material, texture …); GameObjects and components are cloned by Cloner.</summary>
		internal virtual Object CloneAsset()
		{
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate(Object p_original)
		{
			return Cloner.Instantiate(p_original, null, null);
		}

		public static Object Instantiate(Object p_original, Vector3 p_position, Quaternion p_rotation)
		{
			return Cloner.Instantiate(p_original, p_position, p_rotation);
		}

		public static T Instantiate<T>(T p_original) where T : Object
		{
			return (T)Cloner.Instantiate(p_original, null, null);
		}

		public static void Destroy(Object p_obj) { Engine.Destroy(p_obj, 0f); }

		public static void Destroy(Object p_obj, float p_t) { Engine.Destroy(p_obj, p_t); }

		public static void DestroyObject(Object p_obj) { Engine.Destroy(p_obj, 0f); }

		public static void DestroyObject(Object p_obj, float p_t) { Engine.Destroy(p_obj, p_t); }

		public static void DestroyImmediate(Object p_obj) { Engine.DestroyNow(p_obj); }

		/// <summary>
		/// p_allowAssets is ignored and not passed on, unlike Unity, which refuses to destroy an
		/// asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object p_obj, bool p_allowAssets) { Engine.DestroyNow(p_obj); }

		public static void DontDestroyOnLoad(Object p_target)
		{
			GameObject go = p_target as GameObject ?? (p_target as Component)?.gameObject;
			if (go != null)
			{
				go.transform.root.gameObject.m_DontDestroy = true;
			}
		}

		public static Object FindObjectOfType(Type p_type)
		{
			return FindObjectsOfType(p_type).Cast<Object>().FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type p_type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.m_Active)
				{
					continue;
				}
				if (p_type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.m_Components)
				{
					if (p_type.IsInstanceOfType(c) && !c.m_Destroyed)
					{
						found.Add(c);
					}
				}
			}
			Array typed = Array.CreateInstance(p_type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				typed.SetValue(found[i], i);
			}
			return (Object[])typed;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
	}
}
