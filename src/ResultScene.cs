using UnityEngine;
using System.Collections.Generic;

using System.Linq;
using System;

//===========================================
// 결과화면 스크립트
//===========================================

public class ResultScene : MonoBehaviour
{
    #region "획득 선물 이미지"

    public GameObject goAccept;
    public GameObject goAccept_Text;

    public GameObject goAccept_Dark;
    public GameObject goAccept_Text_Dark;

    private bool g_bSendTwitter = false;
    private bool g_bSendFacebook = false;

    #endregion

    #region "리뷰 작성 이벤트 아이디"

    private int g_nEventId = -1;

    #endregion

    public UILabel g_labelPerfect;
    public UILabel g_labelGood;
    public UILabel g_labelBad;
    public UILabel g_labelMiss;
    public UILabel g_labelFever;
    public UILabel g_labelMaxCombo;
    public UILabel g_labelComboMission;
    public UILabel g_labelScore;
    public UILabel g_labelGiftExp;
    public UISlider g_sliderGiftExp;
    public UILabel _uiLabelMusicPoint;
    public UILabel _uiLabelStarPoint;
    public UILabel _Get_Star_Point;
    public UILabel _Get_EXP_Point;
    public UILabel _label_MusicName;
    public UILabel _label_MusicianName;
    public UILabel _label_Title;
    public UILabel _label_NickName;
    public GameObject _Easy_R0;
    public GameObject _Normal_R0;
    public GameObject _Hard_R0;
    public GameObject Grade_S;
    public GameObject Grade_A;
    public GameObject Grade_B;
    public GameObject Grade_C;
    public GameObject Grade_F;
    public UITexture texCD;
    public UITexture texNEW;

    public void SaveRecentlyMusic(int p_Id)
    {
        string[] l_array = TextReader.GetInstance.LoadText("RecentlyMusicList.txt");
        List<string> arrayList = new List<string>();
        for (int i = 0; i < l_array.Length; i++)
        {
            int l_number = System.Convert.ToInt32(l_array[i]);
            if( p_Id == l_number )
                continue;
            arrayList.Add(l_array[i]);
        }
        arrayList.Add(p_Id.ToString());
        TextReader.GetInstance.CreateText(arrayList.ToArray(), "RecentlyMusicList.txt");
    }

