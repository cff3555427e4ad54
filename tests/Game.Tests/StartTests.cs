using Xunit;

/// <summary>The start: the load chain to the menu, and a new member's gender choice.</summary>
public class StartTests
{
	[Fact]
	public void ReturningMemberReachesTheMenu()
	{
		using (GameRun run = new GameRun(p_member: GameRun.Returning))
		{
			Assert.True(run.Until(() => run.Shows("_panel_Menu")));
			Assert.Contains("LOADING... 100%", run.Run("show"));
			Assert.True(run.Shows("_anchor_RedButtonGroup"));
		}
	}

	[Fact]
	public void NewMemberChoosesGenderThenReachesTheTutorial()
	{
		using (GameRun run = new GameRun())
		{
			Assert.True(run.Until(() => run.Scene == "9.GenderSelect"));
			run.Run("click Button_F", "wait 1", "click Button_OK");
			Assert.True(run.Until(() => run.Scene == "8.Tutorial"));
			Assert.Equal(2, run.Server.Member.Gender);
		}
	}

	/// <summary>A member who chose a gender but was not dressed yet is still new, and taps the same card again.</summary>
	[Fact]
	public void NewMemberWithAStoredGenderGetsTheCharacterItTaps()
	{
		using (GameRun run = new GameRun(p_member: m => m.Gender = 2))
		{
			Assert.True(run.Until(() => run.Scene == "9.GenderSelect"));
			run.Run("click Button_F", "wait 1", "click Button_OK");
			Assert.True(run.Until(() => run.Scene == "8.Tutorial"));
		}
	}
}
