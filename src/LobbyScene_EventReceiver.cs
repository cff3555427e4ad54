/*
 * Turns press and click events on lobby UI objects into lobby actions, choosing the action from
 * this GameObject's name, so one script on many buttons and list rows acts differently by name.
 * Clicks can start a music purchase, open a song, change scene, or re-sort the music list. It
 * records the choice, sort mode and list scroll state in static fields of IntegrateClass. It then
 * hands the result to the LobbyScene component found at Start, which every handler except OnPress
 * checks for null first.
 */
using UnityEngine;
using System.Collections;

public class LobbyScene_EventReceiver : MonoBehaviour
{

	LobbyScene _lobbyScene;

	/// <summary>
	/// Orders songs by Title with string.CompareTo, so order follows the current culture's string
	/// comparison, not raw character codes.
	/// </summary>
	public class TitleCompare : System.Collections.Generic.IComparer<SInfoMusic>
	{
		public int Compare(SInfoMusic x, SInfoMusic y)
		{
			return (x.Title.CompareTo(y.Title));
		}
	};

	// Use this for initialization
	void Start()
	{
		// If no object named "LobbyScene" exists, _lobbyScene stays null and OnClick returns at
		// once for every button.
		GameObject  lobbyScene = GameObject.Find("LobbyScene");

		if (lobbyScene)
		{
			_lobbyScene = lobbyScene.GetComponent<LobbyScene>();
		}
	}

	/// <summary>
	/// p_bool is true on press and false on release. Pressing a list row or the foreground cancels
	/// any pending Draw_MusicList call on the lobby. Releasing schedules one a second later, so a
	/// drag that keeps pressing and releasing only redraws after a full second without a new press.
	/// </summary>
	void OnPress(bool p_bool)
	{
		if (name.Contains("MusicList") || name == "Foreground") // 음악 리스트 위에서 눌렀다임 드래그할 기회
		{
			_lobbyScene.SetButtonMySong(false);
			_lobbyScene.SetButtonMySearch(false);
			if (p_bool)
				_lobbyScene.CancelInvoke("Draw_MusicList");
			else
				_lobbyScene.Invoke("Draw_MusicList", 1.0f);
		}
	}
	
	/// <summary>
	/// Shows the big click graphic one unit along z from this object and plays the big click sound.
	/// </summary>
	void ClickEffectBig()
	{
		CMain.c_SceneManager.Show_ClickEffectBig(new Vector3(transform.position.x, transform.position.y, transform.position.z - 1.0f));
		CMain.c_SceneManager.PlayEffectSound("ButtonClickBig");
	}

	void ClickEffectWithGraphic()
	{
		CMain.c_SceneManager.Show_ClickEffect(new Vector3(transform.position.x, transform.position.y, transform.position.z - 1.0f));
		CMain.c_SceneManager.PlayEffectSound("ButtonClick");
	}

	/// <summary>
	/// Sound only, with no graphic, used by the sort and search buttons.
	/// </summary>
	void ClickEffect()
	{
		CMain.c_SceneManager.PlayEffectSound("ButtonClick");
	}

