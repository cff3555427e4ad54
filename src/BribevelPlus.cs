using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Component the rest of the game calls into. Each public BribevelPlus_ method forwards to a static
/// PPPlugController method, so one of the two Init methods has to run before any of the others.
/// </summary>
public class BribevelPlus : MonoBehaviour
{
	#region Bribevel Plus API...


	/// <summary>
	/// "__Internal" binds these declarations to symbols linked into the app binary itself. Each
	/// name and parameter list must match the native export exactly.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void initializeBribevelPlus(string appKey, string appSecret, string appVersion, bool appAdult, int appID, bool isStandalone, int developmentStage, string gameObjectName);

	// Get MemberID is to see MyFeed and check membership
	[DllImport("__Internal")]
	private static extern void myProfile();
	
	// Resets the DeviceID
	[DllImport("__Internal")]
	private static extern void resetDevice();
	
	// Update my achievement status in Active Area
	[DllImport("__Internal")]
	private static extern void updateMyAchievement(int achievement);
	
	// Unlock my achievement status form locked state.
	[DllImport("__Internal")]
	private static extern void unlockMyAchievement(int achievement);

	// Tab or panel related area list.
	[DllImport("__Internal")]
	private static extern void listAreas(int area);

	/* Achievement List */
	[DllImport("__Internal")]
	private static extern void listAchievements();

	/* 리더보드 조회가 Full인 경우 */
	[DllImport("__Internal")]
	private static extern void fullListFromLeaderboard(
		int leaderboard
		, int _event
		, int period
		, string area
		, int start
		, int size);

	/* 리더보드 조회가 친구 조회인 경우 */
	[DllImport("__Internal")]
	private static extern void friendListFromLeaderboard(
		int leaderboard
		, int _event
		, int period
		, string area
		, int start
		, int size);

	/* 리더보드 조회가 Full인 경우 */
	[DllImport("__Internal")]
	private static extern void adjoinfullListFromLeaderboard(
		int leaderboard
		, int _event
		, int period
		, string area
		, int size);

	/* 리더보드 조회가 친구 조회인 경우 */
	[DllImport("__Internal")]
	private static extern void adjoinfriendListFromLeaderboard(
		int leaderboard
		, int _event
		, int period
		, string area
		, int size);

	/* 보석/코인 정보 제공 */
	[DllImport("__Internal")]
	private static extern void listGameCurrencyProducts();

	[DllImport("__Internal")]
	private static extern void listProducts();
	
	
	// Perform Auto Login
	[DllImport("__Internal")]
	private static extern void autoLogin();

	[DllImport("__Internal")]
	private static extern void openLogin();

	// Open Home View
	[DllImport("__Internal")]
	private static extern void openHome(int index);
	
	// Open Achievement view
	[DllImport("__Internal")]
	private static extern void openAchievement();
	
	// Open Leaderboard view
	[DllImport("__Internal")]
	private static extern void openLeaderboard();

	[DllImport("__Internal")]
	private static extern void openLeaderboardDetail(int leaderboardID);
	/* 리더보드 리스트 */
	[DllImport("__Internal")]
	private static extern void listLeaderboards();

	[DllImport("__Internal")]
	private static extern void listMyAppFriends(int start, int size);

	/* [CC_test_pang_BEGIN] */
	[DllImport("__Internal")]
	private static extern void listAccounts();

	/* 1개의 제품을 구매하는 함수 (VCASH 계좌에서 구매, 인증코드 포함)*/
	[DllImport("__Internal")]
	private static extern void purchaseProductsSingleId(int productId
		, int accountId
		, int amount
		, string gameAuth);

	[DllImport("__Internal")]
	private static extern void listInventoryItems();
	/* [CC_test_pang_END] */

	// Open Promotion Banner by keyword.
	[DllImport("__Internal")]
	private static extern bool openPromotionBanner(string keyword);
	
	// Open Promotion Banner by keyword with text size.
	// nosize: Small size text banner, normal: Normal size text banner, large : Large size text banner 
	[DllImport("__Internal")]
	private static extern bool openPromotionTextBanner(string keyword);

	// Lists promotion banners.
	[DllImport("__Internal")]
	private static extern void listPromotionBanners();

