using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using QualaNex;
using UnityEngine;
using Xunit;

/// <summary>Playing a song from GameWait's start buttons to the result or the game-over scene.</summary>
public class GameTests
{
	static GameRun StartSong(string p_level, Action<GameRun> p_atWait = null, Action<MemberState> p_member = null)
	{
		GameRun run = new GameRun(p_member: m => { GameRun.Returning(m); p_member?.Invoke(m); });
		Assert.True(run.Until(() => run.Shows("_panel_Menu")));
		run.Run("click Game Button");
		Assert.True(run.Until(() => run.Shows("0MusicList_1_1")));
		run.Run("click 0MusicList_1_1");
		Assert.True(run.Until(() => run.Shows("ButtonGameStart" + p_level)));
		p_atWait?.Invoke(run);
		run.Run("click ButtonGameStart" + p_level);
		Assert.True(run.Until(() => run.Scene == "4.GameScene"));
		return run;
	}

	/// <summary>A note's BaseNote shows when its ring starts closing. The k-th note to show gets the k-th plan entry:
	/// frames from then to the press ("" for none), then the commands of the next frames, X standing for the note.</summary>
	static void Play(GameRun p_run, params string[] p_plan)
	{
		Dictionary<int, string> due = new Dictionary<int, string>();
		HashSet<string> seen = new HashSet<string>();
		for (int f = 0, k = 0; p_run.Scene == "4.GameScene" && f < 1500; f++)
		{
			HashSet<string> live = new HashSet<string>();
			string note = null;
			foreach (string line in p_run.Run("show").Split('\n'))
			{
				note = line.StartsWith("  note") ? line.Trim() : line.StartsWith("    ") ? note : null;
				if (line == "    BaseNote")
				{
					live.Add(note);
				}
			}
			foreach (string shown in live.Except(seen))
			{
				string[] steps = p_plan[k++].Split(';');
				for (int i = 0; steps[0].Length > 0 && i < steps.Length; i++)
				{
					due.Add(f + int.Parse(steps[0]) + i, (i == 0 ? "press X" : steps[i]).Replace("X", shown + "/BaseNote"));
				}
			}
			seen = live;
			p_run.Run(due.ContainsKey(f) ? due[f] : "wait 0.034");
		}
	}

	[Fact]
	public void PressesAtTheNoteTimesAreJudgedScoredAndReachThePlayList()
	{
		using (GameRun run = StartSong("Easy"))
		{
			// First Step at 120 BPM: a ring closes two beats (30 frames) after its note shows. 4 frames early is GOOD,
			// 7 late BAD (windows 0.1/0.2/0.3 s); the slides are flicked towards their end, the drag note drawn to it.
			Play(run, "30", "26", "37", "30;drag X 80 0;release X", "30;drag X 120 120;drag X 120 120;release X", "", "30", "30", "30;drag X 0 160;release X");
			Assert.True(run.Until(() => run.Scene == "5.ResultScene"));
			Assert.Equal(new[] { 8, 1, 1, 1, 6 }, new[] { "nPerfectCount", "nGoodCount", "nBadCount", "nMissCount", "nMaxComboCount" }.Select(f => (int)run.Get("IntegrateClass", f)));
			// 8 PERFECT (the drag note's end and the pattern sector's last touch count twice) x 70, GOOD 40, BAD 10,
			// and 2 x 500 for the pattern sector all PERFECT
			Assert.Equal(1610, run.Get("IntegrateClass", "iScore"));
			PlayRecord play = run.Server.Member.Plays.Single();
			Assert.Equal((1, 1610, 2, 1, 8, 6), (play.Id, play.Score, play.Grade, play.GradeDifficulty, play.Perfect, play.MaxCombo));
			Assert.Contains("g_labelScore \"1610\"", run.Run("show"));
			Assert.Contains("updateMyScore(1610, 3001)", run.Log);
			// star points: difficulty 0's 30 x the score ratio (0.63, grade B) added to the 300 held
			Assert.Equal("18 USEGAME_300_0_18_318_1000_0_2001_First Step", run.Server.Member.StarPointLog.Single());
		}
	}

