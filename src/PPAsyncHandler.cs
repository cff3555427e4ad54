/*
 * Receives the results of asynchronous platform requests as single string messages and passes them
 * to the scene manager held in CMain.c_SceneManager, which does the real handling. Most results
 * come as a success and failure pair of handlers. Many of these forward the message unchanged to a
 * matching PP-prefixed scene manager method, while the rest have empty bodies and drop it. The
 * promotion banner handlers instead send every outcome except a successful open into
 * closePromotionBanner. The file also holds a bool conversion helper and a set of native JNI entry
 * point declarations.
 */
using UnityEngine;
using System;

/// <summary>
/// Lets an instance of this class, or of a subclass, be used directly as a condition: the
/// conversion gives true for a non-null reference and false for null. The class defines no equality
/// operators, so the comparison inside is plain reference inequality and does not call the
/// conversion again.
/// </summary>
public class Nullable
{
	public static implicit operator bool(Nullable o)
	{
		return (o != null);
	}
}
/**
 * 
 * Android JNI
 * 
 * **/
public class JavaVM
{
    /// <summary>
    /// Each declaration binds a static method to the export named by EntryPoint in a native library
    /// called jni. P/Invoke looks up the library and symbol at the first call, so a missing library
    /// or export surfaces then as DllNotFoundException or EntryPointNotFoundException. Each method
    /// returns the native int status unchanged.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("jni", EntryPoint = "DestroyJavaVM")]
    public static extern int DestroyJavaVM();

    [System.Runtime.InteropServices.DllImport("jni", EntryPoint = "AttachCurrentThread")]
    public static extern int AttachCurrentThread();

    [System.Runtime.InteropServices.DllImport("jni", EntryPoint = "DetachCurrentThread")]
    public static extern int DetachCurrentThread();

    /// <summary>
    /// The version argument is passed through to the native GetEnv as given.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("jni", EntryPoint = "GetEnv")]
    public static extern int GetEnv(int version);

    [System.Runtime.InteropServices.DllImport("jni", EntryPoint = "AttachCurrentThreadAsDaemon")]
    public static extern int AttachCurrentThreadAsDaemon();
}

/// <summary>
/// Every handler is public, returns nothing and takes one string. Renaming a handler or changing
/// its parameter type breaks any caller that reaches it by method name.
/// </summary>
public class PPAsyncHandler : MonoBehaviour
{         
	/* Obtain asynchronous result */
	
	//Called when the object that runs the script is initiated. (Required)
	void Awake()
	{
		// Don't destroy when loading another scene
		DontDestroyOnLoad(this);
	}
	
	//Callback Result
	public void didLogOut(string message)
	{
		// Forwarding handlers read the static CMain.c_SceneManager at call time. If it is still
		// null when a result arrives, the call throws NullReferenceException and the result is not
		// delivered.
		CMain.c_SceneManager.PPdidLogOut(message);
	}

	public void didCloseWebView(string message)
	{
		CMain.c_SceneManager.PPdidCloseWebView(message);
	}

	public void didClosePromotionBanner(string message)
	{
		// The message is ignored here. Closing is the same action taken when listing fails or when
		// no banner can be opened.
		CMain.c_SceneManager.closePromotionBanner();
	}

	public void didListPromotionBanners(string message)
	{
		bool isSuccess;
		
		// A successful list does not end the flow. A banner open is attempted, and its returned
		// flag decides whether the banner flow stays open.
		isSuccess = BribevelPlusManager.g_BribevelPlus.BribevelPlus_openPromotionBanner(""); //Show the first banner
		
		// A false result closes the flow here. A list that succeeds but cannot be shown therefore
		// ends the same way as failedToListPromotionBanners.
		if(!isSuccess)
		{
			CMain.c_SceneManager.closePromotionBanner();
		}
	}

	public void failedToListPromotionBanners(string message)
	{
		CMain.c_SceneManager.closePromotionBanner();
	}

	public void didLogIn(string message)
	{
		// Manual and automatic login report to separate scene manager methods, PPdidLogin here and
		// PPAutoLogin below, so the two flows can be handled differently.
		CMain.c_SceneManager.PPdidLogin(message);	
	}

	public void failedToLogin(string message)
	{
		CMain.c_SceneManager.PPfailedToLogin(message);
	}

	public void didAutoLogIn(string message)
	{
		CMain.c_SceneManager.PPAutoLogin(message);
	}

	public void failedToAutoLogIn(string message)
	{
		CMain.c_SceneManager.PPAutoLoginFailed(message);
	}

	/// <summary>
	/// Device reset results, success and failure alike, are accepted and discarded.
	/// </summary>
	public void didResetDevice(string message)
	{
	}

