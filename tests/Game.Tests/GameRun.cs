using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game, as the player starts it, against its own server stand-in and data folder. The game and the
/// engine stand-in are loaded afresh for each run (their statics are the game's state), and driven with the player's
/// typed lines.
/// </summary>
public sealed class GameRun : IDisposable
{
	sealed class Context : AssemblyLoadContext
	{
		public Context() : base(true) { }

		protected override Assembly Load(AssemblyName p_name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, p_name.Name + ".dll");
			return p_name.Name == "Game" || p_name.Name == "UnityEngine" || p_name.Name == "Player" ? LoadFromAssemblyPath(path) : null;
		}
	}

	readonly Context m_Context = new Context();
	readonly StringWriter m_Log = new StringWriter();
	readonly Assembly m_Player;
	public readonly StandInServer Server;
	public readonly string Data;

	readonly bool m_OwnsData;

	/// <summary>Starts the scene (or component); the member's state (and, where the game offers no way, its statics) may be set first; a data folder given is kept.</summary>
	public GameRun(string p_scene = "1.MenuScene", Action<MemberState> p_member = null, string p_data = null, Action<GameRun> p_before = null)
	{
		m_OwnsData = p_data == null;
		Data = p_data ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Server = StandInServer.Start(Path.Combine(Data, "server"));
		p_member?.Invoke(Server.Member);
		Environment.SetEnvironmentVariable("http_proxy", Server.ProxyUrl);
		m_Context.LoadFromAssemblyName(new AssemblyName("UnityEngine"));
		m_Player = m_Context.LoadFromAssemblyName(new AssemblyName("Player"));
		m_Context.LoadFromAssemblyName(new AssemblyName("Game"));
		p_before?.Invoke(this);
		Type engine = Type("UnityEngine.Engine");
		engine.GetField("Log").SetValue(null, TextWriter.Synchronized(m_Log));
		engine.GetMethod("Boot").Invoke(null, new object[] { p_scene, Path.Combine(Data, "player") });
		engine.GetMethod("Frame").Invoke(null, null);
	}

	public Type Type(string p_name)
	{
		return m_Context.Assemblies.Select(a => a.GetType(p_name)).First(t => t != null);
	}

	/// <summary>Types the lines to the player; returns what was logged meanwhile.</summary>
	public string Run(params string[] p_lines)
	{
		int from = m_Log.GetStringBuilder().Length;
		MethodInfo execute = m_Player.GetType("Program").GetMethod("Execute");
		foreach (string line in p_lines)
		{
			execute.Invoke(null, new object[] { line });
		}
		return m_Log.ToString().Substring(from);
	}

	public string Log { get { return m_Log.ToString(); } }

	/// <summary>A member who chose a gender, was dressed and has played: the start leads to the menu.</summary>
	public static void Returning(MemberState p_member)
	{
		p_member.Gender = 2;
		p_member.Exp = 10;
		p_member.Items.Add(new ItemRecord { UUItemID = 1, ProductID = 122800701, Count = 1, Equiped = true, Passthrough = "PT1" });
		p_member.NextItemId = 2;
	}

	/// <summary>The scene loaded last.</summary>
	public string Scene { get { return (string)Get("UnityEngine.Application", "loadedLevelName"); } }

	/// <summary>Whether an object of that name is active now.</summary>
	public bool Shows(string p_name)
	{
		return Run("show").Split('\n').Any(l => l.Trim() == p_name || l.Trim().StartsWith(p_name + " \""));
	}

	/// <summary>A static field or property of the game (or a stand-in), as the running game holds it.</summary>
	public object Get(string p_type, string p_member)
	{
		Type t = Type(p_type);
		const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		FieldInfo f = t.GetField(p_member, flags);
		return f != null ? f.GetValue(null) : t.GetProperty(p_member, flags).GetValue(null);
	}

	public void Set(string p_type, string p_member, object p_value)
	{
		Type(p_type).GetField(p_member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, p_value);
	}

	/// <summary>Runs frames until the condition holds (or the seconds run out).</summary>
	public bool Until(Func<bool> p_condition, float p_seconds = 60f)
	{
		for (float t = 0f; t < p_seconds; t += 0.5f)
		{
			if (p_condition())
			{
				return true;
			}
			Run("wait 0.5");
		}
		return p_condition();
	}

	public void Dispose()
	{
		Server.Dispose();
		m_Context.Unload();
		if (m_OwnsData)
		{
			Directory.Delete(Data, true);
		}
	}
}
