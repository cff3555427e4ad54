/*
 * Runs the PopupManager_Test scene and drives its buttons to queue dialogs and play the queue.
 * Popup visibility, PopupManager's stored button message and target, and the log are then checked.
 */
using Xunit;

/// <summary>Popups, through PopupManager_Test's buttons: the queue, a dialog's button and its message.</summary>
public class PopupTests
{
	[Fact]
	public void QueuedDialogsShowInTurnAndAButtonSendsItsMessage()
	{
		using (GameRun run = new GameRun("PopupManager_Test"))
		{
			string shown = run.Run("click Add ButtonStyle", "click Add Style1", "click Play", "wait 0.5", "show");
			Assert.Contains("Button_First \"OK\"", shown);
			// Only the first queued dialog shows, and the title-only one waits its turn.
			Assert.DoesNotContain("Title Only", shown);

			run.Run("click Button_Second");
			Assert.Equal("TEST", run.Get("PopupManager", "_strButtonFunction"));
			// Unity's object ToString starts with the object's name, so this checks the target is
			// PopupManager_Test.
			Assert.StartsWith("PopupManager_Test ", run.Get("PopupManager", "_goButtonTarget").ToString());
			shown = run.Run("wait 1.5", "show");
			Assert.Contains("Label_Message \"Title Only 1\"", shown);
			Assert.DoesNotContain("Button_First", shown);
			Assert.DoesNotContain("has no receiver", run.Log);
			Assert.DoesNotContain("Exception", run.Log);
		}
	}

	[Fact]
	public void StoppedDuringADialogThePopupCameraGoesOffWithTheSystemMessage()
	{
		using (GameRun run = new GameRun("PopupManager_Test"))
		{
			run.Run("click Add ButtonStyle", "click Play", "wait 0.5", "click SystemMessage", "click Stop");
			// Stop clears IsShowNow while the system message's anchor stays up, and the popup
			// camera goes off later.
			Assert.False((bool)run.Get("PopupManager", "IsShowNow"));
			Assert.True(run.Shows("SysMsgAnchor"));
			run.Run("wait 2.5");
			Assert.False(run.Shows("Camera"));
		}
	}
}
