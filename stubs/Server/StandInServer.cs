// Stand-in for the PHP game server (INI.ConnectDBPath) and the content server (INI.ConnectFTPPath): an HTTP endpoint on 127.0.0.1 that the game reaches through http_proxy; dispatched by path, the host is ignored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public sealed class StandInServer : IDisposable
{
	// id, bpm, bundle, version, freepass, new, difficulty (1..5), title, musician
	private static readonly string[] s_arrSongs =
	{
		"1,120,song01,1,1,0,1,First Step,Stand-In Band",
		"2,128,song02,1,0,0,2,Night Runner,Stand-In Band",
		"3,110,song03,1,0,0,3,Paper Moon,Test Pattern",
		"4,100,song04,1,0,0,4,Slow Motion,Test Pattern",
		"5,140,song05,1,0,1,5,Fast Lane,Placeholder Trio",
	};

	public int Port { get; private set; }
	public string ProxyUrl { get { return "http://127.0.0.1:" + Port; } }
	public MemberState Member { get; private set; }

	private WebApplication _app;
	private string _strMemberFile;
	private readonly object _lock = new object();
	private readonly Dictionary<string, byte[]> _dicContent = new Dictionary<string, byte[]>();
	private readonly HashSet<int> _setProductID = new HashSet<int>();
	private string _strGameInfo;
	private string _strGameInfoTable;
	private string _strMusicTable = string.Empty;

	public static StandInServer Start(string p_dataDir, int p_port = 0)
	{
		StandInServer server = new StandInServer();
		Directory.CreateDirectory(p_dataDir);
		server._strMemberFile = Path.Combine(p_dataDir, "member.json");
		server.Member = MemberState.Load(server._strMemberFile);
		server.LoadContent();

		// No reload-on-change: the host would otherwise watch the current directory tree for appsettings files.
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = new string[] { "--hostBuilder:reloadConfigOnChange=false" } });
		builder.Logging.ClearProviders();
		builder.Services.AddSingleton<IHostLifetime, QuietLifetime>();	// no Ctrl-C/SIGTERM hooks in the host process
		builder.WebHost.UseKestrel(o => o.Listen(IPAddress.Loopback, p_port));
		server._app = builder.Build();
		server._app.Run(server.Answer);
		server._app.StartAsync().GetAwaiter().GetResult();
		server.Port = new Uri(server._app.Urls.First()).Port;
		return server;
	}

	public void Dispose()
	{
		_app.StopAsync().GetAwaiter().GetResult();
		_app.DisposeAsync().AsTask().GetAwaiter().GetResult();
	}

	public static void Main(string[] args)
	{
		string strDir = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "ServerData");
		int nPort = args.Length > 1 ? int.Parse(args[1]) : 0;
		using (StandInServer server = Start(strDir, nPort))
		{
			Console.WriteLine(server.ProxyUrl);
			ManualResetEventSlim done = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
			done.Wait();
		}
	}

	private sealed class QuietLifetime : IHostLifetime
	{
		public Task WaitForStartAsync(CancellationToken p_token) { return Task.CompletedTask; }
		public Task StopAsync(CancellationToken p_token) { return Task.CompletedTask; }
	}

	//-- Content: the bundle descriptions shipped in Content/, the music bundles made from Data/MusicBundle.txt, and the tables.
	private void LoadContent()
	{
		Assembly asm = typeof(StandInServer).Assembly;
		foreach (string strName in asm.GetManifestResourceNames().Where(n => n.StartsWith("Content/")))
		{
			_dicContent[strName.Substring(8)] = ReadResource(strName);
		}

		string strTemplate = Encoding.UTF8.GetString(ReadResource("Data/MusicBundle.txt"));
		foreach (string strSong in s_arrSongs)
		{
			string[] f = strSong.Split(',');
			int nId = int.Parse(f[0]);
			// 180 beats (90 s at 120 BPM): the charts (to beat 36) and the camera events (to beat 44) fit in, and the full
			// score of GameScene's grade, the notes per second x 90 s, stays near the chart's notes, as in a full-length song.
			string strSeconds = (180 * 60f / int.Parse(f[1])).ToString("0.0", CultureInfo.InvariantCulture);
			byte[] bundle = Encoding.UTF8.GetBytes(strTemplate.Replace("{song}", f[2]).Replace("{BPM}", f[1]).Replace("{SEC}", strSeconds));
			_dicContent["bundle/music/AND_U350/AND_U350_" + f[2] + "_" + f[3] + ".unity3d"] = bundle;
			_strMusicTable += string.Join(",", f[0], f[1], f[2], f[3], f[4], f[5], f[6], "OK", bundle.Length, f[7], f[8], 1000 + nId, 2000 + nId, 3000 + nId) + ";";
		}

		string strProduct = Encoding.UTF8.GetString(ReadResource("Data/ProductTableCharItem.txt"));
		foreach (string strLine in strProduct.Split('\n').Skip(1).Where(l => l.Length > 0))
		{
			_setProductID.Add(int.Parse(strLine.Split('\t')[0]));
		}
		_strGameInfoTable = strProduct + "|" + Encoding.UTF8.GetString(ReadResource("Data/InfoTableCharItem.txt"));

		string[] arrMap = FindBundle("bundle/map/AND_U350_MapBundle_");
		string[] arrMale = FindBundle("bundle/animation/AND_U350_AniBundle_Male_");
		byte[] female = _dicContent["bundle/animation/AND_U350_AniBundle_Female_" + arrMale[0] + ".unity3d"];
		List<string> listInfo = new List<string>
		{
			"1.01", "1", "0", "", arrMap[0], arrMap[1], arrMale[0], arrMale[1], female.Length.ToString(),
			"http://cdn.example/mstar/info/cs.html", "http://cdn.example/mstar/info/review.html", "", "",
		};
		// [13..27] judgement windows in seconds (perfect, good, bad = time-out) for v3Perfect[4..0], i.e. bundle levels 5..1.
		listInfo.AddRange("0.06,0.12,0.20,0.07,0.13,0.22,0.08,0.15,0.25,0.09,0.18,0.28,0.10,0.20,0.30".Split(','));
		// [28..52] grade thresholds in percent, Grade[d,4..0] for d = 4..0 (ascending in Grade[d,0..4]).
		listInfo.AddRange("95,85,70,50,0,95,80,65,45,0,90,80,60,40,0,90,75,55,35,0,90,70,50,30,0".Split(','));
		listInfo.Add("");	// [53] server group: none
		_strGameInfo = string.Join(",", listInfo);
	}

	private static byte[] ReadResource(string p_strName)
	{
		using (Stream s = typeof(StandInServer).Assembly.GetManifestResourceStream(p_strName))
		using (MemoryStream ms = new MemoryStream())
		{
			s.CopyTo(ms);
			return ms.ToArray();
		}
	}

	// { version, byte size } of the bundle whose path is p_strPrefix + "<version>.unity3d".
	private string[] FindBundle(string p_strPrefix)
	{
		foreach (KeyValuePair<string, byte[]> kv in _dicContent)
		{
			Match m = Regex.Match(kv.Key, "^" + Regex.Escape(p_strPrefix) + @"(\d+)\.unity3d$");
			if (m.Success)
			{
				return new string[] { m.Groups[1].Value, kv.Value.Length.ToString() };
			}
		}
		throw new InvalidOperationException("No content " + p_strPrefix);
	}

	//-- Requests
	private async Task Answer(HttpContext p_ctx)
	{
		string strPath = p_ctx.Request.Path.Value ?? "/";
		string strReply = null;
		byte[] data = null;
		if (strPath.EndsWith(".php"))
		{
			Dictionary<string, string> dicForm = await ReadForm(p_ctx.Request);
			strPath = strPath.Substring(strPath.LastIndexOf('/') + 1);
			lock (_lock)
			{
				strReply = Php(strPath, dicForm);
			}
			data = strReply == null ? null : Encoding.UTF8.GetBytes(strReply);
		}
		else
		{
			string strKey = strPath.TrimStart('/');
			strKey = strKey.StartsWith("mstar/") ? strKey.Substring(6) : strKey;
			if (_dicContent.TryGetValue(strKey, out data) == false && strKey.StartsWith("img/") && strKey.EndsWith(".png"))
			{
				data = Png(strKey);
			}
			strReply = data == null ? null : data.Length + " bytes";
		}
		Log(p_ctx.Request.Method + " " + strPath, strReply ?? "404");
		if (data == null)
		{
			p_ctx.Response.StatusCode = 404;
			return;
		}
		p_ctx.Response.ContentType = strPath.EndsWith(".png") ? "image/png" : strPath.EndsWith(".php") ? "text/plain; charset=utf-8" : "application/octet-stream";
		p_ctx.Response.ContentLength = data.Length;
		await p_ctx.Response.Body.WriteAsync(data);
	}

	private static async Task<Dictionary<string, string>> ReadForm(HttpRequest p_req)
	{
		Dictionary<string, string> dic = p_req.Query.ToDictionary(kv => kv.Key, kv => kv.Value.ToString());
		if (p_req.HasFormContentType)
		{
			foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> kv in await p_req.ReadFormAsync())
			{
				dic[kv.Key] = kv.Value.ToString();
			}
		}
		else if (p_req.Method == "POST")
		{
			foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> kv in QueryHelpers.ParseQuery(await new StreamReader(p_req.Body).ReadToEndAsync()))
			{
				dic[kv.Key] = kv.Value.ToString();
			}
		}
		return dic;
	}

	private static void Log(string p_strRequest, string p_strReply)
	{
		string str = p_strReply.Replace("\n", " ").Replace("\t", " ");
		Console.WriteLine("[server] " + p_strRequest + " -> " + (str.Length > 100 ? str.Substring(0, 97) + "..." : str));
	}

	// The reply to a PHP request, or null for an unknown script. Called under _lock.
	private string Php(string p_strName, Dictionary<string, string> p_form)
	{
		MemberState m = Member;
		switch (p_strName)
		{
		case "GameInfo.php":
			return _strGameInfo;
		case "GameInfo_Table.php":
			return _strGameInfoTable;
		case "LoadUserData.php":
			return string.Join(",", m.MemberId, m.Gender, m.Level, m.Exp, m.Title, m.Phone, m.GiftPoint, m.GiftCount, m.Gender == 0 || m.Items.Count == 0 ? "NEW_MEMBER" : "MEMBER");
		case "MusicPurchase.php":
			if (Text(p_form, "query_type") == "SELECT")
			{
				return string.Join(",", m.Bought);
			}
			if (Number(p_form, "product_id") > 0 && m.Bought.Contains(Number(p_form, "product_id")) == false)
			{
				m.Bought.Add(Number(p_form, "product_id"));
			}
			return Save("OK");
		case "SelectMusicTable.php":
			return _strMusicTable;
		case "SortMusic.php":
			return "2,5;3,1;3,2;4,3;4,4;4,1";		// ESortType NEWSONG 2, RECOMMEND 3, POPULARITY 4
		case "BrowserMusic.php":
			return "1,1,DANCE,1;1,2,DANCE,2;1,3,DANCE,3;2,4,BALLAD,1;2,5,BALLAD,2;3,3,POP,1;3,5,POP,2";	// 3..8 browsers: the lobby has button groups for those
		case "PlayList.php":
			return string.Concat(m.Plays.Select(p => string.Join(",", p.Id, p.Score, p.Grade, p.GradeDifficulty, p.GradeCollection, p.Perfect, p.Good, p.Bad, p.Miss, p.Fever, p.MaxCombo, p.UpdateTime) + ";"));
		case "FriendResult.php":
			return string.Empty;
		case "GetEvent.php":
			return string.Join(";", m.Events.Where(e => e.Done == false).Select(e => string.Join(",", e.Id, e.Count, e.Condition, e.Message)));
		case "CheckEvent.php":
			return CheckEvent(p_form);
		case "SaveUserData.php":
			m.Gender = Number(p_form, "gender", m.Gender);
			return Save("OK");
		case "Inventory.php":
			return Number(p_form, "query_kind") == 2 ? LoadInventory() : SaveInventory(p_form);
		case "RequestCreateItem.php":
			return CreateItem(p_form);
		case "Result.php":
			return Result(p_form);
		case "PurchaseStarPoint.php":
			m.StarPointLog.Add(Text(p_form, "point") + " " + Text(p_form, "reason"));
			return Save("OK");
		case "apns.php":
			return string.Empty;
		}
		return null;
	}

	private string Save(string p_strReply)
	{
		Member.Save(_strMemberFile);
		return p_strReply;
	}

	private static string Text(Dictionary<string, string> p_form, string p_strKey, string p_strDefault = "")
	{
		string str;
		return p_form.TryGetValue(p_strKey, out str) ? str : p_strDefault;
	}

	private static int Number(Dictionary<string, string> p_form, string p_strKey, int p_nDefault = 0)
	{
		int n;
		return int.TryParse(Text(p_form, p_strKey), out n) ? n : p_nDefault;
	}

	private static string Now()
	{
		return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	// "COMPLETE Event,id,reward,message" when the event reaches its goal, else "DOING CountUP,id,count".
	private string CheckEvent(Dictionary<string, string> p_form)
	{
		EventRecord e = Member.Events.Find(x => x.Id == Number(p_form, "event_id") && x.Done == false);
		if (e == null)
		{
			return string.Empty;
		}
		e.Count++;
		e.Done = e.Count >= e.Goal;
		return Save(e.Done ? "COMPLETE Event," + e.Id + "," + e.Reward + ",이벤트 달성! 뮤직코인 " + e.Reward + "개를 드렸습니다." : "DOING CountUP," + e.Id + "," + e.Count);
	}

	// query_kind 2: "UUItemID,ProductID,PublishingID,MyCount,OpenDate,Equiped,PurchasedDate,PurchasedType,PurchasedCost,CreationDate,Passthrough;"...
	private string LoadInventory()
	{
		return string.Concat(Member.Items.Select(i => string.Join(",", i.UUItemID, i.ProductID, i.PublishingID, i.Count, i.OpenDate, i.Equiped, i.PurchasedDate, i.PurchasedType, i.PurchasedCost, i.CreationDate, i.Passthrough) + ";"));
	}

	// query_kind 0 (override) / 1 (update) with item_data "UPDATE,UUItemID,ProductID,PublishingID,MyCount,OpenDate,Equiped,ProductStatus,
	// PurchasedType,PurchasedCost,Passthrough;"... Answers "UUItemID,ProductID,Passthrough;" per record.
	private string SaveInventory(Dictionary<string, string> p_form)
	{
		MemberState m = Member;
		m.Gender = Number(p_form, "member_gender", m.Gender);
		m.Level = Number(p_form, "member_level", m.Level);
		m.GiftPoint = Number(p_form, "member_giftpoint", m.GiftPoint);
		m.GiftCount = Number(p_form, "member_giftcount", m.GiftCount);
		m.Title = Text(p_form, "member_title", m.Title);
		if (Number(p_form, "query_kind", 1) == 0)
		{
			m.Items.Clear();
		}

		StringBuilder sb = new StringBuilder();
		foreach (string strRecord in Text(p_form, "item_data").Split(';'))
		{
			string[] f = strRecord.Split(',');
			if (f.Length < 11)
			{
				continue;
			}
			int nUUItemID;
			int.TryParse(f[1], out nUUItemID);
			ItemRecord item = m.Items.Find(i => i.UUItemID == nUUItemID && nUUItemID != 0);
			if (item == null)
			{
				item = new ItemRecord { UUItemID = nUUItemID != 0 ? nUUItemID : m.NextItemId, PurchasedDate = Now(), CreationDate = Now() };
				m.NextItemId = Math.Max(m.NextItemId, item.UUItemID + 1);
				m.Items.Add(item);
			}
			int.TryParse(f[2], out item.ProductID);
			int.TryParse(f[3], out item.PublishingID);
			int.TryParse(f[4], out item.Count);
			item.OpenDate = f[5];
			item.Equiped = f[6] == "True";
			item.Status = f[7];
			item.PurchasedType = f[8];
			int.TryParse(f[9], out item.PurchasedCost);
			item.Passthrough = f[10] != string.Empty ? f[10] : "PT" + item.UUItemID;
			if (item.Status == "DELETED")
			{
				m.Items.Remove(item);
			}
			sb.Append(item.UUItemID + "," + item.ProductID + "," + item.Passthrough + ";");
		}
		return Save(sb.ToString());
	}

	// "UUItemID,ProductID,PassthroughKey" of a new item of a product in the product table; a posted myexp is added to the member's exp.
	private string CreateItem(Dictionary<string, string> p_form)
	{
		int nProductID = Number(p_form, "product_id");
		if (_setProductID.Contains(nProductID) == false)
		{
			return string.Empty;
		}
		Member.Exp += Number(p_form, "myexp");
		ItemRecord item = new ItemRecord
		{
			UUItemID = Member.NextItemId++, ProductID = nProductID, PublishingID = Number(p_form, "publisher_id"),
			PurchasedType = Text(p_form, "crt_type"), PurchasedCost = Number(p_form, "crt_price"), PurchasedDate = Now(), CreationDate = Now(),
		};
		item.Passthrough = "PT" + item.UUItemID;
		Member.Items.Add(item);
		return Save(item.UUItemID + "," + item.ProductID + "," + item.Passthrough);
	}

	// Keeps the member's level, exp, title and gift points, and the song's best play.
	private string Result(Dictionary<string, string> p_form)
	{
		MemberState m = Member;
		m.Level = Number(p_form, "level", m.Level);
		m.Exp = Number(p_form, "exp", m.Exp);
		m.Title = Text(p_form, "title", m.Title);
		m.GiftPoint = Number(p_form, "giftpoint", m.GiftPoint);
		m.GiftCount = Number(p_form, "giftcount", m.GiftCount);

		int nMusicID = Number(p_form, "muid");
		PlayRecord p = m.Plays.Find(x => x.Id == nMusicID);
		if (p == null)
		{
			p = new PlayRecord { Id = nMusicID, Score = -1 };
			m.Plays.Add(p);
		}
		if (Number(p_form, "score") > p.Score)
		{
			p.Score = Number(p_form, "score");
			p.Grade = Number(p_form, "grade");
			p.GradeDifficulty = Number(p_form, "grade_difficulty");
			p.Perfect = Number(p_form, "perfect");
			p.Good = Number(p_form, "good");
			p.Bad = Number(p_form, "bad");
			p.Miss = Number(p_form, "miss");
			p.Fever = Number(p_form, "fever");
			p.MaxCombo = Number(p_form, "maxcombo");
			p.UpdateTime = Now();
		}
		p.GradeCollection = Number(p_form, "gradecollection", p.GradeCollection);
		return Save("OK");
	}

	//-- A 16x16 PNG of one colour taken from the name (album art, profile and ranking pictures).
	private static byte[] Png(string p_strName)
	{
		uint nHash = 2166136261;
		foreach (char c in p_strName)
		{
			nHash = (nHash ^ c) * 16777619;
		}
		byte[] raw = new byte[16 * 49];		// each row: filter byte 0, then 16 RGB pixels
		for (int i = 0; i < raw.Length; i++)
		{
			raw[i] = (i % 49 == 0) ? (byte)0 : (byte)(nHash >> (8 * ((i % 49 - 1) % 3)));
		}
		MemoryStream z = new MemoryStream();
		using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
		{
			zs.Write(raw);
		}
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		Chunk(png, "IHDR", new byte[] { 0, 0, 0, 16, 0, 0, 0, 16, 8, 2, 0, 0, 0 });
		Chunk(png, "IDAT", z.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	private static void Chunk(Stream p_stream, string p_strType, byte[] p_data)
	{
		byte[] body = Encoding.ASCII.GetBytes(p_strType).Concat(p_data).ToArray();
		uint nCrc = 0xFFFFFFFF;
		foreach (byte b in body)
		{
			nCrc ^= b;
			for (int k = 0; k < 8; k++)
			{
				nCrc = (nCrc & 1) != 0 ? 0xEDB88320 ^ (nCrc >> 1) : nCrc >> 1;
			}
		}
		p_stream.Write(BigEndian((uint)p_data.Length));
		p_stream.Write(body);
		p_stream.Write(BigEndian(~nCrc));
	}

	private static byte[] BigEndian(uint p_n)
	{
		return new byte[] { (byte)(p_n >> 24), (byte)(p_n >> 16), (byte)(p_n >> 8), (byte)p_n };
	}
}
