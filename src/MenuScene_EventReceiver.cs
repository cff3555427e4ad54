using UnityEngine;

/// <summary>
/// This is shared by every main-menu button, and the GameObject name selects the action.
/// </summary>
public class MenuScene_EventReceiver : MonoBehaviour
{
	/// <summary>
	/// Because this is static, the one-second lockout covers all buttons, not only the one tapped
	/// twice.
	/// </summary>
	private static float _preventDoubleClickTimer;

	private void Start()
	{
		// This is a fallback for when MenuScene.Awake did not assign the manager on this entry.
		if (CMain.c_SceneManager == null)
		{
			CMain.c_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
		}
	}

	private void ClickEffectBig()
	{
		CMain.c_SceneManager.Show_ClickEffectBig(new Vector3(base.transform.position.x, base.transform.position.y, base.transform.position.z - 1f));
		CMain.c_SceneManager.PlayEffectSound("ButtonClickBig");
	}

	private void ClickEffect()
	{
		CMain.c_SceneManager.Show_ClickEffect(new Vector3(base.transform.position.x, base.transform.position.y, base.transform.position.z - 1f));
		CMain.c_SceneManager.PlayEffectSound("ButtonClick");
	}

	private void OnClick()
	{
		// A tap within 1 s of the last accepted tap is dropped. If the last tap was at 5.0 s, a
		// tap at 5.9 s is ignored and one at 6.0 s goes through.
		if (Time.time < _preventDoubleClickTimer + 1f)
		{
			return;
		}
		_preventDoubleClickTimer = Time.time;
		if (base.name == "Game Button")
		{
			ClickEffectBig();
			// Every button except the BribeVel home button needs sign-in. Without it, the login
			// screen opens instead.
			if (!InfoPlayer.g_PPLogIn)
			{
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_openLogin();
				return;
			}
			// The sort and scroll state is reset so the lobby opens at the top with default
			// sorting.
			IntegrateClass.eSortType = ESortType.NONE;
			IntegrateClass.eSortTypeMySongType = ESortType.MYSONG_DIFFICULTY;
			IntegrateClass.eSortTypeSearchIndex = 0;
			IntegrateClass.fMySelectScrollPosition = 0f;
			IntegrateClass.fMyDefaultScrollPosition = 0f;
			CMain.c_SceneManager.ChangeScene(EScene.eLobbyScene);
		}
		else if (base.name == "MyPage Button")
		{
			ClickEffectBig();
			if (!InfoPlayer.g_PPLogIn)
			{
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_openLogin();
				return;
			}
			INI.nDefaultMenuMyPage = 0;
			// The menu is recorded as the scene MyPage returns to.
			CMain.g_OldSceneMyPage = EScene.eMainMenuScene;
			CMain.c_SceneManager.ChangeScene(EScene.eMyPageScene);
		}
		else if (base.name == "Shop Button")
		{
			ClickEffectBig();
			if (!InfoPlayer.g_PPLogIn)
			{
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_openLogin();
			}
			else
			{
				CMain.c_SceneManager.ChangeScene(EScene.eShopScene);
			}
		}
		else if (base.name == "RedButton_News")
		{
			ClickEffect();
			if (!InfoPlayer.g_PPLogIn)
			{
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_openLogin();
				return;
			}
			// False means no banner was shown, so a notice popup is shown instead.
			bool flag = BribevelPlusManager.g_BribevelPlus.BribevelPlus_openPromotionBanner(string.Empty);
			if (!flag)
			{
				PopupManager.Add(EPopupManagerSkinType.NORMAL, new CPopupManagerContent("NEWS", "NEWS가 없습니다."), new CPopupManagerButton("확인"));
				PopupManager.Play();
			}
		}
		else if (base.name == "RedButton_BribeVel")
		{
			ClickEffect();
			BribevelPlusManager.g_BribevelPlus.BribevelPlus_openHome(0);
		}
		else if (base.name == "RedButton_Ranking")
		{
			ClickEffect();
			if (!InfoPlayer.g_PPLogIn)
			{
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_openLogin();
			}
			else
			{
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_openLeaderboard();
			}
		}
		else if (base.name == "RedButton_Option")
		{
			ClickEffect();
			if (!InfoPlayer.g_PPLogIn)
			{
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_openLogin();
			}
			else
			{
				CMain.c_SceneManager.ChangeScene(EScene.eOptionScene);
			}
		}
	}
}