	[DllImport("__Internal")]
	private static extern void updateMyScore(int score, int leaderboard, string area);

	[DllImport("__Internal")]
	private static extern void postToFacebook(string message);

	[DllImport("__Internal")]
	private static extern void postToTwitter(string message);
	
	/* 18. 보석/크레딧 구매 내역 보기 */
	[DllImport("__Internal")]
	private static extern void listGameCurrencyProductTransactions(
		int accountId,
		int start,
		int size);
	
	[DllImport("__Internal")]
	private static extern void deductAccount(int accountId, int cash, int point, int mileage, string reason);

	// BribevelPlus server let application 'purchase product' without payment if product is 'test only'
	// And then application send GET 'payed' to BribevelPlus server after the flow above.
	// Product is available only when the product's cash is 0.
	// You do not have to call openPurchaseProduct.
	[DllImport("__Internal")]
	private static extern void consumeProduct(int productId, int byId);

	// SNS 연동 doPosting
	// sns_Type: "facebook" 또는 "twitter", "all", "none"
	[DllImport("__Internal")]
	private static extern void openMessagePosting(int sns_Type, string message);
	/*  SNS 연동 */

	
	/* WEBVIEW 열기 */
	[DllImport("__Internal")]
	private static extern void openWebView(string strURL);
	
	#endregion
	
	
	/// <summary>
	/// DontDestroyOnLoad on this component keeps its whole GameObject across scene loads, along
	/// with the PPAsyncHandler added beside it. Without it, a scene change would destroy the object
	/// whose name the plugin was given at init.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// Live server with error-level logging. The bool is dropped. A second call to either Init
	/// returns false and leaves the first call's settings in force.
	/// </summary>
	public void BribevelPlus_Live_Init()
	{
		// The first argument is the GameObject name handed to the plugin and must equal the name
		// BribevelPlusManager creates. appId 0 and standalone true are sent as they are.
		bool result = PPPlugController.initializeBribevelPlus("BribevelPlus"
		                                                   , 0
		                                                   , "YOUR_APP_KEY"
		                                                   , "YOUR_APP_SECRET"
		                                                   , true
		                                                   , (int)ApiServer.REAL
		                                                   , Country.GLOBAL
		                                                   , ScreenOrientation.LANDSCAPE
		                                                   , LogLevel.ERROR
		                                                   , PG.TSTORE
		                                                   , "YOUR_GCM_SENDER_ID");
	}
	
	/// <summary>
	/// Same as the live setup except for the QA server and debug-level logging. Whichever Init runs
	/// first decides both.
	/// </summary>
	public void BribevelPlus_QA_Init()
	{
		bool result = PPPlugController.initializeBribevelPlus("BribevelPlus"
		                                                   , 0
		                                                   , "YOUR_APP_KEY"
		                                                   , "YOUR_APP_SECRET"
		                                                   , true
		                                                   , (int)ApiServer.QA
		                                                   , Country.GLOBAL
		                                                   , ScreenOrientation.LANDSCAPE
		                                                   , LogLevel.DEBUG
		                                                   , PG.TSTORE
		                                                   , "YOUR_GCM_SENDER_ID");
	}
	
	
	// Get Model Name
	public string BribevelPlus_getModelName()
	{
		// Needs initialization first. Until then the facade is null and this call throws.
		string result = PPPlugController.getModelName();
		return result;
	}
	
	// Get MemberID is to see MyFeed and check membership
	public void BribevelPlus_myProfile()
	{
		PPPlugController.myProfile();
	}
	
	// Resets the DeviceID
	public void BribevelPlus_resetDevice()
	{
		PPPlugController.resetDevice();
	}
	
	// Update my achievement status in Active Area
	public void BribevelPlus_updateMyAchievement(int achievement)
	{
		PPPlugController.updateMyAchievement(achievement);
	}
	
	// Unlock my achievement status form locked state.
	public void BribevelPlus_unlockMyAchievement(int achievement)
	{
		PPPlugController.unlockMyAchievement(achievement);
	}	

	// Tab or panel related area list. 
	public void BribevelPlus_listAreas(int area)
	{
		// Get the list of areas.
		PPPlugController.listAreas(area);
	}

	/* Achievement List */
	public void BribevelPlus_listAchievements()
	{
		PPPlugController.listAchievements();
	}

