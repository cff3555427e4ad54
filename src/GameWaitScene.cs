using UnityEngine;
using System;
using System.Collections.Generic;

public class GameWaitScene : MonoBehaviour
{
    public GameObject currentPanel;
    public GameObject nextPanel;
    public GameObject _goChangeButton;

    /// <summary>
    /// panel의 tween 컴포넌트들
    /// </summary>
    private TweenPosition Tween_CurrentPanel = null;
    private TweenPosition Tween_NextPanel = null;

    /// <summary>
    /// The grid's x at load, restored before each redraw.
    /// </summary>
    private float defaultGridRankPosition;
    public UIGrid gridRank;
    private GameObject goRank;

    public UIPanel panelMusic;
    public UIPanel panelMusic2;

    public GameObject goDownload;
    public GameObject goButtonGameStart;

    #region 패널 이동 관련 변수

    public bool isMoving = false;

    #endregion

    public Texture texNewIcon;
    public SInfoMusic selectedMusicData;

    private string g_sFile = string.Empty;

    public UIFilledSprite sliderLoadingBar;

    public GameObject _goDisc;
    public GameObject goEasy;
    public GameObject goNormal;
    public GameObject goHard;

    public GameObject goDifficultyGroup_Easy;
    public GameObject goDifficultyGroup_Normal;
    public GameObject goDifficultyGroup_Hard;

    public UILabel _uiLabelMusicPoint;
    public UILabel _uiLabelStarPoint;

    public GameObject goRankLoading;

    /// <summary>
    /// Pairs each pending thumbnail path with the texture it fills. DOWNLOADED looks these up by
    /// path.
    /// </summary>
    private List<ThumbImageInfo> listThumb = new List<ThumbImageInfo>();

    /// <summary>
    /// Panel x positions: on screen at 30, and 1000 units off either side at -970 and 1030.
    /// </summary>
    Vector3 _v3InPosition = new Vector3(30f, 47f, -600f);
    Vector3 _v3LeftPosition = new Vector3(-970f, 47f, -600f);
    Vector3 _v3RightPosition = new Vector3(1030f, 47f, -600f);

    private bool _bFirstPage = true;

    // Use this for initialization
    void Awake()
    {
        goRank = Resources.Load("NGUI/ButtonRank") as GameObject;
        defaultGridRankPosition = gridRank.transform.localPosition.x;
        SetMusicPoint();
        SetStarPoint();
        // The bar starts empty, and the start button stays hidden until DidMusicBundle runs.
        sliderLoadingBar.fillAmount = 0;
        goButtonGameStart.SetActiveRecursively(false);
        InfoPlayer.g_bMusicAssetBundle = false;

        // Must run before SetMusicInfomation and SetLastResult. It is what assigns
        // selectedMusicData, which both of them read.
        DownLoadAssetBundle(true);
        SetMusicInfomation();
        SetLastResult();
    }

    // Use this for initialization
    void Start()
    {
        if (CMain.c_SceneManager == null)
        {
            // Awake already reaches c_SceneManager through DownLoadAssetBundle, so it must be set
            // before this scene wakes. This lookup only covers later uses.
            CMain.c_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
        }

        //멜론에서 받아온 플레이리스트의 곡이 아니면
        bool BMatch = false;
        for (int i = 0; i < InfoPlayer.g_arrPlayList.Count; i++)
        {
            if (InfoPlayer.g_arrPlayList[i].Id == IntegrateClass.iMySelectMusicID)
            {
                BMatch = true;
                break;
            }
        }
        // Songs not found in the player's play list get no button to switch to the last-result
        // panel.
        if (BMatch == false)
        {
            //게임선택버튼 가리기
            _goChangeButton.gameObject.SetActiveRecursively(false);
        }
    }

    void OnDisable()
    {
        // Removes the rows and pending thumbnail targets whenever this screen is disabled.
        if (gridRank)
        {
            ClearGrid(gridRank);
        }
    }

