/*
 * Checks the main menu's buttons, the option scene and MyPage's back key in a returning member's
 * run. AtMenu starts that run, optionally on a given data directory, and waits for the menu panel.
 * The options test starts two runs on one directory, so the second reads the option file the first
 * wrote.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The main menu's buttons, the option scene and MyPage.</summary>
public class MenuTests
{
	static GameRun AtMenu(string p_data = null)
	{
		GameRun run = new GameRun(p_member: GameRun.Returning, p_data: p_data);
		Assert.True(run.Until(() => run.Shows("_panel_Menu")));
		return run;
	}

	[Fact]
	public void GameButtonOpensTheLobbyOrSignedOutTheLoginOnceASecond()
	{
		using (GameRun run = AtMenu())
		{
			run.Set("InfoPlayer", "g_PPLogIn", false);
			// Both clicks come before any wait, and the log must show the login screen opened only
			// once.
			string log = run.Run("click Game Button", "click Game Button", "wait 1");
			Assert.Single(Regex.Matches(log, "login screen opened"));
			Assert.Equal("1.MenuScene", run.Scene);
			run.Set("InfoPlayer", "g_PPLogIn", true);
			run.Run("click Game Button", "wait 1");
			Assert.Equal("2.LobbyScene", run.Scene);
		}
	}

	[Fact]
	public void NewsWithoutBannersSaysSoAndEscapeAsksBeforeQuitting()
	{
		using (GameRun run = AtMenu())
		{
			Assert.Contains("NEWS가 없습니다.", run.Run("click RedButton_News", "wait 2", "show"));
			// Button_First dismisses the news popup, so Escape raises the quit question.
			run.Run("click Button_First", "wait 2", "key Escape", "wait 2");
			Assert.Contains("게임을 종료하시겠습니까?", run.Run("show"));
			// Escape alone only asks, and the quit appears in the log only after Button_First
			// confirms it.
			Assert.DoesNotContain("[application] Quit", run.Log);
			Assert.Contains("[application] Quit", run.Run("click Button_First", "wait 2"));
		}
	}

	[Fact]
	public void BackKeyLeavesMyPageForTheSceneItWasOpenedFrom()
	{
		using (GameRun run = AtMenu())
		{
			run.Run("click MyPage Button", "wait 2");
			Assert.Equal("6.MyPageScene", run.Scene);
			Assert.False(run.Shows("goBlock"));
			run.Run("key Escape", "wait 2");
			Assert.Equal("1.MenuScene", run.Scene);
			run.Run("wait 2", "click Game Button");
			Assert.True(run.Until(() => run.Shows("0MusicList_1_1")));
			run.Run("click 0MusicList_1_1");
			Assert.True(run.Until(() => run.Scene == "3.GameWaitScene"));
			// Opened from GameWaitScene through ButtonMyBag, MyPage's back key returns there, not
			// to the menu.
			run.Run("wait 2", "click ButtonMyBag", "wait 2", "key Escape", "wait 2");
			Assert.Equal("3.GameWaitScene", run.Scene);
		}
	}

	[Fact]
	public void OptionsSurviveARestartThroughTheOptionFile()
	{
		// A fresh directory per test keeps other runs' option files out.
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "options-" + System.Guid.NewGuid().ToString("N"));
		using (GameRun run = AtMenu(data))
		{
			run.Run("click RedButton_Option", "wait 1", "click Button_3GLTE", "click Button_OK", "wait 1");
			Assert.Equal("1.MenuScene", run.Scene);
		}
		using (GameRun run = AtMenu(data))
		{
			// After the restart, UseDataNetwork reads 0 and the option scene shows the data-off
			// button.
			Assert.Equal(0, run.Get("INI", "UseDataNetwork"));
			run.Run("click RedButton_Option", "wait 1");
			Assert.True(run.Shows("_buttonData_Off"));
		}
		System.IO.Directory.Delete(data, true);
	}
}
