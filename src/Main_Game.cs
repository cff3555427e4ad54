/*
 * Runs one play session. Awake resets shared state, spawns the intro effect and places the camera
 * and character, then Start requests the map bundle. Its callback instantiates the map and
 * continues into the music step, which reads note data, closes the intro and initialises sound,
 * animation and camera events. The game enters READY, then PLAYGAME with BGM five seconds later.
 * Each frame Update checks the result-save handshake, BGM end, the 30-second preview limit and
 * exhausted star energy. Each of these leads by a delayed Invoke to another scene, through the
 * static CGame and IntegrateClass fields.
 */
using UnityEngine;

public class Main_Game : MonoBehaviour
{

	private GameObject g_objCamera;
	private GameObject g_objMap;
	private GameObject goIntro;
	private float g_StoredCurrentAniSpeed;
	/// <summary>
	/// Half a second, used twice in Update: no end check runs before the BGM has played this long,
	/// and the song counts as finished once less than this remains.
	/// </summary>
	private float g_UpdateInterval = 0.5f;

	private bool g_bActive;
	private bool g_bEndGame;

	/// <summary>
	/// Miss meter: each miss adds 20, the meter drops by 1 per 0.1 s, and the miss animation plays
	/// above 60. Four quick misses (80) trigger it, while three (60) do not.
	/// </summary>
	private int _nMissAccumulate;
	private float _nMissNextTime;

	private int _nMissValue = 20;
	private float _nMissDecreaseTime = 0.1f;
	private int _nMissJudgment = 60;

