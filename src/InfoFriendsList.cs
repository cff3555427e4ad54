/*
 * Holds friends' play records and ranking lists in one shared instance and answers score questions
 * about them. GetInstance does not call Init here, so Init must run before SetPlayList, GetFriend
 * or GetSortScoreByMusic, which use the lists it creates. SetPlayList parses server text into
 * g_arrPlayList and then builds g_iHighscorePlayList, an index of the best record for each music
 * id, which GetFriendHighScore reads. Building that index sizes its arrays by InfoMusicTable's
 * g_TotalCount, so the music table must be loaded first.
 */
using UnityEngine;
using System.Collections.Generic;

class InfoFriendsList
{
    /// <summary>
    /// Slot Id - 1 holds the 1-based position in g_arrPlayList of the best record for music Id, or
    /// 0 when no record for that music has a positive score.
    /// </summary>
    public int[] g_iHighscorePlayList;
    public List<SPlayData> g_arrPlayList;
    public List<SInfoFriend> g_arrFriendsList;

    public List<classPlayerRank> sInfoFullRanking = new List<classPlayerRank>();
    public List<classPlayerRank> sInfoFriendsRanking = new List<classPlayerRank>();

    public List<classPlayerRank> sInfoAdjoinFullRanking = new List<classPlayerRank>();
    public List<classPlayerRank> sInfoAdjoinFriendsRanking = new List<classPlayerRank>();

    public bool g_bDidInit = false;
    public bool g_bLoadFriends = false;

    private InfoFriendsList()
    {
    }
    private static InfoFriendsList instance = null;
    private static readonly object padlock = new object();

