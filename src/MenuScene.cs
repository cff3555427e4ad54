/*
 * Controls the main menu and its first-run loading screen. On first entry (g_bDidCreateCharacter
 * false), Awake builds a "SceneManager" object holding the scene manager, downloader and
 * BribevelPlus manager, and stores two of them in CMain. Start shows either the loading panel or
 * the menu. While loading, Update writes the progress percentage into a label every frame.
 * Finish_Loading swaps in the menu and destroys the loading panel, and the UI root is rescaled
 * every frame.
 */
using System;
using UnityEngine;

public class MenuScene : MonoBehaviour
{
	public UILabel _uiLabelLoading;

	public GameObject _panel_Loading;

	public GameObject _panel_Menu;

	public GameObject _anchor_RedButtonGroup;

	public UIImageButton _uiImageBtn_Game;

	public UIImageButton _uiImageBtn_MyPage;

	public UIImageButton _uiImageBtn_Shop;

	public UIImageButton _uiImageBtn_News;

	public UIImageButton _uiImageBtn_BribeVel;

	public UIImageButton _uiImageBtn_Ranking;

	public UIRoot_AutoResize _UIRoot_AutoResize;

	private void Awake()
	{
		Input.multiTouchEnabled = false;
		// Managers are only created while g_bDidCreateCharacter is false; otherwise the existing
		// CMain references are kept.
		if (CMain.g_bDidCreateCharacter)
		{
			return;
		}
		GameObject goSceneManager = new GameObject("SceneManager");
		if (goSceneManager)
		{
			CMain.c_SceneManager = goSceneManager.AddComponent<SceneManager>();
			CMain.c_DownloadFile = goSceneManager.AddComponent<DownloadFile>();
			goSceneManager.AddComponent<BribevelPlusManager>();
		}
	}

	private void Start()
	{
		if (CMain.g_bDidCreateCharacter)
		{
			// Finish_Loading already calls ShowMenu, so the two lines after it activate the same
			// objects again.
			Finish_Loading();
			_panel_Menu.SetActiveRecursively(true);
			_anchor_RedButtonGroup.SetActiveRecursively(true);
		}
		else
		{
			_panel_Loading.SetActiveRecursively(true);
			_panel_Menu.SetActiveRecursively(false);
			_anchor_RedButtonGroup.SetActiveRecursively(false);
		}
		_UIRoot_AutoResize.ResizeScale();
	}

	public void ShowMenu()
	{
		_panel_Menu.SetActiveRecursively(true);
		_anchor_RedButtonGroup.SetActiveRecursively(true);
	}

	private void Update()
	{
		_UIRoot_AutoResize.ResizeScale();
		// Progress text is refreshed only before character creation and once a scene manager
		// exists; g_nProgressBar 42 shows "LOADING... 42%".
		if (CMain.c_SceneManager && !CMain.g_bDidCreateCharacter)
		{
			SetProgress();
		}
	}

	public void Finish_Loading()
	{
		ShowMenu();
		// The null check stops a second call from destroying the panel again, and clearing the
		// field makes later checks see it as gone.
		if (_panel_Loading != null)
		{
			UnityEngine.Object.Destroy(_panel_Loading);
			_panel_Loading = null;
		}
	}

	/// <summary>
	/// Clears network state, then for each info store clears g_bDidInit before calling Init; after
	/// that it starts auto login and changes to the main menu scene.
	/// </summary>
	private void ReLogIn_ResetData()
	{
		CMain.g_bCheckAnonymous = false;
		CMain.g_fNetTime = 0f;
		CMain.g_eNetErr = ENetError.eDefault;
		InfoPlayer.g_bDidInit = false;
		InfoPlayer.Init();
		InfoFriendsList.GetInstance.g_bDidInit = false;
		InfoFriendsList.GetInstance.Init();
		InfoDownload.GetInstance.g_bDidInit = false;
		InfoDownload.GetInstance.Init();
		InfoMusicTable.GetInstance.g_bDidInit = false;
		InfoMusicTable.GetInstance.Init(string.Empty);
		InfoTitleExpTable.GetInstance.g_bDidInit = false;
		InfoTitleExpTable.GetInstance.Init();
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_autoLogin();
		CMain.c_SceneManager.ChangeScene(EScene.eMainMenuScene);
	}

	private void SetProgress()
	{
		if (_uiLabelLoading)
		{
			_uiLabelLoading.text = "LOADING... " + CMain.c_SceneManager.g_nProgressBar.ToString() + "%";
		}
	}

	/// <summary>
	/// Shows or hides every assigned menu button, and unassigned fields are skipped.
	/// </summary>
	public void SetShowButton(bool p_bShow)
	{
		if (_uiImageBtn_Game)
		{
			_uiImageBtn_Game.gameObject.SetActiveRecursively(p_bShow);
		}
		if (_uiImageBtn_MyPage)
		{
			_uiImageBtn_MyPage.gameObject.SetActiveRecursively(p_bShow);
		}
		if (_uiImageBtn_Shop)
		{
			_uiImageBtn_Shop.gameObject.SetActiveRecursively(p_bShow);
		}
		if (_uiImageBtn_News)
		{
			_uiImageBtn_News.gameObject.SetActiveRecursively(p_bShow);
		}
		if (_uiImageBtn_BribeVel)
		{
			_uiImageBtn_BribeVel.gameObject.SetActiveRecursively(p_bShow);
		}
		if (_uiImageBtn_Ranking)
		{
			_uiImageBtn_Ranking.gameObject.SetActiveRecursively(p_bShow);
		}
	}

	public void SetShowText(bool p_bShow)
	{
		if (_uiLabelLoading)
		{
			_uiLabelLoading.gameObject.SetActiveRecursively(p_bShow);
		}
	}

	/// <summary>
	/// Unloads assets no longer referenced and forces a garbage collection once the menu is
	/// destroyed.
	/// </summary>
	private void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
}
