/*
 * Runs the in-game shop screen, which has three tabs: music-coin packages, star-point packages
 * bought with music coins, and a scrollable list of songs for sale. Awake picks the opening tab
 * from INI. Each Show_ method hides the other panels and fills its own from the InfoPlayer and
 * InfoMusicTable lists. A coroutine builds the song rows and records each thumbnail in listThumb,
 * and DownManager then fetches thumbnails only for rows near the current scroll position. Buy
 * flows keep the chosen index in nSelectBuyItemIndex, confirm through PopupManager, call the
 * purchase manager, and settle balances in ApplyPurchaseProducts, while goBlock and the loading
 * icon cover the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopScene : MonoBehaviour
{
	public UICheckbox checkBoxMainMenuCoin;
	public UICheckbox checkBoxMainMenuMusic;
	public UICheckbox checkBoxMainMenuShop;
	public UICheckbox checkBoxMainMenuPoint;
	public UIScrollBar scrollMusic;
	public UITexture textureNewIcon;
	public UITexture Texture_Profile;
	public UIGrid gridMusic;
	/// <summary>
	/// Row prefab loaded in Awake; Draw_MusicList instantiates one copy per song that is listed.
	/// </summary>
	private GameObject goMusicItem;
	public GameObject goScrollBar;
	public UIPanel panelPoint;
	public UIPanel panelCoin;
	public UIDraggablePanel panelMusic;
	public UIPanel panelPurchaseMusic;
	/// <summary>
	/// One entry per song row that has a thumbnail, in row order, so a position in this list is a
	/// row index for Draw_MusicListThumbnail; bLoad marks entries whose download was already
	/// requested.
	/// </summary>
	private List<ThumbImageInfo> listThumb = new List<ThumbImageInfo>();
	/// <summary>
	/// Index into the coin or star-point product list picked by the last ShowCoinPopup or
	/// ShowPointPopup; the confirm handlers and PHPDidStarPoint read it later.
	/// </summary>
	private int nSelectBuyItemIndex;
	public UILabel _uiLabelMusicPoint;
	public UILabel _uiLabelStarPoint;
	/// <summary>
	/// Slot i shows entry i of g_BribeVelInAppList; a null slot is skipped.
	/// </summary>
	public GameObject[] _goMusicCoin = new GameObject[4];
	public GameObject[] _goStarPoint = new GameObject[4];
	/// <summary>
	/// Overwritten in Awake with the panel's starting Y, so it acts as the zero point for measuring
	/// how far the song list has scrolled.
	/// </summary>
	public float fPanelMusicDefaultPositionY;
	public GameObject goBlock;
	public GameObject goLoadingIcon;
	

	private void Awake()
	{
		goLoadingIcon.active = false;
		// Captured before any tab is shown, so the value is the unscrolled position.
		fPanelMusicDefaultPositionY = panelMusic.transform.localPosition.y;
		goScrollBar.AddComponent<ShopScene_EventReceiver>();
		goMusicItem = (Resources.Load("NGUI/ItemShopMusic") as GameObject);
		// 0 opens the coin tab, 1 the song tab, 3 the star-point tab; any other value opens no
		// panel.
		switch (INI.nDefaultMenuShopPage)
		{
		case 0:
			Show_CoinPanel ();
			break;
		case 1:
			Show_MusicPanel ();
			break;
		case 3:
			Show_PointPanel ();
			break;
		}
		// Reset so the next visit opens on the coin tab unless a caller sets the page again.
		INI.nDefaultMenuShopPage = 0;
	}

	private void Start()
	{
		// Falls back to finding the scene object named "SceneManager" when no manager was
		// registered, which Update and Back need.
		if (null == CMain.c_SceneManager)
		{
			CMain.c_SceneManager = GameObject.Find ("SceneManager").GetComponent<SceneManager> ();
		}
		SetMusicPoint ();
		SetStarPoint ();
	}

	private void Update()
	{
		if (null != CMain.c_SceneManager)
		{
			// Escape is ignored while a popup is showing, so the key does not leave the shop
			// behind an open dialog.
			if (PopupManager.IsShowNow)
			{
				return;
			}
			if (Input.GetKeyUp (KeyCode.Escape)) {
				CMain.c_SceneManager.PlayEffectSound ("ButtonClick");
				if (CMain.g_CurScene == EScene.eShopScene)
					Back ();
			}
		}
	}

	/// <summary>
	/// Chooses where to return from g_OldScene: the main menu when the old scene equals the current
	/// one or is the start or main menu, the lobby when it is the game scene, and the old scene
	/// itself otherwise.
	/// </summary>
	public void Back()
	{
		if (CMain.g_OldScene == CMain.g_CurScene)
		{
			CMain.c_SceneManager.ChangeScene(EScene.eMainMenuScene);
		}
		else if (CMain.g_OldScene == EScene.eStart || CMain.g_OldScene == EScene.eMainMenuScene)
		{
			CMain.c_SceneManager.ChangeScene(EScene.eMainMenuScene);
		}
		else if (CMain.g_OldScene == EScene.eGameScene)
		{
			CMain.c_SceneManager.ChangeScene(EScene.eLobbyScene);
		}
		else
		{
			CMain.c_SceneManager.ChangeScene(CMain.g_OldScene);
		}
	}

	private void OnDisable()
	{
		// Clearing the rows here means Show_MusicPanel finds an empty grid on the next visit and
		// rebuilds the list.
		listThumb.Clear ();
		if (gridMusic)
		{
			ClearGrid(gridMusic);
		}
	}

	/// <summary>
	/// Download callback named in Draw_MusicListThumbnail; it matches the downloaded file name
	/// against each entry's resource name plus ".png", so every row sharing that name gets the
	/// texture, each on a new hard-clip material.
	/// </summary>
	private void DOWNLOADED(CDownManagerItem item)
	{
		foreach (ThumbImageInfo info in listThumb)
		{
			string strResultImage = info.strResourceName + ".png";
			if (item.FileName.Equals (strResultImage))
			{
				info.uitextureThumb.material = new Material (Shader.Find ("Unlit/Transparent Colored (HardClip)"));
				info.uitextureThumb.material.mainTexture = (Texture2D)item.objDownloaded;
			}
		}
	}

	/// <summary>
	/// Fills each coin slot from the product at the same index: cash amount, bonus points and the
	/// formatted standard price, plus a percent-off tag when on_sale is "Y".
	/// </summary>
	public void Draw_CoinPanel()
	{
		for (int i=0; i<InfoPlayer.g_BribeVelInAppList.Count; i++)
		{
			SInfoInApp inApp = InfoPlayer.g_BribeVelInAppList[i];
			if (_goMusicCoin[i] != null)
			{
				GameObject goSale = _goMusicCoin[i].transform.FindChild("SlicedSprite_PointCardTag").gameObject;
				if (goSale)
				{
					UILabel lbSale = _goMusicCoin[i].transform.FindChild("Label_Sale").GetComponent<UILabel>();
					if (inApp.on_sale.Equals("Y"))
					{
						if (null != lbSale)
						{
							// Percent off is (standard - sale) / standard * 100, truncated to an
							// int.
							int nSalePercent = (int)(((inApp.std_price_org - inApp.sale_price_org) / inApp.std_price_org) * 100);
							lbSale.text = nSalePercent + "% OFF";
						}
						goSale.active = true;
					}
					else
					{
						if (null != lbSale)
						{
							lbSale.text = string.Empty;
						}
						goSale.active = false;
					}
				}

				UILabel lb = _goMusicCoin[i].transform.FindChild("Label_0").GetComponent<UILabel>();
				if (null != lb)
				{
					lb.text = inApp.cash.ToString();
				}

				lb = _goMusicCoin[i].transform.FindChild("Label_1").GetComponent<UILabel>();
				if (null != lb)
				{
					lb.text = "+ " + inApp.point.ToString();
				}

				lb = _goMusicCoin[i].transform.FindChild("Label_2").GetComponent<UILabel>();
				if (null != lb)
				{
					lb.text = string.Format(" {0:#,##0}", inApp.std_price_org) + "원";
				}
			}
		}
	}

	/// <summary>
	/// Returns whether the coin tab was already checked before this call.
	/// </summary>
	public bool Show_CoinPanel()
	{
		bool bResult = checkBoxMainMenuCoin.isChecked;

		checkBoxMainMenuCoin.isChecked = true;
		panelMusic.gameObject.SetActiveRecursively(false);
		panelPoint.gameObject.SetActiveRecursively(false);
		scrollMusic.gameObject.SetActiveRecursively(false);
		panelCoin.gameObject.SetActiveRecursively(true);

		Draw_CoinPanel();

		return bResult;
	}

	/// <summary>
	/// Star-point slots show the last word of the product name, a fixed "+ 0" bonus and the regular
	/// music-coin price even while a sale is on.
	/// </summary>
	public void Draw_PointPanel()
	{
		for (int i = 0; i < InfoPlayer.g_StartPointInAppList.Count; i++)
		{
			SPPProduct item = InfoPlayer.g_StartPointInAppList[i];
			if (_goStarPoint[i] != null)
			{
				GameObject goSale = _goStarPoint[i].transform.FindChild("SlicedSprite_PointCardTag").gameObject;
				if (goSale)
				{
					UILabel lbSale = _goStarPoint[i].transform.FindChild("Label_Sale").GetComponent<UILabel>();
					if (item.bSale)
					{
						if (null != lbSale)
						{
							// The float cast keeps the division from truncating: a price of 100 on
							// sale for 70 gives 30 / 100 = 0.3, times 100 gives "30% OFF".
							int nSalePercent = (int)(((float)(item.iMusicPoint - item.iSaleMusicPoint) / item.iMusicPoint) * 100f);
							lbSale.text = nSalePercent + "% OFF";
						}
						goSale.active = true;
					}
					else
					{
						goSale.active = false;
						if (null != lbSale)
						{
							lbSale.text = string.Empty;
						}
					}
				}

				UILabel lb = _goStarPoint[i].transform.FindChild("Label_0").GetComponent<UILabel>();
				if (null != lb)
				{
					// The star count is taken as the last space-separated word of the product
					// name; ShowPointPopup, ApplyPurchaseProducts and PHPDidStarPoint read it the
					// same way.
					string[] strSplit = item.sProduct_name.Split(' ');
					if (strSplit.Length > 0)
					{
						lb.text = strSplit[strSplit.Length - 1];
					}
					else
					{
						lb.text = string.Empty;
					}
				}

				lb = _goStarPoint[i].transform.FindChild("Label_1").GetComponent<UILabel>();
				if (null != lb)
				{
					lb.text = "+ 0";
				}

				lb = _goStarPoint[i].transform.FindChild("Label_2").GetComponent<UILabel>();
				if (null != lb)
				{
					lb.text = item.iMusicPoint.ToString();
				}
			}
		}
	}

	public void Show_PointPanel()
	{
		checkBoxMainMenuPoint.isChecked = true;
		panelMusic.gameObject.SetActiveRecursively(false);
		panelCoin.gameObject.SetActiveRecursively(false);
		scrollMusic.gameObject.SetActiveRecursively(false);
		panelPoint.gameObject.SetActiveRecursively(true);

		Draw_PointPanel();
	}

	/// <summary>
	/// StartCoroutine runs Draw_MusicList up to its first yield, so the thumbnail and sale passes
	/// below see only the rows created by then; the coroutine requests the rest of the thumbnails
	/// itself when it ends.
	/// </summary>
	public void Show_MusicPanel()
	{
		checkBoxMainMenuMusic.isChecked = true;
		panelCoin.gameObject.SetActiveRecursively(false);
		panelPoint.gameObject.SetActiveRecursively(false);
		panelMusic.gameObject.SetActiveRecursively(true);
		scrollMusic.gameObject.SetActiveRecursively(true);
		// The list is built only when the grid is empty, which is the case on the first visit and
		// after OnDisable clears it.
		if (gridMusic.transform.childCount <= 0)
		{
			StopAllCoroutines ();
			StartCoroutine ("Draw_MusicList");
		}
		Draw_MusicListThumbnail ();
		ReDrawMusicList ();
	}
	/// <summary>
	/// Requests thumbnails for a window of six rows around the scroll position; for example, an
	/// offset of 330 gives ceil(330/110) = 3, stepped back to 2, so rows 2 through 7 are requested.
	/// </summary>
	public void Draw_MusicListThumbnail()
	{
		int nStart = (int)Mathf.Ceil((panelMusic.transform.localPosition.y - fPanelMusicDefaultPositionY)/110);
		// Offsets at or above the default position clamp to 0, giving rows 0 through 5.
		nStart = (nStart < 0) ? 0 : nStart;
		if (nStart > 0)
		{
			nStart--;
		}
		int nRange = 5;
		int nEnd = nStart + nRange;

		int nCount = 0;
		foreach (ThumbImageInfo item in listThumb)
		{
			// bLoad stops a row from being downloaded twice when the window overlaps an earlier
			// one.
			if (nCount >= nStart && nCount <= nEnd && !item.bLoad)
			{
				item.bLoad = true;
				DownManager.Add (EDownManagerType.TEXTURE2D, INI.ConnectFTPPath + "img/album/" + item.strResourceName + ".png", false, gameObject, "DOWNLOADED");
			}
			nCount ++;
		}
	}
	public void ClearGrid(UIGrid p_Grid)
	{
		if (p_Grid != null)
		{
			// Walks backwards so destroying a child does not shift the indices still to visit;
			// DestroyImmediate empties the grid at once, so childCount is 0 before Draw_MusicList
			// adds rows.
			for (int i=p_Grid.transform.childCount-1; i>=0; i--)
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
	/// Refreshes the sale marks on existing rows from current table data without rebuilding them.
	/// </summary>
	public void ReDrawMusicList()
	{
		for (int i = 0; i < gridMusic.transform.childCount; i++) 
		{
			Transform child = gridMusic.transform.GetChild(i);
			string[] strName = child.name.Split('_');
			// Row names begin with the song's index in g_DataList (see Draw_MusicList), and that
			// prefix is parsed here; a child named another way would make the conversion throw.
			int nMusicIndex = System.Convert.ToInt32(strName[0]);
			SInfoMusic mus = InfoMusicTable.GetInstance.g_DataList[nMusicIndex];
			GameObject goSale = child.transform.FindChild("SpriteSaleTag").gameObject;
			if (goSale)
			{
				if (mus.bSale_NonCom)
				{
					goSale.active = true;
					child.transform.FindChild("LabelMusicPoint1").gameObject.active = true;
					child.transform.FindChild("TextureSale").gameObject.active = true;
				}
				else
				{
					goSale.active = false;
					child.transform.FindChild("LabelMusicPoint1").gameObject.active = false;
					child.transform.FindChild("TextureSale").gameObject.active = false;
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the song grid across frames, skipping songs that are free or already bought, then
	/// hides the loading icon and requests the visible thumbnails.
	/// </summary>
	public IEnumerator Draw_MusicList()
	{
		ListLoadingProgress (true);
		listThumb.Clear ();
		ClearGrid (gridMusic);
		for (int i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; i++) 
		{
			SInfoMusic mus = InfoMusicTable.GetInstance.g_DataList[i];
			if (null != mus)
			{
				bool bFree = false;
				if (mus.FreePass == 1)
				{
					bFree = true;
				}
				// A song listed in g_arrBuyList counts as owned and is treated like a free one.
				foreach (int musicID in InfoPlayer.g_arrBuyList) 
				{
					if (mus.iMusicID == musicID) 
					{
						bFree = true;
						break;
					}
				}
				if (bFree)	// 무료곡이면 패스
				{
					continue;
				}

				GameObject game = Instantiate(goMusicItem) as GameObject;
				// The name puts the table index first because ReDrawMusicList parses it back from
				// there.
				game.name = i + "_MusicList_" + mus.iMusicID;

				GameObject goNewIcon = game.transform.FindChild("TextureNewIcon").gameObject;
				if (goNewIcon)
				{
					if (mus.New == 1)
					{
						goNewIcon.active = true;
					}
					else
					{
						goNewIcon.active = false;
					}
				}
				// Owned songs lose their purchase button; unowned ones get the music ID in the
				// button's name.
				if (mus.bMusicBuy)
				{
					game.transform.FindChild("ButtonPurchase").gameObject.SetActiveRecursively(false);
				}
				else
				{
					game.transform.FindChild("ButtonPurchase").name = "Button_PurchaseMusic_" + mus.iMusicID;
				}

				UIFilledSprite spriteMusicLevel = game.transform.FindChild("SpriteMusicLevelFore").GetComponent<UIFilledSprite>();
				if (null != spriteMusicLevel)
				{
					// Difficulty 0 to 4 fills the level bar in steps of 0.2; any other value
					// leaves the prefab's fill.
					switch(mus.Difficulty)
					{
					case 4: spriteMusicLevel.fillAmount = 1f;
						break;
						
					case 3: spriteMusicLevel.fillAmount = 0.8f;
						break;
						
					case 2: spriteMusicLevel.fillAmount = 0.6f;
						break;
						
					case 1: spriteMusicLevel.fillAmount = 0.4f;
						break;
						
					case 0: spriteMusicLevel.fillAmount = 0.2f;
						break;
					}
				}
				UILabel labelMusic = game.transform.FindChild("LabelMusic").GetComponent<UILabel>();
				if (null != labelMusic)
				{
					labelMusic.text = mus.Title;
				}
				UILabel labelMusician = game.transform.FindChild("LabelMusician").GetComponent<UILabel>();
				if (null != labelMusician)
				{
					labelMusician.text = mus.Musician;
				}

				UILabel labelMusicPoint0 = game.transform.FindChild("LabelMusicPoint0").GetComponent<UILabel>();
				if (null != labelMusicPoint0)
				{
					labelMusicPoint0.text = mus.iMusicPoint_NonCom.ToString();
				}
				UILabel labelMusicPoint1 = game.transform.FindChild("LabelMusicPoint1").GetComponent<UILabel>();
				if (null != labelMusicPoint1)
				{
					if (mus.bSale_NonCom)
					{
						labelMusicPoint1.text = mus.iSaleMusicPoint_NonCom.ToString();
					}
					else
					{
						labelMusicPoint1.text = string.Empty;
					}
				}
				GameObject goSale = game.transform.FindChild("SpriteSaleTag").gameObject;
				UITexture texSale = game.transform.FindChild("TextureSale").GetComponent<UITexture>();
				GameObject goSaleArrow = texSale.gameObject;
				if (mus.bSale_NonCom)
				{
					if (goSale)
					{
						goSale.active = mus.bSale_NonCom;
					}
					if (goSaleArrow)
					{
						goSaleArrow.active = mus.bSale_NonCom;
					}
				}
				else
				{
					if (goSale)
					{
						goSale.active = mus.bSale_NonCom;
					}
					if (goSaleArrow)
					{
						goSaleArrow.active = mus.bSale_NonCom;
					}
				}

				game.transform.parent = gridMusic.transform;
				game.transform.localScale = Vector3.one;
				// Lets the row drag the song panel so scrolling works from any row.
				game.GetComponent<UIDragPanelContents>().draggablePanel = panelMusic;

				UITexture texThumbnail = game.transform.FindChild("TextureThumbnail").GetComponent<UITexture>();
				if (null != texThumbnail)
				{
					ThumbImageInfo info = new ThumbImageInfo();
					info.uitextureThumb = texThumbnail;
					info.strResourceName = mus.Bundle;
					listThumb.Add(info);
				}

				// Keyed on the table index rather than the number of rows created, so the
				// coroutine yields only when a song at index 0, 10, 20 and so on is actually
				// added.
				if (i % 10 == 0)
				{
					gridMusic.repositionNow = true;
					yield return 0;
				}
			}
			gridMusic.repositionNow = true;
		}
		ListLoadingProgress (false);
		Draw_MusicListThumbnail ();
	}

	private void BuyMusicPointIAP(int id)
	{
	}

	public void SetMusicPoint()
	{
		if (_uiLabelMusicPoint)
		{
			_uiLabelMusicPoint.text = InfoPlayer.g_iMyMusicPoint.ToString();
		}
	}

	public void SetStarPoint()
	{
		if (_uiLabelStarPoint)
		{
			_uiLabelStarPoint.text = InfoPlayer.g_iMyStarPoint.ToString();
		}
	}

	public void ShowCoinPopup(int pIndex)
	{
		nSelectBuyItemIndex = pIndex;

		// The amount shown is the package's cash plus its bonus points.
		int nVC = (int)(InfoPlayer.g_BribeVelInAppList[pIndex].cash + InfoPlayer.g_BribeVelInAppList[pIndex].point);
		string sPrice = string.Format(" {0:#,##0}", InfoPlayer.g_BribeVelInAppList[pIndex].std_price_org) + "원";

		// The prompt's confirm button sends PurchaseCoin to this object, which reads the index
		// stored above.
		string sBuyPop = nVC.ToString() + " 뮤직코인 상품을 " + sPrice.ToString() + "에 구입하시겠습니까?";
		PopupManager.Add (EPopupManagerSkinType.NORMAL, new CPopupManagerContent("뮤직코인구매", sBuyPop),
		                  new CPopupManagerButton("구입하기", this.gameObject, "PurchaseCoin"),
		                  new CPopupManagerButton("취소"));
		PopupManager.Play ();
	}

	public void ShowPointPopup(int pIndex)
	{
		nSelectBuyItemIndex = pIndex;

		string strPointCount = string.Empty;
		string[] strSplit = InfoPlayer.g_StartPointInAppList[pIndex].sProduct_name.Split(' ');
		if (strSplit.Length > 0)
		{
			strPointCount = strSplit[strSplit.Length - 1];
		}

		// The confirm button sends PurchasePoint to this object.
		string sBuyPop = strPointCount + " 스타포인트 상품을 " + InfoPlayer.g_StartPointInAppList[pIndex].iMusicPoint.ToString() + " 뮤직코인에 구입하시겠습니까?";
		PopupManager.Add (EPopupManagerSkinType.NORMAL, new CPopupManagerContent("스타포인트구매", sBuyPop),
		                  new CPopupManagerButton("구입하기", this.gameObject, "PurchasePoint"),
		                  new CPopupManagerButton("취소"));
		PopupManager.Play ();
	}

	public void PurchaseCoin()
	{
		// Anonymous players get no purchase. Only indices 0 to 3 open a purchase, and each branch
		// passes the same arguments from the selected package, signed with a SHA hash of the
		// player ID joined with INI.HashKey.
		if (!InfoPlayer.g_bAnonymous)
		{
			if(nSelectBuyItemIndex == 0)
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_openPurchase(InfoPlayer.g_BribeVelInAppList[nSelectBuyItemIndex].inapp_id, InfoPlayer.g_BribeVelInAppList[nSelectBuyItemIndex].product_id, "VCASH", DownManager.SHA(InfoPlayer.g_PPID + INI.HashKey));
			else if(nSelectBuyItemIndex == 1)
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_openPurchase(InfoPlayer.g_BribeVelInAppList[nSelectBuyItemIndex].inapp_id, InfoPlayer.g_BribeVelInAppList[nSelectBuyItemIndex].product_id, "VCASH", DownManager.SHA(InfoPlayer.g_PPID + INI.HashKey));
			else if(nSelectBuyItemIndex == 2)
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_openPurchase(InfoPlayer.g_BribeVelInAppList[nSelectBuyItemIndex].inapp_id, InfoPlayer.g_BribeVelInAppList[nSelectBuyItemIndex].product_id, "VCASH", DownManager.SHA(InfoPlayer.g_PPID + INI.HashKey));
			else if(nSelectBuyItemIndex == 3)
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_openPurchase(InfoPlayer.g_BribeVelInAppList[nSelectBuyItemIndex].inapp_id, InfoPlayer.g_BribeVelInAppList[nSelectBuyItemIndex].product_id, "VCASH", DownManager.SHA(InfoPlayer.g_PPID + INI.HashKey));
		}
	}

	/// <summary>
	/// Checks the music-coin balance against the sale or regular price, then requests a
	/// single-product purchase; the screen stays blocked until POPUP_DidBlock runs.
	/// </summary>
	public void PurchasePoint()
	{
		if (!InfoPlayer.g_bAnonymous)
		{
			// The block goes up before the balance check; when the balance is too low, the popup's
			// button calls POPUP_DidShop, which lifts it and switches to the coin tab.
			SetBlock (true);
			bool bBuyActive = true;

			if (InfoPlayer.g_StartPointInAppList[nSelectBuyItemIndex].bSale)
			{
				if (InfoPlayer.g_iMyMusicPoint < InfoPlayer.g_StartPointInAppList[nSelectBuyItemIndex].iSaleMusicPoint)
				{
					bBuyActive = false;
					PopupManager.Add (EPopupManagerSkinType.NORMAL, new CPopupManagerContent("스타포인트구매", "뮤직코인이 부족합니다.\n뮤직 코인 구매창으로 이동합니다."),
					                  new CPopupManagerButton("확인", this.gameObject, "POPUP_DidShop"));
					PopupManager.Play ();
				}
			}
			else
			{
				if (InfoPlayer.g_iMyMusicPoint < InfoPlayer.g_StartPointInAppList[nSelectBuyItemIndex].iMusicPoint)
				{
					bBuyActive = false;
					PopupManager.Add (EPopupManagerSkinType.NORMAL, new CPopupManagerContent("스타포인트구매", "뮤직코인이 부족합니다.\n뮤직 코인 구매창으로 이동합니다."),
					                  new CPopupManagerButton("확인", this.gameObject, "POPUP_DidShop"));
					PopupManager.Play ();
				}
			}
			if (bBuyActive)
			{
				// The product ID is stored in shared player state as well as passed on.
				InfoPlayer.g_BribeVel_ProductID = InfoPlayer.g_StartPointInAppList[nSelectBuyItemIndex].iProductID;
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_purchaseProductsSingleId(InfoPlayer.g_BribeVel_ProductID, InfoPlayer.g_iMusicCoinAccountID, 1, DownManager.SHA(InfoPlayer.g_PPID + INI.HashKey));
			}
		}
	}
	
	/// <summary>
	/// Fills the song purchase panel from the first table entry with a matching music ID and sets
	/// that song's product as the pending one; when nothing matches, the panel opens with its
	/// previous labels and the sale and new marks off.
	/// </summary>
	public void ShowPurchaseMusicPopUp(int p_ItemId)
	{
		UITexture texSaleArrow = panelPurchaseMusic.gameObject.transform.FindChild("TextureSaleArrow").GetComponent<UITexture>();
		bool bSale = false;
		bool bNew = false;
		
		for (int i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; i++)
		{
			if (InfoMusicTable.GetInstance.g_DataList[i].iMusicID == p_ItemId)
			{
				InfoPlayer.g_BribeVel_ProductID = InfoMusicTable.GetInstance.g_DataList[i].Product_NonCom;

				// The album art arrives through DOWNLOADED2 into Texture_Profile.
				DownManager.Add (EDownManagerType.TEXTURE2D, INI.ConnectFTPPath + "img/album/" + InfoMusicTable.GetInstance.g_DataList[i].Bundle + ".png", false, gameObject, "DOWNLOADED2");

				if (InfoMusicTable.GetInstance.g_DataList[i].New == 1)
				{
					bNew = true;
				}
				UILabel lbMusician = panelPurchaseMusic.gameObject.transform.FindChild("Label_Artist").GetComponent<UILabel>();
				if (null != lbMusician)
				{
					lbMusician.text = InfoMusicTable.GetInstance.g_DataList[i].Musician;
				}
				UILabel lbTitle = panelPurchaseMusic.gameObject.transform.FindChild ("Label_ItemName").GetComponent<UILabel> ();
				if (null != lbTitle)
				{
					lbTitle.text = InfoMusicTable.GetInstance.g_DataList[i].Title;
				}
				UILabel lbPrice = panelPurchaseMusic.gameObject.transform.FindChild ("Label_ItemPrice").GetComponent<UILabel> ();
				if (null != lbPrice)
				{
					UILabel lbPriceNonSale = panelPurchaseMusic.gameObject.transform.FindChild("Label_ItemPriceNonSale").GetComponent<UILabel>();
					if (InfoMusicTable.GetInstance.g_DataList[i].bSale_NonCom)
					{
						bSale = true;
						lbPriceNonSale.text = InfoMusicTable.GetInstance.g_DataList[i].iMusicPoint_NonCom.ToString();
						lbPrice.text = InfoMusicTable.GetInstance.g_DataList[i].iSaleMusicPoint_NonCom.ToString();
					}
					else
					{
						bSale = false;
						lbPriceNonSale.text = string.Empty;
						lbPrice.text = InfoMusicTable.GetInstance.g_DataList[i].iMusicPoint_NonCom.ToString();
					}
				}
				break;
			}
		}

		panelPurchaseMusic.gameObject.SetActiveRecursively(true);
		if (textureNewIcon)
		{
			if (bNew)
			{
				textureNewIcon.gameObject.active = true;
			}
			else
			{
				textureNewIcon.gameObject.active = false;
			}
		}
		texSaleArrow.gameObject.active = bSale;
	}
	
	public void HidePurchaseMusicPopUp()
	{
		panelPurchaseMusic.gameObject.SetActiveRecursively(false);
	}

	private void DOWNLOADED2(CDownManagerItem item)
	{
		if (Texture_Profile)
		{
			Texture_Profile.material = new Material (Shader.Find ("Unlit/Transparent Colored"));
			Texture_Profile.material.mainTexture = (Texture2D)item.objDownloaded;
		}
	}

	/// <summary>
	/// Settles a finished purchase: it first looks for a star-point product with this ID, then for
	/// a song whose product matches.
	/// </summary>
	public void ApplyPurchaseProducts(int p_nProductID)
	{
		int i = 0;
		for (i = 0; i < InfoPlayer.g_StartPointInAppList.Count; i++)
		{
			if (InfoPlayer.g_StartPointInAppList[i].iProductID == p_nProductID)
			{
				int nStarPoint = 0;
				string[] strSplit = InfoPlayer.g_StartPointInAppList[i].sProduct_name.Split(' ');
				if (strSplit.Length > 0)
				{
					nStarPoint = System.Convert.ToInt32(strSplit[strSplit.Length - 1]);
				}

				// Example: 50 stars, a product named "... 30", 200 coins and a price of 100 give
				// the log "BUYSTARPOINT_50_0_30_80_200_100_NA_NA"; the sixth field is the price
				// paid.
				int private_prev_starpoint = InfoPlayer.g_iMyStarPoint;
				int private_current_starpoint = private_prev_starpoint + nStarPoint;

				int private_prev_musicpoint = InfoPlayer.g_iMyMusicPoint;
				int private_cur_musicpoint = InfoPlayer.g_StartPointInAppList[i].bSale ? InfoPlayer.g_StartPointInAppList[i].iSaleMusicPoint : InfoPlayer.g_StartPointInAppList[i].iMusicPoint;

				string LogData = "BUYSTARPOINT_" + private_prev_starpoint + "_0_" + nStarPoint + "_" + private_current_starpoint + "_" + private_prev_musicpoint + "_" + private_cur_musicpoint + "_NA_NA";
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_starPoint(this.gameObject, nStarPoint, LogData);
				// The coins are deducted locally at the sale price when on sale; the star total is
				// not changed here.
				InfoPlayer.g_iMyMusicPoint -= private_cur_musicpoint;
				SetMusicPoint ();
				// Returns before the POPUP_DidBlock call at the end, so the block stays up until a
				// later POPUP_DidBlock runs, such as the one at the end of PHPDidStarPoint.
				return;
			}
		}

		for (i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; i++)
		{
			SInfoMusic mus = InfoMusicTable.GetInstance.g_DataList[i];
			if (null != mus)
			{
				if (mus.Product_NonCom == p_nProductID)
				{
					mus.bMusicBuy = true;
					if (mus.bSale_NonCom)
					{
						InfoPlayer.g_iMyMusicPoint -= mus.iSaleMusicPoint_NonCom;
					}
					else
					{
						InfoPlayer.g_iMyMusicPoint -= mus.iMusicPoint_NonCom;
					}
					SetMusicPoint ();
					// Recording the purchase makes the rebuilt list drop this song; the rebuild
					// restarts the coroutine, whose first synchronous step empties the grid before
					// ReDrawMusicList runs.
					InfoPlayer.SetBuyMusic(mus.iMusicID);
					StopAllCoroutines ();
					StartCoroutine ("Draw_MusicList");
					ReDrawMusicList ();
					for (int j = 0; j < InfoMusicTable.GetInstance.g_DataList.Count; j++)
					{
						SInfoMusic tmp = InfoMusicTable.GetInstance.g_DataList[j];
						if (null != tmp)
						{
							if (tmp.Product_NonCom == p_nProductID)
							{
								tmp.bMusicBuy = true;
								break;
							}
						}
					}
					PopupManager.Add (EPopupManagerSkinType.NORMAL, new CPopupManagerContent("뮤직 구매 성공", "정상 결제되었습니다.\n내보유곡에서 확인 하실 수 있습니다."),
					                  new CPopupManagerButton("확인"));
					PopupManager.Play();
					break;
				}
			}
		}

		POPUP_DidBlock ();
	}

	/// <summary>
	/// Handles a product the player already owns: it marks and records the song and rebuilds the
	/// list, but deducts no coins and shows no popup.
	/// </summary>
	public void ApplyAlreadyPurchaseProducts(int p_nProductID)
	{
		for (int i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; i++)
		{
			SInfoMusic mus = InfoMusicTable.GetInstance.g_DataList[i];
			if (null != mus)
			{
				if (mus.Product_NonCom == p_nProductID)
				{
					mus.bMusicBuy = true;
					InfoPlayer.SetBuyMusic(mus.iMusicID);
					StopAllCoroutines ();
					StartCoroutine ("Draw_MusicList");

					for (int j = 0; j < InfoMusicTable.GetInstance.g_DataList.Count; j++)
					{
						SInfoMusic tmp = InfoMusicTable.GetInstance.g_DataList[j];
						if (null != tmp)
						{
							if (tmp.Product_NonCom == p_nProductID)
							{
								tmp.bMusicBuy = true;
								break;
							}
						}
					}

					break;
				}
			}
		}

		POPUP_DidBlock ();
	}

	/// <summary>
	/// Adds the star count from the name of the product chosen in ShowPointPopup to the local
	/// total, shows the success popup and lifts the block.
	/// </summary>
	private void PHPDidStarPoint(CDownManagerItem item)
	{
		string strResponse = (string)item.objDownloaded;
		
		int nAddStarPoint = 0;
		string[] strSplit = InfoPlayer.g_StartPointInAppList[nSelectBuyItemIndex].sProduct_name.Split(' ');
		if (strSplit.Length > 0)
		{
			nAddStarPoint = System.Convert.ToInt32(strSplit[strSplit.Length - 1]);
		}
		InfoPlayer.g_iMyStarPoint += nAddStarPoint;
		
		SetStarPoint ();
		string strContent = "STAR POINT " + nAddStarPoint.ToString() + "\n정상 결제되었습니다.";
		PopupManager.Add (EPopupManagerSkinType.NORMAL, new CPopupManagerContent("스타포인트 구매 성공", strContent),
		                  new CPopupManagerButton("확인"));
		PopupManager.Play ();
		POPUP_DidBlock ();
	}

	public void POPUP_DidShop()
	{
		POPUP_DidBlock ();
		Show_CoinPanel ();
	}

	/// <summary>
	/// Shows or hides the block overlay together with the loading icon.
	/// </summary>
	public void SetBlock(bool bActive)
	{
		if (goBlock)
		{
			goBlock.active = bActive;
		}
		ListLoadingProgress (bActive);
	}

	public void POPUP_DidBlock()
	{
		if (goBlock)
		{
			goBlock.active = false;
		}
		ListLoadingProgress (false);
	}

	/// <summary>
	/// Turning the icon off also sends OnListScrollEnable to every GameObject in the scene;
	/// DontRequireReceiver lets objects without that method ignore it.
	/// </summary>
	public void ListLoadingProgress(bool isEnable)
	{
		goLoadingIcon.active = isEnable;
		if (!isEnable)
		{
			foreach(GameObject go  in GameObject.FindObjectsOfType(typeof(GameObject)))
			{
				go.SendMessage("OnListScrollEnable", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Unloads assets that are no longer referenced, such as downloaded thumbnails, and forces a
	/// garbage collection when the shop is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}
}
