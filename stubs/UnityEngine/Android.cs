// Stand-in for the Unity engine's Java bridge: AndroidJavaObject/AndroidJavaClass reach a C# class by its Java name,
// and UnityPlayer.UnitySendMessage hands a plug-in's callback to a game object on the next frame.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly Type m_Type;
		internal readonly object m_Instance;

		public AndroidJavaObject(string p_className, params object[] p_args)
		{
			m_Type = Engine.FindType(p_className) ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + p_className);
			m_Instance = Activator.CreateInstance(m_Type, Unwrap(p_args));
		}

		internal AndroidJavaObject(Type p_type, object p_instance)
		{
			m_Type = p_type;
			m_Instance = p_instance;
		}

		static object[] Unwrap(object[] p_args)
		{
			return (p_args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.m_Instance : a).ToArray();
		}

		object Invoke(string p_method, object[] p_args)
		{
			object[] args = Unwrap(p_args);
			// Takes the first public method, static or instance, with this name and argument
			// count, for Call and CallStatic alike; Unity instead matches a JNI signature built
			// from the argument types.
			MethodInfo m = m_Type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.FirstOrDefault(x => x.Name == p_method && x.GetParameters().Length == args.Length);
			if (m == null)
			{
				// A missing method logs a warning and gives null here, whereas Unity throws an
				// AndroidJavaException.
				Debug.LogWarning("[android] " + m_Type.FullName + " has no method " + p_method + "/" + args.Length);
				return null;
			}
			ParameterInfo[] ps = m.GetParameters();
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i]) && args[i] is IConvertible)
				{
					args[i] = Convert.ChangeType(args[i], ps[i].ParameterType);
				}
			}
			try
			{
				return m.Invoke(m.IsStatic ? null : m_Instance, args);
			}
			catch (TargetInvocationException e)
			{
				throw new AndroidJavaException(e.InnerException?.Message ?? e.Message);
			}
		}

		static T As<T>(object p_value)
		{
			if (p_value == null)
			{
				return default(T);
			}
			if (typeof(T) == typeof(AndroidJavaObject) && !(p_value is AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(p_value.GetType(), p_value);
			}
			return p_value is T t ? t : (T)Convert.ChangeType(p_value, typeof(T));
		}

		public void Call(string p_method, params object[] p_args) { Invoke(p_method, p_args); }

		public T Call<T>(string p_method, params object[] p_args) { return As<T>(Invoke(p_method, p_args)); }

		public void CallStatic(string p_method, params object[] p_args) { Invoke(p_method, p_args); }

		public T CallStatic<T>(string p_method, params object[] p_args) { return As<T>(Invoke(p_method, p_args)); }

		object Member(string p_field)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
			FieldInfo f = m_Type.GetField(p_field, flags);
			if (f != null)
			{
				return f.GetValue(f.IsStatic ? null : m_Instance);
			}
			PropertyInfo p = m_Type.GetProperty(p_field, flags);
			return p?.GetValue(m_Instance);
		}

		public T Get<T>(string p_field) { return As<T>(Member(p_field)); }

		public T GetStatic<T>(string p_field) { return As<T>(Member(p_field)); }

		/// <summary>
		/// Does nothing here, whereas Unity's Dispose releases the underlying Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string p_className) : base(Engine.FindType(p_className) ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + p_className), null) { }
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string p_message) : base(p_message) { }
	}
}

namespace com.unity3d.player
{
	/// <summary>The Java side of the Unity player, as the plug-in sees it.</summary>
	public static class UnityPlayer
	{
		public static readonly object currentActivity = new object();

		/// <summary>Delivers a plug-in's message to the named game object on the next frame.</summary>
		public static void UnitySendMessage(string p_gameObject, string p_method, string p_message)
		{
			UnityEngine.Engine.Later(() =>
			{
				UnityEngine.GameObject go = UnityEngine.GameObject.Find(p_gameObject);
				if (go != null)
				{
					go.SendMessage(p_method, p_message);
				}
				else
				{
					UnityEngine.Debug.LogWarning("UnitySendMessage: no object " + p_gameObject + " for " + p_method);
				}
			});
		}
	}
}
