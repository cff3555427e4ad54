using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Static wrappers around one Java PPFacade object. Every method except initializeBribevelPlus
/// dereferences ppFacade, so each throws until initialization has created it. Each string must
/// match a Java method name. The runtime types of the C# arguments decide which Java signature is
/// looked up.
/// </summary>
public class PPPlugController{
	
	
	#region Android Plug 디버깅
	private System.IntPtr JavaClass ;//= null;
	
	public PPPlugController()
	{
	}
		
	
	/// <summary>
	/// Single shared instance. It is null until initializeBribevelPlus and is never set back to
	/// null afterwards.
	/// </summary>
	private static AndroidJavaObject ppFacade = null;
	
	
	/// <summary>
	/// Builds a string of 20 uppercase letters. 26 * NextDouble() + 65 lies in [65, 91), so the
	/// floor is 65 to 90, 'A' to 'Z'. For example, 0.5 gives 78, which is 'N'.
	/// </summary>
	private static String transactionId()
	{	
		System.Random _random= new System.Random((int)System.DateTime.Now.Ticks);
		
		
		string  transactionId=string.Empty;

		for(int i=0;i<20;i++)
		{
			char letter=Convert.ToChar(Convert.ToInt32(Math.Floor( 26 * _random.NextDouble() + 65)));
			transactionId+= letter;
		}	
		return transactionId;
	}
	
	
	#region Bribevel Plus API...
	
		// Be sure to call this method before using any functions on the object.
		public static bool initializeBribevelPlus(string gameObject, int appId, string appKey, string appSecret, 
			bool isStandalone, int apiServer, Country country, ScreenOrientation screenOrientation, LogLevel logLevel, PG pg, string gcmSenderId)
		{
		
			// A second call changes nothing and returns false, so the first call's server, area
			// and log settings stay in force.
			if(ppFacade != null)
			{
				return false;
			}
			
			bool result = false;	
			
			// The plugin is handed Unity's current Android Activity.
			AndroidJavaClass _mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	        AndroidJavaObject _mainActivityinstance = _mainActivity.GetStatic<AndroidJavaObject>("currentActivity");
			
			if(_mainActivityinstance != null)
			{
				// ppFacade is set before the Java init runs. So even if that init returns false,
				// every later call to this method returns false at the check above.
				ppFacade = new AndroidJavaObject("com.pmangplus.unity3d.PPFacade", new object[0]);
				// Enums travel as their member names through ToString, so renaming a Country,
				// ScreenOrientation, LogLevel or PG member changes what Java receives. apiServer
				// goes as a plain int.
				result = ppFacade.Call<bool> ("initializeBribevelPlus", _mainActivityinstance, gameObject, appId, appKey, appSecret, isStandalone,  
					apiServer, country.ToString(), screenOrientation.ToString(), logLevel.ToString(), pg.ToString(), gcmSenderId); 
			}							
			else
			{
				// No activity yet: nothing is made, and a later call may try again.
				return false;
			}
			
			// Runs whatever the init result was, and must come after ppFacade exists, because it
			// and getOsVersion both call into the facade.
			initializePurchase();
			
			// The OS version is read once, here, and kept in INI.DeviceVer.
			INI.DeviceVer = getOsVersion();
			
			return result;
		}
		
		public static void initializePurchase()
		{
			
			// keys and values are parallel arrays: each key pairs with the value at the same
			// index.
			string[] keys =  new string[] { "involve_server", "app_id"};	        
			string[] values = new string[] { "true",  "YOUR_TSTORE_APP_ID"}; 
			
			ppFacade.Call("initializePurchase", keys, values);
		}
		// For debug
		// Toggle displaying sdk version
		public static void displaySDKVersion(bool display)
		{
			ppFacade.Call("displaySDKVersion", display);
		}
		
		// Select Operation/Public area
		public static void setArea(string area)
		{
			ppFacade.Call("setArea", area);
		}
		
		// Get OS Version
		public static string getOsVersion()
		{
			return ppFacade.Call<string> ("getOsVersion");
		}
	
		// Get Model Name
		public static string getModelName()
		{
			return ppFacade.Call<string> ("getModelName");
		}
		#endregion
		
		
		#region Login & Member API
		
		// Open My Profile view
		public static void myProfile()
		{
			ppFacade.Call("myProfile");
		}
		
		// Perform Auto Login
		public static void autoLogin()
		{
			ppFacade.Call("autoLogin");
		}
		
		// Open Login View
		public static void openLogin()
		{
			ppFacade.Call("openLogin");
		}
		
		
		// Open Home View
		public static void openHome(int index)
		{
			ppFacade.Call("openHome", index);
		}
		