    /// <summary>
    /// 지난 기록 보이기
    /// </summary>
    public void SetLastResult()
    {
        UILabel labelName = panelMusic2.transform.FindChild("Label_MusicName").GetComponent<UILabel>();
        if (labelName)
        {
            labelName.text = selectedMusicData.Title;
        }
        UILabel labelArtist = panelMusic2.transform.FindChild("Label_MusicianName").GetComponent<UILabel>();
        if (labelArtist)
        {
            labelArtist.text = selectedMusicData.Musician;
        }

        for (int i = 0; i < InfoPlayer.g_arrPlayList.Count; i++)
        {
            SPlayData sPlayData = InfoPlayer.g_arrPlayList[i];

            // Every matching play record is written, so if several match, the last one wins. With
            // no match, the labels keep their prefab text.
            if (sPlayData.Id == IntegrateClass.iMySelectMusicID)
            {
                UILabel labelPerfectPoint = panelMusic2.transform.FindChild("Label_Perfect_Point").GetComponent<UILabel>();
                if (labelPerfectPoint)
                {
                    labelPerfectPoint.text = sPlayData.Perfect.ToString();
                }

                UILabel labelGoodPoint = panelMusic2.transform.FindChild("Label_Good_Point").GetComponent<UILabel>();
                if (labelGoodPoint)
                {
                    labelGoodPoint.text = sPlayData.Good.ToString();
                }

                UILabel labelBadPoint = panelMusic2.transform.FindChild("Label_Bad_Point").GetComponent<UILabel>();
                if (labelBadPoint)
                {
                    labelBadPoint.text = sPlayData.Bad.ToString();
                }

                UILabel labelMissPoint = panelMusic2.transform.FindChild("Label_Miss_Point").GetComponent<UILabel>();
                if (labelMissPoint)
                {
                    labelMissPoint.text = sPlayData.Miss.ToString();
                }

                UILabel labelFeverPoint = panelMusic2.transform.FindChild("Label_Fever_Point").GetComponent<UILabel>();
                if (labelFeverPoint)
                {
                    labelFeverPoint.text = sPlayData.Fever.ToString();
                }

                UILabel labelMaxComboPoint = panelMusic2.transform.FindChild("Label_MaxCombo_Point").GetComponent<UILabel>();
                if (labelMaxComboPoint)
                {
                    labelMaxComboPoint.text = sPlayData.MaxCombo.ToString();
                }

                UILabel labelScorePoint = panelMusic2.transform.FindChild("Label_Score").GetComponent<UILabel>();
                if (labelScorePoint)
                {
                    labelScorePoint.text = sPlayData.Score.ToString();
                }

                UILabel labelPlayRecordDate = panelMusic2.transform.FindChild("Label_PlayRecordDate").GetComponent<UILabel>();
                if (labelPlayRecordDate)
                {
                    labelPlayRecordDate.text = sPlayData.UpdateTime;
                }
            }
        }
    }