	public void failedToResetDevice(string message)
	{
	}

	public void didRetrieveFullRankingInfos(string message)
	{
		// Each of the four ranking queries (full, adjoining full, friend, adjoining friend) maps
		// one to one onto its own success and failure method on the scene manager.
		CMain.c_SceneManager.PPdidRetrieveFullRankingInfos(message);
	}

	public void failedToRetrieveFullRankingInfos(string message)
	{
		CMain.c_SceneManager.PPfailedToRetrieveFullRankingInfos(message);
	}

	public void didRetrieveAdjoinFullRankingInfos(string message)
	{
		CMain.c_SceneManager.PPdidRetrieveAdjoinFullRankingInfos(message);
	}

	public void failedToRetrieveAdjoinFullRankingInfos(string message)
	{
		CMain.c_SceneManager.PPfailedToRetrieveAdjoinFullRankingInfos(message);
	}

	public void didRetrieveFriendRankingInfos(string message)
	{
		CMain.c_SceneManager.PPdidRetrieveFriendRankingInfos(message);
	}

	public void failedToRetrieveFriendRankingInfos(string message)
	{
		CMain.c_SceneManager.PPfailedToRetrieveFriendRankingInfos(message);
	}

	public void didRetrieveAdjoinFriendRankingInfos(string message)
	{
		CMain.c_SceneManager.PPdidRetrieveAdjoinFriendRankingInfos(message);
	}

	public void failedToRetrieveAdjoinFriendRankingInfos(string message)
	{
		CMain.c_SceneManager.PPfailedToRetrieveAdjoinFriendRankingInfos(message);
	}

	public void didRetrieveMyProfile(string message)
	{
		CMain.c_SceneManager.PPdidRetrieveMyProfile(message);
	}

	public void failedToRetrieveMyProfile(string message)
	{
		CMain.c_SceneManager.PPfailedToRetrieveMyProfile(message);
	}

	public void didListMyAppFriends(string message)
	{
		CMain.c_SceneManager.PPdidListMyAppFriends(message);
	}
	
	public void failedToListMyAppFriends(string message)
	{
		CMain.c_SceneManager.PPfailedToListMyAppFriends(message);	
	}
	
	public void didRetrieveVCashCheckout(string message)
	{
		// Checkout results reach the scene manager under different names, PPPaymentSuccess and
		// PPPaymentFailed. A search for checkout on the scene manager side will not find them.
		CMain.c_SceneManager.PPPaymentSuccess(message);
	}
	
	public void failedToRetrieveVCashCheckout(string message)
	{
		CMain.c_SceneManager.PPPaymentFailed(message);
		
	}

	public void didConsumeConsumableProduct(string message)
	{
		// Consumable consumption is forwarded, unlike didConsumeProduct further down, whose body
		// is empty.
		CMain.c_SceneManager.PPdidConsumeConsumableProduct(message);
	}
	
	public void failedToConsumeConsumableProduct(string message)
	{
		CMain.c_SceneManager.PPfailedToConsumeConsumableProduct(message);
	}

	/// <summary>
	/// Score update results are dropped on both the success and failure paths.
	/// </summary>
	public void didUpdateMyScore(string message)
	{
	}
	
	public void failedToUpdateMyScore(string message)
	{
	}

	public void didUpdateProfile(string message)
	{
		// Profile updates and the Facebook and Twitter interlock changes below have only a success
		// handler in this class.
		CMain.c_SceneManager.PPdidUpdateProfile(message);
	}
	
	public void didRetrieveNoticeInfos(string message)
	{
		CMain.c_SceneManager.PPdidRetrieveNoticeInfos(message);
	}
	
	public void failedToRetrieveNoticeInfos(string message)
	{
		CMain.c_SceneManager.PPfailedToRetrieveNoticeInfos(message);
	}
	
	public void didChangeFacebookInterlock(string message)
	{
		CMain.c_SceneManager.PPdidChangeFacebookInterlock(message);
	}
	
	public void didChangeTwitterInterlock(string message)
	{
		CMain.c_SceneManager.PPdidChangeTwitterInterlock(message);
	}
	
	public void didPostToFacebook(string message)
	{
		CMain.c_SceneManager.PPdidPostToFacebook(message);
	}

	public void failedToPostToFacebook(string message)
	{
		CMain.c_SceneManager.PPfailedToPostToFacebook(message);
	}

	public void didPostToTwitter(string message)
	{
		CMain.c_SceneManager.PPdidPostToTwitter(message);
	}

	public void failedToPostToTwitter(string message)
	{
		CMain.c_SceneManager.PPfailedToPostToTwitter(message);
	}

