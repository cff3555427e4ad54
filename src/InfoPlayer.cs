/*
 * Holds the local player's profile, currencies, purchases, play records and events in static
 * fields, filled by parsing comma- and semicolon-separated server replies. Init sets defaults once
 * and loads saved options from Option.txt through TextReader. The parsers then overwrite fields
 * and append to the lists Init creates, so they need Init to have run first. Purchased product IDs
 * are mapped to music IDs through InfoMusicTable, and that table is re-sorted after the buy or
 * play lists change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class InfoPlayer
{
	public static bool		g_bDidInit				= false;
	public static string    g_sLoginAuthAccessKey	= "TAPSONICSTAR_EDITOR"; //실기기 : iPhone_AAK , 에디터 : TAPSONICSTAR_EDITOR
	public static bool		g_bNewMember;
	public static bool		g_bOpenBannerFirst;
	public static bool		g_bSaveDBInvenItem;
	public static bool		g_PPLogIn;
	public static int		g_PPID			= 0;
	public static int		g_MemberID		= 0;
	public static int		g_iMyMusicPoint	= 0;
	public static int		g_iMusicCoinAccountID;
	public static int		g_iMusicCoinBankCashID;
	public static int		g_iMyStarPoint	= 0;
	public static int		g_iStarPointAccountID;
	public static int		g_iStarPointBankCashID;
	public static List<SPPProduct>		g_BribeVelProductList;
	public static List<SInfoInApp>		g_BribeVelInAppList;

	public static List<SPPProduct>		g_StartPointInAppList;
	
	public static string	g_sNick;
	public static string	g_sTodayWord;
	public static string	g_sImgURL;
	public static string	g_sEmail;
	public static bool		g_bMyProfile	= false;
	public static bool		g_bAnonymous;
	public static int		g_BribeVel_ProductID;
	public static List<SEventData> g_EventList;
	public static bool		g_bIsReview		= false;
	public static ENetError g_eNetErr;

	public static bool		g_bPHPUserData;
	public static bool		g_bPHPPlayMusic;
	public static int		g_iBribeVelBuyMusic;
	public static bool		g_bPHPMusicTable;
	public static bool		g_bPHPPlayList;
	public static bool		g_bPHPFriendPlayList;
	public static bool		g_bPHPChangeParts;

	public static bool		g_bPlay30Seconds;
	public static int		g_iMapVersion;
	public static int		g_iMapBundleFileSize;
	public static int		g_iAnimationVersion;
	public static int		g_iAnimationMaleFileSize;
	public static int		g_iAnimationFeMaleFileSize;
	public static bool		g_bDidDownloadAni;
	public static bool		g_bDidDownloadMap;
	public static bool		g_bMusicAssetBundle;

	public static int		g_iMyGender;
	public static int		g_iMyLevel		= 0;
	public static int		g_iMyExp		= 0;
	public static int		g_iMyGiftPoint	= 0;
	public static int		g_iMyGiftCount	= 0;
	public static string	g_sMyTitle;
	public static string	g_sMyPhone;

	public static List<int>	g_arrBuyList;
	public static List<int>	g_arrBuyList_ProductID;
	public static List<CMyCharItem> g_listCMyCharItem;

	public static int		g_iToday;
	public static int		g_iTotal;
	public static int		g_iTotalWin;
	public static int		g_iTotalLose;
	
	public static List<SPlayData> g_arrPlayList;
	
	/// <summary>
	/// Reads five comma-separated fields in this order: PPID, nickname, today's word, image URL,
	/// email. Extra fields are ignored, fewer than five throws, and a non-numeric PPID makes
	/// Convert.ToInt32 throw.
	/// </summary>
	public static void MyProfileParser(bool bAnonymous, string sData)
	{
		string data = string.Empty;
		string[] info = sData.Split(',');
		data = info[0];
		g_PPID = Convert.ToInt32(data);
		
		data = info[1];
		g_sNick = data;
		
		data = info[2];
		g_sTodayWord = data;
		
		data = info[3];
		g_sImgURL = data;
		
		data = info[4];
		g_sEmail = data;
		g_bAnonymous = bAnonymous;
	}
	
	/// <summary>
	/// Fills a fixed test profile with 1000 music coins and 10000 star points, and appends two
	/// friends with PPIDs 101 and 102. Each call appends them again, so the friend list grows by
	/// two per call.
	/// </summary>
	public static void ForceMyProfile(int p_PPID)
	{
		g_PPLogIn		= true;
		g_PPID			= p_PPID;
		g_MemberID		= 0;
		g_sNick			= "TEST001";
		g_sTodayWord	= "오늘의 한마디~";
		g_sImgURL		= string.Empty;
		g_sEmail		= "TEST2@test.example";
		g_bMyProfile	= true;
		g_bAnonymous	= false;
		// This later assignment wins, so the image URL ends as Profile.jpg rather than empty.
		g_sImgURL		= "Profile.jpg";
		g_iMyMusicPoint = 1000; //뮤직코인
		g_iMyStarPoint = 10000; //스타포인트

		SInfoFriend _data = new SInfoFriend();
		_data.iPPID = 101; //친구 ppid
		_data.sNick = "친구1";
		_data.sImgUrl = "Profile.jpg";
		InfoFriendsList.GetInstance.g_arrFriendsList.Add(_data);

		SInfoFriend _data2 = new SInfoFriend();
		_data2.iPPID = 102; //친구 ppid
		_data2.sNick = "친구2";
		_data2.sImgUrl = "Profile.jpg";
		InfoFriendsList.GetInstance.g_arrFriendsList.Add(_data2);
	}
	
	/// <summary>
	/// Runs only once: after g_bDidInit is set, later calls return at once and do not reset these
	/// values.
	/// </summary>
	public static void Init()
	{
		if( g_bDidInit ) return;
		
		g_PPLogIn				= true;
		g_PPID					= 0;
		g_MemberID				= 0;
		g_iMusicCoinAccountID	= 0;
		g_iMusicCoinBankCashID	= 0;
		g_iStarPointAccountID	= 0;
		g_iStarPointBankCashID	= 0;
		g_iBribeVelBuyMusic		= 0;
		g_BribeVel_ProductID		= 0;
		g_sNick					= string.Empty;
		g_sTodayWord			= string.Empty;
		g_sImgURL				= string.Empty;
		g_sEmail				= string.Empty;
		g_bMyProfile			= false;
		g_bOpenBannerFirst      = false;
		g_bSaveDBInvenItem      = false;

		g_bPHPUserData			= false;
		g_bPHPPlayMusic			= false;
		g_bPHPMusicTable		= false;
		g_bPHPPlayList			= false;
		g_bPHPFriendPlayList	= false;
		g_bPHPChangeParts		= false;
		g_bDidDownloadAni		= false;
		g_bDidDownloadMap		= false;
		
		
		g_MemberID				= 0;
		g_iMyGender				= 0;
		g_iMyLevel				= 1;
		g_iMyExp				= 0;
		g_sMyTitle				= string.Empty;
		g_sMyPhone				= string.Empty;
		g_iMyGiftPoint			= 0;
		g_iMyGiftCount			= 0;
		
		g_bNewMember = false;
		
		g_iMyMusicPoint			= 0;
		g_iMyStarPoint			= 0;
		
		g_iToday				= 0;
		g_iTotal				= 0;
		g_iTotalWin				= 121;
		g_iTotalLose			= 24;
		g_sMyPhone				= string.Empty;
		// Overrides the 0 assigned above, so gender ends as 2 after Init.
		g_iMyGender				= 2;
		g_iMapVersion			= 0;
		g_iMapBundleFileSize	= 0;
		g_iAnimationVersion		= 0;
		g_iAnimationMaleFileSize= 0;
		g_iAnimationFeMaleFileSize= 0;

		// Each list is a new instance, so anything held before is dropped. The parsers below
		// append to these lists and would hit null if Init had not run.
		g_arrPlayList			= new List<SPlayData>();	
		g_arrPlayList.Clear();

		g_arrBuyList_ProductID	= new List<int>();	
		g_arrBuyList_ProductID.Clear();

		g_arrBuyList			= new List<int>();	
		g_arrBuyList.Clear();
		
		g_BribeVelProductList		= new List<SPPProduct>();
		g_BribeVelProductList.Clear();
		
		g_BribeVelInAppList		= new List<SInfoInApp>();
		g_BribeVelInAppList.Clear();

		
		g_StartPointInAppList	= new List<SPPProduct>();
		g_StartPointInAppList.Clear();
		
		
		g_EventList				= new List<SEventData>();
		g_EventList.Clear();
		g_bIsReview				= false;
		
		// Options load before g_bDidInit is set, so if this throws, the flag stays false and Init
		// can run again.
		ReadOption();
		
		g_bDidInit				= true;
	}
	
	/// <summary>
	/// Maps each purchased product ID to a music ID. It takes the first InfoMusicTable entry whose
	/// Product_NonCom matches and appends that entry's music ID to g_arrBuyList; IDs with no match
	/// are skipped. The buy list is not cleared first, so a second call adds the same music IDs
	/// again.
	/// </summary>
	public static void UpdateBuyList_ProductID()
	{
		SInfoMusic _obj = null;
		for(int i=0; i<g_arrBuyList_ProductID.Count; i++)
		{
			int _id = g_arrBuyList_ProductID[i];
			for(int j = 0; j < InfoMusicTable.GetInstance.g_DataList.Count; j++)
			{
				_obj = InfoMusicTable.GetInstance.g_DataList[j];
				if(_id == _obj.Product_NonCom)
				{
					g_arrBuyList.Add(_obj.iMusicID);
					break;
				}
			}
		}
		InfoMusicTable.GetInstance.SortBuyList();
	}
	
	/// <summary>
	/// Linear search of the purchased music IDs: returns 1 if id is present and 0 otherwise,
	/// including for an empty list.
	/// </summary>
	public static int CheckBuyList(int id)
	{
		int value = 0;
		for(int i=0; i<g_arrBuyList.Count; i++)
		{
			value = g_arrBuyList[i];
			if(value == id)
				return 1;
		}
		return 0;
	}
	/// <summary>
	/// Fixed values for play without a server. It sets g_bPHPUserData just as SetUserData does
	/// after a reply.
	/// </summary>
	public static void SetUserDataOffLine()
	{
		g_MemberID				= 10000;
		g_iMyGender				= 2;
		g_iMyLevel				= 12;
		g_iMyExp				= 21;
		g_sMyTitle				= "오프라인";
		g_sMyPhone				= "오프라인";
		
		g_iMyStarPoint			= 10000;
		g_iMyMusicPoint			= 10000;

		g_bPHPUserData			= true;
	}
	
	/// <summary>
	/// Expects at least nine comma fields: member ID, gender, level, exp, title, phone, gift
	/// points, gift count and a new-member marker. An empty numeric field keeps the old value, and
	/// a non-numeric one throws. Fewer than nine fields throws before g_bPHPUserData is set.
	/// </summary>
	public static void SetUserData(string sData)
	{
		if(string.IsNullOrEmpty(sData)) return;
		
		string[] _arrString = sData.Split(',');
		
		int _index = 0;
		
		if( !string.IsNullOrEmpty(_arrString[_index]) ) g_MemberID = Convert.ToInt32(_arrString[_index]);
		_index++;
		if( !string.IsNullOrEmpty(_arrString[_index]) ) g_iMyGender = Convert.ToInt32(_arrString[_index]);
		_index++;
		if( !string.IsNullOrEmpty(_arrString[_index]) ) g_iMyLevel = Convert.ToInt32(_arrString[_index]);
		_index++;
		if( !string.IsNullOrEmpty(_arrString[_index]) ) g_iMyExp = Convert.ToInt32(_arrString[_index]);
		_index++;
		g_sMyTitle = _arrString[_index++];
		g_sMyPhone = _arrString[_index++];
		if( !string.IsNullOrEmpty(_arrString[_index]) ) g_iMyGiftPoint = Convert.ToInt32(_arrString[_index]);
		_index++;
		if( !string.IsNullOrEmpty(_arrString[_index]) ) g_iMyGiftCount = Convert.ToInt32(_arrString[_index]);
		_index++;
		
		// Any other marker leaves g_bNewMember as it was, so it is never cleared here. Example:
		// "5,1,3,40,T,P,0,0,NEW_MEMBER" gives member 5 at level 3 and marks a new member.
		if( _arrString[_index] == "NEW_MEMBER" )
		{
			g_bNewMember = true; // 뉴 멤버
		}
		else
		{
		}
		
		g_bPHPUserData = true;
	}
	
	/// <summary>
	/// Marks the play reply for a 30-second preview. PlayGameSetUserCash is the full-play case and
	/// also replaces the music coin balance.
	/// </summary>
	public static void Play30Seconds()
	{
		g_bPHPPlayMusic		= true;
		g_bPlay30Seconds	= true;
	}
	
	public static void PlayGameSetUserCash(int val)
	{
		g_iMyMusicPoint		= val;
		g_bPlay30Seconds	= false;
		g_bPHPPlayMusic		= true;
	}
	
	public static void SetBuyMusic(int val)
	{
		g_arrBuyList.Add(val);
		InfoMusicTable.GetInstance.SortBuyList();
	}
	
	/// <summary>
	/// Expects at least three numeric lines in Option.txt, in this order: data network, vibration,
	/// high graphics. A missing file gives an empty array and INI keeps its values; one or two
	/// lines throw.
	/// </summary>
	private static void ReadOption()
	{
		string[] arrRet = TextReader.GetInstance.LoadText("Option.txt");
		
		if(arrRet.Length > 0)
		{
			INI.UseDataNetwork	= Convert.ToInt32(arrRet[0]);
			INI.UseVibrate		= Convert.ToInt32(arrRet[1]);
			INI.UseHighGraphic	= Convert.ToInt32(arrRet[2]);
		}
	}

	/// <summary>
	/// The first comma field picks one of two reply kinds. "COMPLETE Event,id,reward,message" adds
	/// the reward to music coins, refreshes a ResultScene if one exists, shows the message, sets
	/// g_bIsReview when id is 2, and deletes the event. "DOING CountUP,id,count" stores the count
	/// on every event with that id. Any other first field does nothing.
	/// </summary>
	public static void	UpdateEvent(string p_sRet)
	{
		if(string.IsNullOrEmpty(p_sRet)) return;

		string[]	_arrString	= p_sRet.Split(',');

		int		_iID = 0;
		int		_iCount	= 0;
		int		_iReward = 0;
		
		if("COMPLETE Event" == _arrString[0])
		{
			if(!string.IsNullOrEmpty(_arrString[1])) _iID = Convert.ToInt32(_arrString[1]);
			if(!string.IsNullOrEmpty(_arrString[2])) _iReward = Convert.ToInt32(_arrString[2]);
			
			g_iMyMusicPoint += _iReward;
			
			// 팝업 생성
			GameObject goResultScene = GameObject.Find("ResultScene");
            if (goResultScene)
            {
                ResultScene resultScene = goResultScene.GetComponent<ResultScene>();
                if(resultScene)
                {
                    resultScene.SetMusicPoint();
                }
            }

            // The popup text is the fourth field, so a COMPLETE reply needs four fields even when
            // the ID and reward are empty.
            PopupManager.Add(EPopupManagerSkinType.NORMAL, new CPopupManagerContent("이벤트", _arrString[3]), new CPopupManagerButton("확인"));
            PopupManager.Play();
			
			if(_iID == 2) g_bIsReview = true;
			
			DeleteEvent(_iID);
		}
		else if("DOING CountUP" == _arrString[0])
		{
			if(!string.IsNullOrEmpty(_arrString[1])) _iID = Convert.ToInt32(_arrString[1]);
			if(!string.IsNullOrEmpty(_arrString[2])) _iCount = Convert.ToInt32(_arrString[2]);
			
			for(int i=0; i<g_EventList.Count; i++)
			{
				SEventData _data = g_EventList[i];
				if(null == _data) continue;
				
				if(_data.iEventID == _iID)
				{
					_data.iEventCount = _iCount;
					if(_data.sEventCondition == "FREE_PLAY")
					{
						//무료 플레이일때 5번플레이하면 코인지급을 알려주는 팝업창
                        int _left = 5 - _data.iEventCount;
                        string _msg = _left.ToString() + " 번만 더 플레이 하세요!\n뮤직코인이 지급됩니다~!";
                        PopupManager.Add(EPopupManagerSkinType.NORMAL, new CPopupManagerContent("이벤트", _msg), new CPopupManagerButton("확인"));
                        PopupManager.Play();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each ';'-separated record is id,count,condition,message and is appended with no check for an
	/// existing ID. An empty record, such as one after a trailing ';', makes Convert.ToInt32 throw,
	/// and records parsed before it stay in the list.
	/// </summary>
	public static void EnterEvent(string sData)
	{
		if(string.IsNullOrEmpty(sData)) return;
		
		string[] _arrEvent = sData.Split(';');
		
		for(int i=0; i<_arrEvent.Length; i++)
		{
			string[] _arrString	= _arrEvent[i].Split(',');
			
			SEventData data	= new SEventData();
			
			data.iEventID			= Convert.ToInt32(_arrString[0]);
			data.iEventCount		= Convert.ToInt32(_arrString[1]);
			data.sEventCondition	= _arrString[2];
			data.sEventMessage		= _arrString[3];
			
			g_EventList.Add(data);
		}
	}
	
	/// <summary>
	/// Removes the event with that ID, whatever its place in the list; an empty list is left
	/// as it is. With duplicate IDs, only the last match is removed.
	/// </summary>
	public static void DeleteEvent(int id)
	{
		if(0 == g_EventList.Count) return;
		
		int _find	= -1;
		
		for(int i=0; i<g_EventList.Count; i++)
		{
			SEventData _data = g_EventList[i];
			
			if(null == _data) continue;
			
			if(_data.iEventID == id)
			{
				_find = i;
			}
		}
		
		if(_find < 0) return;
		
		SEventData _objEvent = g_EventList[_find];
		
		if(null != _objEvent)
		{
			_objEvent	= null;
			g_EventList.RemoveRange(_find, 1);
		}
	}
	
	/// <summary>
	/// Each non-empty ';' record needs twelve comma fields: id, score, grade, difficulty grade,
	/// collection grade, perfect, good, bad, miss, fever, max combo and update time, with the first
	/// eleven numeric. Records with an empty first field are skipped. Each record takes g_PPID as
	/// it is at call time and is appended after earlier records.
	/// </summary>
	public static void SetPlayList(string s)
	{
		if(string.IsNullOrEmpty(s)) return;
		
		string[]	_arrString	= s.Split(';');
		
		for(int i=0; i<_arrString.Length; i++)
		{
			if(!string.IsNullOrEmpty(_arrString[i]))
			{
				string[] _arrInfos	= _arrString[i].Split(',');
				
				if(!string.IsNullOrEmpty(_arrInfos[0]))
				{
					SPlayData _data		= new SPlayData();
					
					int _index = 0;

					_data.PPID				= g_PPID;
					_data.Id				= Convert.ToInt32(_arrInfos[_index++]);
					_data.Score				= Convert.ToInt32(_arrInfos[_index++]);
					_data.Grade				= Convert.ToInt32(_arrInfos[_index++]);
					_data.GradeDifficulty	= Convert.ToInt32(_arrInfos[_index++]);
					_data.GradeCollection	= Convert.ToInt32(_arrInfos[_index++]);
					_data.Perfect			= Convert.ToInt32(_arrInfos[_index++]);
					_data.Good				= Convert.ToInt32(_arrInfos[_index++]);
					_data.Bad				= Convert.ToInt32(_arrInfos[_index++]);
					_data.Miss				= Convert.ToInt32(_arrInfos[_index++]);
					_data.Fever				= Convert.ToInt32(_arrInfos[_index++]);
					_data.MaxCombo			= Convert.ToInt32(_arrInfos[_index++]);
					_data.UpdateTime		= _arrInfos[_index++];
									
					g_arrPlayList.Add(_data);
				}
			}
		}
		InfoMusicTable.GetInstance.SortBuyList();
	}
}
