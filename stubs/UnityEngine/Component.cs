// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the shortcuts to the object, messages,
// Invoke and coroutines by name (private methods too).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }

		/// <summary>The engine's own per-frame work of a component (an audio source's clock, an animation's time).</summary>
		internal virtual void Tick(float p_deltaTime) { }

		public Transform transform { get { return m_GameObject?.transform; } }

		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}

		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public bool CompareTag(string p_tag) { return m_GameObject.tag == p_tag; }

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type p_type) { return m_GameObject.GetComponent(p_type); }
		public Component GetComponent(string p_type) { return m_GameObject.GetComponent(p_type); }
		public T[] GetComponents<T>() where T : Component { return m_GameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type p_type) { return m_GameObject.GetComponents(p_type); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type p_type) { return m_GameObject.GetComponentInChildren(p_type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool p_includeInactive) where T : Component { return m_GameObject.GetComponentsInChildren<T>(p_includeInactive); }
		public Component[] GetComponentsInChildren(Type p_type) { return m_GameObject.GetComponentsInChildren(p_type); }
		public Component[] GetComponentsInChildren(Type p_type, bool p_includeInactive) { return m_GameObject.GetComponentsInChildren(p_type, p_includeInactive); }

		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Animation animation { get { return m_GameObject.animation; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
		public Light light { get { return m_GameObject.light; } }

		public void SendMessage(string p_method) { m_GameObject.SendMessage(p_method); }
		public void SendMessage(string p_method, object p_value) { m_GameObject.SendMessage(p_method, p_value); }
		public void SendMessage(string p_method, SendMessageOptions p_options) { m_GameObject.SendMessage(p_method, p_options); }
		public void SendMessage(string p_method, object p_value, SendMessageOptions p_options) { m_GameObject.SendMessage(p_method, p_value, p_options); }
		public void BroadcastMessage(string p_method) { m_GameObject.BroadcastMessage(p_method); }
		public void BroadcastMessage(string p_method, object p_value) { m_GameObject.BroadcastMessage(p_method, p_value); }
		public void BroadcastMessage(string p_method, object p_value, SendMessageOptions p_options) { m_GameObject.BroadcastMessage(p_method, p_value, p_options); }
		public void SendMessageUpwards(string p_method, object p_value = null, SendMessageOptions p_options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessageUpwards(p_method, p_value, p_options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableSent;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled != value)
				{
					m_Enabled = value;
					Engine.Refresh(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public static void print(object p_message) { Debug.Log(p_message); }

		public void Invoke(string p_method, float p_time) { Engine.AddInvoke(this, p_method, p_time, -1f); }

		public void InvokeRepeating(string p_method, float p_time, float p_repeatRate) { Engine.AddInvoke(this, p_method, p_time, p_repeatRate); }

		public void CancelInvoke() { Engine.CancelInvoke(this, null); }

		public void CancelInvoke(string p_method) { Engine.CancelInvoke(this, p_method); }

		public bool IsInvoking(string p_method) { return Engine.IsInvoking(this, p_method); }

		public bool IsInvoking() { return Engine.IsInvoking(this, null); }

		public Coroutine StartCoroutine(IEnumerator p_routine) { return Engine.StartCoroutine(this, p_routine, null); }

		public Coroutine StartCoroutine(string p_method) { return StartCoroutine(p_method, null); }

		public Coroutine StartCoroutine(string p_method, object p_value)
		{
			IEnumerator routine = Engine.CallMethod(this, p_method, p_value, p_value != null, out bool found) as IEnumerator;
			if (!found || routine == null)
			{
				Debug.LogError("Coroutine '" + p_method + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, routine, p_method);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator p_routine) { return StartCoroutine(p_routine); }

		public void StopCoroutine(string p_method) { Engine.StopCoroutines(this, p_method); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
	}

	/// <summary>What StartCoroutine returns; a coroutine may yield it to wait for it.</summary>
	public sealed class Coroutine
	{
		/// <summary>
		/// Unlike Unity, where Coroutine derives from YieldInstruction, this class does not, so a
		/// Coroutine is not a YieldInstruction here.
		/// </summary>
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal MonoBehaviour m_Owner;
		internal bool m_Done;
		internal object m_Wait;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float p_seconds) { m_Seconds = p_seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