		#endregion
		
		
		#region Leaderboard&Achievement API
		
		// Open Leaderboard view
		public static void openLeaderboard()
		{
			ppFacade.Call("openLeaderboard");
		}
		
		// Open Leaderboard Detail view
		public static void openLeaderboardDetail(int leaderboardID)
		{
			ppFacade.Call("openLeaderboardDetail", leaderboardID);
		}		
		
		// Open Achievement view
		public static void openAchievement()
		{
			ppFacade.Call("openAchievement");
		}
		
		// Update my score in Active Area
		public static void updateMyScore(long score, int leaderboard, string area)
		{
			// score is passed as a long, so Java is asked for a method whose first parameter is a
			// long.
			ppFacade.Call("updateMyScore", score, leaderboard, area);
		}
		
		// Update my achievement status in Active Area
		public static void updateMyAchievement(int achievement)
		{
			ppFacade.Call("updateMyAchievement", achievement);
		}
		
		// Unlock my achievement status form locked state.
		public static void unlockMyAchievement(int achievement)
		{
			ppFacade.Call("unlockMyAchievement", achievement);
		}

		public static void postToFacebook(string message)
		{
			ppFacade.Call("postToFacebook", message);
		}
		
		public static void postToTwitter(string message)
		{
			ppFacade.Call("postToTwitter", message);
		}

		public static void listAreas(int area)
		{
			ppFacade.Call ("listAreas", area);
		}

		// List all leaderboards in applications
		public static void listLeaderboards()
		{
			ppFacade.Call("listLeaderboards");
		}
		
		public static void friendListFromLeaderboard(int leaderboard, int _event, int period, string area, int start,  int size)
		{
			ppFacade.Call("friendListFromLeaderboard", leaderboard, _event, period, area, start, size);
		}
		
		public static void fullListFromLeaderboard(int leaderboard, int _event, int period, string area, int start, int size)
		{
			ppFacade.Call("fullListFromLeaderboard", leaderboard, _event, period, area, start, size);
		}

		// List all achievements in applications
		public static void listAchievements()
		{
			ppFacade.Call("listAchievements");
		}
		
		public static void adjoinfriendListFromLeaderboard(int leaderboard, int _event, int period, string area,  int size)
		{
			ppFacade.Call("adjoinfriendListFromLeaderboard", leaderboard, _event, period, area, size);
		}
		
		public static void adjoinfullListFromLeaderboard(int leaderboard, int _event, int period, string area, int size)
		{
			ppFacade.Call("adjoinfullListFromLeaderboard", leaderboard, _event, period, area, size);
		}		
		#endregion
		
		#region GameCurrency API
		
		// Open the itemlist of game currency products view
		public static void listGameCurrencyProducts()
		{
			ppFacade.Call("listGameCurrencyProducts");
		}	
		
		// Request information of a game currency product to BribevelPlus server.
		public static void getGameCurrencyProduct(int productId)
		{
			ppFacade.Call("getGameCurrencyProduct", productId);
		}
		
		// Lists the product items for game currency by BribevelPlus server.
		public static void listGameCurrencyProductsByCategory(string productCategory)
		{
			ppFacade.Call("listGameCurrencyProductsByCategory", productCategory);
		}
		
		#endregion
		
		
		#region Product API
		
		public static void listProducts()
		{
			ppFacade.Call("listProducts");
		}
		
		// Request information of a product to BribevelPlus server.
		public static void getProduct(int productId)
		{
			ppFacade.Call("getProduct", productId);
		}
		
		// Lists the product items in the product category by BribevelPlus server.
		public static void listProductsByCategory(string productCategory)
		{
			ppFacade.Call("listProductsByCategory", productCategory);
		}
		
		// With product id, can purchase item by using in-app purchase. (googlePlayMarket)
		public static void requestInAppProductId(int productId)
		{
			ppFacade.Call("requestInAppProductId", productId);	  
		}
		
		// Through in-app purchase service, lists the product items in the product category
		public static void requestInAppCategoryProducts(string productCategory)
		{
			ppFacade.Call("requestInAppCategoryProducts", productCategory);	
		}
		
		
		// Lists all product items you have.
		public static void listInventoryItems()
		{
			ppFacade.Call("listInventoryItems");
		}
		
		// Lists all in-app purchase transactions to BribevelPlus server
		public static void requestInAppTransactions()
		{
			ppFacade.Call("requestInAppTransactions");
		}