	/// <summary>
	/// Branches are picked by name substring or exact match. The purchase chain and the second
	/// chain both run, so "Button_RealPurchase" first checks points in the first chain and then
	/// also hides the purchase popup in the second.
	/// </summary>
	void OnClick()
	{
		if (_lobbyScene == null) return;

		if (name.Contains("ButtonPurchase"))
		{
			ClickEffect();

			// Names look like "ButtonPurchase_7", giving index 7. Convert.ToInt16 throws on a
			// missing, non-numeric or out-of-range (beyond -32768..32767) segment.
			string[] arrays = name.Split('_');
			int iIndex = System.Convert.ToInt16(arrays[1]);

			// Saves the list panel's current offset and clip range in shared static state before
			// the popup opens.
			IntegrateClass.fMySelectScrollPosition = _lobbyScene.panelMusicList.transform.localPosition.y;
			IntegrateClass.fMySelectScrollClipping = _lobbyScene.panelMusicList.GetComponent<UIPanel>().clipRange;
			_lobbyScene.ShowPurchaseMusicPopUp(iIndex);
		}
		else if (name.Contains("Button_RealPurchase"))
		{
			// Blocks input before the point check. The shortage popup's two buttons then send
			// POPUP_DidShop or POPUP_DidBlock to the lobby object.
			_lobbyScene.SetBlock(true);

			bool bPointEnough = false;

			// Uses only the first table entry whose Product_NonCom matches the pending product id,
			// then breaks. If none match, bPointEnough stays false and the shortage popup is
			// shown.
			for (int i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; i++)
			{
				if (InfoPlayer.g_BribeVel_ProductID == InfoMusicTable.GetInstance.g_DataList[i].Product_NonCom)
				{
					// A balance of zero or less never qualifies, even for a free price. Otherwise
					// the sale price applies when bSale_NonCom is set. For example, 300 points
					// covers a sale price of 200 but not a regular price of 500.
					if (InfoPlayer.g_iMyMusicPoint > 0 )
					{
						if (InfoMusicTable.GetInstance.g_DataList[i].bSale_NonCom)
						{
							if (InfoPlayer.g_iMyMusicPoint >= InfoMusicTable.GetInstance.g_DataList[i].iSaleMusicPoint_NonCom)
							{
								bPointEnough = true;
							}
						}
						else
						{
							if (InfoPlayer.g_iMyMusicPoint >= InfoMusicTable.GetInstance.g_DataList[i].iMusicPoint_NonCom)
							{
								bPointEnough = true;

							}
						}
					}

					break;
				}
			}

			

			
			// The purchase request passes product id, account id, quantity 1 and a SHA of the
			// player's PPID joined with INI.HashKey.
			if (bPointEnough )
			{
				// 구매 요청
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_purchaseProductsSingleId(InfoPlayer.g_BribeVel_ProductID, InfoPlayer.g_iMusicCoinAccountID, (int) 1,  DownManager.SHA(InfoPlayer.g_PPID  + INI.HashKey));
			}
			else
			{
				PopupManager.Add(EPopupManagerSkinType.NORMAL, 
					new CPopupManagerContent("뮤직 구매",	"뮤직 코인이 부족합니다.\n뮤직 코인 구매창으로 이동합니다."), 
					new CPopupManagerButton("확인", _lobbyScene.gameObject, "POPUP_DidShop"),
					new CPopupManagerButton("닫기", _lobbyScene.gameObject, "POPUP_DidBlock"));
				
				PopupManager.Play();
			}
		}

		if (name.Contains("MusicList"))
		{
			ClickEffectBig();

			// Row names look like "MusicList_12_3": segment 1 becomes the selected music id (12)
			// and segment 2 the normal difficulty (3).
			string[]	arrays				= name.Split('_');
			
			IntegrateClass.fMySelectScrollPosition = _lobbyScene.panelMusicList.transform.localPosition.y;
			IntegrateClass.fMySelectScrollClipping = _lobbyScene.panelMusicList.GetComponent<UIPanel>().clipRange;
			
			IntegrateClass.iMySelectMusicID		= System.Convert.ToInt16(arrays[1]);
			IntegrateClass.iMySelectMusic_NormalDifficulty		= System.Convert.ToInt16(arrays[2]);

			// Both flags must equal 1 for the data-charge warning to appear. "Yes" then calls
			// POPUP_MusicDownload on this object, and "No" has no target. Otherwise the scene
			// changes at once.
			if (Utility.CanUseNetWork() == 1 && INI.UseDataNetwork == 1)
			{
				PopupManager.Add(EPopupManagerSkinType.NORMAL,
						new CPopupManagerContent("뮤직 다운로드 알림", 
												 "3G/4G 이용시 정액제 및 무료 서비스가 아닌 경우 데이터 요금이 발생할 수도 있습니다.\n계속 진행하시겠습니까?"),		
						new CPopupManagerButton("예", gameObject, "POPUP_MusicDownload"),
						new CPopupManagerButton("아니요"));

				PopupManager.Play();
			}
			else
			{
				POPUP_MusicDownload();
			}

			
		}
		// 뒤로가기	
		else if (name == "ButtonBack")
		{	
			ClickEffectWithGraphic();
			CMain.c_SceneManager.ChangeScene(EScene.eMainMenuScene);
		}
		// 상점 
		else if (name == "ButtonCart")
		{
			ClickEffectWithGraphic();
			CMain.c_SceneManager.ChangeScene(EScene.eShopScene);
		}
		else if (name == "Button_CancelPurchase")
		{
			ClickEffectWithGraphic();
			_lobbyScene.HidePurchaseMusicPopUp();
		}
		else if (name == "Button_RealPurchase")
		{
			ClickEffectWithGraphic();	
			_lobbyScene.HidePurchaseMusicPopUp();
		}
		else if (_lobbyScene)
		{
			_lobbyScene.SetButtonMySong(false);

			if (!name.Contains("SearchButton_"))
			{
				_lobbyScene.SetButtonMySearch(false);
			}

			if (name.Contains("SearchButton_"))
			{
				ClickEffect();
				
				// "SearchButton_5" gives browser id 5. A negative id skips the rest of the branch.
				string[] arrays				= name.Split('_');
				int		 iSortTypeIndex		= System.Convert.ToInt16(arrays[1]);
				

				if (iSortTypeIndex > -1)
				{
					IntegrateClass.eSortType = ESortType.SEARCH_BROWSER;
					
					// Any category change resets the scroll offset and clip range to the defaults,
					// so the new list starts from the top.
					IntegrateClass.fMySelectScrollPosition	= IntegrateClass.fMyDefaultScrollPosition;
					IntegrateClass.fMySelectScrollClipping	= IntegrateClass.fMyDefaultScrollClipping;

					_lobbyScene.SetButtonCheckedSearch(iSortTypeIndex);

					// Stores the nBaseID of the first browser entry whose nBrowserID matches. If
					// none matches, eSortTypeSearchIndex keeps its previous value.
					for (int i = 0; i < InfoMusicTable.GetInstance.g_listBrowserInfo.Count; i ++)
					{
						if (iSortTypeIndex == InfoMusicTable.GetInstance.g_listBrowserInfo[i].nBrowserID)
						{
							IntegrateClass.eSortTypeSearchIndex = InfoMusicTable.GetInstance.g_listBrowserInfo[i].nBaseID;
							break;
						}
					}

					// 무료패스 + 제목순
					System.Collections.Generic.List<SInfoMusic> pSortMusicFreePass = new System.Collections.Generic.List<SInfoMusic>();	// 무료패스

					System.Collections.Generic.List<SInfoMusic> pSortMusicNoneFreePass = new System.Collections.Generic.List<SInfoMusic>();	// 일반곡

					// Splits this browser's songs into FreePass == 1 and all others. Each group is
					// sorted by title and then joined with free-pass songs first. For example,
					// free "B", "C" and normal "A" yield B, C, A. List.Sort is not stable, so the
					// order of equal titles is not fixed.
					for (int i = 0; i < InfoMusicTable.GetInstance.g_listBrowserTotalList.Count; i++)
					{
						if (iSortTypeIndex == InfoMusicTable.GetInstance.g_listBrowserTotalList[i].iBrowserID)
						{
							if (InfoMusicTable.GetInstance.g_listBrowserTotalList[i]._sInfoMusic.FreePass == 1)
							{
								pSortMusicFreePass.Add(InfoMusicTable.GetInstance.g_listBrowserTotalList[i]._sInfoMusic);
							}
							else
							{
								pSortMusicNoneFreePass.Add(InfoMusicTable.GetInstance.g_listBrowserTotalList[i]._sInfoMusic);
							}
						}
					}

					System.Collections.Generic.List<SInfoMusic> pCompleteList = new System.Collections.Generic.List<SInfoMusic>();

					TitleCompare titleCompare1 = new TitleCompare();
					pSortMusicFreePass.Sort(titleCompare1);

					foreach (SInfoMusic sMusic in pSortMusicFreePass)
					{
						pCompleteList.Add(sMusic);
					}

					TitleCompare titleCompare2 = new TitleCompare();
					pSortMusicNoneFreePass.Sort(titleCompare2);

					foreach (SInfoMusic sMusic in pSortMusicNoneFreePass)
					{
						pCompleteList.Add(sMusic);
					}

					_lobbyScene.SortMusicList(pCompleteList);
				}
			}
			// 리스트 정렬 바뀜
			else if (name == "ButtonFreepass")
			{
				ClickEffect();

				// Each fixed-list category clears the MySong and search sub-modes and hands a
				// prebuilt table list to SortMusicList unchanged.
				IntegrateClass.eSortTypeMySongType = ESortType.NONE;
				IntegrateClass.eSortTypeSearch = ESortType.NONE;
				IntegrateClass.eSortType = ESortType.FREEPASS;
				IntegrateClass.fMySelectScrollPosition	= IntegrateClass.fMyDefaultScrollPosition;
				IntegrateClass.fMySelectScrollClipping	= IntegrateClass.fMyDefaultScrollClipping;

				_lobbyScene.SortMusicList(InfoMusicTable.GetInstance.g_listFreePass);
			}
			else if (name == "ButtonNewSong")
			{
				ClickEffect();

				IntegrateClass.eSortTypeMySongType		= ESortType.NONE;
				IntegrateClass.eSortTypeSearch			= ESortType.NONE;
				IntegrateClass.eSortType				= ESortType.NEWSONG;
				IntegrateClass.fMySelectScrollPosition	= IntegrateClass.fMyDefaultScrollPosition;
				IntegrateClass.fMySelectScrollClipping	= IntegrateClass.fMyDefaultScrollClipping;

				_lobbyScene.SortMusicList(InfoMusicTable.GetInstance.g_listNewSong);
			}
			else if (name == "ButtonRecommend")
			{
				ClickEffect();

				IntegrateClass.eSortTypeMySongType		= ESortType.NONE;
				IntegrateClass.eSortTypeSearch			= ESortType.NONE;
				IntegrateClass.eSortType				= ESortType.RECOMMEND;
				IntegrateClass.fMySelectScrollPosition	= IntegrateClass.fMyDefaultScrollPosition;
				IntegrateClass.fMySelectScrollClipping	= IntegrateClass.fMyDefaultScrollClipping;
			
				_lobbyScene.SortMusicList(InfoMusicTable.GetInstance.g_listRecommend);
			}
			else if (name == "ButtonPopular")
			{
				ClickEffect();

				IntegrateClass.eSortTypeMySongType		= ESortType.NONE;	
				IntegrateClass.eSortTypeSearch			= ESortType.NONE;
				IntegrateClass.eSortType				= ESortType.POPULARITY;
				IntegrateClass.fMySelectScrollPosition	= IntegrateClass.fMyDefaultScrollPosition;
				IntegrateClass.fMySelectScrollClipping	= IntegrateClass.fMyDefaultScrollClipping;
			
				_lobbyScene.SortMusicList(InfoMusicTable.GetInstance.g_listPopularity);
			}
			else if (name == "ButtonMySong")
			{
				ClickEffect();

				_lobbyScene.SetButtonMySong(true);

				IntegrateClass.eSortTypeSearch = ESortType.NONE;
				IntegrateClass.fMySelectScrollPosition	= IntegrateClass.fMyDefaultScrollPosition;
				IntegrateClass.fMySelectScrollClipping	= IntegrateClass.fMyDefaultScrollClipping;

				// Re-sorts only when entering MySong mode. A repeat click keeps the current
				// sub-sort and order, and the first entry defaults to sorting by difficulty.
				if (IntegrateClass.eSortType != ESortType.MYSONG)
				{
					IntegrateClass.eSortType = ESortType.MYSONG;
					IntegrateClass.eSortTypeMySongType = ESortType.MYSONG_DIFFICULTY;
					
					_lobbyScene.SetButtonCheckedMySong(IntegrateClass.eSortTypeMySongType);
					
					_lobbyScene.SortMusicListMySong();
				}

			}
			else if (name == "Button_Difficulty")
			{
				// Unlike ButtonMySong, each MySong sub-sort button always sets the mode and
				// re-sorts, even when already selected.
				ClickEffect();
				_lobbyScene.SetButtonMySong(true);
				
				IntegrateClass.eSortType = ESortType.MYSONG;
				IntegrateClass.eSortTypeMySongType = ESortType.MYSONG_DIFFICULTY;


				_lobbyScene.SetButtonCheckedMySong(IntegrateClass.eSortTypeMySongType);
				
				IntegrateClass.fMySelectScrollPosition	= IntegrateClass.fMyDefaultScrollPosition;
				IntegrateClass.fMySelectScrollClipping	= IntegrateClass.fMyDefaultScrollClipping;
				
				_lobbyScene.SortMusicListMySong();
			}
			else if (name == "Button_MusicTitle")
			{
				ClickEffect();
				_lobbyScene.SetButtonMySong(true);

				
				IntegrateClass.eSortType = ESortType.MYSONG;
				IntegrateClass.eSortTypeMySongType = ESortType.MYSONG_MUSICTITLE;
				
				_lobbyScene.SetButtonCheckedMySong(IntegrateClass.eSortTypeMySongType);
				
				IntegrateClass.fMySelectScrollPosition	= IntegrateClass.fMyDefaultScrollPosition;
				IntegrateClass.fMySelectScrollClipping	= IntegrateClass.fMyDefaultScrollClipping;
				
				_lobbyScene.SortMusicListMySong();
			}
			else if (name == "Button_Artist")
			{
				ClickEffect();
				_lobbyScene.SetButtonMySong(true);

				
				IntegrateClass.eSortType = ESortType.MYSONG;
				IntegrateClass.eSortTypeMySongType = ESortType.MYSONG_ARTIST;
				
				_lobbyScene.SetButtonCheckedMySong(IntegrateClass.eSortTypeMySongType);
				
				IntegrateClass.fMySelectScrollPosition	= IntegrateClass.fMyDefaultScrollPosition;
				IntegrateClass.fMySelectScrollClipping	= IntegrateClass.fMyDefaultScrollClipping;
				
				_lobbyScene.SortMusicListMySong();
			}
			else if (name == "Button_Recently")
			{
				
				ClickEffect();

				_lobbyScene.SetButtonMySong(true);
				
				IntegrateClass.eSortType = ESortType.MYSONG;
				IntegrateClass.eSortTypeMySongType = ESortType.MYSONG_RECENTLY;
				
				_lobbyScene.SetButtonCheckedMySong(IntegrateClass.eSortTypeMySongType);
				
				IntegrateClass.fMySelectScrollPosition	= IntegrateClass.fMyDefaultScrollPosition;
				IntegrateClass.fMySelectScrollClipping	= IntegrateClass.fMyDefaultScrollClipping;
				
				_lobbyScene.SortMusicListMySong();
			}
			else if (name == "ButtonSearch")
			{
				ClickEffect();
				// Opening search leaves eSortType unchanged if it is already SEARCH_BROWSER, so
				// the current category stays.
				IntegrateClass.eSortTypeMySongType = ESortType.NONE;

				_lobbyScene.SetButtonMySearch(true);

				IntegrateClass.fMySelectScrollPosition	= IntegrateClass.fMyDefaultScrollPosition;
				IntegrateClass.fMySelectScrollClipping	= IntegrateClass.fMyDefaultScrollClipping;
				
				if (IntegrateClass.eSortType != ESortType.SEARCH_BROWSER)
				{
					IntegrateClass.eSortType = ESortType.SEARCH_BROWSER;
					
					// Here eSortTypeSearchIndex is used as a position in g_listBrowserInfo,
					// starting from the first entry. An empty browser list throws on the index.
					// The SearchButton branch stores nBaseID into the same field instead.
					IntegrateClass.eSortTypeSearchIndex		= 0;
					int iBrowserID = InfoMusicTable.GetInstance.g_listBrowserInfo[IntegrateClass.eSortTypeSearchIndex].nBrowserID;
					
					_lobbyScene.SetButtonCheckedSearch(iBrowserID);

					// 무료패스 + 제목순
					System.Collections.Generic.List<SInfoMusic> pSortMusicFreePass = new System.Collections.Generic.List<SInfoMusic>();	// 무료패스

					System.Collections.Generic.List<SInfoMusic> pSortMusicNoneFreePass = new System.Collections.Generic.List<SInfoMusic>();	// 일반곡

					// Same free-pass-first, title-ordered build as the category branch, for the
					// first browser's id.
					for (int i = 0; i < InfoMusicTable.GetInstance.g_listBrowserTotalList.Count; i++)
					{
						if (iBrowserID == InfoMusicTable.GetInstance.g_listBrowserTotalList[i].iBrowserID)
						{
							if (InfoMusicTable.GetInstance.g_listBrowserTotalList[i]._sInfoMusic.FreePass == 1)
							{
								pSortMusicFreePass.Add(InfoMusicTable.GetInstance.g_listBrowserTotalList[i]._sInfoMusic);
							}
							else
							{
								pSortMusicNoneFreePass.Add(InfoMusicTable.GetInstance.g_listBrowserTotalList[i]._sInfoMusic);
							}
						}
					}

					System.Collections.Generic.List<SInfoMusic> pCompleteList = new System.Collections.Generic.List<SInfoMusic>();

					TitleCompare titleCompare1 = new TitleCompare();
					pSortMusicFreePass.Sort(titleCompare1);

					foreach (SInfoMusic sMusic in pSortMusicFreePass)
					{
						pCompleteList.Add(sMusic);
					}

					TitleCompare titleCompare2 = new TitleCompare();
					pSortMusicNoneFreePass.Sort(titleCompare2);

					foreach (SInfoMusic sMusic in pSortMusicNoneFreePass)
					{
						pCompleteList.Add(sMusic);
					}

					_lobbyScene.SortMusicList(pCompleteList);

				}
			}
		}
	}


	/// <summary>
	/// Called directly or by the data-warning popup's "Yes" button. It relies on the music id and
	/// difficulty already being stored in IntegrateClass by the row click.
	/// </summary>
	void POPUP_MusicDownload()
	{
		CMain.c_SceneManager.ChangeScene(EScene.eGameWaitScene);
	}

}
