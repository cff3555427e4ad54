using System.Linq;
using Xunit;

/// <summary>The start: the load chain to the menu, a new member's gender choice, and components started by name.</summary>
public class StartTests
{
	/// <summary>Test, added at the menu as in the editor during play, makes a random female character at the origin.</summary>
	[Fact]
	public void ReturningMemberReachesTheMenuWhereAnAddedTestMakesAFemaleCharacter()
	{
		using (GameRun run = new GameRun(p_member: GameRun.Returning))
		{
			Assert.True(run.Until(() => run.Shows("_panel_Menu")));
			Assert.Contains("LOADING... 100%", run.Run("show"));
			Assert.True(run.Shows("_anchor_RedButtonGroup"));
			string shown = run.Run("add Test", "wait 1", "show");
			Assert.Equal(2, shown.Split('\n').Count(l => l.StartsWith("  Char_Item_f_face_")));
			Assert.DoesNotContain("Not Enough EssentialParts", shown);
			dynamic position = ((dynamic)run.Get("c", "_CharacterManager")).myCharacter.go.transform.position;
			Assert.True(position.x == 0f && position.z == 0f);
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

	/// <summary>CBONETEST's scene line: go2's unboned part gets the bones of go1's face.</summary>
	[Fact]
	public void CbonetestGivesGo2sMeshGo1sBones()
	{
		using (GameRun run = new GameRun("CBONETEST"))
		{
			dynamic test = ((dynamic)run.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { "CBONETEST" })).GetComponent("CBONETEST");
			System.Type smr = run.Type("UnityEngine.SkinnedMeshRenderer");
			Assert.Equal(10, test.go2.GetComponentInChildren(smr).bones.Length);
			Assert.Equal((object[])test.go1.GetComponentInChildren(smr).bones, (object[])test.go2.GetComponentInChildren(smr).bones);
		}
	}
}