		public static void openPurchaseItemView(int productId, string gameAuthUrl)
		{
			ppFacade.Call("openPurchaseItemView", productId, gameAuthUrl);
		}
		
		#endregion	
		
		
		#region Vcash API
		
		// Lists whole vcash products (not vcash type-> automatically get information of 'completeQuest' and 'completeGameCurrencyQuest')
		public static void requestVCashProducts()
		{
			// The Java name differs: this calls listVaProducts.
			ppFacade.Call("listVaProducts");
		}
		
		public static void requestVCashProductId(int productId)
		{
			// The Java name differs: this calls getVaProductInfo.
			ppFacade.Call("getVaProductInfo",productId);
		}
		
		// Lists vcash products in the product category
		public static void requestVCashCategoryProducts(string productCategory)
		{
			ppFacade.Call("requestVCashCategoryProducts", productCategory);	
		}
		
		
		// Purchase item with 1 vcash product id. You need quest id and account id.
		public static void paymentVaProductId(int productId, int accountId)
		{
			ppFacade.Call("paymentVaProductId", productId, accountId);
		}
		
		// Purchase item with 1 vcash product id. You need quest id, account id.
		// Use it, if encoding value "optional_parameter" is needed.
		public static void paymentVaProductIdWithGameAuth(int productId, int accountId, string gameAuth)
		{
			ppFacade.Call("paymentVaProductIdWithGameAuth", productId, accountId, gameAuth);
		}		

		#endregion	
		
		
		#region Purchase API
		
		//
		// Purchase a product
		// This function will use Google Play MarketPlace's In-App Purchase service
		public static string openPurchase(string storeInappId, int pmangplusProductId, string pmangplusProductType, string pmangplusGameAuth, int memberId)
		{
			return ppFacade.Call<string> ("openPurchase", storeInappId, pmangplusProductId, pmangplusProductType, pmangplusGameAuth, memberId);
		}					
		
		// Vcash account id and product id are given in parameter by applications.
		// When method is called, sends POST to BribevelPlus Server and requests registering receipt.
		// Then transaction id is responsed.
		// Also vcash server receives response of the POST, and consume items.
		// If you want to get transaction id, handling EVENT_RCVD_PURCHASE_VCREDIT_ITEMS is needed.
		public static void purchaseProductsSingleId(int productId, int accountId, int amount, string gameAuth)
		{
			// Call<string> makes the lookup expect a Java method returning a String. The value it
			// returns is dropped here.
			ppFacade.Call<string> ("purchaseProductsSingleId", productId, accountId, amount, gameAuth);
		}
		
		// Vcash account id and product id are given in parameter by applications and these are array.
		// When method is called, sends POST to BribevelPlus Server and requests registering receipt.
		// Then transaction id is responsed.
		// Also vcash server receives response of the POST, and consume items.
		// If you want to get transaction id, handling EVENT_RCVD_PURCHASE_VCREDIT_ITEMS is needed.
		public static void purchaseProductsMultiId(int[] productIds, int arraySize, int accountId, string gameAuth)
		{
			// arraySize is sent exactly as given, separately from productIds.
			ppFacade.Call("purchaseProductsMultiId", productIds, arraySize, accountId, gameAuth);
		}
		
		// Vcash account id and product id are given in parameter by applications.
		// When method is called, sends POST to BribevelPlus Server with game auth and requests registering receipt.
		// Then transactionid is responsed.
		// Also vcash server receives response of the POST, and consume items.
		// If you want to get transaction id, handling EVENT_RCVD_PURCHASE_VCREDIT_ITEMS is needed.
		public static void purchaseProductsSingleIdWithGameAuth(int productId, int accountId, int amount, string gameAuth)
		{
			ppFacade.Call ("purchaseProductsSingleIdWithGameAuth", productId, accountId, amount, gameAuth);
		}

		#endregion	

		#region Payment API
		
		public static void listAccounts()
		{
			ppFacade.Call("listAccounts");
		}
		
		// Vcash account id is given in parameter by applications.
		// When method is called, sends request to BribevelPlus Server, asks to response vcash charge history of the account.
		public static void requestVaHistory(int accountId, int start, int size)
		{
			// The Java name differs: this calls listVaChargeHistory.
			ppFacade.Call("listVaChargeHistory", accountId, start, size);
		}

		public static void consumeVaccount(int accountId, int cash, int point, int mileage, string reason)
		{
			ppFacade.Call("consumeVaccount", accountId, cash, point, mileage, reason);
		}
		
		
		#endregion
		
		#region Purchase Plus API
		
		// Open BribevelPlus Store View
		public static void openPurchaseCashView(int productId)
		{
			ppFacade.Call ("openPurchaseCashView", productId);
		}
		