	public void didPostMessage(string message)
	{
		CMain.c_SceneManager.PPdidPostMessage(message);
	}

	public void failedToPostMessage(string message)
	{
		CMain.c_SceneManager.PPfailedToPostMessage(message);
	}

	//PPGDPStorage
	public void didSaveValueToStorage(string message)
	{
	}

	/// <summary>
	/// None of the storage callbacks acts on its message.
	/// </summary>
	public void failedToSaveValueToStorage(string message)
	{
	}
	
	public void didGetValueFromStorage(string message)
	{
	}

	public void failedToGetValueFromStorage(string message)
	{
	}

	public void didListKeysFromStorage(string message)
	{
	}

	public void failedToListKeysFromStorage(string message)
	{
	}

	//PPGDPPurchase
	public void didListProducts(string message)
	{
		// Among the product callbacks, only the product list and inventory list results are
		// forwarded. Single product, category, Apple App Store registration, transaction list and
		// consume results are dropped.
		CMain.c_SceneManager.PPdidListProducts(message);
	}

	public void failedToListProducts(string message)
	{
		CMain.c_SceneManager.PPfailedToListProducts(message);
	}

	public void didGetProduct(string message)
	{
	}

	public void failedToGetProduct(string message)
	{
	}

	public void didListProductsByCategory(string message)
	{
	}

	public void failedToListProductsByCategory(string msg)
	{
	}

	public void didRegisterProductOfAppleAppStore(string message)
	{
	}

	public void failedToRegisterProductOfAppleAppStore(string message)
	{
	}

	public void didListInventoryItems(string message)
	{
		CMain.c_SceneManager.PPdidListInventoryItems(message);
	}

	public void failedToListInventoryItems(string message)
	{
		CMain.c_SceneManager.PPfailedToListInventoryItems(message);
	}
	
	public void didListTransactions(string message)
	{
	}

	public void failedToListTransactions(string message)
	{
	}

	public void didConsumeProduct(string message)
	{
	}

	public void failedToConsumeProduct(string message)
	{
	}

	/// <summary>
	/// These two cancel handlers are declared virtual, unlike their neighbours, so a subclass can
	/// override them. Here they do nothing.
	/// </summary>
	public virtual void didCancelPurchase(string message)
	{
	}

	public virtual void failedToCancelPurchase(string message)
	{
	}

	public void didOpenPurchaseProduct(string message)
	{
	}

	public void failedToOpenPurchaseProduct(string message)
	{
	}

	//PPGDPPurchase-GameCurrency
	public void didListGameCurrencyProducts(string message)
	{
		// For game currency products, only listing is forwarded. Get, category, registration and
		// purchase results are all dropped.
		CMain.c_SceneManager.PPdidListGameCurrencyProducts(message);
	}

	public void failedToListGameCurrencyProducts(string message)
	{
		CMain.c_SceneManager.PPfailedToListGameCurrencyProducts(message);
	}

	public void didGetGameCurrencyProduct(string message)
	{
	}

	public void failedToGetGameCurrencyProduct(string message)
	{
	}

	public void didListGameCurrencyProductsByCategory(string message)
	{
	}

	public void failedToListGameCurrencyProductsByCategory(string message)
	{
	}


	public void didRegisterGameCurrencyProductOfAppleAppStore(string message)
	{
	}

	public void failedToRegisterGameCurrencyProductOfAppleAppStore(string message)
	{
	}

	public void didPurchaseGameCurrencyProduct(string message)
	{
	}

	public void failedToPurchaseGameCurrencyProduct(string message)
	{
	}

	/// <summary>
	/// Payinfo list, validate and get results are discarded on both paths.
	/// </summary>
	public void didListInvalidPayinfo(string message)
	{
	}

	public void failedToListInvalidPayinfo(string message)
	{
	}

	public void didValidatePayinfo(string message)
	{
	}

	public void failedToValidatePayinfo(string message)
	{
	}

	public void didGetPayinfo(string message)
	{
	}

	public void failedToGetPayinfo(string message)
	{
	}

	// Methods to be fited with PPGDPApp
	public void didPurchaseProductsSingleId(string message)
	{
		//让SceneManager处理请求
		CMain.c_SceneManager.PPdidPurchaseProductsSingleId(message);
	}

	public void failedToPurchaseProductsSingleId(string message)
	{
		//让SceneManager处理请求
		CMain.c_SceneManager.PPfailedToPurchaseProductsSingleId(message);
	}
	
	/// <summary>
	/// Only single id purchases are forwarded. This multi id pair is empty.
	/// </summary>
	public void didPurchaseProductsMultiId(string message)
	{
	}