	private void Awake()
	{
		// False switches to the light shader only when high graphics are off; ResetGameClass
		// restores the heavy shader when the session is left.
		Set_Quality(false);

		Input.multiTouchEnabled = true;

		CMain.ResetData();

		CGame.g_bGamePause = false;
		CGame.objMainGame = this;

		g_bActive = false;
		g_objCamera = GameObject.FindWithTag("MainCamera");
		if (g_objCamera)
			CGame.g_pCurrCamera = g_objCamera.GetComponent<Camera>();
		g_bEndGame = false;

		if (CMain.c_SceneManager == null)
			CMain.c_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();

		goIntro = Instantiate(Resources.Load("InGameEffect/Intro/Intro", typeof(GameObject)) as GameObject, new Vector3(0, -10, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
		if (goIntro) 
			goIntro.name = "Intro";

		ResetCameraTransform();
	}

	void Set_Quality(bool p_bHigh)
	{
		if (p_bHigh)
		{
			CCharacter._CharacterManager.Set_ShaderHeavy();
		}
		else
		{
			if (INI.UseHighGraphic == 0)
			{
				CCharacter._CharacterManager.Set_ShaderLight();
			}
		}
	}

	private void OnDisable()
	{
		if (goIntro)
		{
			Destroy(goIntro);
			goIntro = null;
		}

		if (g_objMap)
		{
			Destroy(g_objMap);
			g_objMap = null;
		}

	}

	private void Start()
	{
		INI.StartScene = EScene.eGameScene;

		CGame.objGameScene.SetGameState(EGameStep.eSTART);
		// bgm을 없앤다.
		if (CMain.c_SceneManager)
		{
			CMain.c_SceneManager.g_audioSource_bgm.clip = null;
		}

		LoadAssetBundle();
	}

	void OnApplicationPause()
	{
		// Skipped while still in eSTART, which lasts until LoadEvent sets READY after both
		// download steps.
		if ( CGame.g_eGameStep != EGameStep.eSTART )
		{
			PauseGame(true);
		}
	}

	public void PauseGame(bool p_bPause)
	{
		CGame.g_bGamePause = p_bPause;
		CGame.objGameScene.PauseGame(p_bPause);

		// add camera animation pause
		if (CGame.c_CamEvent)
		{
			CGame.c_CamEvent.PauseCameraAni(p_bPause);
		}

		if (p_bPause == true)
		{
			if (CGame.c_SoundManager)
			{
				CGame.c_SoundManager.PauseAll();
			}

			// Only a positive returned speed is kept, so a later resume restores the last running
			// speed rather than zero.
			float Speed = CCharacter._CharacterManager.myCharacter.comp.Pause_SpecialAni();
			if (Speed > 0)
			{
				g_StoredCurrentAniSpeed = Speed;
			}

			// Drops a pending delayed resume started by Resume, so pausing again within its three
			// seconds keeps the game paused.
			CancelInvoke("RePlayGame");
		}
		else
		{
			if (CGame.c_SoundManager)
			{
				CGame.c_SoundManager.PlayAll();
			}

			CCharacter._CharacterManager.myCharacter.comp.Resume_SpecialAni(g_StoredCurrentAniSpeed);
		}
	}

	private void LoadAssetBundle()
	{
		string szUrlBundle = string.Empty;

		string Version = InfoPlayer.g_iMapVersion.ToString();

		// Builds AND_<UnityVer>_MapBundle_<map version>.unity3d under bundle/map/ on
		// INI.ConnectFTPPath; the result is handed back by name to FTPDidMapBundle on this object.
		szUrlBundle = "AND_" + INI.UnityVer + "_MapBundle_" + Version + ".unity3d";

		DownManager.Add(EDownManagerType.ASSETBUNDLE, 
		                INI.ConnectFTPPath + "bundle/map/" + szUrlBundle, 
		                false, 
		                gameObject, 
		                "FTPDidMapBundle");

	}


	private void FTPDidMapBundle(CDownManagerItem item)
	{
		AssetBundle bundle = item.objDownloaded as AssetBundle;

		// A failed or non-bundle download leaves no map, but the flow still moves on to the music
		// step.
		if (bundle)
		{
			g_objMap = Instantiate(bundle.mainAsset) as GameObject;
			item.Unload(false);
		}
		// Continues with the music item already stored in IntegrateClass, not with the map item
		// just received.
		FTPDidMusicBundle(IntegrateClass.downloadedSelectMusic);
	}

	private void FTPDidMusicBundle(CDownManagerItem item)
	{
		CGame.objGamePlay.ReadXMLData();
		
		// In developer mode, local event text is loaded before LoadEvent initialises the event
		// components.
		if (INI.DeveloperMode)
		{
			DownloadDefaultEvent();
		}

		if( goIntro )
		{
			InGameEffect_Intro intro = goIntro.GetComponent<InGameEffect_Intro>(); 
			if( intro )
			{
				intro.Close();
			}
		}

		LoadEvent();
	}

	private void POPUP_DidBack()
	{
		CMain.g_bStartGameLoading = false;
		CGame.g_bGamePause = false;
		ResetGameClass();
		CMain.c_SceneManager.ChangeScene(EScene.eGameWaitScene);
	}

	void LoadEvent()
	{
		CGame.c_SoundManager = GetComponent<SoundManager>();
		if (CGame.c_SoundManager)
		{
			CGame.c_SoundManager.Init();
		}

		CGame.c_AniEvent = GetComponent<AniEvent>();
		if (CGame.c_AniEvent)
		{
			CGame.c_AniEvent.Init();
			CGame.c_AniEvent.PlayAniEvent();
		}

		CGame.c_CamEvent = GetComponent<CamEvent>();
		if (CGame.c_CamEvent)
		{
			CGame.c_CamEvent.Init();
			CGame.c_CamEvent.PlayCamEvent();
			// camera event 
			CGame.c_CamEvent.SetCameraAnimation("CA_F_F_Gamestart", 0.1f);

		}

		// The start sound plays now, while BGM and PLAYGAME follow five seconds later through
		// DelayPlaySound.
		Invoke("DelayPlaySound", 5);
		CGame.objGamePlay.PlaySoundGameStart();

		CGame.objGameScene.SetGameState(EGameStep.eREADY);
		// Cleared so that a preview run counts its seconds from zero.
		IntegrateClass.nPreviewTime = 0;
	}

	void DelayPlaySound()
	{
		CGame.objGameScene.SetGameState(EGameStep.ePLAYGAME);
		CGame.c_SoundManager.PlayBGM();

		CCharacter._CharacterManager.myCharacter.comp.Play_SpecialAni("20", 0.3f, false);
	}

	public void SetAnimationMiss()
	{
		_nMissAccumulate += _nMissValue;

		if (_nMissAccumulate > _nMissJudgment)
		{
			CCharacter._CharacterManager.myCharacter.comp.Set_AniSpeed("21", 1.0f);
			CCharacter._CharacterManager.myCharacter.comp.Play_TopLayerAni("21", 3, 0.3f);
		}
	}

	public void UpdateMissAccumulate()
	{
		// Decays by at most one per call, once 0.1 s have passed since the last decay, and never
		// below zero.
		if (Time.time >= _nMissNextTime + _nMissDecreaseTime)
		{
			if (_nMissAccumulate > 0)
				_nMissAccumulate--;
			_nMissNextTime = Time.time;
		}
	}

	private void ResetGameClass()
	{
		if (CGame.c_SoundManager)
		{
			CGame.c_SoundManager.ResetData();
		}
		// Each CGame reference is nulled after its reset, so the null checks in PauseGame and
		// RePlayGame skip it afterwards.
		CGame.c_SoundManager = null;

		if (CGame.c_CamEvent)
		{
			CGame.c_CamEvent.ResetCamEvent();
		}
		CGame.c_CamEvent = null;

		if (CGame.c_AniEvent)
		{
			CGame.c_AniEvent.ResetAniEvent();
		}
		CGame.c_AniEvent = null;

		Set_Quality(true);
		g_bActive = false;
	}

	private void DownloadDefaultEvent()
	{
		TextAsset TemporaryTextAsset = null;

		// Looks up <music title>_AniEvent in Resources; a missing asset stores an empty string
		// instead.
		TemporaryTextAsset = Resources.Load("NoteEventTxt/" + IntegrateClass.szMusicTitle + "_AniEvent") as TextAsset;
		if (TemporaryTextAsset)
		{
			InfoDownload.GetInstance.g_sDefaultEventAni = TemporaryTextAsset.text;
		}
		else
		{
			InfoDownload.GetInstance.g_sDefaultEventAni = string.Empty;
		}

		TemporaryTextAsset = Resources.Load("NoteEventTxt/" + IntegrateClass.szMusicTitle + "_CamEvent") as TextAsset;
		if (TemporaryTextAsset)
		{
			InfoDownload.GetInstance.g_sDefaultEventCam = TemporaryTextAsset.text;
		}
		else
		{
			InfoDownload.GetInstance.g_sDefaultEventCam = string.Empty;
		}
	}

	void Update()
	{
		// 결과 저장 완료되면 결과 창을 불러온다
		if (IntegrateClass.nResultSave == 2)
		{
			// Checked ahead of the g_bEndGame return because ChangeResultPage sets 2 only after
			// play has ended. Moving on to 3 makes the scene change happen once.
			IntegrateClass.nResultSave = 3;
			g_bEndGame = true;
			CGame.g_bGamePause = true;

			CMain.c_SceneManager.ChangeScene(EScene.eResultScene);
		}

		if (g_bEndGame)
		{
			return;
		}

		if (CGame.g_BGMTime < g_UpdateInterval) //key patch
		{
			// Until the BGM reaches 0.5 s, none of the checks below run, including star energy and
			// miss decay.
			return;
		}

		// game ending by bgm time
		if  ( (0f < CGame.g_BGMTotalTime -g_UpdateInterval) &&  CGame.g_BGMTotalTime - g_UpdateInterval < CGame.g_BGMTime  && !g_bEndGame )
		{
			// With a 180 s BGM this fires once g_BGMTime passes 179.5 s. The first condition keeps
			// a total of 0.5 s or less from ending play at once.
			CGame.g_bGamePause = true;

			g_bEndGame = true;
			CGame.objGameScene.EndPlay();
			CGame.objGameScene.SetGameState( EGameStep.eRESULT );

			// For grades 0 to 24, these ranges match iGrade % 5 being 2, 3 or 4.
			if ( IntegrateClass.iGrade >= 2 && IntegrateClass.iGrade <= 4  ||
				IntegrateClass.iGrade >= 7 && IntegrateClass.iGrade <= 9  ||
				IntegrateClass.iGrade >= 12 && IntegrateClass.iGrade <= 14  ||
				IntegrateClass.iGrade >= 17 && IntegrateClass.iGrade <= 19  ||
				IntegrateClass.iGrade >= 22 && IntegrateClass.iGrade <= 24
				)
			{
				// sucess
				CCharacter._CharacterManager.myCharacter.comp.Play_SpecialAni("22", 0.3f, false);
			}
			else
			{
				// fail
				CCharacter._CharacterManager.myCharacter.comp.Play_SpecialAni("23", 0.3f, false);
			}

			// camera animation reset
			CGame.c_CamEvent.SetCameraAnimation("CA_F_F_Gameresult", 0.1f);

			// After nine seconds, ChangeResultPage sets nResultSave to 2, and the next Update
			// turns that into the scene change.
			Invoke("ChangeResultPage", 9);
			return;

		}
		else if (IntegrateClass.bPlay30S)
		{ 
			// 미리 듣기 중 이며 미리 듣기가 걸리는
			IntegrateClass.nPreviewTime = (int)CGame.g_BGMTime;

			if (CGame.g_BGMTime > 30) // if 30 sec, game ending 
			{
				// Only preview runs stop here; ChangeDummyResultPage runs six seconds later and
				// leads to the shop scene.
				g_bEndGame = true;
				CGame.c_SoundManager.StopAll();
				
				if (CCharacter._CharacterManager.myCharacter != null)
				{
					CCharacter._CharacterManager.myCharacter.comp.Play_SpecialAni("18", 0.3f, false);
				}
				CGame.objGameScene.SetGameState(EGameStep.eRESULT);

				PopupManager.SystemMessage("뮤직코인 구매창으로 이동합니다.", 5f);
				Invoke("ChangeDummyResultPage", 6);
				return;
			}
		}

		// Not limited to previews. It does not return, so miss decay still runs this frame, and
		// g_bEndGame stops it repeating next frame.
		if (CGame.objGameScene.nCurStarEnergy <= 0) 
		{ 
			// if star-energy is lower than 0, game ending 
			g_bEndGame = true;
			CGame.c_SoundManager.StopAll();

			if (CCharacter._CharacterManager.myCharacter != null)
			{
				CCharacter._CharacterManager.myCharacter.comp.Play_SpecialAni("18", 0.3f, false);
			}
			CGame.objGameScene.SetGameState(EGameStep.eRESULT);
			// Event components are reset at once, six seconds before GameOver changes the scene.
			ResetGameClass();

			PopupManager.SystemMessage("스타에너지 부족으로 GameOver되었습니다.", 5f);

			CGame.objGameScene.SendStarPointResult();
			
			Invoke("GameOver", 6);
		}

		// 연속 미스 애니메이션
		UpdateMissAccumulate();

	}

	public void Resume()
	{
		// Unlike PauseGame(false), play resumes only after three seconds, and a pause in between
		// cancels it.
		Invoke("RePlayGame", 3);
	}

	public void RePlayGame()
	{
		CGame.g_bGamePause = false;

		if (CGame.c_CamEvent)
		{
			CGame.c_CamEvent.PauseCameraAni(CGame.g_bGamePause);
		}
		
		if (CGame.c_SoundManager)
		{
			CGame.c_SoundManager.PlayAll();
		}
		
		CCharacter._CharacterManager.myCharacter.comp.Resume_SpecialAni(g_StoredCurrentAniSpeed);
	}

	void GameOver()
	{
		if (CMain.c_SceneManager)
		{
			CMain.c_SceneManager.ChangeScene(EScene.eGameOverScene);
		}
	}

	public void ExitGame()
	{
		CGame.g_bGamePause = false;
		CMain.g_bStartGameLoading = false;
		ResetGameClass();

		// Goes straight to the lobby scene after the shared event state is reset.
		PHPDidGameExit();
	}

	private void PHPDidGameExit()
	{
		if (CCharacter._CharacterManager.myCharacter != null)
		{
			CCharacter._CharacterManager.myCharacter.comp.Resume_SpecialAni(g_StoredCurrentAniSpeed);
		}
	
		CMain.c_SceneManager.ChangeScene(EScene.eLobbyScene);
	}

	// Dummy Result - addition
	void ChangeDummyResultPage()
	{
		CGame.g_bGamePause = false;

		// Records the dummy result scene as start scene, while PHPDidDummyGameExit switches to the
		// shop.
		INI.StartScene = EScene.eDummyResultScene;

		CMain.g_bStartGameLoading = false;
		ResetGameClass();
		
		PHPDidDummyGameExit();
	}

	private void PHPDidDummyGameExit()
	{
		CCharacter._CharacterManager.myCharacter.comp.Resume_SpecialAni(g_StoredCurrentAniSpeed);
		CCharacter._CharacterManager.myCharacter.comp.Play_SpecialAni("18", 0.3f, false);

		CMain.c_SceneManager.ChangeScene(EScene.eShopScene);
	}



	void ChangeResultPage()
	{
		CGame.g_bGamePause = false;

		INI.StartScene = EScene.eResultScene;

		CMain.g_bStartGameLoading = false;
		ResetGameClass();

		// Leaves the scene change to the next Update instead of changing scene here.
		IntegrateClass.nResultSave = 2;
	}

	// add for camera adjustment
	private void ResetCameraTransform()
	{
		// Places the character at the origin, turned 180°. The camera sits 2.5 units back at
		// height 0.8 and looks level along +z; LookAt replaces the rotation set just before it.
		CCharacter._CharacterManager.myCharacter.comp.Set_GroundHeight(0);


		CCharacter._CharacterManager.myCharacter.comp.Set_CharPosition(0.0f, 0.0f);

		CCharacter._CharacterManager.myCharacter.comp.Set_CharRotation(180.0f);

		if (CGame.g_pCurrCamera)
		{
			CGame.g_pCurrCamera.fieldOfView = 45;
			CGame.g_pCurrCamera.transform.position = new Vector3(0.0f, 0.8f, -2.5f);
			CGame.g_pCurrCamera.transform.rotation = Quaternion.Euler(0, 0, 0);
			CGame.g_pCurrCamera.transform.LookAt(new Vector3(0.0f, 0.8f, 0.0f));
		}
	}
}
