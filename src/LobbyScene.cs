using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyScene : MonoBehaviour
{	
	public GameObject goFreepass;
	public GameObject goNewSong;
	public GameObject goRecommend;
	public GameObject goPopular;
	public GameObject goMySong;
	public GameObject goMySong_Difficulty;
	public GameObject goMySong_MusicTitle;
	public GameObject goMySong_Artist;
	public GameObject goMySong_Recently;
	public GameObject goSearch;

	public GameObject goScrollBar;
	public UIGrid	  gridMusic;

	private GameObject	goMusic;

	private GameObject  goLobbySubButtons = null;
	public	GameObject[]  goSubButtons;

	public List<SInfoMusic> curInfoMusic			= new List<SInfoMusic>();
	//sort type.
	private ESortType  		eCurSortType;
	
	public	UITexture 		textureNewIcon;
	public UIPanel 			panelTopMenu;
	public UIPanel 			panelPurchaseMusic;
	public UIDraggablePanel panelMusicList;
	
	public UILabel			_uiLabelMusicPoint;
	public UILabel			_uiLabelStarPoint;
	public UITexture 		Texture_Profile;
	public	GameObject		goBlock;
	
	private List<ThumbImageInfo> listThumb = new List<ThumbImageInfo>();
	public GameObject		goLoadingIcon;
	
	public void SetLobbySubButtons()
	{
		goLobbySubButtons = null;
		int nCount = 0;
		int nBrowserNum = InfoMusicTable.GetInstance.g_listBrowserInfo.Count;
		
		if(nBrowserNum > 0)
		{
			// Group i in goSubButtons belongs to child "SubButtons" + (i + 3), covering browser
			// counts 3 to 8. Only the group matching the browser count is kept, and the other
			// groups are destroyed.
			for(nCount=0; nCount < 6; ++nCount)
			{
				int nNum = nCount+3;
				if( nNum == nBrowserNum )
				{
					goLobbySubButtons = goSubButtons[nCount];
				}
				else if( goSearch.transform.FindChild("SubButtons"+nNum) )
				{
					Destroy(goSearch.transform.FindChild("SubButtons"+nNum).gameObject);
				}
			}
			// Other counts have no group: every group goes and no button is placed.
			if(goLobbySubButtons == null)
			{
				return;
			}
			
			// Positions are captured by list index before any renaming, so each browser's button
			// ends up in the slot of its place in g_listBrowserInfo.
			List<Vector3> vecSubButtonPosTable = new List<Vector3>();
			for(nCount=0; nCount < nBrowserNum; ++nCount)
			{
				Transform trSubButtons = goLobbySubButtons.transform.FindChild("SearchButton_" + nCount);
				if(trSubButtons)
				{
					vecSubButtonPosTable.Add( trSubButtons.transform.position );
				}
			}
			
			for(nCount=0; nCount < nBrowserNum; ++nCount)
			{
				string strPath = "SearchButton_" + nCount;
				Transform trSubButtons = goLobbySubButtons.transform.FindChild(strPath);
				if(trSubButtons)
				{					
					// Buttons are renamed to their browser ID. SortMusicList2 finds the
					// highlighted button by this name.
					trSubButtons.name = "SearchButton_" + InfoMusicTable.GetInstance.g_listBrowserInfo[nCount].nBrowserID;
				}
			}
			
			for(nCount=0; nCount < nBrowserNum; ++nCount)
			{
				string strPath = "SearchButton_" + InfoMusicTable.GetInstance.g_listBrowserInfo[nCount].nBrowserID;
				Transform trSubButtons = goLobbySubButtons.transform.FindChild(strPath);
				if(trSubButtons)
				{
					trSubButtons.transform.position = vecSubButtonPosTable[nCount];
					
					UILabel uiSubLabel = trSubButtons.transform.FindChild("Label").GetComponent<UILabel>() as UILabel;
					if(uiSubLabel)
					{
						uiSubLabel.text = InfoMusicTable.GetInstance.g_listBrowserInfo[nCount].sButtonText;
					}
				}
			}
		}
		
		// The chosen group starts hidden. SetButtonMySearch shows it.
		if(goLobbySubButtons)
			goLobbySubButtons.SetActiveRecursively(false);
		else
		{
			// With no browsers, the six groups stay in place and are only hidden.
			for(nCount=0; nCount < 6; ++nCount)
			{
				int nNum = nCount+3;
				GameObject goExDestroy = goSearch.transform.FindChild("SubButtons"+nNum).gameObject;					
				goExDestroy.SetActiveRecursively(false);
			}
		}
	}
	
	public List<SInfoMusic> ReadRecentlyMusic()
	{
		List<SInfoMusic> listRecentMusic = new List<SInfoMusic>();
		string[] songArray = TextReader.GetInstance.LoadText("RecentlyMusicList.txt");
		// The file is read from its last line back, so the result is in reverse file order. Only
		// IDs present in both the data table and the buy list are kept, and repeated lines give
		// repeated entries. A non-numeric line makes Convert.ToInt32 throw.
		for(int i=songArray.Length-1;i >=0 ; i--)
		{
			foreach(SInfoMusic curMusic in InfoMusicTable.GetInstance.g_DataList)
			{
				int id = System.Convert.ToInt32(songArray[i]);
			 	if(id == curMusic.iMusicID)
				for(int j=0;j<InfoPlayer.g_arrBuyList.Count;j++)
				{
					if(InfoPlayer.g_arrBuyList[j]== id)
					{
						// this is my song!!!
						listRecentMusic.Add(curMusic);
						break;
					}
				}
			}
		}
		return listRecentMusic;
	}
	
	void Awake()
	{
		SetButtonNormalActive(true);
		SetButtonMySong(false);
		SetButtonMySearch(false);
		
		goScrollBar.AddComponent<LobbyScene_EventReceiver>();
		
		SetMusicPoint();
		SetStarPoint();

		goMusic = Resources.Load("NGUI/ButtonMusic") as GameObject;
		
		if(gridMusic)
		{
			// Zero means "not yet captured". These values live on IntegrateClass and persist
			// across loads, so the default scroll state is recorded only on the first entry. Later
			// entries reuse the saved selection.
			if(IntegrateClass.fMyDefaultScrollPosition == 0)
			{
				IntegrateClass.fMyDefaultScrollPosition = panelMusicList.transform.localPosition.y;
				IntegrateClass.fMyDefaultScrollClipping = panelMusicList.GetComponent<UIPanel>().clipRange;
				IntegrateClass.fMySelectScrollPosition = IntegrateClass.fMyDefaultScrollPosition;
				IntegrateClass.fMySelectScrollClipping = panelMusicList.GetComponent<UIPanel>().clipRange;
			}
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		if(CMain.c_SceneManager == null)
		{
			CMain.c_SceneManager= GameObject.Find("SceneManager").GetComponent<SceneManager>();
		}
		SetLobbySubButtons();
		
		// With no saved sort type, the recommended list is shown.
		if(IntegrateClass.eSortType == ESortType.NONE)
		{
			GameObject goTest = panelTopMenu.transform.FindChild("ButtonRecommend").gameObject;
            UICheckbox aw = goTest.GetComponent<UICheckbox>() as UICheckbox;
			aw.isChecked = true;
			
			SortMusicList(InfoMusicTable.GetInstance.g_listRecommend);
		}
		else
		{
			switch(IntegrateClass.eSortType )
			{
			case ESortType.FREEPASS:
				{
					GameObject goTest = panelTopMenu.transform.FindChild("ButtonFreepass").gameObject;
					UICheckbox aw = goTest.GetComponent<UICheckbox>() as UICheckbox;
					aw.isChecked = true;
					
					SortMusicList(InfoMusicTable.GetInstance.g_listFreePass);
				}
				break;
			case ESortType.NEWSONG:
				{
					GameObject goTest = panelTopMenu.transform.FindChild("ButtonNewSong").gameObject;
					UICheckbox aw = goTest.GetComponent<UICheckbox>() as UICheckbox;
					aw.isChecked = true;
					
					SortMusicList(InfoMusicTable.GetInstance.g_listNewSong);
				}
				break;
			case ESortType.RECOMMEND:
				{
					GameObject goTest = panelTopMenu.transform.FindChild("ButtonRecommend").gameObject;
				    UICheckbox aw = goTest.GetComponent<UICheckbox>() as UICheckbox;
					aw.isChecked = true;
					
					SortMusicList(InfoMusicTable.GetInstance.g_listRecommend);
				}
				break;
			case ESortType.POPULARITY:
				{
					GameObject goTest = panelTopMenu.transform.FindChild("ButtonPopular").gameObject;
					UICheckbox aw = goTest.GetComponent<UICheckbox>() as UICheckbox;
					aw.isChecked = true;
					
					SortMusicList( InfoMusicTable.GetInstance.g_listPopularity );
				}
				break;
			case ESortType.MYSONG:
				{
					TestButtonCheckedMySong( IntegrateClass.eSortTypeMySongType );
					GameObject goTest = panelTopMenu.transform.FindChild("ButtonMySong").gameObject;
					UICheckbox aw = goTest.GetComponent<UICheckbox>() as UICheckbox;
					aw.isChecked = true;
					
					SortMusicListMySong();							

				}
				break;
			case ESortType.SEARCH_BROWSER:
				{
					GameObject goTest = panelTopMenu.transform.FindChild("ButtonSearch").gameObject;
					UICheckbox aw = goTest.GetComponent<UICheckbox>() as UICheckbox;
					aw.isChecked = true;
					
					// eSortTypeSearchIndex must be a valid index into g_listBrowserInfo.
					int nCurBrowserID = InfoMusicTable.GetInstance.g_listBrowserInfo[IntegrateClass.eSortTypeSearchIndex].nBrowserID;					
					SortMusicList2( nCurBrowserID );
					
					// Free-pass songs come first, then the rest, and each group is sorted
					// ascending by title.
					List<SInfoMusic> listFreeMusic = new List<SInfoMusic>();
					List<SInfoMusic> listBuyMusic = new List<SInfoMusic>();
					
					for(int i=0; i < InfoMusicTable.GetInstance.g_listBrowserTotalList.Count; ++i)
					{
						if( nCurBrowserID == InfoMusicTable.GetInstance.g_listBrowserTotalList[i].iBrowserID)
						{
							if( InfoMusicTable.GetInstance.g_listBrowserTotalList[i]._sInfoMusic.FreePass == 1 )
							{
								listFreeMusic.Add( InfoMusicTable.GetInstance.g_listBrowserTotalList[i]._sInfoMusic);
							}
							else
							{
								listBuyMusic.Add( InfoMusicTable.GetInstance.g_listBrowserTotalList[i]._sInfoMusic);
							}
						}
					}
					
					List<SInfoMusic> listResult = new List<SInfoMusic>();
					LobbyScene.TitleCompare TitleDesc = new LobbyScene.TitleCompare();
					listFreeMusic.Sort(TitleDesc);
					foreach(SInfoMusic item in listFreeMusic)
					{	
						listResult.Add( item );
					}
					
					LobbyScene.TitleCompare TitleDesc1 = new LobbyScene.TitleCompare();
					listBuyMusic.Sort(TitleDesc1);
					foreach(SInfoMusic item in listBuyMusic)
					{
						listResult.Add( item );
					}
					
					SortMusicList( listResult );
				}
				break;
				
			}
		}
	}
	
	public void Draw_MusicList()
	{
		// Rows are treated as 110 units tall. The panel's rise above its default y gives the first
		// visible row, rounded up, then backed off by one. For example, a rise of 250 gives
		// ceil(2.27) = 3, then 2, so rows 2 to 7 are requested.
		int nDrawIndex = (int)Mathf.Ceil((panelMusicList.transform.localPosition.y-IntegrateClass.fMyDefaultScrollPosition)/(110f));
		 
		nDrawIndex = (nDrawIndex < 0)? 0: nDrawIndex;
		
		if(nDrawIndex>0)
			nDrawIndex--;

		int nTotalDrawRange = 5;
		int nMinimumIndex = nDrawIndex;
		int nMaximumIndex = nDrawIndex + nTotalDrawRange;
		
		int i = 0;
		foreach( ThumbImageInfo item in listThumb )
		{
			if(i >= nMinimumIndex && i <= nMaximumIndex && item.bLoad == false)
			{
				item.bLoad = true;
				DownManager.Add(EDownManagerType.TEXTURE2D, INI.ConnectFTPPath+"img/album/"+item.strResourceName+".png", false, this.gameObject, "DOWNLOADED");			
			}
			i++;
		}
	}
	
	void Update ()
	{	
		if(CMain.c_SceneManager)
			CMain.c_SceneManager.AndroidBackButton( EScene.eMainMenuScene );
	}
	
	void OnDisable()
	{
		HidePurchaseMusicPopUp();
	    if(gridMusic)
            ClearGrid(gridMusic);
		// Queued downloads are cleared so their callbacks do not arrive after the rows are gone.
		DownManager.Clear();
	}	
	
	private void DOWNLOADED(CDownManagerItem item)
	{
		foreach( ThumbImageInfo itemTemp in listThumb)
		{
			string strName =  itemTemp.strResourceName + ".png";
			// Every thumbnail sharing this bundle name receives the texture, and each gets its own
			// new material.
			if(item.FileName.Equals( strName ))
			{
				itemTemp.uitextureThumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				itemTemp.uitextureThumb.material.mainTexture = (Texture2D)item.objDownloaded;
			}
		}
	}
	
	public void ClearGrid(UIGrid p_Grid)
	{
		// Clearing the thumbnail list first means downloads that finish later match nothing and
		// never touch destroyed rows.
		listThumb.Clear();
		
		if(p_Grid!=null)			// 클리어시킬 그리드에 대한 검사
		{
            // The loop runs backwards because DestroyImmediate removes the child at once, which
            // shifts the later indices. Immediate destruction empties the grid before new rows are
            // added in the same frame.
            for (int i = p_Grid.transform.childCount - 1; i >= 0; --i)
            {
                Transform obj = p_Grid.transform.GetChild(i);
                if (obj != null)
                {
                    DestroyImmediate(obj.gameObject);
                }
            }
		}
	}
	
	IEnumerator AddGridItem()
	{
		ListLoadingProgress(true);
		if(gridMusic)
            ClearGrid(gridMusic);
				
		int nCount = 0;
		foreach(SInfoMusic im in curInfoMusic)
		{
			GameObject go = Instantiate(goMusic) as GameObject;
			// The running index keeps row names distinct even when the same ID and difficulty
			// repeat.
			go.name = nCount+"MusicList_"+im.iMusicID + "_" + im.Difficulty;
			go.transform.parent = gridMusic.transform;
			go.transform.localScale = Vector3.one;
			
			UIButton buttonPurchase = go.transform.FindChild("ButtonPurchase").GetComponent<UIButton>() as UIButton;
			if(buttonPurchase)
			{
				bool bMySong = false;
				for(int i=0;i<InfoPlayer.g_arrBuyList.Count;i++)
				{
					if(InfoPlayer.g_arrBuyList[i]== im.iMusicID)
					{
						bMySong = true;
						Transform tmPanel = go.transform.FindChild("Background");
						tmPanel.GetComponent<UISlicedSprite>().spriteName = "GUI_MusicList_MyPanel_PNG";
						break;
					}	
				}
				
				Transform MyTrack = go.transform.FindChild ("SpriteMyTrack");
				MyTrack.gameObject.active = bMySong;

				bool isFree = false;
				
				// The purchase button and price are hidden for my-song sort types, owned songs and
				// free-pass songs. The free sprite then stays visible only for songs that are not
				// owned.
				if( IntegrateClass.eSortType == ESortType.MYSONG_ARTIST || IntegrateClass.eSortType == ESortType.MYSONG_DIFFICULTY
				   || IntegrateClass.eSortType == ESortType.MYSONG_MUSICTITLE || bMySong || im.FreePass == 1)
				{
					isFree = true;
				}

				UISprite spriteFree = go.transform.FindChild("SpriteFree").GetComponent<UISprite>() as UISprite;
				if(spriteFree)
				{
					if(isFree)
					{
						buttonPurchase.gameObject.SetActiveRecursively(false);
						((UISlicedSprite)go.transform.FindChild("SlicedSprite_MusicPoint").GetComponent<UISlicedSprite>()).gameObject.active = false;
						((UILabel)go.transform.FindChild("LabelMusicPoint").GetComponent<UILabel>()).gameObject.active = false;
						
						if(bMySong)
						{
							spriteFree.gameObject.SetActiveRecursively(false);
						}
					}
					else
					{
						spriteFree.gameObject.SetActiveRecursively(false);
						// The button carries the song ID in its name.
						buttonPurchase.name = "ButtonPurchase_" + im.iMusicID;
					}
				}
			}
			
			UISprite spriteEventFree = go.transform.FindChild("SpriteEventFree").GetComponent<UISprite>() as UISprite;
			if(spriteEventFree)
				spriteEventFree.gameObject.SetActiveRecursively(false);
			
			im.bLoadImage = false;
			
			UILabel labelMusician = go.transform.FindChild("LabelMusician").GetComponent<UILabel>() as UILabel; 
			if(labelMusician)
			{
				labelMusician.text = im.Musician;
			}
			
			UILabel labelTitle = go.transform.FindChild("LabelTitle").GetComponent<UILabel>() as UILabel; 
			if(labelTitle)
			{
				labelTitle.text = im.Title;
				GameObject goRank = go.transform.FindChild("Rank").gameObject;
				Destroy(goRank);
			}
			
			GameObject texNewIcon = go.transform.FindChild("TextureNewIcon").gameObject;
			if(texNewIcon)
			{
				if(im.New == 1)
				{
					texNewIcon.active = true;
				}
				else
				{
					texNewIcon.active = false;
				}
			}
			
			UITexture texThumbnail = go.transform.FindChild("TextureThumbnail").GetComponent<UITexture>();
			if( texThumbnail )
			{
				ThumbImageInfo InfoThumb = new ThumbImageInfo();
				InfoThumb.uitextureThumb = texThumbnail;
				InfoThumb.strResourceName = im.Bundle;
				listThumb.Add(InfoThumb);
			}
			
			// this is draggable already.
			UIDragPanelContents dragContents = go.GetComponent<UIDragPanelContents>();
			dragContents.draggablePanel = panelMusicList;

			// music point!
			UILabel labelMusicPoint = go.transform.FindChild("LabelMusicPoint").GetComponent<UILabel>() as UILabel;
			if(labelMusicPoint)
			{
				// The row price follows bSale, while the sale tag below follows bSale_NonCom.
				if(im.bSale == true)
				{
					labelMusicPoint.text = im.iSaleMusicPoint.ToString();
				}
				else
				{
					labelMusicPoint.text = im.iMusicPoint.ToString();
				}
			}
			
			GameObject goTopRankName		= go.transform.FindChild("LabelTopRankName").gameObject;
			GameObject goTopRankStamp 		= go.transform.FindChild("SpriteTopRankStamp").gameObject;
			
			goTopRankName.active = false;
			goTopRankStamp.active = false;
			
			// sale sprite
			if(im.bSale_NonCom == false)
			{
				GameObject goSaleTag = go.transform.FindChild("SpriteSaleTag").gameObject;
				goSaleTag.active = false;
			}

			SetDifficulty(go.transform, im.Difficulty);
			SetRecord(go.transform, im.iMusicID);
			
			// incremental count!.
			nCount++;
			// Yielding after every ten rows spreads instantiation over frames, so long lists do
			// not stall a single frame.
			if(nCount%10 == 0)
				yield return 0;
		}

		gridMusic.repositionNow = true;
		
		// The saved scroll position and clip range are restored only after all rows exist.
		// Draw_MusicList then requests thumbnails for the visible rows.
		panelMusicList.transform.localPosition = new Vector3(panelMusicList.transform.localPosition.x, IntegrateClass.fMySelectScrollPosition, panelMusicList.transform.localPosition.z);
		panelMusicList.GetComponent<UIPanel>().clipRange = IntegrateClass.fMySelectScrollClipping;

		ListLoadingProgress(false);
		Draw_MusicList();
	}
	
	public void ListLoadingProgress(bool isEnable)
	{
		goLoadingIcon.active = isEnable;
		
		// Each time the loading icon hides, OnListScrollEnable is broadcast to every GameObject in
		// the scene.
		if(isEnable == false)
		{
			object[] pA_gameObjects = FindObjectsOfType( typeof( GameObject ) );
			
			foreach( GameObject go in pA_gameObjects) 
			{
			    go.SendMessage("OnListScrollEnable",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	private void SetDifficulty(Transform tm, int nDifficulty)
	{
		UIFilledSprite spriteDifficultyFore = tm.FindChild("SpriteDifficultyFore").GetComponent<UIFilledSprite>();
		if(spriteDifficultyFore)
		{
			// Fill is difficulty / 5. Values outside 1 to 5 keep the prefab's fill.
			switch(nDifficulty)
			{
				case 5:
					spriteDifficultyFore.fillAmount = 1.0f;
					break;
				case 4:
					spriteDifficultyFore.fillAmount = 0.8f;
					break;
				case 3:
					spriteDifficultyFore.fillAmount = 0.6f;
					break;
				case 2:
					spriteDifficultyFore.fillAmount = 0.4f;
					break;
				case 1:
					spriteDifficultyFore.fillAmount = 0.2f;
					break;
			}
		}
	}
	
	private void SetRecord(Transform tm, int nID)
	{		
		UISprite grade = tm.FindChild("SpriteStamp").GetComponent<UISprite>();
		UISprite level = tm.FindChild("SpriteMark").GetComponent<UISprite>();
		
		bool isPlayed = false;
		// Every matching play entry is applied. With duplicates, sprite names come from the last
		// one, while any object already hidden stays hidden.
		for(int i=0; i<InfoPlayer.g_arrPlayList.Count; i++)
		{
			SPlayData playData = InfoPlayer.g_arrPlayList[i];
			if(playData.Id == nID)
			{
				isPlayed = true;
				
				if(playData.GradeDifficulty == (int)EGradeDifficulty.EASY)
				{
					level.spriteName = "Icon_Level_Easy";
				}
				else if(playData.GradeDifficulty == (int)EGradeDifficulty.NORMAL)
				{
					level.spriteName = "Icon_Level_Nomal";
				}
				else if(playData.GradeDifficulty == (int)EGradeDifficulty.HARD)
				{
					level.spriteName = "Icon_Level_Hard";
				}
				else
					level.gameObject.active = false;
				
				// Each finish variant collapses to its letter sprite. Values not listed keep the
				// prefab sprite.
				switch(playData.Grade)
				{
					case (int)EGrade.F:	
					case (int)EGrade.NOT_eFINISH:
					case (int)EGrade.LEFT_eFINISH:
					case (int)EGrade.REASON_eFINISH:
						grade.spriteName = "Grade_F";
						break;
					case (int)EGrade.C:	
					case (int)EGrade.NOT_C_FINISH:
					case (int)EGrade.LEFT_C_FINISH:
					case (int)EGrade.REASON_C_FINISH:
					case (int)EGrade.RETURN_C_FINISH:
						grade.spriteName = "Grade_C";
						break;
					case (int)EGrade.B:	
					case (int)EGrade.NOT_B_FINISH:
					case (int)EGrade.LEFT_B_FINISH:
					case (int)EGrade.REASON_B_FINISH:
					case (int)EGrade.RETURN_B_FINISH:
						grade.spriteName = "Grade_B";
						break;
					case (int)EGrade.A:		
					case (int)EGrade.NOT_A_FINISH:
					case (int)EGrade.LEFT_A_FINISH:
					case (int)EGrade.REASON_A_FINISH:
					case (int)EGrade.RETURN_A_FINISH:
						grade.spriteName = "Grade_A";
						break;
					case (int)EGrade.S:		
					case (int)EGrade.NOT_S_FINISH:
					case (int)EGrade.LEFT_S_FINISH:
					case (int)EGrade.REASON_S_FINISH:
					case (int)EGrade.RETURN_S_FINISH:
						grade.spriteName = "Grade_S";
						break;
				}
				
				// Each level hides the underscore variant of the stamps it reaches and the plain
				// variant of the rest. NOTE reaches stamp 0, COMBO stamps 0 and 1, and OVERHIT or
				// higher all three. NOT_SHOW hides all plain variants.
				if(playData.GradeCollection == (int)EGradeCollection.NOT_SHOW)
				{
					tm.FindChild("SpriteStamp0").gameObject.active = false;
					tm.FindChild("SpriteStamp1").gameObject.active = false;
					tm.FindChild("SpriteStamp2").gameObject.active = false;
				}
				else if(playData.GradeCollection == (int)EGradeCollection.NOTE)
				{
					tm.FindChild("SpriteStamp0_").gameObject.active = false;
					tm.FindChild("SpriteStamp1").gameObject.active = false;
					tm.FindChild("SpriteStamp2").gameObject.active = false;
				}
				else if(playData.GradeCollection == (int)EGradeCollection.COMBO)
				{
					tm.FindChild("SpriteStamp0_").gameObject.active = false;
					tm.FindChild("SpriteStamp1_").gameObject.active = false;
					tm.FindChild("SpriteStamp2").gameObject.active = false;
				}
				else if(playData.GradeCollection >= (int)EGradeCollection.OVERHIT)
				{
					tm.FindChild("SpriteStamp0_").gameObject.active = false;
					tm.FindChild("SpriteStamp1_").gameObject.active = false;
					tm.FindChild("SpriteStamp2_").gameObject.active = false;
				}
			}
		}

		// default
		if(isPlayed == false)
		{
			level.gameObject.active = false;
			grade.gameObject.active = false;
			tm.FindChild("SpriteStamp0").gameObject.active = false;
			tm.FindChild("SpriteStamp1").gameObject.active = false;
			tm.FindChild("SpriteStamp2").gameObject.active = false;
		}
	}
	
	public void TestButtonCheckedMySong( ESortType type )
	{
		Color clrNormal = new Color( 0.01f, 0.92f, 1f );
		Color clrBright = new Color( 1f, 0.705f, 0f );
		
		// All labels are reset first, so exactly one is bright for a my-song type and none for any
		// other type.
		goMySong_Difficulty.transform.FindChild("Label").GetComponent<UILabel>().color = clrNormal;
		goMySong_MusicTitle.transform.FindChild("Label").GetComponent<UILabel>().color = clrNormal;
		goMySong_Artist.transform.FindChild("Label").GetComponent<UILabel>().color = clrNormal;
		goMySong_Recently.transform.FindChild("Label").GetComponent<UILabel>().color = clrNormal;
		
		if( type == ESortType.MYSONG_DIFFICULTY )
			goMySong_Difficulty.transform.FindChild("Label").GetComponent<UILabel>().color = clrBright;
		else if( type == ESortType.MYSONG_MUSICTITLE )
			goMySong_MusicTitle.transform.FindChild("Label").GetComponent<UILabel>().color = clrBright;
		else if( type == ESortType.MYSONG_ARTIST )
			goMySong_Artist.transform.FindChild("Label").GetComponent<UILabel>().color = clrBright;
		else if( type == ESortType.MYSONG_RECENTLY )
			goMySong_Recently.transform.FindChild("Label").GetComponent<UILabel>().color = clrBright;
	}
	
	public void SortMusicList2( int nType )
	{
		// Without a chosen sub-button group there is nothing to highlight. This method only
		// recolors labels.
		if(goLobbySubButtons == null)
			return;
		
		Color clrNormal = new Color( 0.01f, 0.92f, 1f );
		Color clrBright = new Color( 1f, 0.705f, 0f );

		int nCount = 0;
		for(nCount=0; nCount < goLobbySubButtons.transform.childCount; ++nCount)
		{
			Transform trSubButtons = goLobbySubButtons.transform.GetChild(nCount);
			if(trSubButtons.name.Contains("SearchButton_"))
			{
				UILabel uiSubLabel = trSubButtons.transform.FindChild("Label").GetComponent<UILabel>() as UILabel;
				if(uiSubLabel)
				{
			 		if( trSubButtons.name == "SearchButton_"+nType)
						uiSubLabel.color = clrBright;
					else
						uiSubLabel.color = clrNormal;
				}
			}
		}	
	}
	
	public void SortMusicListMySong()
	{	
        // This holds a reference to g_listMyBuySong, so the sorts below reorder the shared list in
        // place. The recently-played case replaces it with a new list instead.
        curInfoMusic = InfoMusicTable.GetInstance.g_listMyBuySong;
		
		switch(IntegrateClass.eSortTypeMySongType)
		{
			case ESortType.MYSONG_ARTIST: 
				LobbyScene.ArtistCompare Artistasc = new LobbyScene.ArtistCompare ();
				curInfoMusic.Sort (Artistasc);
				break;
			case ESortType.MYSONG_DIFFICULTY:
				LobbyScene.DifficultyCompare Hardasc = new LobbyScene.DifficultyCompare ();
				curInfoMusic.Sort(Hardasc);
				break;
			case ESortType.MYSONG_MUSICTITLE:
				LobbyScene.TitleCompare Title = new LobbyScene.TitleCompare ();
				curInfoMusic.Sort(Title);
				break;
			case ESortType.MYSONG_RECENTLY:
				curInfoMusic = ReadRecentlyMusic();
				break;
				
		}
		
		// An empty result still rebuilds the grid, which leaves the list cleared behind the
		// message.
		if(curInfoMusic.Count < 1)
		{
			PopupManager.SystemMessage ("보유곡이 없습니다.", 1.5f);
			PopupManager.Play();
		}
		
        StopAllCoroutines();
		StartCoroutine("AddGridItem");
		Draw_MusicList();
	}
	
	public void SortMusicList(List<SInfoMusic> p_listMusic)
	{
		// The list is held by reference and not copied.
		curInfoMusic = p_listMusic;
		
        // Stopping any build still running keeps two coroutines from filling the same grid at
        // once.
        StopAllCoroutines();
		// StartCoroutine runs AddGridItem up to its first yield before returning, so this call
		// already sees the grid cleared and up to ten new rows.
		StartCoroutine("AddGridItem");
		Draw_MusicList();
	}
	
	public void SetButtonNormalActive(bool p_bActive)
	{
		if(goFreepass)
			goFreepass.gameObject.active = p_bActive;
		if(goNewSong)
			goNewSong.gameObject.active = p_bActive;
		if(goRecommend)
			goRecommend.gameObject.active = p_bActive;
		if(goPopular)
			goPopular.gameObject.active = p_bActive;
		if(goMySong)
			goMySong.gameObject.active = p_bActive;
		if(goSearch)
			goSearch.gameObject.active = p_bActive;
		
	}
	
	public void SetButtonMySong(bool p_bActive)
	{
		if(goMySong_Difficulty)
			goMySong_Difficulty.SetActiveRecursively(p_bActive);
		if(goMySong_MusicTitle)
			goMySong_MusicTitle.SetActiveRecursively(p_bActive);
		if(goMySong_Artist)
			goMySong_Artist.gameObject.SetActiveRecursively(p_bActive);
		if(goMySong_Recently)
			goMySong_Recently.gameObject.SetActiveRecursively(p_bActive);	
	}
	
	public void SetButtonMySearch(bool p_bActive)
	{
		if( goLobbySubButtons )
			goLobbySubButtons.SetActiveRecursively(p_bActive);	
	}
	
	public void ShowPurchaseMusicPopUp( int p_ItemId )
	{
		bool bNewMusic = false;
		bool bActive_EventMusic = false;
		
		UITexture texEventMusicArrow = panelPurchaseMusic.gameObject.transform.FindChild("TextureSaleArrow").GetComponent<UITexture>();

		for(int i=0;i<curInfoMusic.Count;i++)
		{
			// Only the first entry with this ID is used. If none matches, the popup opens with the
			// labels left from the previous song.
			if(curInfoMusic[i].iMusicID == p_ItemId)
			{	
				InfoPlayer.g_BribeVel_ProductID = curInfoMusic[i].Product_NonCom;		
				DownManager.Add(EDownManagerType.TEXTURE2D, INI.ConnectFTPPath+"img/album/"+curInfoMusic[i].Bundle+".png", false, this.gameObject, "DOWNLOADED2");
				
				if( curInfoMusic[i].New == 1 )
				{
					bNewMusic = true;
				}
				
				UILabel uiLabelArtst = panelPurchaseMusic.gameObject.transform.FindChild("Label_Artist").GetComponent<UILabel>();
				if( uiLabelArtst )
				{
					uiLabelArtst.text = curInfoMusic[i].Musician;
				}

				UILabel uiLabelItemName = panelPurchaseMusic.gameObject.transform.FindChild("Label_ItemName").GetComponent<UILabel>();
				if( uiLabelItemName )
				{
					uiLabelItemName.text = curInfoMusic[i].Title;
				}
				
				UILabel uiLabelItemPrice = panelPurchaseMusic.gameObject.transform.FindChild("Label_ItemPrice").GetComponent<UILabel>();
				if( uiLabelItemPrice )
				{			
					UILabel uiLabelItemPriceNonSale = panelPurchaseMusic.gameObject.transform.FindChild("Label_ItemPriceNonSale").GetComponent<UILabel>(); 
					// The popup prices come from the _NonCom fields. On sale, the regular price
					// goes into the non-sale label and the sale price into the main label.
					if(curInfoMusic[i].bSale_NonCom==true)	// sale
					{
						bActive_EventMusic = true;
						uiLabelItemPriceNonSale.text = curInfoMusic[i].iMusicPoint_NonCom.ToString();
						uiLabelItemPrice.text = curInfoMusic[i].iSaleMusicPoint_NonCom.ToString();
					}
					else // non sale
					{
						bActive_EventMusic = false;
						uiLabelItemPriceNonSale.text = string.Empty;
						uiLabelItemPrice.text = curInfoMusic[i].iMusicPoint_NonCom.ToString();
					}
				}
				
				break;
			}
		}
		
		// SetActiveRecursively(true) turns on every child, so the new icon and sale arrow must be
		// set after this call.
		panelPurchaseMusic.gameObject.SetActiveRecursively(true);
		
		if(textureNewIcon)
		{
			if(bNewMusic)
			{
				textureNewIcon.gameObject.active = true;
			}
			else
			{
				textureNewIcon.gameObject.active = false;
			}
		}
		
		texEventMusicArrow.gameObject.active = bActive_EventMusic;
	}
	
	public void HidePurchaseMusicPopUp()
	{
		if(panelPurchaseMusic)
			panelPurchaseMusic.gameObject.SetActiveRecursively(false);
	}
	
	private void DOWNLOADED2(CDownManagerItem item)
	{
		Texture_Profile.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		Texture_Profile.material.mainTexture = (Texture2D)item.objDownloaded;
	}
	
	private void SetMusicPoint()
	{
		if(_uiLabelMusicPoint)
		{
			_uiLabelMusicPoint.text = InfoPlayer.g_iMyMusicPoint.ToString();
		}
	}
	
	private void SetStarPoint()
	{
		if(_uiLabelStarPoint)
		{
			_uiLabelStarPoint.text = InfoPlayer.g_iMyStarPoint.ToString();
		}
	}
	
	public void ApplyPurchaseProducts( int p_nProductID )
	{
		for(int i=0;i<curInfoMusic.Count;i++)
		{
			if(curInfoMusic[i].Product_NonCom == p_nProductID)
			{
				// The deduction uses the same sale choice as the popup price. Only the first
				// matching product is applied.
				if(curInfoMusic[i].bSale_NonCom)
				{
					InfoPlayer.g_iMyMusicPoint -= curInfoMusic[i].iSaleMusicPoint_NonCom;
				}
				else
				{
					InfoPlayer.g_iMyMusicPoint -= curInfoMusic[i].iMusicPoint_NonCom;
				}
				
				SetMusicPoint();
				InfoPlayer.SetBuyMusic( curInfoMusic[i].iMusicID );
				
				// Only the first data-table entry with this product ID is marked as bought.
				for(int j=0; j < InfoMusicTable.GetInstance.g_DataList.Count; ++j)
				{
					SInfoMusic data = InfoMusicTable.GetInstance.g_DataList[j];
					if(data != null)
					{
						if(data.Product_NonCom == p_nProductID)
						{
							data.bMusicBuy = true;
							break;
						}
					}
				}
				
				break;
			}
		}

		// The grid is rebuilt so the row shows as owned, and the input block is released. This
		// happens even when no song matches the product.
		SortMusicList(curInfoMusic);
		SetBlock(false);
	}
	
	// of products which has been already completed purchasing.
	public void ApplyAlreadyPurchaseProducts( int p_nProductID )
	{
		for(int i=0;i<curInfoMusic.Count;i++)
		{
			if(curInfoMusic[i].Product_NonCom == p_nProductID)
			{
				InfoPlayer.SetBuyMusic( curInfoMusic[i].iMusicID );
				
				for(int j=0; j < InfoMusicTable.GetInstance.g_DataList.Count; ++j)
				{
					SInfoMusic data = InfoMusicTable.GetInstance.g_DataList[j];
					if(data != null)
					{
						if(data.Product_NonCom == p_nProductID)
						{
							data.bMusicBuy = true;
							break;
						}
					}
				}
				
				break;
			}
		}

		SortMusicList(curInfoMusic);
		SetBlock(false);
	}
	
	public void POPUP_DidShop()
	{	
		// The block is released before leaving the scene.
		POPUP_DidBlock();
		CMain.c_SceneManager.ChangeScene(EScene.eShopScene);
	}
	
	public void SetBlock(bool bActive)
	{
		if(goBlock)
			goBlock.active = bActive;
	}
	public void POPUP_DidBlock()
	{
		if(goBlock)
			goBlock.active = false;
	}
									
	void OnDestroy()
	{
		// Assets left unreferenced by the destroyed rows and downloaded thumbnails are released.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// string.CompareTo compares using the current culture. List.Sort is not stable, so songs with
	/// equal keys may change order between sorts.
	/// </summary>
	public class TitleCompare : IComparer<SInfoMusic>
	{
	    public int Compare(SInfoMusic x, SInfoMusic y)
	    {
	        return x.Title.CompareTo(y.Title);
	    }
	}
	
	public class DifficultyCompare : IComparer<SInfoMusic>
	{
	    public int Compare(SInfoMusic x, SInfoMusic y)
	    {
	        return x.Difficulty.CompareTo(y.Difficulty);
	    }
	}
	
	public class ArtistCompare : IComparer<SInfoMusic>
	{
	    public int Compare(SInfoMusic x, SInfoMusic y)
	    {
	        return x.Musician.CompareTo(y.Musician);
	    }
	}
}