		#endregion

		#region Storage API
	
		// Storage_Type does NOT work in android.
		public static void saveValueToStorage(Storage_Type storageType, string data, string key)
		{
			// Only data and key reach Java, data first. storageType is not sent.
			ppFacade.Call ("saveValueToStorage", data, key);
		}
		
		// Storage_Type does NOT work in android.
		public static void getValueFromStorage(Storage_Type storageType, int memberId, string key)
		{
			// Only key reaches Java.
			ppFacade.Call("getValueFromStorage", key);
		}
		
		// Storage_Type does NOT work in android.
		public static void listKeysFromStorage(Storage_Type storageType)
		{
			ppFacade.Call("listKeysFromStorage");
		}

		// Resets the DeviceID
		public static void resetDevice()
		{
			ppFacade.Call("resetDevice");
		}
		
		#endregion
	
		#region AppFriends & Community API
	
		// List of friends and community is deprecated.
		public static void listMyAppFriends(int start, int size)
		{
			ppFacade.Call("listMyAppFriends", start, size);
		}

		// List of members (you can split list up to 200)
		public static void listMembers(int[] memberIds, int arraySize)
		{
			ppFacade.Call("listMembers", memberIds, arraySize);
		}

		// Search members with 'field(nickname or email or fulltext)'
		public static void searchMembers(string query, int field, int start, int size)
		{
			ppFacade.Call("searchMembers", query, field, start, size);
		}
		#endregion
	
		#region Banner API
	
		// Display Floating Toast Banner in Android
		// In there are 6positions - TOP_LEFT, TOP_CENTER, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT
		public static void showToastBanner(int bannerType)
		{
			ppFacade.Call ("showToastBanner", bannerType);
		}
		
		// Open Promotion Banner by keyword.
		public static bool openPromotionBanner(string keyword)
		{
			return ppFacade.Call<bool> ("openPromotionBanner", keyword);
		}
		
		// Open Promotion Banner by keyword with text size.
		public static bool openPromotionTextBanner(string keyword)
		{
			return ppFacade.Call<bool> ("openPromotionTextBanner", keyword);
		}
	
	
		// Lists promotion banners.
		public static void listPromotionBanners()
		{
			ppFacade.Call("listPromotionBanners");
		}

		#endregion
	
		#region Quest API
	
		// Get one quest information
		public static void getQuest(int questId)
		{
			ppFacade.Call ("getQuest", questId);
		}
		
		// Lists all questgroups you have.
		public static void listQuestgroups()
		{
			ppFacade.Call ("listQuestgroups");
		}

		// Lists all quests you have.
		public static void listQuests(int questgroupId, string repeatType, string completeType)
		{
			ppFacade.Call ("listQuests");
		}
		
		// Complete the quest with same quest_id.
		public static void completeQuest(int questId, string completeType, int amount, string gameAuth)
		{
			ppFacade.Call("completeQuest", questId, completeType, amount, gameAuth);
		}
		
		// Batch complete the quests with same quest_id as array.
		public static void completeQuests(int[] questIds, int arraySize, string completeType, int amount, string gameAuth)
		{
			ppFacade.Call ("completeQuests", questIds, arraySize, completeType, amount, gameAuth);
		}
		
		#endregion
		
		#region Notices API

		// List notices (start, size)
		public static void listNotices(int start, int size)
		{
			ppFacade.Call ("listNotices", start, size);
		}

		// Get notice from notices
		public static void getNotice(int notice)
		{
			ppFacade.Call ("getNotice", notice);
		}
		
		#endregion
		
		# region TOAST_BANNAR API
		
		////////////////////////////////
		// 토스트배너 상태값 갱신 API 추가
		////////////////////////////////
		public static void updateToastBannerDisplayState(TOASTBANNER_DISPLAY_STATE state, int bannerType)
		{
			// state travels as its enum member name.
			ppFacade.Call ("updateToastBannerDisplayState", state.ToString(), bannerType);
		}
		
		#endregion
		
		#region PurchaseGameCurrencyProduct
		
		// Start payment view about a product - it is game currency type."	
		public static void openPurchaseGameCurrencyProduct(int productId)
		{
			ppFacade.Call ("openPurchaseGameCurrencyProduct", productId);
		}

		#endregion
		
		
		#region GameCurrencyProductTransactions
		
		public static void listGameCurrencyProductTransactions(int accountId, int start, int size)
		{
			ppFacade.Call ("listGameCurrencyProductTransactions", accountId, start, size);
		}