    public static InfoFriendsList GetInstance
    {
        get
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new InfoFriendsList();
                }
                return instance;
            }
        }
    }

    public void Init()
    {
        if (g_bDidInit)
        {
            return;
        }

        g_arrFriendsList = new List<SInfoFriend>();
        g_arrFriendsList.Clear();

        g_arrPlayList = new List<SPlayData>();
        g_arrPlayList.Clear();

        g_bDidInit = true;

        g_bLoadFriends = false;
    }

    public SPlayData[] GetSortScoreByMusic(int iMusicId, SPlayData pUserPlay)
    {
        // The three slots start as placeholder records with PPID 0, so a caller can spot unfilled
        // ranks by that PPID; a record enters only if its Score is strictly greater than a slot's
        // Score.
        SPlayData[] m_pFriendPlay = new SPlayData[3];
        m_pFriendPlay[0] = new SPlayData();
        m_pFriendPlay[0].PPID = 0;
        m_pFriendPlay[1] = new SPlayData();
        m_pFriendPlay[1].PPID = 0;
        m_pFriendPlay[2] = new SPlayData();
        m_pFriendPlay[2].PPID = 0;

        SPlayData tempObj = null;
        SPlayData tempObj2 = null;
        for (int i = 0; i < g_arrPlayList.Count; i++)
        {
            tempObj = g_arrPlayList[i];
            if (tempObj.Id == iMusicId)
            {
                // This is insertion into a sorted top three: a better score shifts the lower slots
                // down one place and the old third drops out. Example with placeholder scores
                // below 50 and friend scores 50, 80, 70: after 50 the slots are [50, -, -]; 80
                // pushes 50 down, giving [80, 50, -]; 70 beats the placeholder and 50 but not 80,
                // giving [80, 70, 50].
                if (tempObj.Score > m_pFriendPlay[2].Score)
                {
                    if (tempObj.Score > m_pFriendPlay[1].Score)
                    {
                        tempObj2 = m_pFriendPlay[1];
                        m_pFriendPlay[2] = tempObj2;
                        if (tempObj.Score > m_pFriendPlay[0].Score)
                        {
                            tempObj2 = m_pFriendPlay[0];
                            m_pFriendPlay[1] = tempObj2;
                            m_pFriendPlay[0] = tempObj;
                        }
                        else
                            m_pFriendPlay[1] = tempObj;
                    }
                    else
                    {
                        m_pFriendPlay[2] = tempObj;
                    }
                }
            }
        }

        // The user's play is ranked last by the same rule, so on a tied score the friend keeps the
        // higher slot; a null pUserPlay leaves the friends' ranking unchanged.
        if (pUserPlay != null)
        {
            if (pUserPlay.Score > m_pFriendPlay[2].Score)
            {
                if (pUserPlay.Score > m_pFriendPlay[1].Score)
                {
                    tempObj2 = m_pFriendPlay[1];
                    m_pFriendPlay[2] = tempObj2;
                    if (pUserPlay.Score > m_pFriendPlay[0].Score)
                    {
                        tempObj2 = m_pFriendPlay[0];
                        m_pFriendPlay[1] = tempObj2;
                        m_pFriendPlay[0] = pUserPlay;
                    }
                    else
                        m_pFriendPlay[1] = pUserPlay;
                }
                else
                {
                    m_pFriendPlay[2] = pUserPlay;
                }
            }
        }

        return m_pFriendPlay;
    }

    public SInfoFriend GetFriend(int p_iPPID)
    {
        // A linear scan returns the first friend with that PPID, or null when none matches.
        for (int i = 0; i < g_arrFriendsList.Count; i++)
        {
            SInfoFriend sInfoTempFriend = g_arrFriendsList[i];
            if (p_iPPID == sInfoTempFriend.iPPID)
            {
                return sInfoTempFriend;
            }
        }
        return null;
    }

    public SPlayData GetFriendHighScore(int id)
    {
        if (g_iHighscorePlayList != null)
        {
            // id is a 1-based music id, and only 1 through Length are looked up; a larger id
            // returns null. Example: if index 2 (id 3) holds 5, the result is g_arrPlayList[4].
            if (id > g_iHighscorePlayList.Length)
            {
                return null;
            }
            int tempid = g_iHighscorePlayList[id - 1];
            // 0 marks a music id that has no ranked record.
            if (tempid == 0)
                return null;
            SPlayData _sPlayData = g_arrPlayList[tempid - 1];
            return _sPlayData;
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the index from scratch on every call by scanning all of g_arrPlayList. iHighscore
    /// starts at zero, so only positive scores register, and the strict comparison keeps the
    /// earliest record when several share the best score. Records with Id 0 are skipped, and an Id
    /// above g_TotalCount indexes past both arrays and throws.
    /// </summary>
    void SortFriendHighScore()
    {
        int[] iHighscore = new int[InfoMusicTable.GetInstance.g_TotalCount];
        g_iHighscorePlayList = new int[InfoMusicTable.GetInstance.g_TotalCount];
        for (int i = 0; i < g_arrPlayList.Count; i++)
        {
            SPlayData _sFriendPlay = g_arrPlayList[i];
            if (_sFriendPlay.Id == 0)
                continue;
            if (_sFriendPlay.Score > iHighscore[_sFriendPlay.Id - 1])
            {
                iHighscore[_sFriendPlay.Id - 1] = _sFriendPlay.Score;
                // Storing i + 1 lets 0 mean that no record exists.
                g_iHighscorePlayList[_sFriendPlay.Id - 1] = i + 1;
            }
        }
    }

    /// <summary>
    /// Records are separated by ';' and hold eleven comma fields: PPID, Id, Score, Grade,
    /// GradeCollection, Perfect, Good, Bad, Miss, Fever, MaxCombo. An empty field leaves that
    /// member at its default, and a record with fewer than eleven fields throws. Records are
    /// appended to any already held, and the high-score index is then rebuilt over them all.
    /// </summary>
    public void SetPlayList(string sData)
    {
        if (string.IsNullOrEmpty(sData))
        {
            // Empty input only resets the index. Records already in g_arrPlayList stay in the list
            // but are not indexed until the next non-empty call.
            g_iHighscorePlayList = new int[InfoMusicTable.GetInstance.g_TotalCount];
            return;
        }
        string tempPlayData = string.Empty;
        string[] g_arrFriendScore = sData.Split(';');
        for (int i = 0; i < g_arrFriendScore.Length; i++)
        {
            tempPlayData = g_arrFriendScore[i];
            // Empty pieces, such as the one after a trailing ';', are skipped.
            if (string.IsNullOrEmpty(tempPlayData) == false)
            {
                string[] strUserScore = tempPlayData.Split(',');
                SPlayData _sTempPlay = new SPlayData();
                // Fields are read in a fixed order by stepping tempInt. Convert.ToInt32 throws
                // FormatException on non-numeric text, which stops the parse with this call's
                // earlier records already appended and the index not rebuilt.
                int tempInt = 0;
                if (string.IsNullOrEmpty(strUserScore[tempInt]) == false)
                    _sTempPlay.PPID = System.Convert.ToInt32(strUserScore[tempInt]);
                tempInt++;
                if (string.IsNullOrEmpty(strUserScore[tempInt]) == false)
                    _sTempPlay.Id = System.Convert.ToInt32(strUserScore[tempInt]);
                tempInt++;
                if (string.IsNullOrEmpty(strUserScore[tempInt]) == false)
                    _sTempPlay.Score = System.Convert.ToInt32(strUserScore[tempInt]);
                tempInt++;
                if (string.IsNullOrEmpty(strUserScore[tempInt]) == false)
                    _sTempPlay.Grade = System.Convert.ToInt32(strUserScore[tempInt]);
                tempInt++;
                if (string.IsNullOrEmpty(strUserScore[tempInt]) == false)
                    _sTempPlay.GradeCollection = System.Convert.ToInt32(strUserScore[tempInt]);
                tempInt++;
                if (string.IsNullOrEmpty(strUserScore[tempInt]) == false)
                    _sTempPlay.Perfect = System.Convert.ToInt32(strUserScore[tempInt]);
                tempInt++;
                if (string.IsNullOrEmpty(strUserScore[tempInt]) == false)
                    _sTempPlay.Good = System.Convert.ToInt32(strUserScore[tempInt]);
                tempInt++;
                if (string.IsNullOrEmpty(strUserScore[tempInt]) == false)
                    _sTempPlay.Bad = System.Convert.ToInt32(strUserScore[tempInt]);
                tempInt++;
                if (string.IsNullOrEmpty(strUserScore[tempInt]) == false)
                    _sTempPlay.Miss = System.Convert.ToInt32(strUserScore[tempInt]);
                tempInt++;
                if (string.IsNullOrEmpty(strUserScore[tempInt]) == false)
                    _sTempPlay.Fever = System.Convert.ToInt32(strUserScore[tempInt]);
                tempInt++;
                if (string.IsNullOrEmpty(strUserScore[tempInt]) == false)
                    _sTempPlay.MaxCombo = System.Convert.ToInt32(strUserScore[tempInt]);
                tempInt++;
                g_arrPlayList.Add(_sTempPlay);
            }
        }
        SortFriendHighScore();
    }
}