	public void failedToPurchaseProductsMultiId(string message)
	{
	}
	
	public void didListAccounts(string message)
	{
		// Account listing and account deduction are forwarded on both success and failure.
		CMain.c_SceneManager.PPdidListAccounts(message);
	}

	public void failedToListAccounts(string message)
	{
		CMain.c_SceneManager.PPfailedToListAccounts(message);
	}

	public void didListGameCurrencyProductTransactions(string message)
	{
	}

	public void failedToListGameCurrencyProductTransactions(string message)
	{
	}

	public void didDeductAccount(string message)
	{
		CMain.c_SceneManager.PPdidDeductAccount(message);

	}

	public void failedToDeductAccount(string message)
	{
		CMain.c_SceneManager.PPfailedToDeductAccount(message);
	}

	public void didOpenPurchaseGameCurrencyProduct(string message)
	{
	}

	public void failedToOpenPurchaseGameCurrencyProduct(string message)
	{
	}

	//In-App Purchase
	public void didListIncompleteTransactions(string message)
	{
	}

	public void failedToListIncompleteTransactions(string message)
	{
	}

	/// <summary>
	/// didGetTransaction is virtual, so a subclass may act on transaction lookups. The other in-app
	/// transaction callbacks here are non-virtual and empty.
	/// </summary>
	public virtual void didGetTransaction(string message)
	{
	}

	public void failedToGetTransaction(string message)
	{
	}

	public void didCompleteTransaction(string message)
	{
	}

	public void failedToCompleteTransaction(string message)
	{
	}
	
	//TStore
	public void didRegisterProductOfTstore(string message)
	{
	}

	public void failedToRegisterProductOfTstore(string message)
	{
	}

	/// <summary>
	/// Of the four TStore callbacks, only a successful game currency registration is forwarded. Its
	/// failure handler is empty, so the scene manager receives nothing when that registration
	/// fails.
	/// </summary>
	public void didRegisterGameCurrencyProductOfTstore(string message)
	{
		CMain.c_SceneManager.PPdidRegisterGameCurrencyProductOfTstore(message);
	}

	public void failedToRegisterGameCurrencyProductOfTstore(string message)
	{
	}

	//Google IAP
	public void didGetGoogleIAPRequestInfoForProduct(string message)
	{
	}

	/// <summary>
	/// Google IAP request info results are dropped for both products and game currency products.
	/// </summary>
	public void failedToGetGoogleIAPRequestInfoForProduct(string message)
	{
	}

	public void didGetGoogleIAPRequestInfoForGameCurrencyProduct(string message)
	{
	}

	public void failedToGetGoogleIAPRequestInfoForGameCurrencyProduct(string message)
	{
	}
	
	//Quest API
	public void didGetQuest(string message)
	{
	}

	/// <summary>
	/// Every quest callback (get, list groups, list, complete one, complete many) discards its
	/// message.
	/// </summary>
	public void failedToGetQuest(string message)
	{
	}

	public void didListQuestgroups(string message)
	{
	}

	public void failedToListQuestgroups(string message)
	{
	}

	public void didListQuests(string message)
	{
	}

	public void failedToListQuests(string message)
	{
	}

	public void didCompleteQuest(string message)
	{
	}

	public void failedToCompleteQuest(string message)
	{
	}

	public void didCompleteQuests(string message)
	{
	}

	public void failedToCompleteQuests(string message)
	{
	}

	/// <summary>
	/// Push server registration and unregistration results are accepted without action, as are the
	/// first non-consumable purchase results below.
	/// </summary>
	public void didRegisterDeviceTokenToPushServer(string message)
	{
	}

	public void failedToRegisterDeviceTokenToPushServer(string message)
	{
	}

	public void didUnregisterDeviceTokenToPushServer(string message)
	{
	}

	public void failedToUnregisterDeviceTokenToPushServer(string message)
	{
	}

	public void didFirstPurchaseOfNonconsumable(string message)
	{
	}

	public void failedToFirstPurchaseOfNonconsumable(string message)
	{
	}

	//openPurchase
	public void didOpenPurchase(string message)
	{
		// Both outcomes of the open purchase request are forwarded to their own scene manager
		// methods.
		CMain.c_SceneManager.PPdidOpenPurchase(message);
	}

	public void failedToOpenPurchase(string message)
	{
		CMain.c_SceneManager.PPfailedToOpenPurchase(message);
	}
	
	/// <summary>
	/// Leaderboard spec results are dropped on both paths.
	/// </summary>
	public void didRetrieveLeaderboardSpec(string message)
	{
	}

	public void failedToRetrieveLeaderboardSpec(string message)
	{
	}
}