    public void SetMusicInfomation()
    {
        UILabel labelName = panelMusic.transform.FindChild("Label_MusicName").GetComponent<UILabel>();
        if (labelName)
        {
            labelName.text = selectedMusicData.Title;
        }
        UILabel labelArtist = panelMusic.transform.FindChild("Label_MusicianName").GetComponent<UILabel>();
        if (labelArtist)
        {
            labelArtist.text = selectedMusicData.Musician;
        }

        UILabel labelPoint = panelMusic.transform.FindChild("Label_PlayCount").GetComponent<UILabel>();
        GameObject spriteFree = panelMusic.transform.FindChild("SlicedSprite_Free").gameObject;

        GameObject spriteMyTrack = panelMusic.transform.FindChild("SlicedSprite_MyTrack").gameObject;
        // MyTrack starts hidden so it appears only when the ownership check below finds a
        // purchase.
        if (spriteMyTrack)
        {
            spriteMyTrack.active = false;
        }

        if (labelPoint)
        {
            bool BFreeMatch = false;
            //무료곡이면
            for (int i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; i++)
            {
                // A song counts as free only when its table entry has FreePass equal to 1. The
                // free sprite replaces the price and coin.
                if (InfoMusicTable.GetInstance.g_DataList[i].iMusicID == IntegrateClass.iMySelectMusicID && InfoMusicTable.GetInstance.g_DataList[i].FreePass == 1) //각 곡정보의 참조인덱스
                {
                    BFreeMatch = true;
                    break;
                }
            }
            if (BFreeMatch)
            {
                labelPoint.text = "0";

                if (spriteFree)
                {
                    spriteFree.active = BFreeMatch;
                }
                labelPoint.text = string.Empty;

                GameObject spriteCoin = panelMusic.transform.FindChild("SlicedSprite_Coin").gameObject;
                if (spriteCoin)
                {
                    spriteCoin.active = false;
                }
            }
            else
            {
                if (spriteFree)
                {
                    spriteFree.active = BFreeMatch;
                }

                // The sale price is shown when bSale is set. ApplyPurchaseProducts deducts the
                // same choice of price.
                if (IntegrateClass.selectedMusicData.bSale)
                {
                    labelPoint.text = IntegrateClass.selectedMusicData.iSaleMusicPoint.ToString();
                }
                else
                {
                    labelPoint.text = IntegrateClass.selectedMusicData.iMusicPoint.ToString();
                }

                // Only the first table entry with the same Product_NonCom is checked for
                // ownership. If the buy list holds its music ID, the price and coin are hidden and
                // MyTrack is shown.
                for (int i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; i++)
                {
                    if (IntegrateClass.selectedMusicData.Product_NonCom == InfoMusicTable.GetInstance.g_DataList[i].Product_NonCom)
                    {
                        //이미 구매했으면 스프라이트 숨기기
                        for (int j = 0; j < InfoPlayer.g_arrBuyList.Count; j++)
                        {
                            if (InfoPlayer.g_arrBuyList[j] == InfoMusicTable.GetInstance.g_DataList[i].iMusicID)
                            {
                                labelPoint.text = string.Empty;

                                GameObject spriteCoin = panelMusic.transform.FindChild("SlicedSprite_Coin").gameObject;
                                if (spriteCoin)
                                {
                                    spriteCoin.active = false;
                                }

                                //마이트렉 표시
                                if (spriteMyTrack)
                                {
                                    spriteMyTrack.active = true;
                                }

                                break;
                            }
                        }

                        break;
                    }
                }
            }
        }

        UITexture textureNewIcon = panelMusic.transform.FindChild("Texture_NewIcon").GetComponent<UITexture>();
        if (textureNewIcon)
        {
            // The new icon shows only when New is exactly 1.
            if (selectedMusicData.New == 1)
            {
                textureNewIcon.gameObject.active = true;
            }
            else
            {
                textureNewIcon.gameObject.active = false;
            }
        }
    }