	[Fact]
	public void EveryNoteOnTimeWithFeverEarnsSAndTheResultShowsOnlyThatGrade()
	{
		using (GameRun run = StartSong("Easy"))
		{
			// the member holds just the 50 star points that fever (x3 for 10 s) costs; pressed after the first note
			run.Set("InfoPlayer", "g_iMyStarPoint", 50);
			run.Set("IntegrateClass", "iPlayerStarPoint", 50);
			Play(run, "30;click btnFever_0", "30", "30", "30;drag X 80 0;release X", "30;drag X 120 120;drag X 120 120;release X", "30", "30", "30", "30;drag X 0 160;release X");
			Assert.True(run.Until(() => run.Scene == "5.ResultScene"));
			Assert.Equal(new[] { "_Easy_R0", "Grade_S" }, run.Run("show").Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Grade_") || l.EndsWith("_R0")));
			// all 50 spent, and the 33 earned (difficulty 0's 30 x the score ratio 1.1) kept
			Assert.Equal("-17 USEGAME_50_50_33_33_1000_0_2001_First Step", run.Server.Member.StarPointLog.Single());
		}
	}

	/// <summary>The song's dance and camera tables count 7 events in 5 and 4 rows, the camera's first looking at no bone:
	/// the song plays to the result with no fault, the camera taking each event, the last one's field of view too.</summary>
	[Fact]
	public void EventTablesCountingPastTheirRowsWithALookAtOfNonePlayToTheResult()
	{
		using (GameRun run = StartSong("Easy", r =>
		{
			dynamic tables = r.Get("InfoDownload", "GetInstance");
			FieldInfo text = r.Type("UnityEngine.TextAsset").GetField("m_Text", BindingFlags.Instance | BindingFlags.NonPublic);
			text.SetValue(tables.g_CamTable, "Count\n7\nIndex,Beat,CamAniIndex,LookAt,FOV,Blend\n0,0,0,NONE,45,0.5\n1,8,2,fst_neck1,40,0.5\n2,16,3,fst_spine3,50,0.5\n3,28,4,fst_neck1,55,0.5\n");
			text.SetValue(tables.g_AniTable, ((string)tables.g_AniTable.text).Replace("Count\n5", "Count\n7"));
		}))
		{
			dynamic camera = ((dynamic)run.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { "Main Camera" })).GetComponent("Camera");
			Assert.True(run.Until(() => camera.fieldOfView == 55f));
			Assert.True(run.Until(() => run.Scene == "5.ResultScene", 120f));
			Assert.DoesNotContain("Exception", run.Log);
		}
	}

	[Fact]
	public void LettingEveryNotePassEndsInGameOverAndAgainPlaysTheSongAgain()
	{
		using (GameRun run = StartSong("Hard"))
		{
			Assert.True(run.Until(() => run.Scene == "11.GameOverScene"));
			// 16 misses at -24 empty the 384 star energy a play starts with
			Assert.Equal(16, run.Get("IntegrateClass", "nMissCount"));
			Assert.Empty(run.Server.Member.Plays);
			run.Run("click Button_Again");
			Assert.True(run.Until(() => run.Scene == "4.GameScene"));
			Assert.True(run.Until(() => run.Shows("BaseNote")));
		}
	}

	/// <summary>Read from GameInfo.php on a device whose locale writes decimals with a comma.</summary>
	[Fact]
	public void OnAScreenTwiceTheBaseSizeTheLevelMarkStaysAndADragEndsOnlyInsideItsEndCircle()
	{
		using (GameRun run = StartSong("Easy"))
		{
			// the level mark as Start leaves it when the scene places it 10 up: 20 on the 640-high screen
			object scene = run.Get("CGame", "objGameScene");
			scene.GetType().GetField("vSpriteLevel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(scene, Activator.CreateInstance(run.Type("UnityEngine.Vector3"), 0f, 10f, 0f));
			dynamic mark = run.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { "spriteLevel" });
			mark.transform.localPosition = (dynamic)Activator.CreateInstance(run.Type("UnityEngine.Vector3"), 0f, 20f, 0f);
			// energy up after the first note takes the level to Normal, the next miss back to Easy; the drag note is let
			// go 99 px short of its end, outside the end circle (58 x 2 x 1.2 / 2 = 69.6 px)
			Play(run, "30;click btnEnergyUp", "", "", "", "30;drag X 170 170;release X", "", "", "", "");
			Assert.Equal(20f, (float)mark.transform.localPosition.y);
			Assert.Equal((2, 8), ((int)run.Get("IntegrateClass", "nPerfectCount"), (int)run.Get("IntegrateClass", "nMissCount")));
		}
	}

