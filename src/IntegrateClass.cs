/*
 * Keeps game-wide session state in static fields that the scenes read and write directly. This
 * covers tempo and beat timing, the selected music and difficulty, judgement counts, score and
 * player rewards. The audio source must be assigned through GetAudioSource before SetBeat runs or
 * beat positions mean anything. The setter derives the song's total beat count from the clip
 * length and tempo, and GetCurBeatSector scales the playback position by that total.
 */
using UnityEngine;

public class GameScene_EventReceiver : MonoBehaviour 
{
	void Awake()
	{
	}
	
	void OnClick( )
	{	 
		if ( name == string.Empty )
		{
		}
	}
}

public class IntegrateClass 
{
	public static bool bActive = false;
	public static bool bGamePause = false;
	public static bool bUpdate = false;

	public static float fBPM = 123.02f;
	/// <summary>
	/// Total beats in the current clip. It stays 120 until an audio source is assigned or SetBeat
	/// runs, and both recompute it from clip length and BPM.
	/// </summary>
	private static float fMaxBeat = 120;
	public static int nMusicBeat = 4;
	public static int nUnitBeatSector = 8; // 마디당 8박자 사용

	public static float fPlayTime = 0;
	public static int nLevel = 1;
	public static int nDifficulty = 0;
	public static int nReadyBeatCount = 0;
	public static Vector2 vResolution = new Vector2(480, 320);
	public static float fMusicOffset = 0;
	public static bool bTouchSound = false;
	public static Vector3 vCollisionTime = new Vector3(0.2f, 0.4f, 0.5f);
	public static float fNoteInputSize = 1.2f;
	public static bool bDeviceVer = false;
	public static float fLinklineOffset = 1;
	public static string szMusicTitle = string.Empty;
	public static string szMusicBundleName = string.Empty;
	public static string szArtist = string.Empty;
	
	public static bool bNew = false;
	public static string szFileName = "DefaultNote_Normal";
	public static bool bAutoPlay = false;
	public static int nReplayCount = 3;
	public static bool bFeverMode = false;
	public static bool bDevelopMode = false;
	public static DifficultyMode difficultyMode = DifficultyMode.Normal;
	public static ESortType eSortTypeMySongType = ESortType.NONE;
	public static int eSortTypeSearchIndex = 0;
	public static ESortType eSortTypeSearch = ESortType.NONE;
	public static ESortType eSortType = ESortType.NONE;

	public static int iMySelectMusicID = -1;
	public static int iMySelectMusic_NormalDifficulty = -1;
	
	public static float fMyDefaultScrollPosition = 0;
	public static float fMySelectScrollPosition = 0;
	public static Vector4 fMyDefaultScrollClipping;
	public static Vector4 fMySelectScrollClipping;
	
	public static int iScore = 0;
	public static int iGrade = 0;
	public static int iGradeCollection = 0;
	public static int iUseStarPoint = 0;
	
	public static int iAddStarPoint = 0;
	public static int iAddExp = 0;
	public static int iAddGiftPoint = 0;

	public static int iPlayerLevel = 1;
	public static int iPlayerExp = 0;
	public static int iPlayerGiftPoint = 0;
	public static int iPlayerStarPoint = 0;
	public static bool bPlayerLevelUp = false;
	public static bool bPlayerGiftPointFull = false;
	public static bool bPlayerNewRecord = false;
	public static bool bPlayerGetBadge = false;

	public static int nPerfectCount = 0;
	public static int nGoodCount = 0;
	public static int nBadCount = 0;
	public static int nMissCount = 0;
	public static int nFeverCount = 0;
	public static int nMaxComboCount = 0;
	public static bool bComboMission = false;
	public static bool bOnline = false;

	public static AudioSource GetAudioSource
	{
		set
		{
			audioSource = value;
			// Clip length in minutes times beats per minute: a 120 s clip at 123.02 BPM gives 2 ×
			// 123.02 = 246.04 beats. The assigned source must already hold a clip.
			fMaxBeat = audioSource.clip.length / 60.0f * fBPM;
		}
		
		get { return audioSource; }
	}
	
	public static Animation GetAnimation
	{
		set { animation = value; }
		get { return animation; }
	}
	
	public static void SetBeat ( float fValue )
	{
		fBPM = fValue;
		// Reads the stored audio source's clip, so an audio source has to be assigned first; a
		// tempo change rescales the total beat count.
		fMaxBeat = audioSource.clip.length / 60.0f * fBPM;
	}
	
	public static float GetTimePerBeat ()
	{
		return 60.0f / fBPM;
	}
	
	public static int GetCurBeatSector(bool bOffset)
	{
		if ( audioSource && audioSource.clip && audioSource.clip.length > 0 )
		{
			// Position divided by length times total beats reduces to time × BPM / 60; at 123.02
			// BPM, 30 s in gives (int)61.51 = 61. With bOffset, fMusicOffset seconds are taken off
			// first, so positions before the offset give zero or a negative beat.
			if ( bOffset )
				return (int)( (audioSource.time - fMusicOffset) / audioSource.clip.length * fMaxBeat );
			else
				return (int)(audioSource.time / audioSource.clip.length * fMaxBeat);
		}
		
		// Returned when there is no source, no clip or a zero-length clip, which also keeps the
		// division above from dividing by zero.
		return 0;
	}
	
	public static float GetMaxBeat()
	{
		return fMaxBeat;
	}
	
	public static Vector2 GetRatio()
	{
		// Scale against the 480×320 reference resolution; 960×640 gives (2, 2).
		return new Vector2(vResolution.x / 480, vResolution.y / 320);
	}

	public static Camera renderCam = null;
	public static RenderTexture renderTex = null;
	
	public static void ReadXMLData()
	{
		GameObject parent = GameObject.Find("GamePlay");
		// Passes the call to any ReadXMLData method on the components of the scene object named
		// GamePlay; if no object has that name, Find returns null and this line throws.
		parent.SendMessage("ReadXMLData");
	}

	static AudioSource audioSource;
	static Animation animation;

	public static bool bAutoDifficulty = false;
	
	public static TextAsset EasyNote;
	public static TextAsset NormalNote;
	public static TextAsset HardNote;
	
	public static CDownManagerItem downloadedSelectMusic;
	public static SInfoMusic selectedMusicData;

	// Game Play => Game Wait
	public static bool bMusicFirstPlay = false;
	
	// Dummy Result - addition
	public static int nGameState = 0;
	public static bool bPlay30S = false;
	/// <summary>
	/// Whole seconds of BGM played during a preview run; Main_Game sets it back to 0 each time it
	/// loads events.
	/// </summary>
	public static int nPreviewTime = 0;
	public static bool bBuyConsumablePlay = false;
	
	/// <summary>
	/// Result handshake with Main_Game: ChangeResultPage sets it to 2, and Main_Game.Update then
	/// sets 3 and opens the result scene.
	/// </summary>
	public static int nResultSave = 0;
}
