// Stand-in for the Unity engine's Transform: the hierarchy, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				m_Parent?.m_Children.Remove(this);
				m_Parent = value;
				m_Parent?.m_Children.Add(this);
				position = pos;
				rotation = rot;
			}
		}

		/// <summary>Attaches below a parent keeping the local values (as a prefab's parts are built).</summary>
		internal void AttachLocal(Transform p_parent)
		{
			m_Parent?.m_Children.Remove(this);
			m_Parent = p_parent;
			m_Parent?.m_Children.Add(this);
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int p_index) { return m_Children[p_index]; }

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public bool IsChildOf(Transform p_parent)
		{
			for (Transform t = this; t != null; t = t.m_Parent)
			{
				if (t == p_parent)
				{
					return true;
				}
			}
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform t in m_Children.ToArray())
			{
				t.parent = null;
			}
		}

		public Transform FindChild(string p_name) { return Find(p_name); }

		/// <summary>A child by name or path "A/B"; on a placeholder a missing child is made, blank.</summary>
		public Transform Find(string p_name)
		{
			Transform t = this;
			foreach (string part in p_name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_Children)
				{
					if (c.name == part && !c.m_Destroyed)
					{
						next = c;
						break;
					}
				}
				if (next == null)
				{
					if (!t.gameObject.m_Placeholder)
					{
						return null;
					}
					// A missing child of a placeholder object is created blank here. Unity's Find
					// returns null whenever no child matches.
					next = Engine.MakePlaceholder(part, t).transform;
				}
				t = next;
			}
			return t;
		}

		/// <summary>
		/// This scales by lossyScale and then rotates. It matches Unity's matrix-based result only
		/// while no non-uniform scale sits beneath a rotation in the hierarchy.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p_point) { return position + rotation * Vector3.Scale(lossyScale, p_point); }

		public Vector3 InverseTransformPoint(Vector3 p_point)
		{
			Vector3 s = lossyScale;
			Vector3 p = Quaternion.Inverse(rotation) * (p_point - position);
			return new Vector3(s.x == 0f ? 0f : p.x / s.x, s.y == 0f ? 0f : p.y / s.y, s.z == 0f ? 0f : p.z / s.z);
		}

		public Vector3 TransformDirection(Vector3 p_direction) { return rotation * p_direction; }

		public Vector3 InverseTransformDirection(Vector3 p_direction) { return Quaternion.Inverse(rotation) * p_direction; }

		public void Translate(Vector3 p_translation) { Translate(p_translation, Space.Self); }

		public void Translate(Vector3 p_translation, Space p_space)
		{
			position += p_space == Space.World ? p_translation : TransformDirection(p_translation);
		}

		public void Translate(float p_x, float p_y, float p_z) { Translate(new Vector3(p_x, p_y, p_z)); }

		public void Rotate(Vector3 p_eulerAngles) { Rotate(p_eulerAngles, Space.Self); }

		public void Rotate(Vector3 p_eulerAngles, Space p_space)
		{
			Quaternion q = Quaternion.Euler(p_eulerAngles);
			if (p_space == Space.Self)
			{
				m_LocalRotation = m_LocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void Rotate(float p_x, float p_y, float p_z) { Rotate(new Vector3(p_x, p_y, p_z)); }

		public void Rotate(float p_x, float p_y, float p_z, Space p_space) { Rotate(new Vector3(p_x, p_y, p_z), p_space); }

		public void Rotate(Vector3 p_axis, float p_angle) { Rotate(p_axis, p_angle, Space.Self); }

		public void Rotate(Vector3 p_axis, float p_angle, Space p_space)
		{
			Quaternion q = Quaternion.AngleAxis(p_angle, p_axis);
			if (p_space == Space.Self)
			{
				m_LocalRotation = m_LocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void RotateAround(Vector3 p_point, Vector3 p_axis, float p_angle)
		{
			Quaternion q = Quaternion.AngleAxis(p_angle, p_axis);
			position = p_point + q * (position - p_point);
			rotation = q * rotation;
		}

		public void LookAt(Transform p_target) { LookAt(p_target.position, Vector3.up); }

		public void LookAt(Transform p_target, Vector3 p_worldUp) { LookAt(p_target.position, p_worldUp); }

		public void LookAt(Vector3 p_worldPosition) { LookAt(p_worldPosition, Vector3.up); }

		public void LookAt(Vector3 p_worldPosition, Vector3 p_worldUp)
		{
			Vector3 dir = p_worldPosition - position;
			if (dir.sqrMagnitude > 0f)
			{
				rotation = Quaternion.LookRotation(dir, p_worldUp);
			}
		}
	}

	public enum Space
	{
		World,
		Self
	}
}
