// Stand-in for the Unity engine's GameObject: components, 3.5-style activation (each object its own flag), search by
// name/tag, messages. A placeholder (scene object or blank prefab) makes a child looked up by name and adds an engine or
// widget component asked of it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_Placeholder;
		internal bool m_IsAsset;
		internal bool m_DontDestroy;
		Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string p_name) : this(p_name, false) { }

		public GameObject(string p_name, params Type[] p_components) : this(p_name, false)
		{
			foreach (Type t in p_components)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string p_name, bool p_asset)
		{
			name = p_name;
			m_IsAsset = p_asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!p_asset)
			{
				Engine.Register(this);
			}
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		public bool active { get { return m_Active; } set { Engine.SetActive(this, value); } }

		public bool activeSelf { get { return m_Active; } }

		/// <summary>
		/// Returns only this object's own flag, unlike Unity, where an object is active in the
		/// hierarchy only when it and every parent are active.
		/// </summary>
		public bool activeInHierarchy { get { return m_Active; } }

		public void SetActive(bool p_value) { Engine.SetActive(this, p_value); }

		public void SetActiveRecursively(bool p_value)
		{
			Engine.SetActive(this, p_value);
			foreach (Transform t in m_Transform.m_Children.ToArray())
			{
				t.gameObject.SetActiveRecursively(p_value);
			}
		}

		public bool CompareTag(string p_tag) { return tag == p_tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string p_className) { return AddComponent(Engine.FindType(p_className)); }

		public Component AddComponent(Type p_type)
		{
			Component c = Engine.CreateComponent(this, p_type);
			Engine.Awaken(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(string p_type) { return GetComponent(Engine.FindType(p_type)); }

		public Component GetComponent(Type p_type)
		{
			if (p_type == null)
			{
				return null;
			}
			foreach (Component c in m_Components)
			{
				if (p_type.IsInstanceOfType(c) && !c.m_Destroyed)
				{
					return c;
				}
			}
			// On a placeholder, a missing component from the engine assembly is made on request,
			// with Collider built as a BoxCollider and Renderer as a MeshRenderer. On an asset it
			// is created without being awakened. Unity's GetComponent never adds a component and
			// returns null instead.
			if (m_Placeholder && !m_Destroyed && p_type.Assembly == typeof(GameObject).Assembly)
			{
				Type concrete = p_type == typeof(Collider) ? typeof(BoxCollider) : p_type == typeof(Renderer) ? typeof(MeshRenderer) : p_type;
				if (!concrete.IsAbstract)
				{
					return m_IsAsset ? Engine.CreateComponent(this, concrete) : AddComponent(concrete);
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return m_Components.OfType<T>().Where(c => !c.m_Destroyed).ToArray();
		}

		public Component[] GetComponents(Type p_type)
		{
			return m_Components.Where(c => p_type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponentsInChildren<T>().FirstOrDefault();
			return found ?? (m_Placeholder ? GetComponent<T>() : null);
		}

		public Component GetComponentInChildren(Type p_type)
		{
			foreach (GameObject go in Descendants(false))
			{
				Component c = go.m_Components.FirstOrDefault(x => p_type.IsInstanceOfType(x) && !x.m_Destroyed);
				if (c != null)
				{
					return c;
				}
			}
			return m_Placeholder ? GetComponent(p_type) : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool p_includeInactive) where T : Component
		{
			return Descendants(p_includeInactive).SelectMany(go => go.m_Components.OfType<T>()).Where(c => !c.m_Destroyed).ToArray();
		}

		public Component[] GetComponentsInChildren(Type p_type) { return GetComponentsInChildren(p_type, false); }

		public Component[] GetComponentsInChildren(Type p_type, bool p_includeInactive)
		{
			return Descendants(p_includeInactive).SelectMany(go => go.m_Components).Where(c => p_type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();
		}

		/// <summary>This object and all below it, depth first; inactive ones only when asked.</summary>
		internal IEnumerable<GameObject> Descendants(bool p_includeInactive)
		{
			if (!p_includeInactive && !m_Active)
			{
				yield break;
			}
			yield return this;
			foreach (Transform t in m_Transform.m_Children.ToArray())
			{
				foreach (GameObject go in t.gameObject.Descendants(p_includeInactive))
				{
					yield return go;
				}
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		public void SendMessage(string p_method) { Engine.Send(this, p_method, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string p_method, object p_value) { Engine.Send(this, p_method, p_value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string p_method, SendMessageOptions p_options) { Engine.Send(this, p_method, null, false, p_options); }
		public void SendMessage(string p_method, object p_value, SendMessageOptions p_options) { Engine.Send(this, p_method, p_value, true, p_options); }

		public void BroadcastMessage(string p_method) { BroadcastMessage(p_method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string p_method, object p_value) { BroadcastMessage(p_method, p_value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string p_method, SendMessageOptions p_options) { BroadcastMessage(p_method, null, p_options); }

		public void BroadcastMessage(string p_method, object p_value, SendMessageOptions p_options)
		{
			bool any = false;
			foreach (GameObject go in Descendants(false).ToArray())
			{
				any |= Engine.Send(go, p_method, p_value, p_value != null, SendMessageOptions.DontRequireReceiver);
			}
			if (!any && p_options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + p_method + " has no receiver!");
			}
		}

		/// <summary>
		/// p_options is ignored, and a missing receiver is never reported, unlike Unity, which logs
		/// an error under RequireReceiver.
		/// </summary>
		public void SendMessageUpwards(string p_method, object p_value = null, SendMessageOptions p_options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				Engine.Send(t.gameObject, p_method, p_value, p_value != null, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static GameObject Find(string p_name)
		{
			if (p_name.Contains("/"))
			{
				string[] parts = p_name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in Engine.SceneObjects())
				{
					if (root.transform.parent == null && root.name == parts[0] && root.m_Active)
					{
						Transform t = root.transform.Find(parts[1]);
						if (t != null && t.gameObject.m_Active)
						{
							return t.gameObject;
						}
					}
				}
				return null;
			}
			return Engine.SceneObjects().FirstOrDefault(go => go.m_Active && go.name == p_name);
		}

		public static GameObject FindWithTag(string p_tag) { return FindGameObjectWithTag(p_tag); }

		/// <summary>
		/// Any string matches as a tag and no match gives null, unlike Unity, which throws for a
		/// tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string p_tag)
		{
			return Engine.SceneObjects().FirstOrDefault(go => go.m_Active && go.tag == p_tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string p_tag)
		{
			return Engine.SceneObjects().Where(go => go.m_Active && go.tag == p_tag).ToArray();
		}
	}
}
