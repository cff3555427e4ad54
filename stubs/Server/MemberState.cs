// Stand-in for the PHP game server's member database: one member's state, kept as JSON in <dataDir>/member.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

public sealed class MemberState
{
	public int MemberId = 10001;
	public int Gender;				// 0 = not chosen yet (a new member)
	public int Level = 1;
	public int Exp;
	public string Title = string.Empty;
	public string Phone = string.Empty;
	public int GiftPoint;
	public int GiftCount;
	public int NextItemId = 1;
	public List<ItemRecord> Items = new List<ItemRecord>();
	public List<PlayRecord> Plays = new List<PlayRecord>();
	public List<int> Bought = new List<int>();
	public List<EventRecord> Events = new List<EventRecord>
	{
		new EventRecord { Id = 1, Condition = "FREE_PLAY", Goal = 5, Reward = 100, Message = "5번 플레이하면 뮤직코인 100개를 드립니다!" },
		new EventRecord { Id = 2, Condition = "REVIEW_WRITE", Goal = 1, Reward = 50, Message = "게임 후기를 남기면 뮤직코인 50개를 드립니다!" },
	};
	public List<string> StarPointLog = new List<string>();

	private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) };

	public static MemberState Load(string p_strFile)
	{
		return File.Exists(p_strFile) ? JsonSerializer.Deserialize<MemberState>(File.ReadAllText(p_strFile), s_options) : new MemberState();
	}

	public void Save(string p_strFile)
	{
		File.WriteAllText(p_strFile, JsonSerializer.Serialize(this, s_options));
	}
}

public sealed class ItemRecord
{
	public int UUItemID;
	public int ProductID;
	public int PublishingID;
	public int Count;
	public string OpenDate = string.Empty;
	public bool Equiped;
	public string Status = "OK";
	public string PurchasedDate = string.Empty;
	public string PurchasedType = string.Empty;
	public int PurchasedCost;
	public string CreationDate = string.Empty;
	public string Passthrough = string.Empty;
}

public sealed class PlayRecord
{
	public int Id;
	public int Score;
	public int Grade;
	public int GradeDifficulty;
	public int GradeCollection;
	public int Perfect;
	public int Good;
	public int Bad;
	public int Miss;
	public int Fever;
	public int MaxCombo;
	public string UpdateTime = string.Empty;
}

public sealed class EventRecord
{
	public int Id;
	public int Count;
	public string Condition = string.Empty;
	public int Goal;
	public int Reward;
	public string Message = string.Empty;
	public bool Done;
}