	/// <summary>A chart read where the decimal mark is a comma; a pattern sector whose drag note is not its last.</summary>
	[Fact]
	public void ChartsReadTheSameEverywhereAndADragNoteCountsTwiceInItsPattern()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			NoteManager notes = new NoteManager();
			notes.ReadWWWXML(Encoding.UTF8.GetBytes("<NoteInfo BPM=\"123.5\" MusicOffeset=\"0.25\"><BeatSector Index=\"8\" MoveType=\"0\" Pattern=\"True\" Content=\"\">"
				+ "<Note Index=\"0\"><NoteType Index=\"1\"/><StartPosition x=\"-135\" y=\"0\"/><EndPosition x=\"-15\" y=\"0\"/></Note>"
				+ "<Note Index=\"1\"><NoteType Index=\"0\"/><StartPosition x=\"105\" y=\"0\"/></Note></BeatSector></NoteInfo>"), 0);
			Assert.Equal((123.5f, 0.25f, 3), (IntegrateClass.fBPM, IntegrateClass.fMusicOffset, notes.nPerfectTotalPatternCount));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void AVerticalDragNoteWhoseStartAndEndShareXFollowsThatX()
	{
		const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic;
		NoteAttribute note = new NoteAttribute { eMoveLineType = EMoveLineType.TtoB };
		typeof(NoteAttribute).GetField("vScreenStart", any).SetValue(note, new Vector3(40f, 120f, 0f));
		typeof(NoteAttribute).GetField("vScreenEnd", any).SetValue(note, new Vector3(40f, -120f, 0f));
		typeof(NoteAttribute).GetMethod("MakeLinearFunction", any).Invoke(note, null);
		Assert.Equal(40f, typeof(NoteAttribute).GetMethod("GetLinearFunction", any).Invoke(note, new object[] { 30f }));
	}

	[Fact]
	public void JudgementWindowsAreGameInfosForTheSongsDifficulty()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		using (GameRun run = new GameRun(p_member: GameRun.Returning))
		{
			Assert.True(run.Until(() => run.Shows("_panel_Menu")));
			const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
			object note = Activator.CreateInstance(run.Type("NoteAttribute"));
			note.GetType().GetField("fGuideLifeTime", any).SetValue(note, 1f);
			// difficulty 0: 0.10/0.20/0.30 s either side of the ring's close, difficulty 4: 0.06/0.12/0.20
			foreach ((int d, float offset, string grade) in new[] { (0, 0.09f, "PERFECT"), (0, -0.11f, "GOOD"), (0, 0.29f, "BAD"), (0, -0.31f, "MISS"), (4, -0.05f, "PERFECT"), (4, 0.07f, "GOOD"), (4, 0.13f, "BAD"), (4, -0.21f, "MISS") })
			{
				run.Set("IntegrateClass", "vCollisionTime", ((Array)run.Get("ClassGameBalance", "v3Perfect")).GetValue(d));
				note.GetType().GetField("fAccumTime", any).SetValue(note, 1f + offset);
				Assert.Equal(grade, note.GetType().GetMethod("CheckGradeByTime", any).Invoke(note, null).ToString());
			}
		}
		CultureInfo.CurrentCulture = culture;
	}

	[Fact]
	public void ARatioBelowTheLowestGradeBandIsThatDifficultysF()
	{
		// with level 2's 100 exp the play levels up, so the message shared starts with a line of its own
		using (GameRun run = StartSong("Normal", p_member: m => m.Exp = 100))
		{
			// Normal is the song's difficulty index 2; with F from 10 %, a play with no touch is below every band
			((Array)run.Get("ClassGameBalance", "Grade")).SetValue(10, 2, 0);
			Assert.True(run.Until(() => run.Scene == "5.ResultScene", 120f));
			Assert.Equal((10, false), ((int)run.Get("IntegrateClass", "iGrade"), (bool)run.Get("IntegrateClass", "bPlayerGetBadge")));
			Assert.Equal(10, run.Server.Member.Plays.Single().Grade);
			Assert.True(run.Shows("Grade_F"));
			run.Run("click Button_First", "wait 1", "click Button_First", "wait 1", "click ButtonTwitter", "wait 1");
			Assert.Contains("(Grade F)", run.Run("show"));
			Assert.Contains("트위터 공유성공", run.Run("click Button_First", "wait 2", "show"));
			run.Run("click Button_First", "wait 1", "click ButtonFaceBook", "wait 1");
			Assert.Contains("페이스북 공유성공", run.Run("click Button_First", "wait 2", "show"));
		}
	}
}
