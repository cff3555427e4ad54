/*
 * Holds app-wide static state beyond a single game: the current and previous scenes with a history
 * list, network time and error, purchase IDs for the song being played, menu helpers, message and
 * exit flags, song list sort and scroll choices, and which difficulties can start along with their
 * levels.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CMain
{
    public static EScene			g_CurScene					= EScene.eDefaultScene;
    public static EScene			g_OldScene					= EScene.eDefaultScene;
    public static EScene			g_OldSceneShop				= EScene.eDefaultScene;
	public static EScene			g_OldSceneMyPage			= EScene.eDefaultScene;
    public static List<EScene>		listSceneHistory			= new List<EScene>();

	public static bool				g_bCheckAnonymous			= false;
	
	public static float				g_fNetTime;
	public static ENetError			g_eNetErr;
	public static bool				g_bDidCreateCharacter		= false;
	public static bool				g_bDidLoadCharAni			= false;
	public static int				g_iPlayProductId			= 0;
	public static int				g_iPlayBuyId				= 0;
	
	public static Camera			g_pCurrCamera;
	
	public static GUI_Style_Menu	c_GUI_Style;
	public static DownloadFile		c_DownloadFile;
	public static SceneManager		c_SceneManager;
	/// <summary>
	/// Nothing is stored here: each read returns CCharacter._CharacterManager, so it always
	/// reflects what that field holds at that moment.
	/// </summary>
	public static CharacterManager	c_CharacterManager { get { return CCharacter._CharacterManager; } }
	
	public static bool				g_bStartGameLoading;
	public static bool				g_bPause;
	public static int				g_iConnectType;
	
	public static bool				g_bOpenMessage;
	public static string			g_sMessageString;
	
	public static bool				g_bExitGame;
	
	//singer sorting
	public static int				g_iSelectSortType			= 0;
	public static int				g_iSelectScroll				= 0;
	
	public static bool				CanStartEasy				= false;
	public static int				nDifficultyEasy;
	
	public static bool				CanStartNormal				= false;
	public static int				nDifficultyNormal;
	
	public static bool				CanStartHard				= false;
	public static int				nDifficultyHard;
	
	/// <summary>
	/// Resets only the anonymous check, the camera, the menu helpers and the purchase IDs; scene
	/// history, flags and difficulty settings keep their values.
	/// </summary>
	public static void ResetData()
	{
		g_bCheckAnonymous	= false;	
		g_pCurrCamera		= null;
		
		c_GUI_Style			= null;
		c_SceneManager		= null;
		c_DownloadFile		= null;
		
		
		g_iPlayProductId	= 0;
		g_iPlayBuyId		= 0;
	}
}
