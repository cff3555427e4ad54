using Xunit;

/// <summary>The offline start: the load chain without the servers, to the lobby's list of the built-in songs.</summary>
public class OfflineTests
{
	[Fact]
	public void OfflineStartReachesTheLobbySongListFromTheBuiltInSongs()
	{
		// The game's only switch for it is the field INI.OffLineMode, so the run sets it before boot.
		using (GameRun run = new GameRun(p_before: r => r.Set("INI", "OffLineMode", true)))
		{
			Assert.True(run.Until(() => run.Scene == "2.LobbyScene"));
			string show = run.Run("wait 1", "show");
			Assert.Contains("0MusicList_1_1", show);
			Assert.Contains("11MusicList_12_1", show);
			Assert.Contains("마법소녀", show);
			Assert.Equal(10000, run.Get("InfoPlayer", "g_MemberID"));
		}
	}
}