	/* 리더보드 조회가 Full인 경우 */
	public void BribevelPlus_fullListFromLeaderboard(
		int leaderboard
		, int _event
		, int period
		, string area
		, int start
		, int size)
	{
		// The rank state is set to eLoad before the request goes out. All four leaderboard queries
		// below do the same.
		INI.eRankType = ERankType.eLoad;
		PPPlugController.fullListFromLeaderboard(leaderboard, _event, period, area, start, size);
	}

	/* 리더보드 조회가 친구 조회인 경우 */
	public void BribevelPlus_friendListFromLeaderboard(
		int leaderboard
		, int _event
		, int period
		, string area
		, int start
		, int size)
	{
		INI.eRankType = ERankType.eLoad;
		PPPlugController.friendListFromLeaderboard(leaderboard, _event, period, area, start, size);
	}

	/* 리더보드 조회가 Full인 경우 */
	public void BribevelPlus_adjoinfullListFromLeaderboard(
		int leaderboard
		, int _event
		, int period
		, string area
		, int size)
	{
		// The adjoin queries take no start, only a size.
		INI.eRankType = ERankType.eLoad;
		PPPlugController.adjoinfullListFromLeaderboard(leaderboard, _event, period, area, size);
	}

	/* 리더보드 조회가 친구 조회인 경우 */
	public void BribevelPlus_adjoinfriendListFromLeaderboard(
		int leaderboard
		, int _event
		, int period
		, string area
		, int size)
	{
		INI.eRankType = ERankType.eLoad;
		PPPlugController.adjoinfriendListFromLeaderboard(leaderboard, _event, period, area, size);
	}

	///////////////////////////////////////////////////
	/* 보석/코인 정보 제공 */
	public void BribevelPlus_listGameCurrencyProducts()
	{
		PPPlugController.listGameCurrencyProducts();
		// 가지고 있는 상품 종류 내역 보여주기
	}

	public void BribevelPlus_listProducts()
	{
		PPPlugController.listProducts();
		// 상품 내역 보여주기
	}
	
	// Perform Auto Login
	public void BribevelPlus_autoLogin()
	{
		PPPlugController.autoLogin();
	}

	public void BribevelPlus_openLogin()
	{
		PPPlugController.openLogin();
	}

	// Open Home View
	public void BribevelPlus_openHome(int index)
	{
		PPPlugController.openHome(index);
	}
	
	// Open Achievement view
	public void BribevelPlus_openAchievement()
	{
		PPPlugController.openAchievement();
	}
			
	// Open Leaderboard view
	public void BribevelPlus_openLeaderboard()
	{
		PPPlugController.openLeaderboard();
	}

	public void BribevelPlus_openLeaderboardDetail(int leaderboardID)
	{
		PPPlugController.openLeaderboardDetail(leaderboardID);
	}
	/* 리더보드 리스트 */
	public void BribevelPlus_listLeaderboards()
	{
		PPPlugController.listLeaderboards();
	}

	public void BribevelPlus_listMyAppFriends(int start, int size)
	{
		PPPlugController.listMyAppFriends(start, size);
	}

	/* [CC_test_pang_BEGIN] */

	public void BribevelPlus_requestVaccounts()
	{
		// The public name differs from the plugin call it makes: this lists the accounts.
		PPPlugController.listAccounts();
	}

	/* 1개의 제품을 구매하는 함수 (VCASH 계좌에서 구매, 인증코드 포함)*/
	public void BribevelPlus_purchaseProductsSingleId(int productId
		, int accountId
		, int amount
		, string gameAuth)
	{
		/* 인증 코드를 포함하여 구매하기 */
		PPPlugController.purchaseProductsSingleId(productId, accountId, amount, gameAuth);
	}

	public void BribevelPlus_listInventoryItems()
	{
		PPPlugController.listInventoryItems();
		// 가지고 있는 상품 종류 내역 보여주기
	}
	/* [CC_test_pang_END] */


	// Open Promotion Banner by keyword.
	public bool BribevelPlus_openPromotionBanner(string keyword)
	{
		// The plugin's bool is returned unchanged. The false is only a starting value.
		bool result = false;
		result = PPPlugController.openPromotionBanner(keyword);
		
		return result;
	}
	