    void Awake()
    {
        SaveRecentlyMusic(IntegrateClass.iMySelectMusicID);
        goRank = Resources.Load("NGUI/ButtonRank") as GameObject;
        if (g_labelPerfect)
        {
            g_labelPerfect.text = IntegrateClass.nPerfectCount.ToString();
        }
        if (g_labelGood)
        {
            g_labelGood.text = IntegrateClass.nGoodCount.ToString();
        }
        if (g_labelBad)
        {
            g_labelBad.text = IntegrateClass.nBadCount.ToString();
        }
        if (g_labelMiss)
        {
            g_labelMiss.text = IntegrateClass.nMissCount.ToString();
        }
        if (g_labelFever)
        {
            g_labelFever.text = IntegrateClass.nFeverCount.ToString();
        }        
        if (g_labelMaxCombo)
        {
            g_labelMaxCombo.text = IntegrateClass.nMaxComboCount.ToString();
        }
        if (g_labelComboMission)
        {
            if (IntegrateClass.bComboMission)
            {
                g_labelComboMission.text = "SUCCESS";
            }
            else
            {
                g_labelComboMission.text = "FAIL";
            }
        }
        int l_nNeedGiftPoint = ClassGameBalance.iTableNeedGiftPoint[IntegrateClass.iPlayerLevel - 1];
        if (g_labelGiftExp)
        {
            g_labelGiftExp.text = IntegrateClass.iPlayerGiftPoint.ToString() + " / " + l_nNeedGiftPoint.ToString();            
        }
        if (g_sliderGiftExp)
        {
            g_sliderGiftExp.sliderValue = (float)((float)IntegrateClass.iPlayerGiftPoint / (float)l_nNeedGiftPoint);            
        }

        if (_label_MyLevel)
        {
            _label_MyLevel.text = "Lv." + IntegrateClass.iPlayerLevel.ToString();
        }
        int l_nNeedExp = ClassGameBalance.iTableExp[IntegrateClass.iPlayerLevel - 1];
        if (g_sliderMyLevel)
        {
            g_sliderMyLevel.sliderValue = (float)((float)IntegrateClass.iPlayerExp / (float)l_nNeedExp);
        }
        if (_label_MyLevelNext)
        {
            _label_MyLevelNext.text = IntegrateClass.iPlayerExp.ToString() + " / " + l_nNeedExp.ToString();
        }
        
        SetMusicPoint();
        SetStarPoint();

        if (g_labelScore)
        {
            g_labelScore.text = IntegrateClass.iScore.ToString();
        }
        if (_Get_Star_Point)
        {
            _Get_Star_Point.text = "+ " + IntegrateClass.iAddStarPoint.ToString();
        }
        if (_Get_EXP_Point)
        {
            _Get_EXP_Point.text = "+ " + IntegrateClass.iAddExp.ToString();
        }
        if (_label_MusicName)
        {
            _label_MusicName.text = IntegrateClass.szMusicTitle;
        }
        if (_label_MusicianName)
        {
            _label_MusicianName.text = IntegrateClass.szArtist;
        }
        if (_label_Title)
        {
            _label_Title.text = InfoPlayer.g_sMyTitle;
        }        
        if (_label_NickName)
        {
            _label_NickName.text = InfoPlayer.g_sNick;
        }

        if (texNEW)
        {
            texNEW.enabled = IntegrateClass.bNew;
        }
        
        Set_AcceptButton();

        if (IntegrateClass.nLevel == 1)
        {
            _Easy_R0.active = true;
        }
        else if( IntegrateClass.nLevel == 2 )
        {
            _Normal_R0.active = true;
        }
        else if (IntegrateClass.nLevel == 3)
        {
            _Hard_R0.active = true;
        }

        switch (IntegrateClass.iGrade)
        {
            case 0: case 5: case 10: case 15: case 20:
                Grade_F.active = true;
                CMain.c_CharacterManager.myCharacter.comp.Play_SpecialAni(((int)ENUM_Ani.ANI_LOSE).ToString(), 0.3f, false);
                break;
            case 1: case 6: case 11:case 16:  case 21:
                Grade_C.active = true;
                CMain.c_CharacterManager.myCharacter.comp.Play_SpecialAni(((int)ENUM_Ani.ANI_LOSE).ToString(), 0.3f, false);
                break;
            case 2: case 7: case 12:case 17:  case 22:
                Grade_B.active = true;
                CMain.c_CharacterManager.myCharacter.comp.Play_SpecialAni(((int)ENUM_Ani.ANI_WIN).ToString(), 0.3f, false);
                break;
            case 3: case 8: case 13:case 18:  case 23:
                Grade_A.active = true;
                CMain.c_CharacterManager.myCharacter.comp.Play_SpecialAni(((int)ENUM_Ani.ANI_WIN).ToString(), 0.3f, false);
                break;
            case 4: case 9: case 14:case 19:  case 24:
                Grade_S.active = true;
                CMain.c_CharacterManager.myCharacter.comp.Play_SpecialAni(((int)ENUM_Ani.ANI_WIN).ToString(), 0.3f, false);
                break;
            default:
                break;
        }

        CMyCharItem l_productData = CMain.c_CharacterManager.myCharacter.Get_MyCharItemFunction(EProductFunctionType.AUTOPERFECT);
        if (l_productData != null && !string.IsNullOrEmpty(l_productData.product.nFunctionParam1) && 0 >= System.Convert.ToInt32(l_productData.product.nFunctionParam1))
        {
            PopupManager.SystemMessage("아이템 기능을 전부 소모하였습니다.", 5.0f);
        }
    }

    public void SetMusicPoint()
    {
        if (_uiLabelMusicPoint)
        {
            _uiLabelMusicPoint.text = InfoPlayer.g_iMyMusicPoint.ToString();
        }
    }

