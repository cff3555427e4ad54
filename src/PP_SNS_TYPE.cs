/*
 * Enums and constant classes; SNS_TYPE and BannerType hold single-bit integer flags.
 */
using UnityEngine;

/// <summary>
/// Numbering starts at 1, so default(ApiServer), which is 0, names no member.
/// </summary>
public enum ApiServer
{
    QA = 1, //개발 QA
    REAL = 2, //본서버 한국
    REAL_GLOBAL = 3	//본서버 글로벌
}

public enum Country
{
    KOR = 0,
    JPN = 1,
    CHN = 2,
    GLOBAL = 3,
}

public enum PG
{
    CYBERPAY,
    PAYGATE,
    MOBILI,
    MOP,
    CHINAPAYMENT,
    TSTORE,
    // Android GooglePlay
    GOOGLEPLAY,
    // Android Olleh
    OLLEHMARKET,
    // Android OZ
    OZSTORE
}

internal static class SNS_TYPE
{
    /// <summary>
    /// The single-bit values combine with |, so 0x01 | 0x04 gives 0x05; test for a bit with &amp;.
    /// </summary>
    public const int SNS_FACEBOOK = 0x01;
    public const int SNS_TWITTER = 0x02;
    public const int SNS_WEIBO = 0x04;
    public const int SNS_KAIXIN = 0x08;
}

internal static class PP_ProductLifeType
{
    public const string CONSUMABLE = "CONSUMABLE";
    public const string SUBSCRIPTION = "SUBSCRIPTION";
    public const string NONCONSUMABLE = "NONCONSUMABLE";
}


internal static class BannerType
{
	/// <summary>
	/// None is 0, meaning no bit is set, so an &amp; test can never detect it the way it detects
	/// the other flags.
	/// </summary>
	public const int None = 0x00;
	public const int Score = 0x01;
	public const int Achievement = 0x02;
	public const int Sns = 0x04;
}

/// <summary>
/// Implicit values 0 to 3. QA through REAL_GLOBAL match ApiServer's 1 to 3 as numbers; DEVELOP at 0
/// has no ApiServer counterpart.
/// </summary>
public enum PP_DEVELOPMENT_STAGE
{
    PP_DEVELOPMENT_STAGE_DEVELOP,
    PP_DEVELOPMENT_STAGE_QA,
    PP_DEVELOPMENT_STAGE_REAL_KOREA,
    PP_DEVELOPMENT_STAGE_REAL_GLOBAL
}
