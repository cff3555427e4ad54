using System;
using System.Linq;
using System.Reflection;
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
			dynamic manager = run.Get("CCharacter", "_CharacterManager");
			dynamic position = manager.myCharacter.go.transform.position;
			Assert.True(position.x == 0f && position.z == 0f);
			// a second character, the first killed, a third: each gets its own id
			dynamic female = Enum.ToObject(run.Type("ECharGender"), 2), first = manager.myCharacter;
			manager.Add_Character_RandomProduct(female);
			manager.Kill_Character(first);
			manager.Add_Character_RandomProduct(female);
			Assert.Equal(2, manager._dicCEachCharacter.Count);
		}
	}

	/// <summary>The menu's character: a top-layer clip played again in its fade-out keeps its weight; a clip at double
	/// speed that returns to IDLE by itself does so after half its length.</summary>
	[Fact]
	public void TheCharactersTopClipReplayedInItsFadeOutKeepsItsWeightAndADoubleSpeedClipEndsInHalfItsLength()
	{
		using (GameRun run = new GameRun(p_member: GameRun.Returning))
		{
			Assert.True(run.Until(() => run.Shows("_panel_Menu")));
			dynamic comp = ((dynamic)run.Get("CCharacter", "_CharacterManager")).myCharacter.comp;
			// "21" for 1 s, fading 0.5 s: 0.1 s into its fade-out its weight is 0.8
			comp.Play_TopLayerAni("21", 1f, 0.5f);
			run.Run("wait 1.1");
			comp.Play_TopLayerAni("21", 1f, 0.5f);
			run.Run("wait 0.034");
			Assert.True(comp.ListCCharItem[0].go.animation["21"].weight > 0.8f);
			// "19" lasts 2 s: at speed 2 it ends 0.3 s before 1 s
			comp.Set_AniSpeed("19", 2f);
			comp.Play_SpecialAni("19", 0.3f, true, true);
			run.Run("wait 0.8");
			FieldInfo state = run.Type("EachCharacter_Animation").GetField("_eAniState", BindingFlags.Instance | BindingFlags.NonPublic);
			Assert.Equal("IDLE", state.GetValue((object)comp.GetComponent("EachCharacter_Animation")).ToString());
		}
	}

	/// <summary>The menu's character: a clip's effect with a spawn delay of 0.5 s is made hidden and shows after 0.5 s.</summary>
	[Fact]
	public void TheCharactersEffectShowsAfterItsSpawnDelay()
	{
		using (GameRun run = new GameRun(p_member: GameRun.Returning))
		{
			Assert.True(run.Until(() => run.Shows("_panel_Menu")));
			dynamic comp = ((dynamic)run.Get("CCharacter", "_CharacterManager")).myCharacter.comp;
			dynamic clip = Activator.CreateInstance(run.Type("CInfoTableCharAni"));
			clip.strEffect1ResourceName = "Effect/Spark";
			clip.fEffect1SpawnDelay = 0.5f;
			clip.eEffect1PositionType = (dynamic)Enum.ToObject(run.Type("EEffectPositionType"), 0);
			comp.Create_Effect(clip);
			dynamic effect = comp.GetComponent("EachCharacter_Effect").listClassCharEffect[0].goEffectMe;
			run.Run("wait 0.034");
			Assert.False(effect.activeSelf);
			run.Run("wait 0.5");
			Assert.True(effect.activeSelf);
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
