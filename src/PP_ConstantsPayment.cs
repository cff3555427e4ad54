/*
 * String constants: product type names, and keys for a purchase extra-info map.
 */
using UnityEngine;

internal static class ProductType
{
    public const string APP = "APP";
    public const string VCASH = "VCASH";
}

internal static class PurchaseExtraInfoConsts
{
    public const string REQUIRED_INVOLVE_PP_SERVER = "involve_server";
    public const string MOP_APP_ID = "mopAppId";
    /// <summary>
    /// TSTORE_APPLICATION_ID, OLLEH_APPLICATION_ID and OZ_APPLICTION_ID share the text app_id, and
    /// the three observer keys share observer, so one map can hold only one value for each shared
    /// key.
    /// </summary>
    public const string TSTORE_APPLICATION_ID = "app_id";
    public const string GOOGLEPLAY_OBSERVER = "observer";
    public const string GOOGLEPLAY_PAYLOAD = "payload";
    public const string OLLEH_APPLICATION_ID = "app_id";
    public const string OLLEH_OBSERVER = "observer";
    public const string OZ_APPLICTION_ID = "app_id";
    public const string OZ_OBSERVER = "observer";
    public const string OZ_SERVER_TYPE = "server_type";
}