    void SetStarPoint()
    {
        if (_uiLabelStarPoint)
        {
            _uiLabelStarPoint.text = InfoPlayer.g_iMyStarPoint.ToString();
        }
    }
    
    void Start()
    {		
        if (CMain.c_SceneManager != null)
            CMain.c_SceneManager.SetBackgroundMusic();

        for (int i = 0; i < InfoPlayer.g_EventList.Count; i++)
        {
            SEventData data = InfoPlayer.g_EventList[i];
            if( data == null )
                continue;

            if (data.sEventCondition == "FREE_PLAY")
            {
                // 이벤트 전달
                WWWForm changeForm = new WWWForm();
                changeForm.AddField( "id", InfoPlayer.g_MemberID );
                changeForm.AddField( "event_id", data.iEventID );
                changeForm.AddField( "pp_id", InfoPlayer.g_PPID );
                changeForm.AddField( "bank_account", InfoPlayer.g_iMusicCoinBankCashID );
                changeForm.AddField("hash", DownManager.SHA(InfoPlayer.g_MemberID + INI.HashKey));
                changeForm.AddField("loginkey", InfoPlayer.g_sLoginAuthAccessKey);
                DownManager.Add(EDownManagerType.PHP, INI.ConnectDBPath + "CheckEvent.php", changeForm, false, gameObject, "PHPDidUseEvent");
            }
            else if (data.sEventCondition == "REVIEW_WRITE")
            {
                bool bShowPopup = false;

                if (InfoPlayer.g_bIsReview == true)
                    continue;

                int l_nPlaylist = InfoPlayer.g_arrPlayList.Count;

                if (  l_nPlaylist == 3
                   || l_nPlaylist == 7
                   || l_nPlaylist == 9
                   || l_nPlaylist == 11
                   || l_nPlaylist == 13
                    )
                {
                    bShowPopup = true;
                }
                
                if( bShowPopup == true )
                {
                    g_nEventId = data.iEventID;
                    PopupManager.Add(EPopupManagerSkinType.NORMAL
                                    , new CPopupManagerContent("이벤트", data.sEventMessage)
			                        , new CPopupManagerButton("확인", gameObject, "POPUP_WriteReview")
			                        , new CPopupManagerButton("취소"));
                    PopupManager.Play();
                }
            }            
        }

        
        DownManager.Add(EDownManagerType.TEXTURE2D, INI.ConnectFTPPath + "img/album/" + IntegrateClass.szMusicBundleName + ".png", true, gameObject, "ApplyMusicTexture");
        DownManager.Add(EDownManagerType.TEXTURE2D_FORCEDOWN, InfoPlayer.g_sImgURL, true, gameObject, "ApplyProfileTexture");
        
        MyRanking();
        
        if (IntegrateClass.bPlayerNewRecord == true)
        {
            PopupManager.Add(EPopupManagerSkinType.BEAUTIFUL
			                , new CPopupManagerContent("NEW RECORD !!", "신기록을 달성하셨습니다.")
			                , new CPopupManagerButton("확인"));
        }
        if (IntegrateClass.bPlayerLevelUp == true)
        {
            PopupManager.Add(EPopupManagerSkinType.BEAUTIFUL
			                , new CPopupManagerContent("LEVEL UP !", "LEVEL " + IntegrateClass.iPlayerLevel + "로 레벨업 하였습니다. " + InfoPlayer.g_sMyTitle + "(이)가 되었습니다.")
			                , new CPopupManagerButton("확인"));
        }
        PopupManager.Play();
    }
	
	void Update ()
	{
        if( CMain.c_SceneManager != null )
            CMain.c_SceneManager.AndroidBackButton( EScene.eLobbyScene );
	}

    void OnDisable()
    {
        if( gridRank )
        {        
            ClearGrid( gridRank );
        }
    }

    public void PHPDidUseEvent(CDownManagerItem item)
    {
        string str = (string)item.objDownloaded;
        InfoPlayer.UpdateEvent(str.Trim());
    }

