/*
 * Checks shop purchases of star points, coins and songs through the plug-in's billing in a
 * returning member's run. Shop waits for the menu, clicks Shop Button and waits for the first coin
 * button. The first test declines a purchase on each tab and checks the logged product call, the
 * failure dialog, the lifted block and the unchanged balances. The second sets the facade's Paid
 * field so the purchase goes through.
 */
using Xunit;

/// <summary>The shop from the menu's Shop Button: star points and songs bought through the plug-in's billing.</summary>
public class ShopTests
{
	static GameRun Shop()
	{
		GameRun run = new GameRun(p_member: GameRun.Returning);
		Assert.True(run.Until(() => run.Shows("_panel_Menu")));
		run.Run("click Shop Button");
		Assert.True(run.Until(() => run.Shows("Button_Coin_0")));
		return run;
	}

	[Fact]
	public void DeclinedPurchasesLeaveBalancesAndLiftTheBlockAndBackGoesToTheMenu()
	{
		using (GameRun run = Shop())
		{
			run.Run("click ButtonPoint", "wait 1", "click Button_Point_3", "wait 1", "click Button_First", "wait 2");
			Assert.Contains("purchaseProductsSingleId(4004) UNPAID", run.Log);
			// After a declined purchase, both the block and the loading icon must be gone, leaving
			// the failure dialog.
			Assert.True(run.Shows("Label_Title \"뮤직 구매 실패\"") && !run.Shows("goBlock") && !run.Shows("goLoadingIcon"));
			run.Run("click Button_First", "wait 1", "click ButtonCoin", "wait 1", "click Button_Coin_3", "wait 1", "click Button_First", "wait 2");
			Assert.Contains("openPurchase(5004) UNPAID", run.Log);
			run.Run("click Button_First", "wait 1", "click ButtonMusic", "wait 1", "click Button_PurchaseMusic_3", "wait 1", "click Button_RealPurchase", "wait 2");
			Assert.Contains("purchaseProductsSingleId(1003) UNPAID", run.Log);
			Assert.False(run.Shows("goBlock"));
			// After three declined purchases, the music and star points keep their starting 1000
			// and 300, and nothing is bought.
			Assert.Equal(1000, run.Get("InfoPlayer", "g_iMyMusicPoint"));
			Assert.Equal(300, run.Get("InfoPlayer", "g_iMyStarPoint"));
			Assert.Empty((System.Collections.IEnumerable)run.Get("InfoPlayer", "g_arrBuyList"));
			run.Run("click Button_First", "wait 1", "click ButtonBack");
			Assert.True(run.Until(() => run.Scene == "1.MenuScene"));
		}
	}

	[Fact]
	public void PaidStarPointsAreCreditedAndChargedAtTheSalePrice()
	{
		using (GameRun run = Shop())
		{
			// Paid is set on the plug-in facade before the purchase, so the billing reports
			// success.
			run.Set("com.pmangplus.unity3d.PPFacade", "Paid", true);
			run.Run("click ButtonPoint", "wait 1", "click Button_Point_2", "wait 1", "click Button_First", "wait 2");
			string shown = run.Run("show");
			Assert.Contains("_uiLabelStarPoint \"800\"", shown);
			Assert.Contains("_uiLabelMusicPoint \"650\"", shown);
			// Assert.Single also requires that the server logged exactly one star-point entry.
			Assert.Equal("500 BUYSTARPOINT_300_0_500_800_1000_350_NA_NA", Assert.Single(run.Server.Member.StarPointLog));
			Assert.False(run.Shows("goBlock"));
		}
	}
}