	// Open Promotion Banner by keyword with text size.
	// nosize: Small size text banner, normal: Normal size text banner, large : Large size text banner 
	public bool BribevelPlus_openPromotionTextBanner(string keyword)
	{
		bool result = false;
		result = PPPlugController.openPromotionTextBanner(keyword);
		
		return result;
	}

	// Lists promotion banners.
	public void BribevelPlus_listPromotionBanners()
	{
		PPPlugController.listPromotionBanners();	
	}

	/// <summary>
	/// score widens from int to long here, because the controller's updateMyScore takes a long and
	/// passes it to Java as one.
	/// </summary>
	public void BribevelPlus_updateMyScore(int score, int leaderboard, string area)
	{
		PPPlugController.updateMyScore(score, leaderboard, area);
	}
	
	public void BribevelPlus_postToFacebook(string message)
	{
		PPPlugController.postToFacebook(message);
	}
	
	public void BribevelPlus_postToTwitter(string message)
	{
		PPPlugController.postToTwitter(message);
	}
	
	public void BribevelPlus_openPurchaseGameCurrencyProduct(int productId)
	{
		PPPlugController.openPurchaseGameCurrencyProduct(productId);
	}

	/* 18. 보석/크레딧 구매 내역 보기 */
	public void BribevelPlus_listGameCurrencyProductTransactions(
		int accountId,
		int start,
		int size
	)
	{
		PPPlugController.listGameCurrencyProductTransactions(
					accountId,
					start,
					size);
	}
	
	/// <summary>
	/// Goes to the plugin's deductAccount, which is a separate call from consumeVaccount even
	/// though the arguments are the same.
	/// </summary>
	public void BribevelPlus_deductAccount(int accountId, int cash, int point, int mileage, string reason)
	{
		PPPlugController.deductAccount(accountId, cash, point, mileage, reason);	
	}
	
	public void BribevelPlus_consumeProduct(int productId, int byId)
	{
		PPPlugController.consumeProduct(productId, byId);
	}

	/* SNS 연동 doPosting */
	// sns_Type: "facebook" 또는 "twitter", "all", "none"
	public void BribevelPlus_openMessagePosting(int sns_Type, string message)
	{
		PPPlugController.openMessagePosting(sns_Type, message);
	}
	/*  SNS 연동 */

	
	/* WEBVIEW 열기 */
	public void BribevelPlus_openWebView(string strURL)
	{
		PPPlugController.openWebView(strURL);
	}

	
	// 구매 API
	// This function will use Google Play MarketPlace's In-App Purchase service
	public string BribevelPlus_openPurchase(
		string storeInappId
		, int pmangplusProductId
		, string pmangplusProductType
		, string pmangplusGameAuth	
	)
	{
		string result = string.Empty;
		// memberId is always sent as 0. The returned string comes straight from the plugin.
		result = PPPlugController.openPurchase(storeInappId, pmangplusProductId, pmangplusProductType, pmangplusGameAuth, 0);	
		return result;
	}

	/// <summary>
	/// Sends a star-point request for the current player to the game's own PHP endpoint rather than
	/// through the plugin.
	/// </summary>
	public void BribevelPlus_starPoint(GameObject p_goObject, int p_nPoint, string p_sReason)
	{
		WWWForm wwwForm = new WWWForm();

		wwwForm.AddField("pp_id", InfoPlayer.g_PPID);
		wwwForm.AddField("point", p_nPoint);
		wwwForm.AddField("reason", p_sReason);
		// The hash is SHA over the player id followed by INI.HashKey, in that order. Swapping the
		// order changes the hash.
		wwwForm.AddField("hash", (DownManager.SHA(InfoPlayer.g_PPID + INI.HashKey)));
		
		// The URL is INI.ConnectDBPath with the script name appended directly, so ConnectDBPath
		// must end with a path separator.
		DownManager.Add(EDownManagerType.PHP, INI.ConnectDBPath + "PurchaseStarPoint.php", wwwForm, true, p_goObject, "PHPDidStarPoint");
	}	

	public void registerDeviceTokenToPushServer()
	{
		
	}
	
	
	public void unregisterDeviceTokenToPushServer()
	{
		
	}
	
	
}