    void ApplyTexture(CDownManagerItem item)
    {
        // The same downloaded album art goes to both panels, each through a material of its own.
        UITexture textureProfile = panelMusic.transform.FindChild("Texture_Profile").GetComponent<UITexture>();
        if (textureProfile)
        {
            textureProfile.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            textureProfile.material.mainTexture = (Texture2D)item.objDownloaded;
        }

        UITexture textureProfile2 = panelMusic2.transform.FindChild("Texture_CD_Album").GetComponent<UITexture>();
        if (textureProfile2)
        {
            textureProfile2.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            textureProfile2.material.mainTexture = (Texture2D)item.objDownloaded;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (IntegrateClass.downloadedSelectMusic != null)
        {
            IntegrateClass.downloadedSelectMusic.Show_LoadingCircle(_goDisc, 230f);

            // While the bundle loads from file the bar follows its Progress. Otherwise the bar is
            // shown full.
            if (IntegrateClass.downloadedSelectMusic.IsLoadFromFile == true)
            {
                sliderLoadingBar.fillAmount = IntegrateClass.downloadedSelectMusic.Progress;
            }
            else
            {
                sliderLoadingBar.fillAmount = 1;
            }
        }

        if (CMain.c_SceneManager)
        {
            // Called every frame so the Android back button returns to the lobby from this scene.
            CMain.c_SceneManager.AndroidBackButton(EScene.eLobbyScene);
        }
    }

    public void ClearGrid(UIGrid p_Grid)
    {
        // Clearing this along with the rows means thumbnails that finish late for removed rows
        // match nothing in DOWNLOADED.
        listThumb.Clear();
        if (p_Grid != null)
        {
            // Walks backwards because removing children changes the indices. DestroyImmediate is
            // used so the old rows are gone before new rows are added and the grid repositions in
            // the same frame.
            for (int i = p_Grid.transform.childCount - 1; i >= 0 ; i--)
            {
                Transform child = p_Grid.transform.GetChild(i);
                if (child != null)
                {
                    DestroyImmediate(child.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// 전체 랭킹리스트
    /// </summary>
    public void Draw_AllRankList()
    {
        if (gridRank)
        {
            ClearGrid(gridRank);
        }

        // Resets the x that Draw_MyFriendRankList may have shifted to bring the player's row into
        // view.
        gridRank.transform.localPosition = new Vector3(defaultGridRankPosition, gridRank.transform.localPosition.y, gridRank.transform.localPosition.z);

        SetRankLoadingText("잠시만 기다려 주세요.");
        if (goRankLoading)
        {
            // The loading label is visible only while the full ranking list is still empty.
            if (InfoFriendsList.GetInstance.sInfoFullRanking.Count > 0)
            {
                goRankLoading.active = false;
            }
            else
            {
                goRankLoading.active = true;
            }
        }

        for (int i = 0; i < InfoFriendsList.GetInstance.sInfoFullRanking.Count; i++)
        {
            classPlayerRank listData = InfoFriendsList.GetInstance.sInfoFullRanking[i];
            if (listData == null)
            {
                continue;
            }

            // Null entries and entries with bShowRank false get no row.
            if (!listData.bShowRank)
            {
                continue;
            }

            GameObject goRankInfo = Instantiate(goRank) as GameObject;
            if (goRankInfo)
            {
                goRankInfo.name = "RankList_0";
                goRankInfo.transform.parent = gridRank.transform;
                goRankInfo.transform.localScale = Vector3.one;
                goRankInfo.transform.localPosition = new Vector3(goRankInfo.transform.localPosition.x, goRankInfo.transform.localPosition.y, 0);

                goRankInfo.GetComponent<UIDragObject>().target = gridRank.transform;
                gridRank.repositionNow = true;

                UILabel labelRank = goRankInfo.transform.FindChild("LabelRank").GetComponent<UILabel>();
                if (labelRank)
                {
                    labelRank.text = listData.iRanking.ToString();
                }
                UILabel labelName = goRankInfo.transform.FindChild("LabelRankerName").GetComponent<UILabel>();
                if (labelName)
                {
                    labelName.text = listData.sNickName;
                }
                UITexture textureThumbnail = goRankInfo.transform.FindChild("TextureThumbnail").GetComponent<UITexture>();
                if (textureThumbnail)
                {
                    ThumbImageInfo thumbImageInfo = new ThumbImageInfo();
                    thumbImageInfo.strResourceName = listData.sImageUrl;
                    thumbImageInfo.uitextureThumb = textureThumbnail;

                    listThumb.Add(thumbImageInfo);
                    DownManager.Add(EDownManagerType.TEXTURE2D_FORCEDOWN, thumbImageInfo.strResourceName, true , gameObject, "DOWNLOADED");
                }

                GameObject spriteMyRank = goRankInfo.transform.FindChild("SlicedSpriteMyRank").gameObject;
                // The highlight stays only on the row whose member ID equals the player's.
                if (spriteMyRank && InfoPlayer.g_PPID != listData.iMemberId)
                {
                    spriteMyRank.active = false;
                }
            }
        }
    }

    /// <summary>
    /// 내 친구 랭킹리스트
    /// </summary>
    public void Draw_MyFriendRankList()
    {
        if(gridRank)
        {
            ClearGrid(gridRank);
        }
        gridRank.transform.localPosition = new Vector3(defaultGridRankPosition, gridRank.transform.localPosition.y, gridRank.transform.localPosition.z);

        bool b_isMyRank = false;

        foreach (classPlayerRank item in InfoFriendsList.GetInstance.sInfoAdjoinFullRanking)
        {
            if (item.iMemberId == InfoPlayer.g_PPID)
            {
                b_isMyRank = true;
                break;
            }
        }

        // The nearby list is drawn only if it contains the player. Otherwise the loading label
        // stays visible and the grid stays empty.
        if (b_isMyRank) 
        {
            if (goRankLoading) 
            {
                goRankLoading.active = false;
            }

            for (int i = 0; i < InfoFriendsList.GetInstance.sInfoAdjoinFullRanking.Count; i++)
            {   
                classPlayerRank listData = InfoFriendsList.GetInstance.sInfoAdjoinFullRanking[i];
                if (listData == null)
                {
                    continue;
                }

                if (!listData.bShowRank)
                {
                    continue;
                }

                GameObject goRankInfo = Instantiate(goRank) as GameObject;
                if (goRankInfo)
                {
                    goRankInfo.name = "RankList_0";
                    goRankInfo.transform.parent = gridRank.transform;
                    goRankInfo.transform.localScale = Vector3.one;
                    goRankInfo.transform.localPosition = new Vector3(goRankInfo.transform.localPosition.x, goRankInfo.transform.localPosition.y, 0);

                    goRankInfo.GetComponent<UIDragObject>().target = gridRank.transform;
                    gridRank.repositionNow = true;

                    UILabel labelRank = goRankInfo.transform.FindChild("LabelRank").GetComponent<UILabel>();
                    if (labelRank)
                    {
                        labelRank.text = listData.iRanking.ToString();
                    }
                    UILabel labelName = goRankInfo.transform.FindChild("LabelRankerName").GetComponent<UILabel>();
                    if (labelName)
                    {
                        labelName.text = listData.sNickName;
                    }
                    UITexture textureThumbnail = goRankInfo.transform.FindChild("TextureThumbnail").GetComponent<UITexture>();
                    if (textureThumbnail)
                    {
                        ThumbImageInfo thumbImageInfo = new ThumbImageInfo();
                        thumbImageInfo.strResourceName = listData.sImageUrl;
                        thumbImageInfo.uitextureThumb = textureThumbnail;

                        listThumb.Add(thumbImageInfo);
                        DownManager.Add(EDownManagerType.TEXTURE2D_FORCEDOWN, thumbImageInfo.strResourceName, true, gameObject, "DOWNLOADED");
                    }

                    GameObject spriteMyRank = goRankInfo.transform.FindChild("SlicedSpriteMyRank").gameObject;
                    if (spriteMyRank)
                    {
                        if (InfoPlayer.g_PPID != listData.iMemberId)
                        {
                            spriteMyRank.active = false;
                        }
                        else
                        {
                            if (i > 2)
                            {
                                (goRankInfo.transform.parent).transform.localPosition = new Vector3((goRankInfo.transform.parent).transform.localPosition.x - (i * gridRank.cellWidth) + (gridRank.cellWidth*2), (goRankInfo.transform.parent).transform.localPosition.y, (goRankInfo.transform.parent).transform.localPosition.z);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (goRankLoading)
            {
                goRankLoading.active = true;
            }
        }       
    }

    /// <summary>
    /// 랭킹로딩중 텍스트 변경
    /// </summary>
    /// <param name="p_sTitle"></param>
    public void SetRankLoadingText(string p_sTitle)
    {
        if (goRankLoading)
        {
            goRankLoading.GetComponent<UILabel>().text = p_sTitle;
        }
    }

    private void DOWNLOADED(CDownManagerItem item)
    {
        for (int i = 0; i < listThumb.Count; i++)
        {
            string strTempName = listThumb[i].strResourceName;

            if (string.IsNullOrEmpty(strTempName))
            {
                continue;
            }

            // The loop does not stop at the first match, so every row sharing the same image path
            // gets the texture. Entries with a null or empty path are skipped.
            if (item.ResourcePath.Equals(strTempName))
            {
                listThumb[i].uitextureThumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
                listThumb[i].uitextureThumb.material.mainTexture = (Texture2D)item.objDownloaded;
            }
        }
    }

    public void DownLoadAssetBundle(bool bForce)
    {
        // If no table entry matches iMySelectMusicID, selectedMusicData stays null and no ranking
        // request or download is started.
        selectedMusicData = null;

        for (int i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; i++)
        {
            if (InfoMusicTable.GetInstance.g_DataList[i].iMusicID == IntegrateClass.iMySelectMusicID)
            {
                selectedMusicData = InfoMusicTable.GetInstance.g_DataList[i];
                IntegrateClass.selectedMusicData = selectedMusicData;
                // Bundle path example: with UnityVer "4", Bundle "song01" and Version 3 this gives
                // "AND_4/AND_4_song01_3.unity3d".
                g_sFile = "AND_" + INI.UnityVer + "/AND_" + INI.UnityVer + "_" + selectedMusicData.Bundle + "_" + selectedMusicData.Version + ".unity3d";

                IntegrateClass.szMusicTitle = selectedMusicData.Title;
                IntegrateClass.szMusicBundleName = selectedMusicData.Bundle;
                IntegrateClass.szArtist = selectedMusicData.Musician;
                IntegrateClass.bNew = Convert.ToBoolean(selectedMusicData.New);


                CMain.c_SceneManager.Clear_SpecialDance();
                if (IntegrateClass.downloadedSelectMusic != null)
                {
                    IntegrateClass.downloadedSelectMusic.Unload(false);
                }
            
                // 전체 
                INI.eRankType = ERankType.eDefault;
                // Both ranking lists are emptied and drawn before the leaderboard requests below
                // are sent. The grid is left empty with the loading label showing until results
                // arrive.
                InfoFriendsList.GetInstance.sInfoFullRanking.Clear();
                InfoFriendsList.GetInstance.sInfoAdjoinFullRanking.Clear();
                Draw_AllRankList();

                // 내 친구 
                Draw_MyFriendRankList();

                BribevelPlusManager.g_BribevelPlus.BribevelPlus_fullListFromLeaderboard(selectedMusicData.iLeaderboard, 0, 0, string.Empty, 0, 15);
                BribevelPlusManager.g_BribevelPlus.BribevelPlus_adjoinfullListFromLeaderboard(selectedMusicData.iLeaderboard, 0, 0, string.Empty, 15);

                DownManager.Add(EDownManagerType.TEXTURE2D, INI.ConnectFTPPath + "img/album/" + selectedMusicData.Bundle + ".png", false, gameObject, "ApplyTexture");
                // Once this is assigned, Update starts driving the progress bar and loading circle
                // from it.
                IntegrateClass.downloadedSelectMusic = DownManager.Add(EDownManagerType.ASSETBUNDLE, INI.ConnectFTPPath + "bundle/music/" + g_sFile, false, selectedMusicData.FileSize, gameObject, "DidMusicBundle");
                break;
            }
        }
    }

    public void DidMusicBundle(CDownManagerItem item)
    {
        // No level is startable until this song's bundle shows its note tables, so a failed
        // download leaves no earlier song's charts startable.
        CMain.CanStartEasy = CMain.CanStartNormal = CMain.CanStartHard = false;
        AssetBundle bundle = (AssetBundle)item.objDownloaded;
        if (bundle)
        {
            GameObject mainAsset = bundle.mainAsset as GameObject;
            if (mainAsset)
            {                
                Bundle_Script bundle_Data = mainAsset.GetComponent<Bundle_Script>();

                if (bundle_Data.g_CamTable)
                {
                    InfoDownload.GetInstance.g_CamTable = bundle_Data.g_CamTable;
                }

                if (bundle_Data.g_AniTable)
                {
                    InfoDownload.GetInstance.g_AniTable = bundle_Data.g_AniTable;
                }

                if (bundle_Data.g_pAudio)
                {
                    InfoDownload.GetInstance.g_pAudio = bundle_Data.g_pAudio;
                }

                // A level is startable only if the bundle carries its note table.
                if (bundle_Data.g_NoteTableEasy)
                {
                    CMain.CanStartEasy = true;
                    // The bundle's level is stored minus one. SetDifficultyButtonEnable adds the
                    // one back, so a bundle level of 3 is kept as 2 and shown as 3.
                    CMain.nDifficultyEasy = bundle_Data.g_DifficultyEasy - 1;
                    if (INI.DeveloperMode)
                    {
                        // In developer mode the note table is left null while the level still
                        // counts as startable.
                        IntegrateClass.EasyNote = null;
                    }
                    else
                    {
                        IntegrateClass.EasyNote = bundle_Data.g_NoteTableEasy;
                    }
                }
                else
                {
                    CMain.CanStartEasy = false;
                }

                if (bundle_Data.g_NoteTableNormal)
                {
                    CMain.CanStartNormal = true;
                    CMain.nDifficultyNormal = bundle_Data.g_DifficultyNormal - 1;
                    if (INI.DeveloperMode)
                    {
                        IntegrateClass.NormalNote = null;
                    }
                    else
                    {
                        IntegrateClass.NormalNote = bundle_Data.g_NoteTableNormal;
                    }
                }
                else
                {
                    CMain.CanStartNormal = false;
                }

                if (bundle_Data.g_NoteTableHard)
                {
                    CMain.CanStartHard = true;
                    CMain.nDifficultyHard = bundle_Data.g_DifficultyHard - 1;
                    if (INI.DeveloperMode)
                    {
                        IntegrateClass.HardNote = null;
                    }
                    else
                    {
                        IntegrateClass.HardNote = bundle_Data.g_NoteTableHard;
                    }
                }
                else
                {
                    CMain.CanStartHard = false;
                }
            }

            // Called whenever the bundle itself loaded, even if mainAsset is not a GameObject.
            CMain.c_SceneManager.Add_SpecialDance(mainAsset);
        }

        // The bar fills and the start button appears whenever this callback runs. The difficulty
        // buttons are then set from the CanStart flags, all false without a bundle.
        sliderLoadingBar.fillAmount = 1;

        goDownload.SetActiveRecursively(false);
        goButtonGameStart.SetActiveRecursively(true);
        
        SetDifficultyButtonEnable();
    }

    public void SetDifficultyButtonEnable()
    {
        UIFilledSprite sprite;

        sprite = goDifficultyGroup_Easy.gameObject.transform.FindChild("Foreground").GetComponent<UIFilledSprite>();
        if (CMain.CanStartEasy)
        {
            goEasy.gameObject.active = true;
            // For a startable level, the status label and the empty star are hidden.
            goDifficultyGroup_Easy.gameObject.transform.FindChild("LabelStatus").gameObject.active = false;
            goDifficultyGroup_Easy.gameObject.transform.FindChild("Star_0").gameObject.active = false;
            // Levels 1 to 5 map to a fill of 0.2 per level. Any other value leaves the bar's fill
            // as it was.
            switch (CMain.nDifficultyEasy + 1)
            {
                case 5:
                    sprite.fillAmount = 1;
                    break;
                case 4:
                    sprite.fillAmount = 0.8f;
                    break;
                case 3:
                    sprite.fillAmount = 0.6f;
                    break;
                case 2:
                    sprite.fillAmount = 0.4f;
                    break;
                case 1:
                    sprite.fillAmount = 0.2f;
                    break;
            }

            // When Easy and Normal share a level, the Easy bar drops by 0.1 so the two bars still
            // differ. For example, both at level 3 gives Easy 0.5 and Normal 0.6.
            if (CMain.CanStartNormal && CMain.nDifficultyEasy == CMain.nDifficultyNormal)
            {
                sprite.fillAmount -= 0.1f;
            }
        }
        else
        {
            // Levels that can't be started have both their button and their bar hidden.
            goEasy.gameObject.SetActiveRecursively(false);
            sprite.gameObject.SetActiveRecursively(false);
        }

        sprite = goDifficultyGroup_Normal.gameObject.transform.FindChild("Foreground").GetComponent<UIFilledSprite>();
        if (CMain.CanStartNormal)
        {
            goNormal.gameObject.active = true;
            goDifficultyGroup_Normal.gameObject.transform.FindChild("LabelStatus").gameObject.active = false;
            goDifficultyGroup_Normal.gameObject.transform.FindChild("Star_0").gameObject.active = false;
            switch (CMain.nDifficultyNormal + 1)
            {
                case 5:
                    sprite.fillAmount = 1;
                    break;
                case 4:
                    sprite.fillAmount = 0.8f;
                    break;
                case 3:
                    sprite.fillAmount = 0.6f;
                    break;
                case 2:
                    sprite.fillAmount = 0.4f;
                    break;
                case 1:
                    sprite.fillAmount = 0.2f;
                    break;
            }
        }
        else
        {
            goNormal.gameObject.SetActiveRecursively(false);
            sprite.gameObject.SetActiveRecursively(false);
        }

        sprite = goDifficultyGroup_Hard.gameObject.transform.FindChild("Foreground").GetComponent<UIFilledSprite>();
        if (CMain.CanStartHard)
        {
            goHard.gameObject.active = true;
            goDifficultyGroup_Hard.gameObject.transform.FindChild("LabelStatus").gameObject.active = false;
            goDifficultyGroup_Hard.gameObject.transform.FindChild("Star_0").gameObject.active = false;
            switch (CMain.nDifficultyHard + 1)
            {
                case 5:
                    sprite.fillAmount = 1;
                    break;
                case 4:
                    sprite.fillAmount = 0.8f;
                    break;
                case 3:
                    sprite.fillAmount = 0.6f;
                    break;
                case 2:
                    sprite.fillAmount = 0.4f;
                    break;
                case 1:
                    sprite.fillAmount = 0.2f;
                    break;
            }
            // The same idea for Hard: when it shares Normal's level it is raised by 0.1, but only
            // if not already full. Level 3 gives 0.7, and level 5 stays at 1.
            if (CMain.CanStartNormal && CMain.nDifficultyHard == CMain.nDifficultyNormal && sprite.fillAmount < 1)
            {
                sprite.fillAmount += 0.1f;
            }
        }
        else
        {
            goHard.gameObject.SetActiveRecursively(false);
            sprite.gameObject.SetActiveRecursively(false);
        }
    }

    #region 패널 이동 관련
    public void MovePanel()
    {
        // Taps while a slide is running are ignored. isMoving clears only in MovePanelFinished.
        if (!isMoving)
        {
            isMoving = true;

            // Each tween component is added once and then reused through Reset on later slides.
            if (Tween_CurrentPanel == null)
            {
                Tween_CurrentPanel = currentPanel.AddComponent<TweenPosition>();
            }

            Tween_CurrentPanel.Reset();
            Tween_CurrentPanel.method = UITweener.Method.EaseInOut;
            Tween_CurrentPanel.style = UITweener.Style.Once;
            Tween_CurrentPanel.duration = 0.5f;
            Tween_CurrentPanel.eventReceiver = gameObject;
            // Only the current panel's tween reports completion, so MovePanelFinished runs once
            // per slide.
            Tween_CurrentPanel.callWhenFinished = "MovePanelFinished";



            if (Tween_NextPanel == null)
            {
                Tween_NextPanel = nextPanel.AddComponent<TweenPosition>();
            }

            Tween_NextPanel.Reset();
            Tween_NextPanel.method = UITweener.Method.EaseInOut;
            Tween_NextPanel.style = UITweener.Style.Once;
            Tween_NextPanel.duration = 0.5f;
            Tween_NextPanel.eventReceiver = gameObject;
           
            // The direction comes from the page shown before the slide, because _bFirstPage flips
            // only when the slide finishes.
            if(_bFirstPage)
            {
                Tween_CurrentPanel.from = _v3InPosition;
                Tween_CurrentPanel.to = _v3LeftPosition;

                Tween_NextPanel.from= _v3RightPosition;
                Tween_NextPanel.to = _v3InPosition;

                // Flips the change button around its y axis so it points back toward the other
                // panel.
                _goChangeButton.transform.eulerAngles = new Vector3(_goChangeButton.transform.eulerAngles.x, 180, _goChangeButton.transform.eulerAngles.z);
            }
            else
            {
                Tween_CurrentPanel.from = _v3LeftPosition;
                Tween_CurrentPanel.to = _v3InPosition;

                Tween_NextPanel.from = _v3InPosition;
                Tween_NextPanel.to = _v3RightPosition;

                _goChangeButton.transform.eulerAngles = new Vector3(_goChangeButton.transform.eulerAngles.x, 0, _goChangeButton.transform.eulerAngles.z);    
            }
                
            Tween_CurrentPanel.enabled = true;
            Tween_NextPanel.enabled = true;
        }
    }

    private void MovePanelFinished()
    {
        isMoving = false;

        _bFirstPage = !_bFirstPage;
    }
    #endregion

    private void SetMusicPoint()
    {
        if(_uiLabelMusicPoint)
        {
            _uiLabelMusicPoint.text = InfoPlayer.g_iMyMusicPoint.ToString();
        }
    }

    private void SetStarPoint()
    {
        if (_uiLabelStarPoint)
        {
            _uiLabelStarPoint.text = InfoPlayer.g_iMyStarPoint.ToString();
        }
    }

    #region 인앱

    /// <summary>
    /// 인앱결제 성공 후 이곳으로 들어온다.
    /// </summary>
    public void ApplyPurchaseProducts(int p_nProductID)
    {
        // Purchase results for any other product ID are ignored. The price is deducted from the
        // local point balance before switching to the game scene.
        if (selectedMusicData.Product_Com == p_nProductID)
        {
            if (selectedMusicData.bSale)
            {
                InfoPlayer.g_iMyMusicPoint -= selectedMusicData.iSaleMusicPoint;
            }
            else
            {
                InfoPlayer.g_iMyMusicPoint -= selectedMusicData.iMusicPoint;
            }

            SetMusicPoint();
            CMain.c_SceneManager.ChangeScene(EScene.eGameScene);
        }
    }

    /// <summary>
    /// 인앱결제 실패 콜백
    /// </summary>
    public void SetPurchaseFailed()
    {
        IntegrateClass.nLevel = -1;
    }

    #endregion

    void OnDestroy()
    {
        // The materials created here for album art and thumbnails are not destroyed one by one.
        // Unloading unreferenced assets after leaving the scene lets them be released.
        Resources.UnloadUnusedAssets();

        GC.Collect();
    }
}
