/*
 * Keeps game-wide state in static fields that any code can read or set: frame rate, music timing,
 * pause flags, the current game step, and references to the camera, event handlers and game
 * objects.
 */
using UnityEngine;

public static class CGame
{
	public static float				g_fFPS;
	public static float				g_BGMTime;
	public static float				g_BGMTotalTime;
	public static bool				g_bPause;
	
	public static Camera			g_pCurrCamera;
	
	public static SoundManager		c_SoundManager;
	public static CamEvent			c_CamEvent;
	public static AniEvent			c_AniEvent;
	
	public static EGameStep			g_eGameStep;
	public static bool				g_bGamePause;
	
	public static Main_Game			objMainGame;
	public static GamePlay			objGamePlay;
	public static GameScene			objGameScene;
		
	/// <summary>
	/// Clears the pause flag and every object reference, but leaves the timing values, g_bPause and
	/// g_eGameStep as they were.
	/// </summary>
	private static void ResetData()
	{
		g_bGamePause		= false;
		g_pCurrCamera		= null;
		c_SoundManager		= null;
		c_CamEvent			= null;
		c_AniEvent			= null;
		
		objMainGame			= null;
		objGamePlay			= null;
		objGameScene		= null;
	}
}
