// Stand-in for the Unity engine's built-in components: renderers, colliders, camera, audio source (its time runs on the
// engine's clock and stops at the clip's length) and legacy animation (states whose time runs on the clock). No
// drawing, physics or sound.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];

		public bool enabled = true;
		public bool castShadows, receiveShadows;
		public Bounds bounds;
		/// <summary>
		/// This is true whenever the renderer is enabled, while Unity reports true only while some
		/// camera sees it.
		/// </summary>
		public bool isVisible { get { return enabled; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new[] { value }; }
		}

		public Material material
		{
			get
			{
				// No per-renderer copy is made: the shared material itself is returned, and a new
				// Diffuse one is made only when there is none. Unity makes a copy of the shared
				// material on first access.
				if (m_Materials.Length == 0 || m_Materials[0] == null)
				{
					m_Materials = new[] { new Material(Shader.Find("Diffuse")) };
				}
				return m_Materials[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
		public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Mesh sharedMesh;
		public Transform rootBone;
		public bool updateWhenOffscreen;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];

		public bool useWorldSpace = true;

		public void SetVertexCount(int p_count) { System.Array.Resize(ref m_Positions, p_count); }
		/// <summary>The bounds hold the line's points.</summary>
		public void SetPosition(int p_index, Vector3 p_position)
		{
			m_Positions[p_index] = p_position;
			bounds = new Bounds(m_Positions[0], Vector3.zero);
			foreach (Vector3 p in m_Positions)
			{
				bounds.Encapsulate(p);
			}
		}
		public void SetColors(Color p_start, Color p_end) { }
		public void SetWidth(float p_start, float p_end) { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh, sharedMesh;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Bounds bounds;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one, center;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
	}

	public class CapsuleCollider : Collider
	{
		public float height = 2f, radius = 0.5f;
		public Vector3 center;
	}

	public class CharacterController : Collider
	{
		public float height = 2f, radius = 0.5f;
		public Vector3 center;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor;
		public RenderTexture targetTexture;

		public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }
		/// <summary>
		/// This is any camera found in the scene, while Unity's is only the one now rendering and
		/// null otherwise.
		/// </summary>
		public static Camera current { get { return Object.FindObjectOfType<Camera>(); } }

		public void Render() { }

		/// <summary>An orthographic camera maps a pixel to a world unit around its centre; others keep the point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p_position)
		{
			// Camera rotation and perspective projection are ignored, unlike Unity. With
			// orthographic size 5, the scale is 10 / 640 = 0.015625, so screen x 544 maps to the
			// camera's x plus 1.
			float scale = orthographic ? orthographicSize * 2f / Screen.height : 1f;
			Vector3 p = transform.position;
			return new Vector3(p.x + (p_position.x - Screen.width / 2f) * scale, p.y + (p_position.y - Screen.height / 2f) * scale, p_position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p_position)
		{
			float scale = orthographic ? orthographicSize * 2f / Screen.height : 1f;
			Vector3 p = transform.position;
			return new Vector3((p_position.x - p.x) / scale + Screen.width / 2f, (p_position.y - p.y) / scale + Screen.height / 2f, p_position.z);
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public float time;
		bool m_Playing, m_Paused;

		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		public void Play()
		{
			if (!m_Paused)
			{
				time = 0f;
			}
			m_Playing = clip != null;
			m_Paused = false;
		}

		public void Play(ulong p_delay) { Play(); }

		public void Pause() { m_Paused = true; }

		public void Stop()
		{
			m_Playing = m_Paused = false;
			time = 0f;
		}

		/// <summary>
		/// Plays nothing and leaves isPlaying and time untouched, unlike Unity's overlapping
		/// one-shot.
		/// </summary>
		public void PlayOneShot(AudioClip p_clip) { }

		public void PlayOneShot(AudioClip p_clip, float p_volumeScale) { }

		internal override void Tick(float p_deltaTime)
		{
			if (!isPlaying || !m_Enabled || clip == null)
			{
				return;
			}
			time += p_deltaTime * pitch;
			if (time >= clip.length)
			{
				if (loop && clip.length > 0f)
				{
					time %= clip.length;
				}
				else
				{
					time = clip.length;
					m_Playing = false;
				}
			}
		}
	}

	public sealed class AnimationState
	{
		internal bool m_Playing;

		public AnimationClip clip;
		public string name;
		public float time, speed = 1f, weight = 1f;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

		public void AddMixingTransform(Transform p_mix) { }

		public void AddMixingTransform(Transform p_mix, bool p_recursive) { }

		public void RemoveMixingTransform(Transform p_mix) { }
	}

	/// <summary>Legacy animation: named states whose time runs on the engine's clock; a Once clip stops at its end.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();
		AnimationClip m_Clip;

		public bool playAutomatically = true, animatePhysics;
		public WrapMode wrapMode;
		public AnimationCullingType cullingType;

		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (value != null && this[value.name] == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		public bool isPlaying { get { return m_States.Any(s => s.m_Playing); } }

		public AnimationState this[string p_name] { get { return m_States.FirstOrDefault(s => s.name == p_name); } }

		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

		public int GetClipCount() { return m_States.Count; }

		public void AddClip(AnimationClip p_clip, string p_name)
		{
			if (p_clip == null)
			{
				return;
			}
			RemoveClip(p_name);
			m_States.Add(new AnimationState { clip = p_clip, name = p_name, wrapMode = p_clip.wrapMode });
		}

		public void AddClip(AnimationClip p_clip, string p_name, int p_firstFrame, int p_lastFrame) { AddClip(p_clip, p_name); }

		public void RemoveClip(string p_name) { m_States.RemoveAll(s => s.name == p_name); }

		public void RemoveClip(AnimationClip p_clip) { m_States.RemoveAll(s => s.clip == p_clip); }

		public AnimationClip GetClip(string p_name) { return this[p_name]?.clip; }

		public bool Play() { return m_Clip != null && Play(m_Clip.name); }

		public bool Play(PlayMode p_mode) { return Play(); }

		public bool Play(string p_name) { return Play(p_name, PlayMode.StopSameLayer); }

		/// <summary>Stops the others of its layer (or all) and plays the state; one already playing is not rewound.</summary>
		public bool Play(string p_name, PlayMode p_mode)
		{
			AnimationState state = this[p_name];
			if (state == null)
			{
				return false;
			}
			foreach (AnimationState s in m_States)
			{
				if (s != state && (p_mode == PlayMode.StopAll || s.layer == state.layer))
				{
					s.m_Playing = s.enabled = false;
					s.time = 0f;
				}
			}
			state.m_Playing = state.enabled = true;
			return true;
		}

		/// <summary>
		/// The fade length is ignored: the state switches at once, as Play does.
		/// </summary>
		public void CrossFade(string p_name) { Play(p_name); }

		public void CrossFade(string p_name, float p_fadeLength) { Play(p_name); }

		public void CrossFade(string p_name, float p_fadeLength, PlayMode p_mode) { Play(p_name, p_mode); }

		public void Blend(string p_name, float p_targetWeight, float p_fadeLength)
		{
			AnimationState state = this[p_name];
			if (state != null)
			{
				state.m_Playing = state.enabled = true;
				state.weight = p_targetWeight;
			}
		}

		/// <summary>
		/// Plays at once rather than queueing behind the others as Unity does.
		/// </summary>
		public AnimationState CrossFadeQueued(string p_name, float p_fadeLength, QueueMode p_queue) { Play(p_name); return this[p_name]; }

		public AnimationState PlayQueued(string p_name, QueueMode p_queue) { Play(p_name); return this[p_name]; }

		public void Stop()
		{
			foreach (AnimationState s in m_States)
			{
				s.m_Playing = s.enabled = false;
				s.time = 0f;
			}
		}

		public void Stop(string p_name)
		{
			AnimationState s = this[p_name];
			if (s != null)
			{
				s.m_Playing = s.enabled = false;
				s.time = 0f;
			}
		}

		public bool IsPlaying(string p_name) { return this[p_name]?.m_Playing ?? false; }

		public void Sample() { }

		public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }

		public void Rewind(string p_name) { AnimationState s = this[p_name]; if (s != null) s.time = 0f; }

		internal override void Tick(float p_deltaTime)
		{
			if (!m_Enabled)
			{
				return;
			}
			foreach (AnimationState s in m_States)
			{
				if (!s.m_Playing || !s.enabled)
				{
					continue;
				}
				s.time += p_deltaTime * s.speed;
				WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if ((mode == WrapMode.Once || mode == WrapMode.Default) && (s.time >= s.length || s.time < 0f))
				{
					s.m_Playing = s.enabled = false;
					s.time = 0f;
				}
			}
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public enum AnimationBlendMode
	{
		Blend,
		Additive
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate,
		BasedOnRenderers
	}
}
