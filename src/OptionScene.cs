/*
 * Runs the option screen for three settings stored as INI integers, where 1 means on. Start copies
 * them into COptionStatus flags and shows the on or off button of each pair. EndOptionScene writes
 * the flags back as 1 or 0, saves through the scene manager and returns to the main menu. Every
 * frame, Update gives the main menu as the Android back-button target.
 */
using System;
using UnityEngine;

public class OptionScene : MonoBehaviour
{
	public GameObject _buttonData_On;

	public GameObject _buttonData_Off;

	public GameObject _buttonRumble_On;

	public GameObject _buttonRumble_Off;

	public GameObject _buttonGraphicOption_On;

	public GameObject _buttonGraphicOption_Off;

	private void Start()
	{
		// Any INI value other than 1, such as 0 or 2, reads as off.
		COptionStatus.bDataNotice = INI.UseDataNetwork == 1;
		COptionStatus.bRumble = INI.UseVibrate == 1;
		COptionStatus.bGraphicOption = INI.UseHighGraphic == 1;
		ToggleButton("Button_3GLTE");
		ToggleButton("Button_Rumble");
		ToggleButton("Button_GraphicOption");
	}

	private void Update()
	{
		if (CMain.c_SceneManager)
		{
			CMain.c_SceneManager.AndroidBackButton(EScene.eMainMenuScene);
		}
	}

	public void EndOptionScene()
	{
		// Convert.ToInt32 turns true into 1 and false into 0, which matches the == 1 test in
		// Start.
		INI.UseDataNetwork = Convert.ToInt32(COptionStatus.bDataNotice);
		INI.UseVibrate = Convert.ToInt32(COptionStatus.bRumble);
		INI.UseHighGraphic = Convert.ToInt32(COptionStatus.bGraphicOption);
		CMain.c_SceneManager.WriteOption();
		CMain.c_SceneManager.ChangeScene(EScene.eMainMenuScene);
	}

	/// <summary>
	/// Each known name makes exactly one button of its pair active, and an unknown name changes
	/// nothing.
	/// </summary>
	public void ToggleButton(string p_Name)
	{
		if (p_Name == "Button_3GLTE")
		{
			_buttonData_On.active = COptionStatus.bDataNotice;
			_buttonData_Off.active = !COptionStatus.bDataNotice;
		}
		else if (p_Name == "Button_Rumble")
		{
			_buttonRumble_On.active = COptionStatus.bRumble;
			_buttonRumble_Off.active = !COptionStatus.bRumble;
		}
		else if (p_Name == "Button_GraphicOption")
		{
			_buttonGraphicOption_On.active = COptionStatus.bGraphicOption;
			_buttonGraphicOption_Off.active = !COptionStatus.bGraphicOption;
		}
	}
}