    public void POPUP_WriteReview()
    {
        // 이벤트 전달
        WWWForm changeForm = new WWWForm();
        changeForm.AddField("id", InfoPlayer.g_MemberID);
        changeForm.AddField("event_id", g_nEventId);
        changeForm.AddField("pp_id", InfoPlayer.g_PPID);
        changeForm.AddField("bank_account", InfoPlayer.g_iMusicCoinBankCashID);
        changeForm.AddField("hash", DownManager.SHA(InfoPlayer.g_MemberID + INI.HashKey));
        changeForm.AddField("loginkey", InfoPlayer.g_sLoginAuthAccessKey);
        DownManager.Add(EDownManagerType.PHP, INI.ConnectDBPath + "CheckEvent.php", changeForm, false, gameObject, "PHPDidCheckEvent");

        Application.OpenURL(INI.URL_WriteReview);
    }

    public void PHPDidCheckEvent(CDownManagerItem item)
    {
        string str = (string)item.objDownloaded;
        InfoPlayer.UpdateEvent(str.Trim());
    }

    //=====================================
    // 획득 버튼 활성화, 비활성화
    //=====================================
    void Set_AcceptButton()
    {
        if ( g_sliderGiftExp.sliderValue >= 1.0f )
        {
            goAccept.active = true;
            goAccept_Text.active = true;
            goAccept_Dark.active = false;
            goAccept_Text_Dark.active = false;
        }
        else
        {
            goAccept.active = false;
            goAccept_Text.active = false;
            goAccept_Dark.active = true;
            goAccept_Text_Dark.active = true;
        }
    }
    //=====================================
    // 획득 버튼 클릭
    //=====================================
    public void Click_AcceptButton()
    {
        if (g_sliderGiftExp.sliderValue >= 1.0f)
        {
            // 랜덤박스 선물
            // 성별에 따라서 랜덤 뽑기 할때 다르게 나온다.
            bool bContinue = true;
            int nRepeatCount = 0;
            while (bContinue)
            {
                int iGiftItemIndex = UnityEngine.Random.Range(0, CCharTables.dicCProductTableGift.Count);
                CProductTable item = CCharTables.dicCProductTableGift[CCharTables.dicCProductTableGift.Keys.ElementAt(iGiftItemIndex)];
                if (CMain.c_CharacterManager.myCharacter.eGender == item.info.eGender)
                {
                    Texture2D thumb                     = Resources.Load(item.info.strResourcePath + item.info.strResourceName + "_Thumb") as Texture2D;
                    InfoPlayer.g_iMyGiftPoint           =
                        IntegrateClass.iPlayerGiftPoint = 0;
                    g_sliderGiftExp.sliderValue         = 0;
                    int l_nNeedGiftPoint                = ClassGameBalance.iTableNeedGiftPoint[IntegrateClass.iPlayerLevel - 1];
                    g_labelGiftExp.text                 = IntegrateClass.iPlayerGiftPoint.ToString() + " / " + l_nNeedGiftPoint.ToString();
                    Set_AcceptButton();
                    InfoPlayer.g_iMyGiftCount++;
                    // DB에 상품 저장
                    CMain.c_SceneManager.Create_Product_onDB(CCharTables.dicCProductTableGift.Keys.ElementAt(iGiftItemIndex), "GIFT", "0");

                    PopupManager.Add(EPopupManagerSkinType.BEAUTIFUL
			                , new CPopupManagerContent("선물상자 오픈!!", item.info.strName + " 획득!\n인벤토리에 보관되었습니다.", thumb)
			                , new CPopupManagerButton("확인"));
			        PopupManager.Play();
                    bContinue = false;
                }
                else
                {
                    nRepeatCount++;
                    if (nRepeatCount > 100 )
                    {
                        Debug.LogWarning("랜덤 선물 고르기 성별 에러");
                        bContinue = false;
                    }
                }
            }
        }
        else
        {
            PopupManager.Add(EPopupManagerSkinType.NORMAL
			                , new CPopupManagerContent("선물 획득 조건", "선물 게이지를 채워야만\n선물을 받을 수 있습니다.")
			                , new CPopupManagerButton("확인"));
			PopupManager.Play();
        }
    }

