/*
 * Compile-time settings. Being const, each value is copied into the code that uses it, so a change
 * needs that code recompiled.
 */
using UnityEngine;


internal static class Constants
{
    public const int APPID = 0;
    public const string APPKEY = "YOUR_APP_KEY";
    public const string APPSECRET = "YOUR_APP_SECRET";
    public const bool APPADULT = false;
    public const string APPVERSION = "1.0";
    
    public const bool PMANGPLUS_LOGIN_REQUIRED = false;
    public const string PMANGPLUS_DEFAULT_EMAIL = "";
	
	public const string GCM_SENDER_ID = "YOUR_GCM_SENDER_ID";
}
