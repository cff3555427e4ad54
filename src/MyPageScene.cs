/*
 * Awake loads the rank row prefab and shows the music points, while Update routes the Android back
 * button every frame. Draw_AllRankList rebuilds the grid from the ranking list and queues one
 * thumbnail download per row. DOWNLOADED matches each finished download to rows through listThumb
 * by URL. ClearGrid empties listThumb together with the rows, so a download that finishes after a
 * redraw fills only new rows with the same URL.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 마이페이지 씬 ("6.MyPageScene") : SceneManager 가 부르는 구매, 입력 막기, 랭킹, 뮤직코인 표시.
/// </summary>
public class MyPageScene : MonoBehaviour
{
	public UILabel		_uiLabelMusicPoint;
	public GameObject	goBlock;
	public UIGrid		gridRank;
	public GameObject	goRankLoading;

	private GameObject	goRank;
	private List<ThumbImageInfo> listThumb = new List<ThumbImageInfo>();

	void Awake()
	{
		goRank = Resources.Load("NGUI/ButtonRank") as GameObject;
		SetMusicPoint();
	}

	void Update()
	{
		if (CMain.c_SceneManager)
		{
			CMain.c_SceneManager.AndroidBackButton(CMain.g_OldSceneMyPage);
		}
	}

	/// <summary>
	/// 결제된 캐릭터 아이템을 DB 에 만들어 인벤토리에 넣고 (캐쉬 구매), 입력 막기를 푼다. 0 이면 막기만 푼다.
	/// </summary>
	public void SetCharacterItem(int p_nProductID)
	{
		// An unknown product ID skips the DB call, but the block is still lifted.
		if (CCharTables.dicCProductTableCharItem.ContainsKey(p_nProductID))
		{
			CProductTable product = CCharTables.dicCProductTableCharItem[p_nProductID];
			CMain.c_SceneManager.Create_Product_onDB(p_nProductID, "MUSIC_COIN", product.nPriceCash.ToString());
		}
		SetBlock(false);
	}

	public void SetBlock(bool p_bActive)
	{
		if (goBlock)
		{
			goBlock.active = p_bActive;
		}
	}

	public void SetMusicPoint()
	{
		if (_uiLabelMusicPoint)
		{
			_uiLabelMusicPoint.text = InfoPlayer.g_iMyMusicPoint.ToString();
		}
	}

	/// <summary>
	/// 내 주변 전체 랭킹 (sInfoAdjoinFullRanking). 내 줄이 4번째 이후면 보이도록 그리드를 옮긴다.
	/// </summary>
	public void Draw_AllRankList()
	{
		ClearGrid(gridRank);

		if (goRankLoading)
		{
			// The loading indicator shows only while the ranking list is empty.
			goRankLoading.active = (InfoFriendsList.GetInstance.sInfoAdjoinFullRanking.Count == 0);
		}

		for (int i = 0; i < InfoFriendsList.GetInstance.sInfoAdjoinFullRanking.Count; i++)
		{
			classPlayerRank rank = InfoFriendsList.GetInstance.sInfoAdjoinFullRanking[i];
			// Skipped entries still count in i, which the grid shift below uses.
			if (rank == null || rank.bShowRank == false)
			{
				continue;
			}

			GameObject goRankInfo = Instantiate(goRank) as GameObject;
			if (goRankInfo == null)
			{
				continue;
			}
			goRankInfo.name = "RankList_0";
			goRankInfo.transform.parent = gridRank.transform;
			goRankInfo.transform.localScale = Vector3.one;
			goRankInfo.transform.localPosition = new Vector3(goRankInfo.transform.localPosition.x, goRankInfo.transform.localPosition.y, 0);
			goRankInfo.GetComponent<UIDragObject>().target = gridRank.transform;
			gridRank.repositionNow = true;

			goRankInfo.transform.FindChild("LabelRank").GetComponent<UILabel>().text = rank.iRanking.ToString();
			goRankInfo.transform.FindChild("LabelRankerName").GetComponent<UILabel>().text = rank.sNickName;

			ThumbImageInfo info = new ThumbImageInfo();
			info.strResourceName = rank.sImageUrl;
			info.uitextureThumb = goRankInfo.transform.FindChild("TextureThumbnail").GetComponent<UITexture>();
			listThumb.Add(info);
			// FORCEDOWN textures bypass the file cache, and the result comes back through
			// SendMessage to DOWNLOADED on this object.
			DownManager.Add(EDownManagerType.TEXTURE2D_FORCEDOWN, info.strResourceName, true, gameObject, "DOWNLOADED");

			GameObject goMyRank = goRankInfo.transform.FindChild("SlicedSpriteMyRank").gameObject;
			if (InfoPlayer.g_PPID != rank.iMemberId)
			{
				goMyRank.active = false;
			}
			else if (i > 2)
			{
				Vector3 v3Grid = gridRank.transform.localPosition;
				// With i = 5 and cellWidth 100, x moves by -500 + 200 = -300, three cells, so the
				// player's own row lands in the third slot.
				gridRank.transform.localPosition = new Vector3(v3Grid.x - (i * gridRank.cellWidth) + (gridRank.cellWidth * 2), v3Grid.y, v3Grid.z);
			}
		}
	}

	private void DOWNLOADED(CDownManagerItem item)
	{
		foreach (ThumbImageInfo info in listThumb)
		{
			// Every thumbnail with a matching URL gets the texture, so rows that share an image
			// are all filled.
			if (string.IsNullOrEmpty(info.strResourceName) == false && item.ResourcePath.Equals(info.strResourceName))
			{
				info.uitextureThumb.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				info.uitextureThumb.material.mainTexture = (Texture2D)item.objDownloaded;
			}
		}
	}

	private void ClearGrid(UIGrid p_Grid)
	{
		listThumb.Clear();
		// Going from the last child keeps the indices valid while DestroyImmediate removes
		// children at once.
		for (int i = p_Grid.transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(p_Grid.transform.GetChild(i).gameObject);
		}
	}
}