    void ApplyMusicTexture(CDownManagerItem item)
    {
        if (texCD)
        {
            texCD.material          = new Material(Shader.Find("Unlit/Transparent Colored"));
            texCD.material.mainTexture = (Texture2D)item.objDownloaded;
        }
    }

    void ApplyProfileTexture(CDownManagerItem item)
    {
        if (_texProfile)
        {
            _texProfile.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            _texProfile.material.mainTexture = (Texture2D)item.objDownloaded;
        }
    }


    public bool isMoving = false;

    TweenPosition Tween_CurrentPanel;
    TweenPosition Tween_NextPanel;

    public GameObject _goChangeButton;
    public GameObject currentPanel;
    public GameObject nextPanel;

    Vector3 _v3InPosition = new Vector3(30.0f, 47.0f, -600.0f);
    Vector3 _v3LeftPosition = new Vector3(-970.0f, 47.0f, -600.0f);
    Vector3 _v3RightPosition = new Vector3(1030f, 47.0f, -600.0f);

    bool _bFirstPage = true;



    public void MovePanel()
    {
        if (isMoving == false)
        {
            isMoving = true;
            
            #region "이번 화면 트윈"
            if (Tween_CurrentPanel == null)
            {
                Tween_CurrentPanel = currentPanel.AddComponent<TweenPosition>();
            }

            Tween_CurrentPanel.Reset();
            Tween_CurrentPanel.method = UITweener.Method.EaseInOut;
            Tween_CurrentPanel.style = UITweener.Style.Once;
            Tween_CurrentPanel.duration = 0.5f;
            Tween_CurrentPanel.eventReceiver = gameObject;
            Tween_CurrentPanel.callWhenFinished = "MovePanelFinished";
            #endregion
            #region "다음 화면 트윈"
            if (Tween_NextPanel == null)
            {
                Tween_NextPanel = nextPanel.AddComponent<TweenPosition>();
            }

            Tween_NextPanel.Reset();
            Tween_NextPanel.method = UITweener.Method.EaseInOut;
            Tween_NextPanel.style = UITweener.Style.Once;
            Tween_NextPanel.duration = 0.5f;
            Tween_NextPanel.eventReceiver = gameObject;
            #endregion

            if (_bFirstPage == true)
            {
                Tween_CurrentPanel.from = _v3InPosition;
                Tween_CurrentPanel.to = _v3LeftPosition;
                Tween_NextPanel.from = _v3RightPosition;
                Tween_NextPanel.to = _v3InPosition;

                _goChangeButton.transform.eulerAngles = new Vector3(_goChangeButton.transform.eulerAngles.x, 180f, _goChangeButton.transform.eulerAngles.z);

            }
            else
            {
                Tween_CurrentPanel.from = _v3LeftPosition;
                Tween_CurrentPanel.to = _v3InPosition;
                Tween_NextPanel.from = _v3InPosition;
                Tween_NextPanel.to = _v3RightPosition;

                _goChangeButton.transform.eulerAngles = new Vector3(_goChangeButton.transform.eulerAngles.x, 0f, _goChangeButton.transform.eulerAngles.z);

            }
            Tween_CurrentPanel.enabled   = true;
            Tween_NextPanel.enabled = true;
        }
    }

    void MovePanelFinished()
    {
        isMoving = false;
        _bFirstPage = !_bFirstPage;
    }

    public UILabel _label_MyLevel;
    public UISlider g_sliderMyLevel;
    public UILabel _label_MyLevelNext;

    public UITexture _texProfile;


    void MyRanking()
    {
        INI.eRankType = ERankType.eDefault;        
        InfoFriendsList.GetInstance.sInfoAdjoinFullRanking.Clear();
        Draw_AllRankList();
        BribevelPlusManager.g_BribevelPlus.BribevelPlus_adjoinfullListFromLeaderboard(IntegrateClass.selectedMusicData.iLeaderboard, 0, 0, string.Empty, 15);
    }

