using Xunit;

/// <summary>The tutorial: its notes pressed and judged, the gift put on, the tutorial song started at level 1, and the tutorial not shown again.</summary>
public class TutorialTests
{
	[Fact]
	public void PressedNotesLeadToTheTutorialSongAtLevelOne()
	{
		using (GameRun run = new GameRun())
		{
			Assert.True(run.Until(() => run.Scene == "9.GenderSelect"));
			run.Run("click Button_F", "wait 1", "click Button_OK");
			Assert.True(run.Until(() => run.Scene == "8.Tutorial"));
			// Before the second normal note shows, the ring is still wide: a miss, and the host asks again for a PERFECT.
			run.Run("wait 9", "click Button_NoteNormal", "wait 3.2", "click Button_NoteNormal");
			Assert.Contains("PERFECT가 나올 때까지", run.Run("wait 0.9", "show"));
			// The note shown 3.5 s after the first press: 0.6 s into its ring's closing (360 to 110 in 1 s) the ring is
			// 210 wide, GOOD, and the note comes again.
			run.Run("click Button_NoteNormal");
			dynamic good = run.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { "goGrade_Good" });
			Assert.Equal(30f, good.transform.localPosition.y);
			run.Run("wait 1.5", "click Button_NoteNormal", "wait 4.5", "press Button_NoteSlide", "drag Button_NoteSlide 100 100", "release Button_NoteSlide",
				"wait 4", "press Button_NoteDrag", "drag Button_NoteDrag 150 0", "wait 0.1", "release Button_NoteDrag");
			// The drag is measured from where the last touch ended (580 px): 50 px of the ~205 the green line needs, a miss,
			// and the drag note comes again.
			dynamic miss = run.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { "goGrade_Miss" });
			Assert.Equal(30f, miss.transform.localPosition.y);
			run.Run("wait 1.4", "press Button_NoteDrag", "drag Button_NoteDrag 460 0", "wait 0.1", "release Button_NoteDrag", "wait 3");
			Assert.Contains("Tutorial Shirt 획득!", run.Run("show"));
			run.Run("click Button_First");
			Assert.True(run.Until(() => run.Scene == "4.GameScene"));
			object song = run.Get("IntegrateClass", "selectedMusicData");
			Assert.Equal(run.Get("INI", "TutorialMusic"), song.GetType().GetField("iMusicID").GetValue(song));
			Assert.Equal("First Step", run.Get("IntegrateClass", "szMusicTitle"));
			Assert.Equal(1, run.Get("IntegrateClass", "nLevel"));
			Assert.Contains(run.Server.Member.Items, i => i.ProductID == 122800701 && i.Equiped);
			// The gift's item request recorded the finished tutorial: the next start goes to the menu.
			using (GameRun next = new GameRun(p_data: run.Data))
			{
				Assert.True(next.Until(() => next.Shows("_panel_Menu")));
			}
		}
	}

	/// <summary>The gift's try-on, tried twice over the equipped shirt: undone, the equipped shirt shows again; bought, the
	/// equipped shirt is taken off.</summary>
	[Fact]
	public void ATryOnTriedTwiceIsUndoneToTheEquippedShirtAndBoughtInItsPlace()
	{
		using (GameRun run = new GameRun(p_member: GameRun.Returning))
		{
			Assert.True(run.Until(() => run.Shows("_panel_Menu")));
			dynamic me = ((dynamic)run.Get("CCharacter", "_CharacterManager")).myCharacter;
			dynamic blouse = ((dynamic)run.Get("CCharTables", "dicCProductTableCharItem"))[122801901];
			me.Try_Parts(blouse);
			me.Try_Parts(blouse);
			me.RevertParts_and_RemoveTriedParts();
			Assert.Equal(228007, me.comp.ListCCharItem[5].info.nId);
			me.Try_Parts(blouse);
			me.Try_Parts(blouse);
			Assert.True(me.Add_TriedParts_fromDBString_toInven("2,122801901,PT2"));
			Assert.False(me.listInvenCMyCharItem[0].Equiped);
		}
	}
}