		public static void deductAccount(int accountId, int cash, int point, int mileage, string reason)
		{
			ppFacade.Call ("deductAccount", accountId, cash, point, mileage, reason);
		}

		#endregion
		
		#region Purchase
		// BribevelPlus server let application 'purchase product' without payment if product is 'test only'
		// And then application send GET 'payed' to BribevelPlus server after the flow above.
		// Product is available only when the product's cash is 0.
		public static void consumeProduct(int productId, int byId)
		{
			ppFacade.Call("consumeProduct", productId, byId);
		}
		
		# endregion
		
		
		# region PurchaseProduct
		
		public static string openPurchaseProduct(int productId, string gameAuth)
		{	
			// The string Java returns is passed back unchanged.
			return ppFacade.Call<string> ("openPurchaseProduct", productId, gameAuth);
		}	
		
		// Send first purchase of nonconsumable product to BribevelPlus server.
		// Meanwhile BribevelPlus server asks BribevelStore server to adapt the first purchase in/out of BribevelPlus server.
		// The message is meant that additional product should be delivered because application can not make sure first purchase works fine.
		// This way can prevent duplicated purchase of nonconsumable.
		// For example, Remote Remove Ad item in 'Pang pang pang.' 
		public static void firstPurchaseOfNonconsumable(int productId)
		{
			ppFacade.Call("firstPurchaseOfNonconsumable", productId);
		}
		
		# endregion
		

		# region PurchaseTransaction
		
		// Lists all transactions in instance of BribevelPlus
		public static void listTransactions()
		{
			ppFacade.Call("listTransactions");
		}
		
		// Gets a transaction with transaction_id
		public static void getTransaction(string transactionId)
		{
			ppFacade.Call ("getTransaction", transactionId);
		}
		
		// Gets all incomplete transactions in instance of BribevelPlus
		public static void listIncompleteTransactions()
		{
			ppFacade.Call("listIncompleteTransactions");
		}
		
		// If you want to use cache purchase, you have to send option when a purchase is completed.
		public static void completeTransaction(string transactionId, string gameAuth)
		{
			ppFacade.Call ("completeTransaction", transactionId, gameAuth);
		}
		
		# endregion

		#region SNS API
	
		// Open social posting view to /posts/{member_id}
		public static void openMessagePosting(int sns_Type, String message) 
		{
			ppFacade.Call("openMessagePosting", sns_Type, message);
		}
			
		// Open embedded webview and loads URL with extra header (Authorization: Pmangplus user=Global API Token)
		public static void openWebView(string sUrl) 
		{
			ppFacade.Call("openWebView", sUrl);
		}
		#endregion
		
		#region Push Notification API 
		
		// This function is for GCM-based Push Notification Service
		public static void registerDeviceTokenToPushServer()
		{
		}
		
		// This function is for GCM-based Push Notification Service
		public static void unregisterDeviceTokenToPushServer()
		{
		}
		
		#endregion

		
		#region For T-Store's Store SDK
		
		public static void registerProductOfTstore(string tstoreAppId, string bribevelPlusProductId, string payId, string tid)
		{
			ppFacade.Call("registerProductOfTstore", tstoreAppId, bribevelPlusProductId, payId, tid);
		}
		
		public static void registerGameCurrencyProductOfTstore(String tstoreAppId, String bribevelPlusProductId, String payId, String tid, int toMemberId)
		{
			ppFacade.Call("registerGameCurrencyProductOfTstore", tstoreAppId, bribevelPlusProductId, payId, tid, toMemberId);
		}

		#endregion

		#region GoogleIAP API
		public static string getGoogleIAPRequestInfoForProduct(int productId, string gameAuth)
		{
			return ppFacade.Call<string> ("getGoogleIAPRequestInfoForProduct", productId, gameAuth);
		}
		
		public static string getGoogleIAPRequestInfoForGameCurrencyProduct(int productId, int toMemberId)
		{
			return ppFacade.Call<string> ("getGoogleIAPRequestInfoForGameCurrencyProduct", productId, toMemberId);
		}
		
		public static string registerProductOfGooglePlayMarket(string signedData, string signature)
		{
			return ppFacade.Call<string>("registerProductOfGooglePlayMarket", signedData, signature);
		}
		#endregion
		
		#region Extra String
		
		// Set extra string
		public static void setSessionExtraString(string value)
		{
			ppFacade.Call("setSessionExtraString", value);
		}
		
		public static string getGeneratedTransactionID()
		{
			return ppFacade.Call<string> ("getGeneratedTransactionID");
		}
		
		#endregion
		
	#endregion	
}
