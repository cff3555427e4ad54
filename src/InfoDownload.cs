/*
 * Keeps one shared store of downloaded assets: name-keyed texture lists, a profile, news and
 * music-selection texture, two text tables, notice and balance strings, and an audio clip. The
 * first GetInstance call builds the store and runs Init, so both lists exist before any caller
 * touches them. Textures enter the lists through AddTexture and AddFriendsTexture.
 * GetDownloadTexture reads them back and, on a miss, starts a download through
 * CMain.c_DownloadFile and returns null, so callers must look the name up again later.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoDownload
{
    /// <summary>
    /// Searched in insertion order by GetDownloadTexture, so if a name is added twice only the
    /// first entry is ever returned.
    /// </summary>
    public List<SDownTexture> g_DownTextureList;
    /// <summary>
    /// Searched only when GetDownloadTexture is called with bBribeVel true; AddFriendsTexture
    /// appends without checking for an existing name.
    /// </summary>
    List<SDownTexture> g_FriendsTextureList;
    Texture g_MyProfileTexture;
    public Texture g_SelectMusicTexture;
    Texture g_NewsTexture;
    public TextAsset g_CamTable;
    public TextAsset g_AniTable;
    string g_sNoticeTable = string.Empty;
    string g_sBalanceTable = string.Empty;
    public AudioClip g_pAudio;

    public bool g_bDidInit = false;
    public string g_sDefaultEventAni = string.Empty;
    public string g_sDefaultEventCam = string.Empty;

    private InfoDownload()
    {
    }
    private static InfoDownload instance = null;
    private static readonly object padlock = new object();

    public static InfoDownload GetInstance
    {
        get
        {
            // The lock makes concurrent first calls create and initialize a single instance; every
            // later call still takes the lock.
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new InfoDownload();
                    instance.Init();
                }
                return instance;
            }
        }
    }

    public void Init()
    {
        // The guard means a second Init leaves stored textures and strings untouched;
        // g_sBalanceTable and g_SelectMusicTexture are not reset here at all.
        if (g_bDidInit)
        {
            return;
        }

        g_MyProfileTexture = null;
        g_NewsTexture = null;
        g_CamTable = null;
        g_AniTable = null;
        g_sNoticeTable = string.Empty;
        g_pAudio = null;
        g_DownTextureList = new List<SDownTexture>();
        g_DownTextureList.Clear();
        g_FriendsTextureList = new List<SDownTexture>();
        g_FriendsTextureList.Clear();
        g_bDidInit = true;
    }

    public void SetMyProfileTexture(Texture t)
    {
        g_MyProfileTexture = t;
    }

    public Texture GetMyProfileTexture()
    {
        return g_MyProfileTexture;
    }

    public void AddFriendsTexture(string sName, Texture t)
    {
        SDownTexture newtempTexture = new SDownTexture();
        newtempTexture.sName = sName;
        newtempTexture.tTexture = t;

        g_FriendsTextureList.Add(newtempTexture);
    }

    public void AddTexture(string sName, Texture t)
    {
        SDownTexture newtempTexture = new SDownTexture();
        newtempTexture.sName = sName;
        newtempTexture.tTexture = t;
        // New entries start with bDownload false, and nothing in this class reads or changes it
        // afterwards.
        newtempTexture.bDownload = false;

        g_DownTextureList.Add(newtempTexture);
    }

    public string GetNoticeTxt()
    {
        return g_sNoticeTable;
    }

    public void SetNoticeTxt(string s)
    {
        g_sNoticeTable = s;
    }

    public string GetBalanceTxt()
    {
        return g_sBalanceTable;
    }

    public void SetBalanceTxt(string s)
    {
        g_sBalanceTable = s;
    }

    public void SetNewsTexture(Texture t)
    {
        g_NewsTexture = t;
    }

    public Texture GetNewsTexture()
    {
        return g_NewsTexture;
    }

    public void RemoveTextures()
    {
    }

    /// <summary>
    /// Looks up a texture by exact name. When bBribeVel is true it searches the friend list, otherwise
    /// the download list, and the first entry with that name wins.
    /// </summary>
    public Texture GetDownloadTexture(string sName, bool bBribeVel, bool bSystem)
    {
        Texture t = null;
        if (bBribeVel == false)
        {
            if (g_DownTextureList != null)
            {
                for (int i = 0; i < g_DownTextureList.Count; i++)
                {
                    SDownTexture _sInfoTmp = g_DownTextureList[i];
                    // String == compares exactly and case-sensitively; a null sName matches only
                    // an entry whose name is also null.
                    if (sName == (_sInfoTmp.sName))
                    {
                        t = _sInfoTmp.tTexture;
                        return t;
                    }
                }
            }
        }
        else
        {
            if (g_FriendsTextureList != null)
            {
                for (int i = 0; i < g_FriendsTextureList.Count; i++)
                {
                    SDownTexture _sInfoTmp = g_FriendsTextureList[i];
                    if (sName == (_sInfoTmp.sName))
                    {
                        t = _sInfoTmp.tTexture;
                        return t;
                    }
                }
            }
        }

        // Reached only on a miss. The request type is eSystemIMG or eTextureIMG for the download
        // list, chosen by bSystem, and eTexture_BribeVel for the friend list, with sName passed in
        // both name positions. Null is returned either way, so the texture is found only after an
        // entry with that name has been added to the matching list.
        if (t == null)
        {
            if (bBribeVel == false)
            {
                if(bSystem)
                    CMain.c_DownloadFile.Download(false, sName, "DownloadMusicTexture", EDownloadType.eSystemIMG, sName);
                else
                    CMain.c_DownloadFile.Download(false, sName, "DownloadMusicTexture", EDownloadType.eTextureIMG, sName);
            }
            else
            {
                CMain.c_DownloadFile.Download(false, sName, "DownloadFriendTexture", EDownloadType.eTexture_BribeVel, sName);
            }

            return null;
        }
        return null;
    }
}