    //*************************************
    //Grid clear
    //*************************************
    public void ClearGrid( UIGrid p_Grid )
    {
        listThumb.Clear();
        if (p_Grid != null)
        {
            for (int i = p_Grid.transform.childCount - 1; i >= 0; i--)
            {
                Transform child = p_Grid.transform.GetChild(i);
                if (child != null)
                {
                    GameObject.DestroyImmediate(child.gameObject);
                }
            }
        }
    }

    public UIGrid gridRank;

    public GameObject goRankLoading;

    GameObject goRank;

    List<ThumbImageInfo> listThumb = new List<ThumbImageInfo>();

    public void Draw_AllRankList()
    {
        if (gridRank)
        {
            ClearGrid( gridRank );
        }
        
        if( goRankLoading )
        {
            if( InfoFriendsList.GetInstance.sInfoAdjoinFullRanking.Count > 0 )
            {
                Destroy( goRankLoading );
            }
            else
            {                
                goRankLoading.active = true;
            }
        }

        for (int i = 0; i < InfoFriendsList.GetInstance.sInfoAdjoinFullRanking.Count; i++)
        {
            classPlayerRank itemData = InfoFriendsList.GetInstance.sInfoAdjoinFullRanking[i];

            if (itemData == null)
                continue;

            if( itemData.bShowRank == false )
                continue;

            GameObject l_goRankList = Instantiate( goRank ) as GameObject;
            
            if ( l_goRankList )
            {
                l_goRankList.name = "RankList_0";
                l_goRankList.transform.parent = gridRank.transform;
                l_goRankList.transform.localScale = Vector3.one;
                l_goRankList.transform.localPosition = new Vector3(l_goRankList.transform.localPosition.x, l_goRankList.transform.localPosition.y, 0);
                
                #region "드레그 타겟 설정"
                l_goRankList.GetComponent<UIDragObject>().target = gridRank.transform;
                #endregion

                gridRank.repositionNow = true;

                UILabel l_labelRank = l_goRankList.transform.FindChild("LabelRank").GetComponent<UILabel>();

                if (l_labelRank)
                {
                    l_labelRank.text = itemData.iRanking.ToString();
                }

                UILabel l_labelRankerName = l_goRankList.transform.FindChild("LabelRankerName").GetComponent<UILabel>();

                if (l_labelRankerName)
                {
                    l_labelRankerName.text = itemData.sNickName;
                }
                UITexture l_TextureThumbnail = l_goRankList.transform.FindChild("TextureThumbnail").GetComponent<UITexture>();
                if( l_TextureThumbnail )
                {                   
                    ThumbImageInfo info = new ThumbImageInfo();
                    info.strResourceName = itemData.sImageUrl;
                    info.uitextureThumb   = l_TextureThumbnail;
                    listThumb.Add(info);
                    DownManager.Add(EDownManagerType.TEXTURE2D_FORCEDOWN, info.strResourceName, true, gameObject, "DOWNLOADED");
                }

                GameObject l_goMyRank = l_goRankList.transform.FindChild("SlicedSpriteMyRank").gameObject;

                if( l_goMyRank )
                {
                    if (InfoPlayer.g_PPID != itemData.iMemberId)
                    {
                        l_goMyRank.active = false;
                    }
                    else
                    {
                        if (i > 2)
                        {
                            l_goRankList.transform.parent.transform.localPosition = new Vector3(l_goRankList.transform.parent.transform.localPosition.x - (i * gridRank.cellWidth) + (gridRank.cellWidth * 2), l_goRankList.transform.parent.transform.localPosition.y, l_goRankList.transform.parent.transform.localPosition.z);
                        }
                    }
                }
            }
        }
    }

    void DOWNLOADED(CDownManagerItem item)
    {
        for (int i = 0; i < listThumb.Count; i++)
        {
            string strResourse = listThumb[i].strResourceName;
            if (string.IsNullOrEmpty(strResourse))
            {
                continue;
            }

            if (item.ResourcePath.Equals(strResourse))
            {
                listThumb[i].uitextureThumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
                listThumb[i].uitextureThumb.material.mainTexture = (Texture2D)item.objDownloaded;
            }
        }
    }


}
