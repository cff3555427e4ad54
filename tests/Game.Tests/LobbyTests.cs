/*
 * Drives the lobby's song list, song detail screen and song purchase in a running game and checks
 * what it shows and records. Lobby builds a GameRun for a returning member, waits for the menu,
 * clicks Game Button and waits until the first list row shows. Each test then issues clicks and
 * waits through Run and reads game fields by reflection through Get and Type. It checks the
 * visible objects, the run's log and the server's member record.
 */
using System;
using Xunit;

/// <summary>The song list, the song detail screen and the song purchase, from the menu's Game Button.</summary>
public class LobbyTests
{
	/// <summary>
	/// GameRun.Returning runs before the caller's action, so a tweak passed in overrides the
	/// returning defaults. ?.Invoke skips a null action.
	/// </summary>
	static GameRun Lobby(Action<MemberState> p_member = null)
	{
		GameRun run = new GameRun(p_member: m => { GameRun.Returning(m); p_member?.Invoke(m); });
		Assert.True(run.Until(() => run.Shows("_panel_Menu")));
		run.Run("click Game Button");
		Assert.True(run.Until(() => run.Shows("0MusicList_1_1")));
		return run;
	}

	/// <summary>
	/// Finds the object by its full scene path with GameObject.Find, takes its UITexture component
	/// and returns that component's material field.
	/// </summary>
	static object Material(GameRun p_run, string p_path)
	{
		object go = p_run.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { p_path });
		object tex = go.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(go, new object[] { p_run.Type("UITexture") });
		return tex.GetType().GetField("material").GetValue(tex);
	}

	[Fact]
	public void ListShowsTheServersSongsAndTabsSwitchIt()
	{
		using (GameRun run = Lobby())
		{
			string shown = run.Run("show");
			Assert.Contains("LabelTitle \"First Step\"", shown);
			Assert.Contains("LabelTitle \"Night Runner\"", shown);
			Assert.True(run.Shows("ButtonPurchase_2"));
			run.Run("click ButtonFreepass", "wait 1");
			// On the Freepass tab, exactly one line of the show output names a list row.
			Assert.Single(run.Run("show").Split('\n'), l => l.Contains("MusicList_"));
			Assert.True(run.Shows("0MusicList_1_1"));
			run.Run("click ButtonPopular", "wait 1");
			// The check is on exact row names, so it fixes both which songs the Popular tab lists
			// and under which names.
			Assert.True(run.Shows("0MusicList_3_3") && run.Shows("2MusicList_1_1") && !run.Shows("1MusicList_2_2"));
			run.Run("click ButtonSearch", "wait 1", "click SearchButton_2", "wait 1");
			Assert.Contains("LabelTitle \"Fast Lane\"", run.Run("show"));
		}
	}

	[Fact]
	public void AlbumArtIsFetchedOnceNotAgainOnEachRelease()
	{
		using (GameRun run = Lobby())
		{
			// The wait gives the thumbnail time to load before its material is captured.
			run.Run("wait 1");
			object art = Material(run, "LobbyScene/gridMusic/0MusicList_1_1/TextureThumbnail");
			Assert.NotNull(art);
			run.Run("press 0MusicList_1_1", "release 0MusicList_1_1", "wait 2");
			// Assert.Same compares references, so a material fetched again fails the test even if
			// the picture matches.
			Assert.Same(art, Material(run, "LobbyScene/gridMusic/0MusicList_1_1/TextureThumbnail"));
		}
	}

	[Fact]
	public void RowTapOpensTheSongAndTheBundlesChartsEnableItsStarts()
	{
		using (GameRun run = Lobby())
		{
			run.Run("click 0MusicList_1_1");
			Assert.True(run.Until(() => run.Shows("ButtonGameStartEasy")));
			Assert.True(run.Shows("ButtonGameStartNormal") && run.Shows("ButtonGameStartHard"));
			Assert.Contains("Label_MusicName \"First Step\"", run.Run("show"));
			object plus = run.Get("BribevelPlusManager", "g_BribevelPlus");
			// The plug-in's leaderboard call is made directly with 3001, and the log must record
			// it.
			plus.GetType().GetMethod("BribevelPlus_openLeaderboardDetail").Invoke(plus, new object[] { 3001 });
			Assert.Contains("openLeaderboardDetail(3001)", run.Log);
			run.Run("click ButtonGameStartHard");
			Assert.True(run.Until(() => run.Scene == "4.GameScene"));
			Assert.Equal(3, run.Get("IntegrateClass", "nLevel"));
			Assert.Equal(4, run.Get("IntegrateClass", "nDifficulty"));
			Assert.NotNull(run.Get("IntegrateClass", "HardNote"));
		}
	}

	[Fact]
	public void ABundleCallbackWithNoBundleLeavesNoLevelStartable()
	{
		using (GameRun run = Lobby())
		{
			run.Run("click 0MusicList_1_1");
			Assert.True(run.Until(() => run.Shows("ButtonGameStartEasy")));
			// the song's download called back again with no bundle, as Unity gives for a broken one
			object item = run.Get("IntegrateClass", "downloadedSelectMusic");
			// Clearing objDownloaded on the item IntegrateClass holds, then sending DidMusicBundle
			// to GameWaitScene with it, replays the download callback without a bundle.
			item.GetType().GetField("objDownloaded").SetValue(item, null);
			object wait = run.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { "GameWaitScene" });
			wait.GetType().GetMethod("SendMessage", new[] { typeof(string), typeof(object) }).Invoke(wait, new object[] { "DidMusicBundle", item });
			Assert.False(run.Shows("ButtonGameStartEasy") || run.Shows("ButtonGameStartNormal") || run.Shows("ButtonGameStartHard"));
		}
	}

	[Fact]
	public void TwoBrowsersFromTheServerLeaveTheSearchTabWithoutButtons()
	{
		using (GameRun run = new GameRun(p_member: GameRun.Returning))
		{
			Assert.True(run.Until(() => run.Shows("_panel_Menu")));
			// Entry 2 of g_listBrowserInfo is removed before Game Button is clicked, so the lobby
			// builds its search tab from two browsers.
			object table = run.Get("InfoMusicTable", "GetInstance");
			((System.Collections.IList)table.GetType().GetField("g_listBrowserInfo").GetValue(table)).RemoveAt(2);
			run.Run("click Game Button");
			Assert.True(run.Until(() => run.Shows("0MusicList_1_1")));
			run.Run("click ButtonSearch", "wait 1");
			Assert.False(run.Shows("SearchButton_1"));
			Assert.DoesNotContain("Exception", run.Log);
		}
	}

	[Fact]
	public void DeclinedPurchaseLeavesBalanceAndBoughtList()
	{
		using (GameRun run = Lobby())
		{
			run.Run("click ButtonPurchase_2", "wait 1");
			Assert.Contains("Label_ItemPrice \"300\"", run.Run("show"));
			run.Run("click Button_RealPurchase", "wait 1");
			// PPFacade.Paid is not set here, so the purchase reports UNPAID and the balance of
			// 1000 and both bought lists must stay unchanged.
			Assert.Contains("UNPAID", run.Log);
			Assert.Equal(1000, run.Get("InfoPlayer", "g_iMyMusicPoint"));
			Assert.Empty((System.Collections.IEnumerable)run.Get("InfoPlayer", "g_arrBuyList"));
			Assert.Empty(run.Server.Member.Bought);
			Assert.False(run.Shows("goBlock"));
		}
	}
}
