/*
 * Builds the song catalogue from a server table and derives the lists the music screens show. Init
 * splits the table text with InfoTableHelper.PHPSplitInfo, turns each row into an SInfoMusic in
 * g_DataList through InsertMusic, and then copies prices and purchase state from InfoPlayer's
 * product and buy lists onto matching songs. Later server replies feed DownSortMusic and
 * DownBrowserMusic, which refer to songs already in g_DataList by music id, so they only find
 * songs after Init. Every derived list holds the same SInfoMusic objects, so a change made through
 * one list shows in all of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class InfoMusicTable
{
    public bool g_bDidInit = false; 
    public TextAsset g_TextTable;
    /// <summary>
    /// Never cleared in this class. Init parses only once, so the list holds each parsed row in
    /// table order.
    /// </summary>
    public List<SInfoMusic> g_DataList = new List<SInfoMusic>();
    public List<SInfoMusic> g_listFreePass = new List<SInfoMusic>();
    public List<SInfoMusic> g_listNewSong = new List<SInfoMusic>();
    public List<SInfoMusic> g_listRecommend = new List<SInfoMusic>();
    public List<SInfoMusic> g_listPopularity = new List<SInfoMusic>();
    public List<SInfoMusic> g_listMyBuySong = new List<SInfoMusic>();

    public List<SInfoBrowser> g_listBrowserInfo = new List<SInfoBrowser>();
    public List<SInfoMusicBrowser> g_listBrowserTotalList = new List<SInfoMusicBrowser>();

    public bool g_bDownShowList = false;
    public bool g_bDownBrowser = false;
    public int g_iSelectBrowser;

    /// <summary>
    /// Counts rows with a non-empty first field. InfoFriendsList sizes its per-music arrays by this
    /// value and indexes them by music Id - 1.
    /// </summary>
    public int g_TotalCount;

    public bool g_bCreate;

    public bool g_bOpenEvent1 = false;
    public string g_sEvent1;
    public string g_sEvent1_FileName;

    public string g_sEvent2;
    public bool g_bOpenEvent2 = false;
    public string g_sEvent2_FileName;

    public string g_sTableString = string.Empty;

    private InfoMusicTable()
    {
    }
    private static InfoMusicTable instance = null;
    private static readonly object padlock = new object();

    public static InfoMusicTable GetInstance
    {
        get
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new InfoMusicTable();
                }
                return instance;
            }
        }
    }

    public void Init(string p_sMusicTable)
    {
        // Only the first call parses; later calls are ignored, even if they pass a different
        // table.
        if (g_bDidInit)
        {
            return;
        }

        g_TotalCount = 0;

        g_bCreate = true;

        g_sTableString = string.Empty;
        g_bDownShowList = false;

        g_listFreePass.Clear();

        g_listNewSong.Clear();

        g_listRecommend.Clear();

        g_listPopularity.Clear();

        g_listMyBuySong.Clear();

        g_iSelectBrowser = -1;
        g_bDownBrowser = false;

        g_sTableString = p_sMusicTable;

        string[] s = InfoTableHelper.PHPSplitInfo(g_sTableString);

        g_TotalCount = 0;
        // Empty rows are skipped here, and InsertMusic also skips any row whose first field is
        // empty.
        foreach(string sSong in s)
        {
            if(string.IsNullOrEmpty(sSong))
                continue;
            InsertMusic(sSong);
        }
        // Runs after all rows are inserted so that every song can be matched against the product
        // list.
        UpDatePPDroductsPoint();

        g_bDidInit = true;
    }


    /// <summary>
    /// Expects fourteen comma fields: ID, Bpm, Bundle, Version, FreePass, New, Difficulty, Status,
    /// FileSize, Title, Musician, non-consumable product, consumable product and leaderboard. Fewer
    /// fields throw, and an empty number keeps its default. Bpm is read with a '.' decimal point,
    /// as the server writes it, whatever the device's locale.
    /// </summary>
    public void InsertMusic(string s)
    {
        string[] strTmp = s.Split(',');
        if (string.IsNullOrEmpty(strTmp[0]))
            return;
        // The row is counted before its remaining fields are parsed, so a row that throws later
        // still adds one to g_TotalCount without reaching g_DataList.
        g_TotalCount++;

        int iTemp = 0;
        SInfoMusic newInfoMusic = new SInfoMusic();
        if (string.IsNullOrEmpty(strTmp[iTemp]) == false)
            newInfoMusic.iMusicID = System.Convert.ToInt32(strTmp[iTemp]);
        iTemp++;
        if (string.IsNullOrEmpty(strTmp[iTemp]) == false)
            newInfoMusic.Bpm = (float)System.Convert.ToDouble(strTmp[iTemp], System.Globalization.CultureInfo.InvariantCulture);
        iTemp++;
        newInfoMusic.Bundle = strTmp[iTemp++];
        newInfoMusic.Version = strTmp[iTemp++];
        if (string.IsNullOrEmpty(strTmp[iTemp]) == false)
            newInfoMusic.FreePass = System.Convert.ToInt32(strTmp[iTemp]);
        iTemp++;
        if (string.IsNullOrEmpty(strTmp[iTemp]) == false)
            newInfoMusic.New = System.Convert.ToInt32(strTmp[iTemp]);
        iTemp++;
        if (string.IsNullOrEmpty(strTmp[iTemp]) == false)
            newInfoMusic.Difficulty = System.Convert.ToInt32(strTmp[iTemp]);
        iTemp++;
        newInfoMusic.Status = strTmp[iTemp++];
        if (string.IsNullOrEmpty(strTmp[iTemp]) == false)
            newInfoMusic.FileSize = System.Convert.ToInt32(strTmp[iTemp]);

        iTemp++;
        // The price fields start cleared and are filled later by UpDatePPDroductsPoint when a
        // product matches.
        newInfoMusic.Product_Type = string.Empty;
        newInfoMusic.iMusicPoint = 0;
        newInfoMusic.iSaleMusicPoint = 0;

        newInfoMusic.Title = strTmp[iTemp++];
        newInfoMusic.Musician = strTmp[iTemp++];

        if (string.IsNullOrEmpty(strTmp[iTemp]) == false)
            newInfoMusic.Product_NonCom = System.Convert.ToInt32(strTmp[iTemp]);
        iTemp++;
        if (string.IsNullOrEmpty(strTmp[iTemp]) == false)
            newInfoMusic.Product_Com = System.Convert.ToInt32(strTmp[iTemp]);
        iTemp++;
        if (string.IsNullOrEmpty(strTmp[iTemp]) == false)
            newInfoMusic.iLeaderboard = System.Convert.ToInt32(strTmp[iTemp]);
        iTemp++;

        // A free-pass song sits in both g_listFreePass and g_DataList as the same object.
        if (newInfoMusic.FreePass == 1)
            g_listFreePass.Add(newInfoMusic);
        g_DataList.Add(newInfoMusic);
    }

    /// <summary>
    /// For each product in InfoPlayer.g_BribeVelProductList, scans the songs in order, updates only
    /// the first song whose product id matches, and then moves to the next product. CONSUMABLE
    /// products match Product_Com and fill the plain price fields; NONCONSUMABLE products match
    /// Product_NonCom and fill the _NonCom fields. Use types are compared case-sensitively.
    /// </summary>
    void UpDatePPDroductsPoint()
    {
        SInfoMusic _sInfoMusic = null;
        SPPProduct _sPPProduct = null;
        for (int i = 0; i < InfoPlayer.g_BribeVelProductList.Count; i++)
        {
            _sPPProduct = InfoPlayer.g_BribeVelProductList[i];
            if (_sPPProduct == null)
                continue;

            for (int k = 0; k < g_DataList.Count; k++)
            {
                _sInfoMusic = g_DataList[k];
                if (_sInfoMusic == null)
                    continue;

                _sInfoMusic.Product_Type = _sPPProduct.sUse_type;

                if (_sPPProduct.sUse_type.Equals("CONSUMABLE"))
                {
                    if (_sInfoMusic.Product_Com == _sPPProduct.iProductID)
                    {
                        _sInfoMusic.iMusicPoint = _sPPProduct.iMusicPoint;
                        _sInfoMusic.iSaleMusicPoint = _sPPProduct.iSaleMusicPoint;
                        _sInfoMusic.bSale = _sPPProduct.bSale;
                        _sInfoMusic.iUseCount = _sPPProduct.nUse_count;
                        break;
                    }
                }
                else if (_sPPProduct.sUse_type.Equals("NONCONSUMABLE"))
                {
                    if (_sInfoMusic.Product_NonCom == _sPPProduct.iProductID)
                    {
                        _sInfoMusic.iMusicPoint_NonCom = _sPPProduct.iMusicPoint;
                        _sInfoMusic.iSaleMusicPoint_NonCom = _sPPProduct.iSaleMusicPoint;
                        _sInfoMusic.bSale_NonCom = _sPPProduct.bSale;

                        // A non-consumable song is marked bought when its product id appears in
                        // InfoPlayer.g_arrBuyList_ProductID; bMusicBuy is only ever set to true
                        // here, never cleared.
                        for (int x = 0; x < InfoPlayer.g_arrBuyList_ProductID.Count; x++)
                        {
                            if (InfoPlayer.g_arrBuyList_ProductID[x] == _sInfoMusic.Product_NonCom)
                            {
                                _sInfoMusic.bMusicBuy = true;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
        }
    }

    public void SortBuyList()
    {
        // Rebuilt from scratch from the music ids in InfoPlayer.g_arrBuyList; ids that have no
        // song in g_DataList are dropped.
        g_listMyBuySong.Clear();

        for (int i = 0; i < InfoPlayer.g_arrBuyList.Count; i++)
        {
            SetSortMusic(ESortType.BUYSONG, InfoPlayer.g_arrBuyList[i]);
        }
    }

    public void DownSortMusic(string sData)
    {
        // Records have the form 'type,musicId' and are separated by ';'. The lists are appended
        // to, not cleared, so the same reply handled twice adds its songs twice.
        string[] strDataArray = sData.Split(';');

        // When the first record is empty, nothing is added and g_bDownShowList keeps its value.
        if (string.IsNullOrEmpty(strDataArray[0]))
        {
            return;
        }

        for (int i = 0; i < strDataArray.Length; i++)
        {
            string[] strData = strDataArray[i].Split(',');

            // The first record with an empty type ends parsing, which is how a trailing ';' is
            // handled; any records after it are ignored.
            if (string.IsNullOrEmpty(strData[0]))
                break;


            ESortType eSortType = (ESortType)System.Convert.ToInt32(strData[0]);
            // Each record needs at least two fields, and an empty music id skips the record.
            if (!string.IsNullOrEmpty(strData[1]))
            {
                SetSortMusic(eSortType, System.Convert.ToInt32(strData[1]));
            }
        }

        g_bDownShowList = true;
    }

    /// <summary>
    /// Adds the first song with that music id to the list for p_nType. Types other than NEWSONG,
    /// RECOMMEND, POPULARITY and BUYSONG add nothing, and neither do unknown ids.
    /// </summary>
    public void SetSortMusic(ESortType p_nType, int p_nMusicID)
    {
        for (int i = 0; i < g_DataList.Count; i++)
        {
            if (g_DataList[i].iMusicID == p_nMusicID)
            {
                if (p_nType == ESortType.NEWSONG)
                {
                    g_listNewSong.Add(g_DataList[i]);
                }
                else if (p_nType == ESortType.RECOMMEND)
                {
                    g_listRecommend.Add(g_DataList[i]);
                }
                else if (p_nType == ESortType.POPULARITY)
                {
                    g_listPopularity.Add(g_DataList[i]);
                }
                else if (p_nType == ESortType.BUYSONG)
                {
                    g_listMyBuySong.Add(g_DataList[i]);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 브라우저별 음원 
    /// </summary>
    /// <param name="sData"></param>
    public void DownBrowserMusic(string sData)
    {
        // Both browser lists are rebuilt from scratch on each reply.
        g_listBrowserTotalList.Clear();
        g_listBrowserInfo.Clear();

        string[] sInfoData = sData.Split(';');

        int nBaseId = 0;
        int nCompareID = 0;
        // Records have the form 'browserId,musicId,buttonText,orderNo'. The loop below creates a
        // new SInfoBrowser whenever the browser id differs from the previous record's, so it
        // relies on this string sort leaving a browser's records next to each other; a browser
        // whose records form two separate runs gets two entries.
        System.Array.Sort(sInfoData);
        for (int i = 0; i < sInfoData.Length; i++)
        {
            if (string.IsNullOrEmpty(sInfoData[i])) continue;

            string[] strData = sInfoData[i].Split(',');

            if (string.IsNullOrEmpty(strData[0])) continue;
            if (string.IsNullOrEmpty(strData[1])) continue;

            // Records with an empty browser or music id are skipped above. Otherwise the fourth
            // field must be present and numeric, or the code throws.
            int nBrowserID = System.Convert.ToInt32(strData[0]);
            int nMusicID = System.Convert.ToInt32(strData[1]);
            int nOrderNO = System.Convert.ToInt32(strData[3]);

            // nCompareID starts at 0, so records with browser id 0 at the start create no
            // SInfoBrowser. Each new browser takes nBaseID 0, 1, 2 in order of first appearance,
            // and its music id and button text come from its first record.
            if (nCompareID != nBrowserID)
            {
                nCompareID = nBrowserID;

                SInfoBrowser _sInfoBrowser = new SInfoBrowser();
                _sInfoBrowser.nBrowserID = nBrowserID;
                _sInfoBrowser.nMusicID = nMusicID;
                _sInfoBrowser.nBaseID = nBaseId++;
                _sInfoBrowser.sButtonText = strData[2];

                g_listBrowserInfo.Add(_sInfoBrowser);
            }

            // Every record adds a song entry, not just the first one for each browser, provided
            // its music id is in g_DataList.
            SetMusicID(nMusicID, nBrowserID, nOrderNO);
        }

        // All browsers' entries share one list, ordered by iOrderNO ascending. List.Sort is not
        // stable, so entries with equal order numbers may come out in any order.
        NumberCompare comp = new NumberCompare();
        GetInstance.g_listBrowserTotalList.Sort(comp);

        // The selection is cleared because the browser list has just been replaced, and
        // g_bDownBrowser is set once parsing has finished.
        g_iSelectBrowser = -1;
        g_bDownBrowser = true;
    }

    private void SetMusicID(int p_nMusicID, int p_nBrowserID, int p_nOrderNO)
    {
        // Only the first song with the id is linked; an unknown id adds nothing.
        for (int i = 0; i < g_DataList.Count; i++)
        {
            if (g_DataList[i].iMusicID == p_nMusicID)
            {
                SInfoMusicBrowser _sInfoMusicBrowser = new SInfoMusicBrowser();
                _sInfoMusicBrowser.iBrowserID = p_nBrowserID;
                _sInfoMusicBrowser.iOrderNO = p_nOrderNO;
                _sInfoMusicBrowser._sInfoMusic = g_DataList[i];

                g_listBrowserTotalList.Add(_sInfoMusicBrowser);
                return;
            }
        }
    }

    public class NumberCompare : IComparer<SInfoMusicBrowser>
    {
        public int Compare(SInfoMusicBrowser x, SInfoMusicBrowser y)
        {
            // Entries are ordered by order number alone. Browser id plays no part, so entries from
            // different browsers interleave.
            return x.iOrderNO.CompareTo(y.iOrderNO);
        }
    }
}
