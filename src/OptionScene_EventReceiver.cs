/*
 * Dispatches option-screen input by the object's name. Button_QnA opens a support web page
 * carrying device and player details, and Button_OK saves and leaves through OptionScene. The
 * three toggle buttons flip their COptionStatus flag on release and ask OptionScene to redraw that
 * button pair. Start finds OptionScene once into a static field shared by all receivers, and fills
 * CMain.c_SceneManager when it is missing.
 */
using UnityEngine;

public class OptionScene_EventReceiver : MonoBehaviour
{
	private static OptionScene _optionScene;

	private void Start()
	{
		if (_optionScene == null)
		{
			_optionScene = GameObject.Find("OptionScene").GetComponent<OptionScene>();
		}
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
		if (base.name == "Button_QnA")
		{
			ClickEffect();
			string modelName = BribevelPlusManager.g_BribevelPlus.BribevelPlus_getModelName();
			string email = InfoPlayer.g_sEmail;
			string musicPoint = InfoPlayer.g_iMyMusicPoint.ToString();
			string starPoint = InfoPlayer.g_iMyStarPoint.ToString();
			string level = InfoPlayer.g_iMyLevel.ToString();
			// Device and bundle versions are joined by an underscore, the model name and email are
			// URL-escaped, and music and star points are joined as tapPoint; for example, 120 and
			// 5 give tapPoint=120_5.
			string query = "?type=qualaNex&version=" + INI.DeviceVer + "_" + INI.DeviceBundleVer + "&break=N&device_nm=" + WWW.EscapeURL(modelName) + "&pm_email=" + WWW.EscapeURL(email) + "&tapPoint=" + musicPoint + "_" + starPoint + "&level=" + level + "&game_version=" + INI.APPVer + "&class_type=29";
			Application.OpenURL(INI.URL_NeoCS + query);
		}
		else if (base.name == "Button_OK")
		{
			ClickEffect();
			_optionScene.EndOptionScene();
		}
	}

	private void OnPress(bool p_bool)
	{
		// Acts only on release (p_bool false), so one press and release flips a flag once; the
		// object's name is also the key passed to ToggleButton.
		if (!p_bool)
		{
			if (base.name == "Button_3GLTE")
			{
				ClickEffect();
				COptionStatus.bDataNotice = !COptionStatus.bDataNotice;
				_optionScene.ToggleButton(base.name);
			}
			else if (base.name == "Button_Rumble")
			{
				ClickEffect();
				COptionStatus.bRumble = !COptionStatus.bRumble;
				_optionScene.ToggleButton(base.name);
			}
			else if (base.name == "Button_GraphicOption")
			{
				ClickEffect();
				COptionStatus.bGraphicOption = !COptionStatus.bGraphicOption;
				_optionScene.ToggleButton(base.name);
			}
		}
	}
}
