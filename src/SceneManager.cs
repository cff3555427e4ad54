/*
 * Acts as the persistent app controller: it sets up audio and effect prefabs, runs the startup
 * load sequence, switches scenes, and receives network and platform callbacks. Startup is a chain.
 * Update steps g_nLoadState; PHPRequestGameInfo and its handler start the platform login; the
 * platform callbacks for profile, currency products, products, accounts and friends each request
 * the next step and end by setting LOADSTATE.MYINFO; the PHP handlers then fetch user data,
 * purchases, music tables, play lists and friend results one after another. After friend results,
 * the map and animation bundles download and the character loads, and when g_nProgressBar reaches
 * 100 Update attaches the animations and leaves the loading phase. Replies come back through
 * method names passed as strings to DownManager.Add and popup buttons, so renaming a handler means
 * updating those strings too; the platform failure handlers share g_iPPSendCount as their retry
 * budget.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	/// <summary>
	/// Effect prefabs loaded from Resources in Awake; within this class only the two click prefabs
	/// are instantiated, by Show_ClickEffectBig and Show_ClickEffect.
	/// </summary>
	public GameObject g_goFever;
	public GameObject g_goAutoPerfect;
	public GameObject g_goFireworks;
	public GameObject g_goGUIClick;
	public GameObject g_goGUIClickSmall;
	/// <summary>
	/// Holds the animation bundle from DidAniBundle. It stays null until then, and
	/// Finish_CreatedCharacter dereferences it, so that method must not run before the download
	/// finishes.
	/// </summary>
	public AssetBundle g_objAnimData;
	
	public AudioSource g_audioSource_bgm;
	public AudioSource g_audioSource_snd;
	public SoundEffect g_soundEffect;

	/// <summary>
	/// Current step of the startup state machine driven by Update; network and platform callbacks
	/// move it forward by assigning MYINFO, and Update itself handles the later steps.
	/// </summary>
	public LOADSTATE g_nLoadState;
	/// <summary>
	/// Service-closed flag read from the game info reply; it keeps its default of 0 when the reply
	/// leaves that field empty or when running offline, which lets loading continue.
	/// </summary>
	private int g_iCloseService;
	private string g_sCloseService;
	private string g_sServiceVer;
	private float g_fServerVer;
	private float g_fVer;
	/// <summary>
	/// Retry budget shared by every platform failure handler: each failure decrements it and
	/// re-sends while it is above zero, so a call is tried at most three times before a retry popup
	/// appears; successes and popup retries reset it to 2.
	/// </summary>
	private int g_iPPSendCount = 2;
	private string _strTEST_PPID = "100";
	private int _nTEST_PPID = -1;
	
	public bool g_bLoadFriends;
	
	/// <summary>
	/// Special dance animations added by Add_SpecialDance, kept so Clear_SpecialDance can remove
	/// exactly those from the character later.
	/// </summary>
	public List<CInfoTableCharAni> listTemporarySpecialDance = new List<CInfoTableCharAni>();
	
	
	/// <summary>
	/// Loading percentage written only through SetLoadingPercent; Update's WAIT_FOR_LOADING_FINISH
	/// step waits for it to reach 100, which only DidAniBundle sets.
	/// </summary>
	public int g_nProgressBar;
	/// <summary>
	/// Static flag that both create-item response handlers clear once their reply has been applied.
	/// </summary>
	public static bool isNeedWaitingForNetworkUpdate = false;
	
	/// <summary>
	/// The numeric values match the clip names Add_SpecialDance assigns ("5021", "5022", "5041",
	/// "5042"), so a value cast to string names the clip.
	/// </summary>
	public enum EBundleSpecialDance
	{
		Dance1_5021 = 5021,
		Dance2_5022 = 5022,
		Dance1_5041 = 5041,
		Dance2_5042 = 5042,
	}
	
	// 생성된 싱글턴
	void Awake()
	{
		// Keeps this component alive across LoadLevelAsync calls, which is what lets it keep
		// receiving the named callbacks and holding load state while scenes change.
		DontDestroyOnLoad(this);
		
		Application.targetFrameRate = 30;
		
		// 배경음악 실행
		g_audioSource_bgm = gameObject.AddComponent<AudioSource>();
		g_audioSource_bgm.clip =  Resources.Load( "SoundMenu/bgm" ) as AudioClip;
		g_audioSource_bgm.loop = true;
		g_audioSource_bgm.volume = 0.6f;	// 볼륨 60%
		gameObject.AddComponent<MenuSound>().SetSound( g_audioSource_bgm, Resources.Load( "SoundMenu/Voice_06" ) as AudioClip );
		
		//  일회성 사운드.
		g_audioSource_snd = gameObject.AddComponent<AudioSource>();
		g_audioSource_snd.clip = null;
		g_audioSource_snd.loop = false;
		g_audioSource_snd.volume = 0.7f;	// 볼륨 70%
		g_soundEffect = gameObject.AddComponent<SoundEffect>();
		g_soundEffect.SetAudioSource( g_audioSource_snd );
		
		// PlayEffectSound sends message names such as "ButtonClick" to the SoundEffect component,
		// which plays from these clips through g_audioSource_snd.
		g_soundEffect.g_acButtonClick = Resources.Load( "SoundFX/ui_click" ) as AudioClip;
		g_soundEffect.g_acGameStart = Resources.Load( "SoundFX/GameStart" ) as AudioClip;
		g_soundEffect.g_acGameSuccess = Resources.Load( "SoundFX/GameSuccess" ) as AudioClip;
		g_soundEffect.g_acLevelUp = Resources.Load( "SoundFX/InGameLevelUp" ) as AudioClip;
		g_soundEffect.g_acLevelDown = Resources.Load( "SoundFX/InGameLevelDown" ) as AudioClip;
		g_soundEffect.g_acButtonClickBig = Resources.Load( "SoundFX/ClickBig" ) as AudioClip;
		g_soundEffect.g_acNewRecord = Resources.Load( "SoundFX/NewRecord_one" ) as AudioClip;
		g_soundEffect.g_acFever = Resources.Load( "SoundFX/Fever_one" ) as AudioClip;
		
		g_goFever = Resources.Load( "Effect/DE/Fever/Fever" ) as GameObject;
		g_goAutoPerfect = Resources.Load( "Effect/DE/AutoPerfect/AutoPerfect" ) as GameObject;
		g_goFireworks = Resources.Load( "Effect/DE/Fireworks/Fireworks" ) as GameObject;
		g_goGUIClick = Resources.Load( "Effect/DE/GUIClick/GUIClick" ) as GameObject;
		g_goGUIClickSmall = Resources.Load( "Effect/DE/GUIClickSmall/GUIClickSmall" ) as GameObject;
		
		// Cleared explicitly so Finish_CreatedCharacter can only work after DidAniBundle has
		// stored a bundle here.
		g_objAnimData = null;
		
		//설정INI READ
		INI.SetINI();
		
		// These initialisers run after INI.SetINI has read the settings, so any of them reading
		// INI values sees the loaded ones; DeveloperMode is copied last for the same reason.
		InfoCamAnim.GetInstance.Init () ;
		InfoPlayer.Init();
		InfoFriendsList.GetInstance.Init();
		InfoTitleExpTable.GetInstance.Init();
		IntegrateClass.bDevelopMode = INI.DeveloperMode;
	}
	
	void OnApplicationPause()
	{
	}

	public void PlayEffectSound(string p_sName)
	{
		// Component.SendMessage calls the named method on every script attached to this
		// GameObject, so p_sName must match a method name on the SoundEffect component or another
		// script here.
		g_soundEffect.SendMessage ( p_sName );
	}
	
	/// <summary>
	/// Meant to be called every frame by a scene script: ignores input while a popup is shown, and
	/// on Escape release plays the click and moves to p_eScene unless that scene is already
	/// current.
	/// </summary>
	public void AndroidBackButton(EScene p_eScene)
	{
		if ( PopupManager.IsShowNow )
		{
			return;
		}
		
		if ( Input.GetKeyUp(KeyCode.Escape) )
		{
			PlayEffectSound("ButtonClick");
			// Returning here avoids reloading the scene that is already active when Escape is
			// pressed on it.
			if(CMain.g_CurScene == p_eScene )
			{
				return;
			}
			ChangeScene ( p_eScene );
		}
	}
	
	//
	// 읽어온 설정을 저장한다.
	//
	public void WriteOption_UseDataNetwork()
	{
		// Handler for the data-charge notice's second button: storing 0 means the LOADSTART step
		// skips the notice on later launches, then loading continues the same way as the first
		// button.
		INI.UseDataNetwork = 0;
		WriteOption(  );
		PHPRequestGameInfo();
	}
	public void WriteOption()
	{
		List<string> listOption = new List<string>();
		listOption.Clear();

		listOption.Add(INI.UseDataNetwork.ToString());
		listOption.Add(INI.UseVibrate.ToString());
		listOption.Add(INI.UseHighGraphic.ToString());
		listOption.Add(string.Empty);
		listOption.Add(string.Empty);
		listOption.Add(string.Empty);
		listOption.Add(string.Empty);
		listOption.Add(string.Empty);
		
		TextReader.GetInstance.CreateText ( listOption.ToArray(), "Option.txt" ) ;
	}

	// 로딩 퍼센트를 표시한다.
	private void SetLoadingPercent( int p_nPercent )
	{
		// Single writer for g_nProgressBar. Values are set at fixed points of the load chain, from
		// 2 after game info through 5, 12, 15, 20, 25, 30 on the platform steps and 35 to 70 on
		// the PHP steps, to 80, 85, 90 and finally 100 for the bundles.
		g_nProgressBar = p_nPercent;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Both current and previous scene start as the configured start scene, so the first
		// ChangeScene records a valid old scene.
		CMain.g_CurScene = INI.StartScene;
		CMain.g_OldScene = INI.StartScene;
		
		g_nProgressBar = 0;
		// Entering LOADSTART makes the next Update run the network check and start the load chain.
		g_nLoadState = LOADSTATE.LOADSTART;
	}

	void Update ()
	{
		// Returning here also pauses the load state machine and back-key handling during gameplay;
		// the load sequence has normally reached GAMESTARTED long before the game scene.
		if(CMain.g_CurScene == EScene.eGameScene)
		{
			return;
		}
		
		if ( Input.GetKeyUp(KeyCode.Escape) )
		{
			PlayEffectSound("ButtonClick");
			// The exit prompt only appears while the MenuScene object exists; in other scenes this
			// block plays the click but does nothing else, and scene scripts use AndroidBackButton
			// instead.
			GameObject goMenuScene = GameObject.Find("MenuScene");
			if(goMenuScene)
			{
				// A second Escape while the exit popup (or any popup) is visible quits directly
				// through POPUP_DidExitGame.
				if( PopupManager.IsShowNow )
				{
					gameObject.SendMessage ( "POPUP_DidExitGame" );
				}
				else
				{
					PlayEffectSound("ButtonClick");
					PopupManager.Add( EPopupManagerSkinType.NORMAL,
					                 new CPopupManagerContent( "게임을 종료하시겠습니까?", "뒤로 버튼을 한번 더 누르면 종료됩니다." ), 
					                 new CPopupManagerButton( "예", gameObject, "POPUP_DidExitGame" ),
					                 new CPopupManagerButton( "아니요" ) );
					PopupManager.Play();
				}
			}
		}
		
		// After the load finishes this guard turns the rest of Update into a no-op, so the switch
		// below runs only during startup.
		if(g_nLoadState == LOADSTATE.GAMESTARTED)
		{
			return;
		}
		
		switch ( g_nLoadState )
		{
		case LOADSTATE.LOADSTART:
		{
			// Switching to LOADWAIT first stops this case from firing again on the next frame
			// while the popup or request is pending; later callbacks move the state on.
			g_nLoadState = LOADSTATE.LOADWAIT;
			// Result 0 blocks the game with an exit-only popup, 1 shows the data-charge notice
			// when INI.UseDataNetwork is 1, and any other value requests game info directly.
			int nUseState = Utility.CanUseNetWork();
			if(nUseState == 0)
			{
				PopupManager.Add( EPopupManagerSkinType.NORMAL,
				                 new CPopupManagerContent( "네트워크 확인", "네트워크 연결에 실패했습니다.\n비행기탑승 모드이거나, 네트워크 불가능 상태에서는 게임을 실행하실수 없습니다." ), 
				                 new CPopupManagerButton( "종료", gameObject, "POPUP_DidExitGame" ) );
				PopupManager.Play();					
			}
			else if(nUseState == 1)
			{
				if(INI.UseDataNetwork == 1)
				{
					// Both buttons continue the load: the first calls PHPRequestGameInfo, the
					// second stores the opt-out via WriteOption_UseDataNetwork, which then calls
					// it too.
					PopupManager.Add( EPopupManagerSkinType.NORMAL,
					                 new CPopupManagerContent( "데이터 통신 요금", "3G/4G 이용시 정액제 및 무료 서비스가 아닌 경우 데이터 요금이 발생할 수도 있습니다." ), 
					                 new CPopupManagerButton( "확인", gameObject, "PHPRequestGameInfo" ),
					                 new CPopupManagerButton( "다시보지않음", gameObject, "WriteOption_UseDataNetwork" ) );
					PopupManager.Play();
				}
				else
				{
					PHPRequestGameInfo();
				}
			}
			else
			{
				PHPRequestGameInfo();
			}
		}
			break;
		case LOADSTATE.LOADWAIT:
			break;
		// Reached when a platform callback sets MYINFO; starts the PHP user data chain and then
		// waits in FRIENDS for the final friend-result step.
		case LOADSTATE.MYINFO:
		{
			PHPRequestUserData();
			g_nLoadState = LOADSTATE.FRIENDS;
		}
			break;
		case LOADSTATE.FRIENDS:
		{
			// The flag is set by PHPDidPlayFriendResult, by PHPRequestPlayFriendResult when there
			// are no friends, or in offline mode, so any of these unblocks the final step.
			if ( InfoPlayer.g_bPHPFriendPlayList == true )
			{
				g_nLoadState = LOADSTATE.FINISH;
			}
		}
			break;
		case LOADSTATE.FINISH:
		{
			// Moving to WAIT_FOR_LOADING_FINISH first guarantees the map download and character
			// load below are started exactly once.
			g_nLoadState = LOADSTATE.WAIT_FOR_LOADING_FINISH;
			
			string fileName = string.Empty;
			string nVersion = InfoPlayer.g_iMapVersion.ToString();
			// Built as AND_, the Unity version from INI, _MapBundle_ and the map version; with
			// UnityVer "X" and map version 7 the file is "AND_X_MapBundle_7.unity3d" under
			// bundle/map/.
			fileName = "AND_"+INI.UnityVer+"_MapBundle_"+nVersion+".unity3d";
			SetLoadingPercent(80);
			DownManager.Add( EDownManagerType.ASSETBUNDLE, 
			                INI.ConnectFTPPath + "bundle/map/" + fileName, 
			                false, 
			                InfoPlayer.g_iMapBundleFileSize,
			                gameObject, 
			                "DidMapBundle" );
			
			// Runs alongside the map download; it leads either to gender selection or to the
			// inventory load whose handler downloads the animation bundle that sets the final 100.
			CheckLoadCharacter();
		}
			break;
		case LOADSTATE.WAIT_FOR_LOADING_FINISH:
		{ 
			// Only DidAniBundle sets 100, so this waits for the animation bundle; DidMapBundle
			// sets 85, so its own arrival does not end the wait.
			if(g_nProgressBar >= 100)
			{
				g_nLoadState = LOADSTATE.GAMESTARTED;
				
				// Needs g_objAnimData from DidAniBundle and the character created in
				// PHPDidLoadInventory; state is set to GAMESTARTED first so this runs once.
				Finish_CreatedCharacter();
				
				// The hash is SHA of the member id with INI.HashKey appended, the same scheme most
				// requests here use, sent together with the login key from the platform login.
				WWWForm wwwChk = new WWWForm();
				wwwChk.AddField( "id", InfoPlayer.g_MemberID );
				wwwChk.AddField( "hash", DownManager.SHA(InfoPlayer.g_MemberID + INI.HashKey) );
				
				wwwChk.AddField( "loginkey", InfoPlayer.g_sLoginAuthAccessKey );
				DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "GetEvent.php", wwwChk, false, gameObject, "PHPDidGetEvent" );
				
				// 처음진입시 튜토리얼 씬으로 가게 만든다.
				//튜토리얼이여야만 함.
				if ( InfoPlayer.g_iMyLevel == 1 && InfoPlayer.g_iMyExp == 0 )
				{
					// Level 1 with zero experience is treated as a first run and goes to the
					// tutorial; everyone else gets the promotion banner request instead.
					CMain.c_SceneManager.ChangeScene( EScene.eTutorialScene );
				}
				else
				{
					BribevelPlusManager.g_BribevelPlus.BribevelPlus_listPromotionBanners();
				}
			}
		}
			break;
		}
	}
	
	public void PHPDidStarPoint(CDownManagerItem item)
	{
		string strResult = (string)item.objDownloaded;
	}

	/// <summary>
	/// Called when the promotion banner closes; finishes the menu's loading only if a MenuScene
	/// object is present, otherwise nothing happens.
	/// </summary>
	public void closePromotionBanner()
	{
		GameObject goMainMenu = GameObject.Find("MenuScene");
		if(goMainMenu)
		{
			MenuScene menu = goMainMenu.GetComponent<MenuScene>();
			menu.Finish_Loading();
		}
	}

	// 3-1. START
	public void PHPDidCheckEvent(CDownManagerItem item)
	{
		// The reply is trimmed before InfoPlayer parses it, so leading or trailing whitespace and
		// newlines from the server do not reach the parser.
		string strResult = (string)item.objDownloaded;
		InfoPlayer.UpdateEvent( strResult.Trim() );
	}
	
	// 3-1. START
	private void PHPDidGetEvent(CDownManagerItem item)
	{
		// Handler for the GetEvent.php request made at the end of loading; the trimmed reply goes
		// to InfoPlayer.EnterEvent.
		string strResult = (string)item.objDownloaded;
		InfoPlayer.EnterEvent( strResult.Trim () );
	}

	/// <summary>
	/// Gender 1 selects the Male_ prefix and the male file size; every other value, 0 included,
	/// selects Female_ and the female size. With UnityVer "X", version 7 and gender 1 the file is
	/// "AND_X_AniBundle_Male_7.unity3d"; the returned item is the download entry.
	/// </summary>
	private CDownManagerItem DownAniBundle()
	{
		string fileName = string.Empty;
		string nVersion = InfoPlayer.g_iAnimationVersion.ToString();
		string gender = string.Empty;
		int nFileSize = 0;
		if(  InfoPlayer.g_iMyGender == 1 ) 
		{
			gender = "Male_";
			nFileSize = InfoPlayer.g_iAnimationMaleFileSize;
		}
		else
		{
			gender = "Female_";
			nFileSize = InfoPlayer.g_iAnimationFeMaleFileSize;
		}
		
		fileName = "AND_" + INI.UnityVer + "_AniBundle_" + gender + nVersion+".unity3d";
		SetLoadingPercent(90);
		return DownManager.Add( EDownManagerType.ASSETBUNDLE, 
		                INI.ConnectFTPPath + "bundle/animation/" + fileName, 
		                false, 
		                nFileSize,
		                gameObject, 
		                "DidAniBundle" );
	}
	
	/// <summary>
	/// Adds a new CharacterManager component on each call and stores it in
	/// CCharacter._CharacterManager, so later character methods here all go through that instance.
	/// </summary>
	public void CheckLoadCharacter()
	{
		CCharacter._CharacterManager = gameObject.AddComponent<CharacterManager>();
		CCharacter._CharacterManager.Init();
		
		// A new member or unset gender (0) must pick a gender first; Fix_Gender then continues
		// loading. Otherwise the stored items are loaded from the server.
		if(InfoPlayer.g_bNewMember || InfoPlayer.g_iMyGender == 0)
		{
			CMain.c_SceneManager.ChangeScene(EScene.eGenderSelectScene);
		}
		else
		{
			Load_MyItem();
		}
	}
	
	/// <summary>
	/// Continues loading after gender selection: a forced save pushes the gender and full item
	/// list, then the gendered animation bundle is downloaded.
	/// </summary>
	public void Fix_Gender()
	{
		Save_MyItem ( true );
		DownAniBundle();
	}
	
	public void Create_Gender( ECharGender p_eGender )
	{
		CCharacter._CharacterManager.Add_Character_Basic ( p_eGender );
	}

	/// <summary>
	/// Registers bundle clips 0 to 23 as special animations, renaming each clip to its index string
	/// so later calls such as Play_SpecialAni("18") can find it by name; clips 0 to 17 share the
	/// PingPong, smiling setup with look-at off.
	/// </summary>
	public void Finish_CreatedCharacter()
	{
		GameObject goBundle = g_objAnimData.mainAsset as GameObject;
		Bundle_Ani bundleScript = goBundle.GetComponent<Bundle_Ani>();

		for ( int i = 0; i <= 17; ++i ) // 안뇽(18) 빼고.
		{
			bundleScript.goAni[i].animation.clip.name = i.ToString ();
			CInfoTableCharAni CharAni = new CInfoTableCharAni(bundleScript.goAni[i].animation.clip, false, false);
			CharAni.bLookAtEnable = false;
			CharAni.eFaceEmotion = EFaceEmotion.SMILE;
			CharAni.wrapMode = WrapMode.PingPong;
			CCharacter._CharacterManager.myCharacter.comp.Add_SpecialAni ( CharAni );
		}
		
		// The remaining clips are registered one by one because each needs its own face emotion,
		// wrap mode or layer; all of 18 to 23 loop, and only 23 and 21 use ANGRYFIX.
		bundleScript.goAni[23].animation.clip.name = 23.ToString ();
		CInfoTableCharAni CharAni23 = new CInfoTableCharAni(bundleScript.goAni[23].animation.clip, false, false);
		CharAni23.bLookAtEnable = false;
		CharAni23.eFaceEmotion = EFaceEmotion.ANGRYFIX;
		CharAni23.wrapMode = WrapMode.Loop;
		CCharacter._CharacterManager.myCharacter.comp.Add_SpecialAni ( CharAni23 );
		
		bundleScript.goAni[19].animation.clip.name = 19.ToString ();
		CInfoTableCharAni CharAni19 = new CInfoTableCharAni(bundleScript.goAni[19].animation.clip, false, false);
		CharAni19.bLookAtEnable = false;
		CharAni19.eFaceEmotion = EFaceEmotion.SMILEFIX;
		CharAni19.wrapMode = WrapMode.Loop;
		CCharacter._CharacterManager.myCharacter.comp.Add_SpecialAni ( CharAni19 );
		
		bundleScript.goAni[18].animation.clip.name = 18.ToString ();
		CInfoTableCharAni CharAni18 = new CInfoTableCharAni(bundleScript.goAni[18].animation.clip, false, false);
		// Clip 18 is the only one with look-at enabled; InitScene plays it on every scene change.
		CharAni18.bLookAtEnable = true;
		CharAni18.eFaceEmotion = EFaceEmotion.SMILE;
		CharAni18.wrapMode = WrapMode.Loop;
		CCharacter._CharacterManager.myCharacter.comp.Add_SpecialAni ( CharAni18 );
		
		bundleScript.goAni[20].animation.clip.name = 20.ToString ();
		CInfoTableCharAni CharAni20 = new CInfoTableCharAni(bundleScript.goAni[20].animation.clip, false, false);
		CharAni20.bLookAtEnable = false;
		CharAni20.eFaceEmotion = EFaceEmotion.SMILE;
		CharAni20.wrapMode = WrapMode.Loop;
		CCharacter._CharacterManager.myCharacter.comp.Add_SpecialAni ( CharAni20 );
		
		bundleScript.goAni[21].animation.clip.name = 21.ToString ();
		CInfoTableCharAni CharAni21 = new CInfoTableCharAni(bundleScript.goAni[21].animation.clip, false, false);
		CharAni21.bLookAtEnable = false;
		// Clip 21 alone is put on layer 4, unlike the other special animations registered here.
		CharAni21.nLayer = 4;
		CharAni21.eFaceEmotion = EFaceEmotion.ANGRYFIX;
		CharAni21.wrapMode = WrapMode.Loop;
		CCharacter._CharacterManager.myCharacter.comp.Add_SpecialAni ( CharAni21 );
		
		bundleScript.goAni[22].animation.clip.name = 22.ToString ();
		CInfoTableCharAni CharAni22 = new CInfoTableCharAni(bundleScript.goAni[22].animation.clip, false, false);
		CharAni22.bLookAtEnable = false;
		CharAni22.eFaceEmotion = EFaceEmotion.SMILEFIX;
		CharAni22.wrapMode = WrapMode.Loop;
		CCharacter._CharacterManager.myCharacter.comp.Add_SpecialAni ( CharAni22 );
		
		// Marks the character as fully set up for the rest of the game once all special animations
		// are added.
		CMain.g_bDidCreateCharacter = true;
	}
	
	/// <summary>
	/// Collects the four gender-specific dance objects from the bundle, skipping any that are null,
	/// so a bundle may carry any subset of them.
	/// </summary>
	public void Add_SpecialDance( GameObject p_goBundle )
	{
		Bundle_Script bundleScript = p_goBundle.GetComponent<Bundle_Script>();
		CInfoTableCharAni CharAni;
		List<GameObject> listDanceObject = new List<GameObject>();
		// Gender 1 uses the male fields and any other value the female fields; either way the
		// clips get the same names, so the same names refer to the right gender's dances.
		if ( InfoPlayer.g_iMyGender == 1 )
		{
			if ( bundleScript.g_Dance1_15021_male != null )
			{
				bundleScript.g_Dance1_15021_male.animation.clip.name = "5021";
				listDanceObject.Add( bundleScript.g_Dance1_15021_male );
			}
			if ( bundleScript.g_Dance2_15022_male != null )
			{
				bundleScript.g_Dance2_15022_male.animation.clip.name = "5022";
				listDanceObject.Add( bundleScript.g_Dance2_15022_male );
			}
			if ( bundleScript.g_Dance1_15041_male != null )
			{
				bundleScript.g_Dance1_15041_male.animation.clip.name = "5041";
				listDanceObject.Add( bundleScript.g_Dance1_15041_male );
			}
			if ( bundleScript.g_Dance2_15042_male != null )
			{
				bundleScript.g_Dance2_15042_male.animation.clip.name = "5042";
				listDanceObject.Add( bundleScript.g_Dance2_15042_male );
			}
		}
		else
		{
			if ( bundleScript.g_Dance1_25021_female != null )
			{
				bundleScript.g_Dance1_25021_female.animation.clip.name = "5021";
				listDanceObject.Add( bundleScript.g_Dance1_25021_female );
			}
			if ( bundleScript.g_Dance2_25022_female != null )
			{
				bundleScript.g_Dance2_25022_female.animation.clip.name = "5022";
				listDanceObject.Add( bundleScript.g_Dance2_25022_female );
			}
			if ( bundleScript.g_Dance1_25041_female != null )
			{
				bundleScript.g_Dance1_25041_female.animation.clip.name = "5041";
				listDanceObject.Add( bundleScript.g_Dance1_25041_female );
			}
			if ( bundleScript.g_Dance2_25042_female != null )
			{
				bundleScript.g_Dance2_25042_female.animation.clip.name = "5042";
				listDanceObject.Add( bundleScript.g_Dance2_25042_female );
			}
		}
		
		// Each dance is added to the character and also remembered in listTemporarySpecialDance;
		// calling this twice without Clear_SpecialDance adds the same clip names again.
		foreach ( GameObject goDance in listDanceObject )
		{
			CharAni = new CInfoTableCharAni(goDance.animation.clip, false, false);
			CharAni.bLookAtEnable = false;
			CharAni.eFaceEmotion = EFaceEmotion.SMILE;
			CharAni.wrapMode = WrapMode.PingPong;
			CCharacter._CharacterManager.myCharacter.comp.Add_SpecialAni ( CharAni );
			
			listTemporarySpecialDance.Add(CharAni);
		}
	}
	
	/// <summary>
	/// Removes every dance added by Add_SpecialDance by its strName and then empties the list, so a
	/// second call does nothing.
	/// </summary>
	public void Clear_SpecialDance()
	{
		foreach(CInfoTableCharAni charAni in listTemporarySpecialDance)
		{
			CCharacter._CharacterManager.myCharacter.comp.Remove_Ani ( charAni.strName );
		}
		listTemporarySpecialDance.Clear();
	}
	
	/// <summary>
	/// Does nothing until the character exists. p_bForce is passed both to the item serialiser and,
	/// as query_kind 0 versus 1, to Inventory.php.
	/// </summary>
	public void Save_MyItem( bool p_bForce )
	{
		if ( CCharacter._CharacterManager.myCharacter == null )
		{
			return;
		}
		
		string strResult_Item = CCharacter._CharacterManager.myCharacter.ToString_listInvenCMyCharItem( p_bForce );
		// An empty serialised list sends only the gender to SaveUserData.php; any content goes to
		// Inventory.php with the full member fields and the items.
		if ( strResult_Item == string.Empty ) // 변경된 아이템이 없는 경우. 성별만 업뎃함.
		{
			WWWForm wwwSHA = new WWWForm();
			wwwSHA.AddField( "member_id", InfoPlayer.g_MemberID );
			wwwSHA.AddField( "gender", InfoPlayer.g_iMyGender );
			wwwSHA.AddField( "hash", DownManager.SHA(InfoPlayer.g_MemberID+INI.HashKey) );
			wwwSHA.AddField( "loginkey", InfoPlayer.g_sLoginAuthAccessKey);
			//-- 요청 쿼리 복사.
			DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "SaveUserData.php", wwwSHA, false, gameObject, "PHPDidSaveUserData" );
		}
		else
		{
			// Stays true until PHPDidSaveInventory handles the reply.
			InfoPlayer.g_bSaveDBInvenItem = true;	
			WWWForm www = new WWWForm();
			www.AddField( "member_id", InfoPlayer.g_MemberID );
			www.AddField( "member_gender", InfoPlayer.g_iMyGender );
			www.AddField( "member_level", InfoPlayer.g_iMyLevel );
			www.AddField( "member_giftpoint", InfoPlayer.g_iMyGiftPoint );
			www.AddField( "member_giftcount", InfoPlayer.g_iMyGiftCount );
			www.AddField( "member_title", InfoPlayer.g_sMyTitle );
			
			if ( p_bForce )
			{
				www.AddField( "query_kind", 0 ); // 0 : override
			}
			else
			{
				www.AddField( "query_kind", 1 ); // 1 : update
			}
			
			www.AddField( "item_data", strResult_Item );
			www.AddField( "hash", DownManager.SHA(InfoPlayer.g_MemberID+INI.HashKey) );
			www.AddField( "loginkey", InfoPlayer.g_sLoginAuthAccessKey);
			
			//-- 요청 쿼리 복사.
			DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "Inventory.php", www, false, gameObject, "PHPDidSaveInventory" );
		}
	}
	
	private void PHPDidSaveUserData( CDownManagerItem p_item )
	{
		string strResult = (string)p_item.objDownloaded;
	}
	
	/// <summary>
	/// Expects entries "uuid,productId,passthrough" separated by ';'. For "17,3001,a;18,3002,b;"
	/// the trailing empty segment ends the loop after two entries; a non-number throws
	/// FormatException and fewer than three fields throws IndexOutOfRangeException.
	/// </summary>
	private void PHPDidSaveInventory( CDownManagerItem p_item )
	{
		string strResult = (string)p_item.objDownloaded;
		
		string[] strResult2 = strResult.Split(';');
		foreach ( string each in strResult2 )
		{
			// break, not continue: an empty segment in the middle stops processing, so entries
			// after it are not applied.
			if ( string.IsNullOrEmpty(each) )
			{
				break;	
			}
			
			string[] strIDs = each.Split(',');
			int nUUItemID = Convert.ToInt32 ( strIDs[0] );
			int nProductID = Convert.ToInt32 ( strIDs[1] );
			string strPassthrough = strIDs[2];
			
			// An item is updated only when both product id and unique item id match; the inner
			// break stops after the first such item.
			foreach ( CMyCharItem item in CCharacter._CharacterManager.myCharacter.listInvenCMyCharItem )
			{
				if ( item.product.nProductId == nProductID )
				{
					if ( item.UUItemID == nUUItemID )
					{
						item.Passthrough = strPassthrough;
						item.DataStatus = EDataStatus.CLEAN;
						break;
					}
				}
			}
		}
		
		// Cleared only when the reply is handled, so if the handler is never called this flag
		// stays true.
		InfoPlayer.g_bSaveDBInvenItem = false;
	}
	
	public void Load_MyItem()
	{
		// Returning when the character already exists keeps a second call from loading the
		// inventory twice.
		if ( CCharacter._CharacterManager.myCharacter != null )
		{
			return;
		}
		
		WWWForm www = new WWWForm();
		www.AddField( "member_id", InfoPlayer.g_MemberID );
		www.AddField( "member_gender", InfoPlayer.g_iMyGender );
		// Same endpoint as Save_MyItem; query kind 2 with empty item data asks for the stored
		// inventory, returned to PHPDidLoadInventory.
		www.AddField( "query_kind", 2 ); // 0 : override, 1 : update, 2 : Load
		www.AddField( "item_data", string.Empty );
		www.AddField( "hash", DownManager.SHA(InfoPlayer.g_MemberID+INI.HashKey) );
		www.AddField( "loginkey", InfoPlayer.g_sLoginAuthAccessKey);
		
		
		//-- 요청 쿼리 복사.
		DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "Inventory.php", www, false, gameObject, "PHPDidLoadInventory" );
	}
	
	private void PHPDidLoadInventory( CDownManagerItem p_item )
	{
		string resultString = (string)p_item.objDownloaded;
		// The character is built from the reply string and the stored gender, so g_iMyGender must
		// be set before this runs.
		CCharacter._CharacterManager.Create_Character_fromDBString( (ECharGender)InfoPlayer.g_iMyGender, resultString );
		// A non-forced save right after creation sends any items the serialiser reports as
		// changed, or only the gender when none are.
		Save_MyItem(false);
		
		// Downloading the animation bundle last means the final 100% only comes after the
		// character exists for Finish_CreatedCharacter.
		DownAniBundle ();
	}
	
	//-- 에디터에서 시착한 상품들은 DB에 매칭되는 테이블 로우가 없기 때문에 처리가 따로 필요합니다. 
	//-- 여기서 시착한 parts들을 구매처리 합니다.
	//-- 만들고자 하는 아이템을 보유하고 있는지 확인하고 구매처리를 합니다.
	public void Create_TriedParts_onDB()
	{
		// Reads the tried-on part from the character; if its product id is not in the product
		// table no request is sent.
		int nProductID = CCharacter._CharacterManager.myCharacter.triedParts.nProductId;
		if ( CCharTables.dicCProductTableCharItem.ContainsKey( nProductID ) == false )
		{
			return;	
		}
		
		int nPublishingID = CCharacter._CharacterManager.myCharacter.triedParts.nPublishingId;
		
		string sCreateType = string.Empty;
		int nCreatePrice = 0;
		// Cash price wins over point price: cash 0 and point 300 gives STAR_POINT at 300, cash 500
		// gives MUSIC_COIN at 500 whatever the point price, and both 0 gives EVENT at price 0.
		if ( CCharacter._CharacterManager.myCharacter.triedParts.nPriceCash > 0 )
		{
			sCreateType = "MUSIC_COIN";
			nCreatePrice = CCharacter._CharacterManager.myCharacter.triedParts.nPriceCash;
		}
		else if ( CCharacter._CharacterManager.myCharacter.triedParts.nPricePoint > 0 )
		{
			sCreateType = "STAR_POINT";
			nCreatePrice = CCharacter._CharacterManager.myCharacter.triedParts.nPricePoint;
		}
		else
		{
			sCreateType = "EVENT";
		}
		string strSHA_SecretKey = DownManager.SHA(InfoPlayer.g_MemberID+INI.HashKey);
			
		WWWForm www = new WWWForm();
		www.AddField( "member_id", InfoPlayer.g_MemberID );
		www.AddField( "myexp", 10 );
		www.AddField( "product_id", nProductID );
		www.AddField( "publisher_id", nPublishingID );
		www.AddField( "crt_type", sCreateType );
		www.AddField( "crt_price", nCreatePrice );
		www.AddField( "hash", strSHA_SecretKey );
		www.AddField( "loginkey", InfoPlayer.g_sLoginAuthAccessKey);
		DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "RequestCreateItem.php", www, false, gameObject, "PHPDidCreateTriedParts" );
	}
	
	private void PHPDidCreateTriedParts( CDownManagerItem item )
	{
		string strResult = (string)item.objDownloaded;
		// The inventory is saved only when the reply was added to it; the waiting flag is cleared
		// in both cases.
		if ( CCharacter._CharacterManager.myCharacter.Add_TriedParts_fromDBString_toInven( strResult ) == true )
		{
			Save_MyItem(false);		
		}
			isNeedWaitingForNetworkUpdate = false;
	}
	
	// 캐쉬 구매
	public void Create_Product_onDB( int p_nProductID, string p_strCreateType, string p_strCreatePrice )
	{
		// Products missing from the table are ignored; otherwise the publisher id comes from the
		// table entry and the create type and price are sent as given.
		if ( CCharTables.dicCProductTableCharItem.ContainsKey( p_nProductID ) == false )
		{
			return;	
		}
		CProductTable temp = CCharTables.dicCProductTableCharItem[p_nProductID];
		
		string strSHA_SecretKey = DownManager.SHA(InfoPlayer.g_MemberID+INI.HashKey);
			
		WWWForm www = new WWWForm();
		www.AddField( "member_id", InfoPlayer.g_MemberID );
		www.AddField( "product_id", p_nProductID );
		www.AddField( "publisher_id", temp.nPublishingId );
		www.AddField( "crt_type", p_strCreateType );
		www.AddField( "crt_price", p_strCreatePrice );
		www.AddField( "hash", strSHA_SecretKey );
		www.AddField( "loginkey", InfoPlayer.g_sLoginAuthAccessKey);
		DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "RequestCreateItem.php", www, false, gameObject, "PHPDidCreateProduct" );
	}
	
	/// <summary>
	/// Same flow as PHPDidCreateTriedParts, but for products bought via Create_Product_onDB.
	/// </summary>
	private void PHPDidCreateProduct( CDownManagerItem item )
	{
		string strResult = (string)item.objDownloaded;
		if ( CCharacter._CharacterManager.myCharacter.Add_Product_fromDBString_toInven( strResult ) == true )
		{
			Save_MyItem(false);		
		}
			isNeedWaitingForNetworkUpdate = false;
	}

	public void SetBackgroundMusic()
	{
		// The clip is reloaded and played only when it is null; if a clip is already set this
		// neither restarts nor resumes playback.
		if(g_audioSource_bgm.clip == null)
		{
			g_audioSource_bgm.clip =  Resources.Load( "SoundMenu/bgm" ) as AudioClip ;
			g_audioSource_bgm.Play();
		}
	}

	// scene 변경.
	//============================================================================================================
	public void ChangeScene( EScene Scene )
	{
		// Unused assets are released before every scene change so the next scene loads with the
		// old one's leftovers freed.
		Resources.UnloadUnusedAssets();
		GC.Collect();

		// Recording the old scene before overwriting the current one is what keeps g_OldScene one
		// step behind.
		CMain.g_OldScene = CMain.g_CurScene;
		
		CMain.g_CurScene = Scene;
		
		InitScene( CMain.g_CurScene );
	}

	public void BackScene()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
		
		// Pops the last entry from CMain.listSceneHistory; with an empty history the index is -1
		// and List throws ArgumentOutOfRangeException. g_OldScene is not updated here.
		CMain.g_CurScene = CMain.listSceneHistory[CMain.listSceneHistory.Count - 1];
		CMain.listSceneHistory.RemoveAt( CMain.listSceneHistory.Count - 1 );	
		
		InitScene( CMain.g_CurScene );
	}

	//-- Initialize scene.
	//-------------------------------------------------------------
	public void InitScene( EScene Scene )
	{	
		// 캐릭터 hide
		if ( CCharacter._CharacterManager.myCharacter != null )
		{
			// Before every scene load the character is switched to clip 18 over 0.3 seconds, so
			// Finish_CreatedCharacter must have registered that name.
			CCharacter._CharacterManager.myCharacter.comp.Play_SpecialAni((18).ToString(), 0.3f, false);
			
			// Only the wait, game, my page and result scenes show the character; it is rearranged
			// there and dropped to low quality unless INI.UseHighGraphic is 1.
			if ( Scene == EScene.eGameWaitScene || Scene == EScene.eGameScene || Scene == EScene.eMyPageScene || Scene == EScene.eResultScene )
			{
				CCharacter._CharacterManager.myCharacter.go.SetActiveRecursively( true );
				CCharacter._CharacterManager.myCharacter.comp.Rearrange_Character();
				if(INI.UseHighGraphic != 1)
				{
					CCharacter._CharacterManager.myCharacter.comp.Set_Quality( EachCharacter.eCharacterQuality.LOW );	
				}
			}
			else
			{
				if ( CCharacter._CharacterManager.myCharacter.go != null )
				{
					CCharacter._CharacterManager.myCharacter.go.SetActiveRecursively( false );
				}
			}
		}

		// Most scenes start menu music before loading; the game and result scenes do not, and the
		// friends and news scenes load nothing at all.
		switch ( Scene )
		{
		case EScene.eMainMenuScene:
			SetBackgroundMusic();
			LoadingScene("1.MenuScene");
			break;
		case EScene.eLobbyScene:
			SetBackgroundMusic();
			LoadingScene("2.LobbyScene");
			break;
		case EScene.eGameWaitScene:
			SetBackgroundMusic();
			LoadingScene("3.GameWaitScene");
			break;
		case EScene.eGameScene:
			LoadingScene("4.GameScene");
			break;
		case EScene.eResultScene:
			LoadingScene("5.ResultScene");
			break;
		case EScene.eMyPageScene:
			SetBackgroundMusic();
			LoadingScene("6.MyPageScene");
			break;
		case EScene.eShopScene:
			SetBackgroundMusic();
			LoadingScene("7.ShopScene");
			break;
		case EScene.eTutorialScene:
			SetBackgroundMusic();
			LoadingScene("8.Tutorial");
			break;
		case EScene.eGenderSelectScene:
			SetBackgroundMusic();
			LoadingScene("9.GenderSelect");
			break;
		case EScene.eOptionScene:
			SetBackgroundMusic();
			LoadingScene("10.Option");
			break;
		case EScene.eGameOverScene:
			SetBackgroundMusic();
			LoadingScene("11.GameOverScene");
			break;
		case EScene.eFriendsScene:
			break;
		case EScene.eNewsScene:
			break;
		}
	}
	
	//만들어진 Scene 호출
	private void LoadingScene( string sLevel )
	{
		// UI cameras are disabled first so the old scene ignores input while the new level loads
		// asynchronously.
		PreventUIEvent();
		Application.LoadLevelAsync( sLevel );
	}
	//--------------------------------------------------------------
	
	private void PreventUIEvent()
	{
		// Every UICamera found in the loaded scenes is disabled, not only the one in front.
		UICamera[] cameraArray = (UICamera[])FindObjectsOfType(typeof(UICamera));
		for (int i = 0; i < cameraArray.Length; i++)
			cameraArray[i].enabled = false;
	}
	
	//-- 팝업
	//-------------------------------------------------------------
	private void POPUP_DidExitGame()
	{
		// Target of every quit button in this class, and of a second Escape press on the menu.
		Application.Quit();
	}
	private void POPUP_Did3GOk()
	{
	}
	//-------------------------------------------------------------
	
	

	//-- 게임 접속 두번째 단계
	//---------------------------------------------------------------------
	public void PHPRequestGameInfo()
	{
		// Offline mode fills game info locally and calls the handler directly with an empty
		// download item; the handler's offline branch does not read the downloaded result.
		if ( INI.OffLineMode == true )
		{
			CMain.c_DownloadFile.OffLineGameInfo();	
			PHPDidGameInfo( new CDownManagerItem( EDownManagerType.PHP, null, null, 0, gameObject, "PHPDidGameInfo" ) );
		}
		else
		{
			//-- 요청 쿼리 복사.
			DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "GameInfo.php", false, gameObject, "PHPDidGameInfo" );
			
			// The table request uses the same base path with "/php/" replaced by "/admin/"; its
			// reply is handled independently by PHPDidGameInfo_Table.
			string temp = INI.ConnectDBPath.Replace( "/php/", "/admin/" );
			DownManager.Add( EDownManagerType.PHP, temp + "GameInfo_Table.php", false, gameObject, "PHPDidGameInfo_Table" );
		}
	}
	
	public void PHPRequestUserData()
	{
		// Start of the PHP chain: user data, purchase list, music table, sort lists, browser list,
		// play list and friend results, each handler calling the next request.
		SetLoadingPercent(35);
		InfoPlayer.g_bPHPUserData = false;
		// Offline mode jumps straight to the music table, skipping the purchase list request.
		if ( INI.OffLineMode == true )
		{
			InfoPlayer.SetUserDataOffLine();
			PHPRequestMusicTable();
		}
		else
		{
			WWWForm www = new WWWForm();
			// This request identifies the player by the platform id g_PPID, and the hash is built
			// from that id rather than from g_MemberID.
			www.AddField( "id", InfoPlayer.g_PPID );
			www.AddField( "world", INI.World );
			www.AddField( "hash", DownManager.SHA(InfoPlayer.g_PPID+INI.HashKey) );
			www.AddField( "loginkey", InfoPlayer.g_sLoginAuthAccessKey);
			
			//-- 요청 쿼리 복사.
			DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "LoadUserData.php", www, false, gameObject, "PHPDidUserInfo" );
		}
	}
	
	/// <summary>
	/// Always online; its reply adds purchased product ids and then requests the music table.
	/// </summary>
	public void PHPRequestMusicBuyList()
	{
		SetLoadingPercent(40);
		string hashSHA = DownManager.SHA(InfoPlayer.g_PPID + INI.HashKey);
		
		WWWForm www = new WWWForm();
		www.AddField( "app_id", 212 );
		www.AddField( "member_id", InfoPlayer.g_PPID );
		www.AddField( "query_type", "SELECT" );
		www.AddField( "gameAuth", hashSHA );
		
		//-- 요청 쿼리 복사.
		DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "MusicPurchase.php", www, false, gameObject, "PHPDidMusicBuyList" );
	}

	public void PHPRequestMusicTable()
	{
		SetLoadingPercent(45);
		if ( INI.OffLineMode == true )
		{
			InfoMusicTable.GetInstance.Init( INI.OffLineData );
			InfoPlayer.g_bPHPMusicTable = true;
			PHPRequestSortMusic();
		}
		else
		{
			//전체 음악 리스트
			string sPlatform = string.Empty;
			
			// The platform is fixed to "AND", matching the AND_ prefix on the bundle file names.
			sPlatform = "AND";
			
			WWWForm www = new WWWForm();
			www.AddField( "world", INI.World );
			www.AddField( "platform", sPlatform );
			www.AddField( "loginkey", InfoPlayer.g_sLoginAuthAccessKey);
			//-- 요청 쿼리 복사.
			DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "SelectMusicTable.php", www, false, gameObject, "PHPDidMusicTable" );
		}
	}

	//인기,추천곡 리스트 요청
	public void PHPRequestSortMusic()
	{
		SetLoadingPercent(50);
		if ( INI.OffLineMode == true )
		{
			// Offline mode fills ids 1 to 12 as recommended and 13 to 24 as popular, then goes
			// straight to the lobby, never reaching the browser, play list and friend steps.
			for ( int i = 1; i < 13; ++i )
			{
				InfoMusicTable.GetInstance.SetSortMusic( ESortType.RECOMMEND, i );
			}
			for ( int i = 13; i < 25; ++i )
			{
				InfoMusicTable.GetInstance.SetSortMusic( ESortType.POPULARITY, i );
			}
			IntegrateClass.eSortType = ESortType.NONE;
			
			// A CharacterManager is added here only in offline mode, since CheckLoadCharacter is
			// not reached on this path.
			CCharacter._CharacterManager = gameObject.AddComponent<CharacterManager>();
			CMain.c_SceneManager.ChangeScene( EScene.eLobbyScene );
		}
		else
		{
			//-- 요청 쿼리 코리.
			WWWForm www = new WWWForm();
			www.AddField( "world", INI.World );
			www.AddField( "loginkey", InfoPlayer.g_sLoginAuthAccessKey);
			DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "SortMusic.php", www, false, gameObject, "PHPDidSortMusic" );
		}
	}
	
	public void PHPRequestBrowserMusic()
	{
		SetLoadingPercent(55);
		WWWForm www = new WWWForm();
		www.AddField( "world", INI.World );
		www.AddField( "loginkey", InfoPlayer.g_sLoginAuthAccessKey);
		DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "BrowserMusic.php", www, false, gameObject, "PHPDidBrowserMusic" );
	}

	public void PHPRequestPlayList()
	{
		SetLoadingPercent(60);
		if ( INI.OffLineMode == true )
		{
			// Offline mode parses an empty play list and marks it done, but does not move on to
			// friend results.
			string playListResult = string.Empty;
			InfoPlayer.SetPlayList( playListResult );
			InfoPlayer.g_bPHPPlayList = true;
		}
		else
		{
			string strSHA_SecretKey = DownManager.SHA(InfoPlayer.g_MemberID+INI.HashKey);
			
			WWWForm www = new WWWForm();
			www.AddField( "id", InfoPlayer.g_MemberID );
			www.AddField( "hash", strSHA_SecretKey );
			www.AddField( "loginkey", InfoPlayer.g_sLoginAuthAccessKey);
			DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "PlayList.php", www, false, gameObject, "PHPDidPlayList" );
		}
	}
	
	// 친구 게임결과 3개
	public void PHPRequestPlayFriendResult()
	{
		SetLoadingPercent(65);
		if ( INI.OffLineMode == true )
		{
			InfoPlayer.g_bPHPFriendPlayList = true;
		}
		else
		{
			string strPPids = string.Empty;
			bool bSendMsg = true;
			string strWorld = INI.World.ToString();
			// With no friends nothing is requested and the flag Update waits for is set here, so
			// loading still proceeds to FINISH.
			if ( InfoFriendsList.GetInstance.g_arrFriendsList.Count == 0 )
			{
				InfoPlayer.g_bPHPFriendPlayList = true;
				bSendMsg = false;
			}
			if ( bSendMsg )
			{
				// Builds a comma-separated list: friends with PPIDs 11, 22 and 33 give "11,22,33".
				for (int i = 0; i < InfoFriendsList.GetInstance.g_arrFriendsList.Count; i++)
				{
					SInfoFriend friendInfo = InfoFriendsList.GetInstance.g_arrFriendsList[i];
					if ( string.IsNullOrEmpty(strPPids) )
					{
						strPPids = friendInfo.iPPID.ToString();
					}
					else
					{
						strPPids = strPPids + "," + friendInfo.iPPID.ToString();
					}	
				}
				
				// Unlike the other requests, this hash covers the joined id list plus INI.HashKey,
				// not the member id.
				string strSHA_SecretKey = DownManager.SHA(strPPids+INI.HashKey);
				
				WWWForm www = new WWWForm();
				www.AddField( "member_id", InfoPlayer.g_MemberID );
				www.AddField( "ppid", strPPids );
				www.AddField( "worldid", strWorld );
				www.AddField( "hash", strSHA_SecretKey );
				www.AddField( "loginkey", InfoPlayer.g_sLoginAuthAccessKey);
				DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "FriendResult.php", www, false, gameObject, "PHPDidPlayFriendResult" );
			}
		}
	}
	
	/// <summary>
	/// Sends a notification token for the member; the reply handler only reads it.
	/// </summary>
	public void PHPRequestNotificationToken( string sToken )
	{
		WWWForm www = new WWWForm();
		www.AddField( "memberid", InfoPlayer.g_MemberID );
		www.AddField( "tokenid", sToken );
		DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "apns.php", www, false, gameObject, "PHPDidNotificationToken" );
	}
	
	// 잔고 요청
	public void PHPDidPoint( CDownManagerItem item )
	{
		// Reads result_msg and value.point from the JSON reply; missing fields leave an empty
		// message and 0 points.
		string strResult = (string)item.objDownloaded;
		// 성공 시.
		// 잔고, 요청 결과 메시지
		int iAddPoint = 0;
		string resultMsg = string.Empty;
		
		JSONObject data = new JSONObject(strResult);
		if(data)
		{
			JSONObject dataResult = data.GetField("result_msg");
			if(dataResult)
			{
				resultMsg = dataResult.str;
			}
			
			JSONObject dataValue = data.GetField("value");
			if(dataValue)
			{
				JSONObject dataPoint = null;
				dataPoint = dataValue.GetField ( "point" );
				if(dataPoint) {
					iAddPoint = (int)dataPoint.n;
				}
			}
			data.Clear();
		}
		
		
		// Only "API_OK" counts as success; the balance is raised locally only while the shop is
		// open, but the success popup shows in every scene.
		if ( resultMsg.Equals( "API_OK" ) == true )
		{
			if(CMain.g_CurScene == EScene.eShopScene)
			{
				InfoPlayer.g_iMyMusicPoint += iAddPoint;
				GameObject goShopScene = GameObject.Find("ShopScene");
				if(goShopScene)
				{
					ShopScene script = goShopScene.GetComponent<ShopScene>();
					if(script)
					{
						script.SetMusicPoint();
					}
				}
			}
			PopupManager.Add( EPopupManagerSkinType.NORMAL, new CPopupManagerContent( "뮤직 코인 지급", iAddPoint.ToString () + "코인 충전되었습니다." ), new CPopupManagerButton( "닫기" ) );
			PopupManager.Play();
		}
		else
		{
			PopupManager.Add( EPopupManagerSkinType.NORMAL, new CPopupManagerContent( "뮤직 코인 지급", "지급에 실패했습니다." ), new CPopupManagerButton( "닫기" ) );
			PopupManager.Play();
		}
	}
	
	
	//-- Business.
	//---------------------------------------------------------------------
	// 게임정보, 음악 테이블
	//-- 1. Game Info.
	public void PHPDidGameInfo( CDownManagerItem item )
	{
		// Offline mode sets fixed bundle versions and turns both events off; the comma-separated
		// server reply is parsed only online.
		string strResult = (string)item.objDownloaded;
		
		if ( INI.OffLineMode == true )
		{
			InfoPlayer.g_iMapVersion = 20120202;
			InfoPlayer.g_iAnimationVersion = 20111205;
			
			InfoMusicTable.GetInstance.g_bOpenEvent1 = false;
			InfoMusicTable.GetInstance.g_bOpenEvent2 = false;
		}
		else
		{
			//-- [0]버전체크[1]튜토리얼음악[2]서비스점검[3]점검메시지[4]MAP번들버전[5]MAP파일크기[6]ANI번들버전[7]ANI[MALE]파일크기[8]ANI[FEMALE]파일크기[9]CS사이트[10]게임후기
			string[] listResult = strResult.Split(',');
			
			//-- 버젼체크
			if ( string.IsNullOrEmpty(listResult[0]) == false )
			{
				g_sServiceVer = listResult[0];
			}
			// Version strings are parsed with the invariant culture so "1.2" reads as 1.2 on any
			// device locale; if the reply's first field is empty the previous g_sServiceVer is
			// parsed again.
			g_fServerVer = Convert.ToSingle( g_sServiceVer, CultureInfo.InvariantCulture );
			g_fVer = Convert.ToSingle( INI.APPVer, CultureInfo.InvariantCulture );			
			
			//-- 튜토리얼곡
			if ( string.IsNullOrEmpty(listResult[1]) == false )
			{
				INI.TutorialMusic = Convert.ToInt32 ( listResult[1] );
			}
			
			//-- 서비스 상태
			if ( string.IsNullOrEmpty(listResult[2]) == false )
			{
				g_iCloseService = Convert.ToInt32 ( listResult[2] );
			}
			// The maintenance message is taken as is, even when empty, and is shown only when the
			// service flag is 1.
			g_sCloseService = listResult[3];
			
			//-- MAP번들버전
			if ( string.IsNullOrEmpty(listResult[4]) == false )
			{
				InfoPlayer.g_iMapVersion = Convert.ToInt32 ( listResult[4] );
			}
			
			//-- MAP번들용량
			if ( string.IsNullOrEmpty(listResult[5]) == false )
			{
				InfoPlayer.g_iMapBundleFileSize = Convert.ToInt32 ( listResult[5] );
			}
			
			//-- ANI번들버전
			if ( string.IsNullOrEmpty(listResult[6]) == false )
			{
				InfoPlayer.g_iAnimationVersion = Convert.ToInt32 ( listResult[6] );
			}
			
			//-- ANI[MALE]번들용량
			if ( string.IsNullOrEmpty(listResult[7]) == false )
			{
				InfoPlayer.g_iAnimationMaleFileSize = Convert.ToInt32 ( listResult[7] );
			}
			
			//-- ANI[FEMALE]번들용량
			if ( string.IsNullOrEmpty(listResult[8]) == false )
			{
				InfoPlayer.g_iAnimationFeMaleFileSize = Convert.ToInt32 ( listResult[8] );
			}
			
			//-- CS사이트 / 게임후기 게시판 설정
			INI.URL_NeoCS = listResult[9];
			// Indices 11 and 12 are not read; game balance values start at index 13, with 15
			// floats at 13 to 27, 25 ints at 28 to 52 and the server group at 53, so the reply
			// needs at least 54 fields.
			INI.URL_WriteReview = listResult[10];
			
			//////////////////////////////////////////////////////////////////////////////
			//-- 게임결과판정
			int iGameBalance = 13;
			//-- Perfect
			ClassGameBalance.v3Perfect[4].x = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			// The cursor advances one field per value; the Perfect vector fills v3Perfect[4] and
			// the later grades count down to v3Perfect[0].
			iGameBalance += 1;
			ClassGameBalance.v3Perfect[4].y = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			ClassGameBalance.v3Perfect[4].z = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			//-- 업적 Great
			ClassGameBalance.v3Perfect[3].x = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			ClassGameBalance.v3Perfect[3].y = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			ClassGameBalance.v3Perfect[3].z = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			//-- 업적 Good
			ClassGameBalance.v3Perfect[2].x = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			ClassGameBalance.v3Perfect[2].y = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			ClassGameBalance.v3Perfect[2].z = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			//-- 업적 Bad
			ClassGameBalance.v3Perfect[1].x = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			ClassGameBalance.v3Perfect[1].y = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			ClassGameBalance.v3Perfect[1].z = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			//-- 업적 Miss
			ClassGameBalance.v3Perfect[0].x = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			ClassGameBalance.v3Perfect[0].y = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			ClassGameBalance.v3Perfect[0].z = Convert.ToSingle( listResult[iGameBalance], CultureInfo.InvariantCulture );
			iGameBalance += 1;
			
			//-- 생명력 증감소값
			ClassGameBalance.Grade[4,4] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[4,3] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[4,2] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[4,1] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[4,0] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[3,4] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[3,3] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[3,2] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[3,1] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[3,0] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[2,4] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[2,3] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[2,2] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[2,1] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[2,0] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[1,4] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[1,3] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[1,2] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[1,1] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[1,0] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[0,4] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[0,3] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[0,2] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[0,1] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			ClassGameBalance.Grade[0,0] = Convert.ToInt32( listResult[iGameBalance] );
			iGameBalance += 1;
			
			//////////////////////////////////////////////////////////////////////////////
			
			
			if ( string.IsNullOrEmpty( listResult[iGameBalance] ) == false )
			{
				int nServerGroup = Convert.ToInt32( listResult[iGameBalance] );
				// Group 3 switches the DB and asset base paths and sets ConnectPP to 2 before the
				// platform init below reads it, so that init takes the non-QA branch.
				if ( nServerGroup == 3 ) // 라이브 스테이지
				{
					INI.ConnectDBPath = "http://api.musicgame.example/php/";
					INI.ConnectFTPPath = "http://assets.musicgame.example/";
					INI.ConnectPP = 2;
				}
			}
			iGameBalance += 1;
		}
		
		// Set after parsing, in both online and offline modes; it is the first visible step of the
		// progress bar.
		SetLoadingPercent(2);
		
		bool bError = false;
		// Both popups can be queued on one reply; either one stops platform login, leaving the
		// load state in LOADWAIT.
		if ( g_iCloseService == 1 )
		{
			bError = true;
			PopupManager.Add( EPopupManagerSkinType.NORMAL,
			                 new CPopupManagerContent( "서버 점검 중", g_sCloseService ), 
			                 new CPopupManagerButton( "종료", gameObject, "POPUP_DidExitGame" )  );
			PopupManager.Play();
		}
		
		// With app version 1.2 and server version 1.3 the update popup shows; offline both stay 0,
		// so no popup appears.
		if ( g_fVer < g_fServerVer )
		{
			bError = true;
			PopupManager.Add( EPopupManagerSkinType.NORMAL,
			                 new CPopupManagerContent( "업데이트 알림", "이전 버전에서는 게임 실행이 불가합니다.\n새 버젼을 다운 받으세요." ), 
			                 new CPopupManagerButton( "확인", gameObject, "POPUP_DidUpdate" )  );
			PopupManager.Play();
		}

		if ( bError == true )
		{
			return;
		}
		
		{
			// 피망 플러스 API connect
			if ( INI.ConnectPP == 1 )
			{
				// ConnectPP 1 uses the QA init and any other value the live init; auto-login
				// follows either way and replies to PPAutoLogin or PPAutoLoginFailed.
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_QA_Init();
			}
			else
			{
				BribevelPlusManager.g_BribevelPlus.BribevelPlus_Live_Init();
			}
			BribevelPlusManager.g_BribevelPlus.BribevelPlus_autoLogin();
		}
		
		SetLoadingPercent(3);
	}
	
	public void POPUP_DidUpdate()
	{
		Application.OpenURL( INI.URL_WriteReview );
	}
	
	// 게임 테이블 정보
	public void PHPDidGameInfo_Table( CDownManagerItem item )
	{
		// The reply is split on '|': part 0 is the product table and part 1 the info table; fewer
		// than two parts throws IndexOutOfRangeException.
		string strResult = (string)item.objDownloaded;
		//-- [0]ProductTableCharItem[1]InfoTableCharItem
		string[] listResult = strResult.Split("|"[0]);
		
		CCharTables.strInfoTableCharItem = listResult[1];
		CCharTables.strProductTableCharItem = listResult[0];
	}
	
	
	//-- 2. User Info.
	public void PHPDidUserInfo( CDownManagerItem item )
	{
		// The reply goes straight to InfoPlayer.SetUserData before the next request in the chain.
		string strResult = (string)item.objDownloaded;
		InfoPlayer.SetUserData( strResult );
		
		//구매리스트 요청
		PHPRequestMusicBuyList();
	}
	
	//구매음악리스트
	public void PHPDidMusicBuyList( CDownManagerItem item )
	{
		string strResult = (string)item.objDownloaded;
		
		// Empty fields are skipped, so "101,102," adds 101 and 102; any other non-number throws
		// FormatException.
		string[] listResult = strResult.Split(',');
		for ( int i = 0; i < listResult.Length; i++ )
		{
			if ( string.IsNullOrEmpty( listResult[i] ) == true )
			{
				continue;
			}
			
			InfoPlayer.g_arrBuyList_ProductID.Add ( Convert.ToInt32 ( listResult[i] ) );
		}
		
		PHPRequestMusicTable();
	}

	//-- 3. Music Table.
	public void PHPDidMusicTable( CDownManagerItem item )
	{
		string strResult = (string)item.objDownloaded;
		// The trimmed table is loaded before the buy list is matched against it, so
		// UpdateBuyList_ProductID sees the new music data.
		InfoMusicTable.GetInstance.Init( strResult.Trim() );
		
		InfoPlayer.UpdateBuyList_ProductID();
		
		InfoPlayer.g_bPHPMusicTable = true;
		PHPRequestSortMusic();
	}
	
	//-- 4. Sort Music.
	//인기,추천 리스트파싱
	private void PHPDidSortMusic( CDownManagerItem item )
	{
		// Fills the popular and recommended lists from the reply, then requests the browser list.
		string strResult = (string)item.objDownloaded;
		InfoMusicTable.GetInstance.DownSortMusic( strResult );
		
		PHPRequestBrowserMusic ();
	}
	
	//---- 5. Browser Music.
	private void PHPDidBrowserMusic( CDownManagerItem item )
	{
		string strResult = (string)item.objDownloaded;
		InfoMusicTable.GetInstance.DownBrowserMusic( strResult );
		
		PHPRequestPlayList();
	}
	
	//-- 6. Play List.
	public void PHPDidPlayList( CDownManagerItem item )
	{
		// Stores the player's play list and marks it loaded before the last chain step, friend
		// results.
		string strResult = (string)item.objDownloaded;
		InfoPlayer.SetPlayList( strResult );
		
		InfoPlayer.g_bPHPPlayList = true;
		
		PHPRequestPlayFriendResult();
	}
	
	public void PHPDidPlayFriendResult( CDownManagerItem item )
	{
		// Last PHP step of loading; setting the flag lets Update move from FRIENDS to FINISH.
		SetLoadingPercent(70);
		
		string strResult = (string)item.objDownloaded;
		InfoFriendsList.GetInstance.SetPlayList( strResult );
		
		InfoPlayer.g_bPHPFriendPlayList = true;
	}
	
	//-- 7. Map bundle.
	public void DidMapBundle( CDownManagerItem item )
	{
		// The map bundle is only needed for the download step here; after setting 85 the download
		// item is unloaded.
		SetLoadingPercent(85);
		
		AssetBundle bundle = (AssetBundle)item.objDownloaded;
		
		item.Unload(false);
	}
	
	//-- 8. Anim bundle.
	public void DidAniBundle( CDownManagerItem item )
	{
		AssetBundle bundle = (AssetBundle)item.objDownloaded;
		// The animation bundle is kept, unlike the map bundle, because Finish_CreatedCharacter
		// reads its mainAsset later; setting 100 ends the wait in Update.
		g_objAnimData = bundle;
		SetLoadingPercent(100);
	}

	// 피망 토큰 보내기
	public void PHPDidNotificationToken( CDownManagerItem item )
	{
		string strResult = (string)item.objDownloaded;
	}



	//-- Did : Bribevel Plus.
	//-----------------------------------------------------
	public void PPdidLogOut( string sData )
	{
		// Logging out marks the player anonymous and not logged in.
		InfoPlayer.g_bAnonymous = true;
		InfoPlayer.g_PPLogIn = false;
	}
	
	public void PPdidCloseWebView( string sData )
	{
		
	}
	
	public void PPdidClosePromotionBanner( string sData )
	{
		PlayEffectSound("ButtonClick");
	}
	
	public void MovePointShop( string sData )
	{
		CMain.c_SceneManager.ChangeScene( EScene.eShopScene );
	}
	
	//피망 계정 변경 팝업
	public void PPdidLogin( string sData )
	{
		// Takes s_key from extraInfo only when svr_result is "OK" and strips newlines; on any
		// other reply the previous access key stays.
		JSONObject data = new JSONObject(sData);
		if(data)
		{
			JSONObject dataProfile = data.GetField("extraInfo");
			if(dataProfile)
			{
				JSONObject jsonKey = dataProfile.GetField("svr_result");
				if(jsonKey && jsonKey.str.Equals("OK") )
				{
					jsonKey = dataProfile.GetField("s_key");
					if(jsonKey)
					{
						InfoPlayer.g_sLoginAuthAccessKey = jsonKey.str.Replace("\n", string.Empty);
					}
				}
			}
			data.Clear();
		}
		
		InfoPlayer.g_bAnonymous = false;
		InfoPlayer.g_PPLogIn = true;
		// Both outcomes end with a quit popup; only the text differs, with the string "False" as
		// the key choosing the sign-up message.
		if(InfoPlayer.g_sLoginAuthAccessKey.Equals("False"))
		{
			PopupManager.Add( EPopupManagerSkinType.NORMAL, new CPopupManagerContent( "피망플러스 회원가입", "피망플러스 회원가입을 하셨습니다.\n내정보가 변경되어 게임을 종료합니다.\n다시 실행해 주세요." ), new CPopupManagerButton("종료", gameObject, "POPUP_DidExitGame")  );
			PopupManager.Play();
		}
		else
		{
			PopupManager.Add( EPopupManagerSkinType.NORMAL, new CPopupManagerContent( "피망플러스 로그인", "피망플러스에 로그인을 하셨습니다.\n내정보가 변경되어 게임을 종료합니다.\n다시 실행해 주세요." ), new CPopupManagerButton("종료", gameObject, "POPUP_DidExitGame")  );
			PopupManager.Play();
		}
	}
	
	public void PPfailedToLogin( string sData )
	{
		// Offers the same auto-login retry as PPAutoLoginFailed, but immediately, without spending
		// g_iPPSendCount.
		PopupManager.Add( EPopupManagerSkinType.NORMAL, new CPopupManagerContent( "네트워크 확인", "네트워크 연결에 문제가 발생했습니다.\n재시도 하시겠습니까?" ), new CPopupManagerButton("재시도", gameObject, "POPUP_DidAutoLoginRetry"), new CPopupManagerButton("종료", gameObject, "POPUP_DidExitGame")   );
		PopupManager.Play();
	}

	public void PPAutoLogin( string sData )
	{
		// Key extraction is the same as in PPdidLogin; afterwards the budget is reset and the
		// profile is requested.
		JSONObject data = new JSONObject(sData);
		if(data)
		{
			JSONObject dataProfile = data.GetField("extraInfo");
			if(dataProfile)
			{
				JSONObject jsonKey = dataProfile.GetField("svr_result");
				if(jsonKey && jsonKey.str.Equals("OK") )
				{
					jsonKey = dataProfile.GetField("s_key");
					if(jsonKey)
					{
						InfoPlayer.g_sLoginAuthAccessKey = jsonKey.str.Replace("\n", string.Empty);
					}
				}
			}
			data.Clear();
		}
		
		g_iPPSendCount = 2;
		
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_myProfile();
		InfoPlayer.g_bAnonymous = false;
		SetLoadingPercent(5);
	}

	public void PPAutoLoginFailed( string sData )
	{
		// With the budget at 2, failures retry twice (2 to 1, 1 to 0) and the third failure shows
		// the popup.
		if ( g_iPPSendCount > 0 )
		{
			g_iPPSendCount--;
			BribevelPlusManager.g_BribevelPlus.BribevelPlus_autoLogin();
		}
		else
		{
			PopupManager.Add( EPopupManagerSkinType.NORMAL, new CPopupManagerContent( "네트워크 확인", "네트워크 연결에 문제가 발생했습니다.\n재시도 하시겠습니까?" ), new CPopupManagerButton("재시도", gameObject, "POPUP_DidAutoLoginRetry"), new CPopupManagerButton("종료", gameObject, "POPUP_DidExitGame")   );
			PopupManager.Play();
		}
	}

	private void POPUP_DidAutoLoginRetry()
	{
		// Retry from the popup refills the budget, so the player gets another three automatic
		// attempts.
		g_iPPSendCount = 2;
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_autoLogin();
	}
	
	public void PPdidRetrieveMyProfile( string sData )
	{
		// Copies each profile field that is present into InfoPlayer; absent fields keep their old
		// values.
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject payload = json.GetField("profileInfo");
			if ( payload )
			{
				JSONObject all = null;
				all = payload.GetField("memberId");
				if(all) {
					InfoPlayer.g_PPID = (int) all.n;
				}
				
				all = payload.GetField("nickname");
				if(all) {
					InfoPlayer.g_sNick = all.str;
				}
				
				all = payload.GetField("feeling");
				if(all) {
					InfoPlayer.g_sTodayWord = all.str;
				}
				
				all = payload.GetField("imageURL");
				if(all) {
					InfoPlayer.g_sImgURL = all.str;
				}
				
				all = payload.GetField("email");
				if(all) {
					InfoPlayer.g_sEmail = all.str;
				}
				
				all = payload.GetField("anonymous");
				if(all) {
					InfoPlayer.g_bAnonymous = all.b;
				}
			}
			json.Clear();
		}
		
		SetLoadingPercent(12);
		
		g_iPPSendCount = 2;
		// During loading this continues to the currency products; when CMain.g_bCheckAnonymous is
		// set, the call was a profile refresh, so the flag is cleared and the chain stops here.
		if ( CMain.g_bCheckAnonymous == false )
		{
			BribevelPlusManager.g_BribevelPlus.BribevelPlus_listGameCurrencyProducts();
		}
		else
		{
			CMain.g_bCheckAnonymous = false;
		}
	}

	public void PPfailedToRetrieveMyProfile( string sData )
	{
		// Same retry scheme as PPAutoLoginFailed, re-requesting the profile.
		if ( g_iPPSendCount > 0 )
		{
			g_iPPSendCount--;
			BribevelPlusManager.g_BribevelPlus.BribevelPlus_myProfile();
		}
		else
		{
			PopupManager.Add( EPopupManagerSkinType.NORMAL, new CPopupManagerContent( "네트워크 확인", "네트워크 연결에 문제가 발생했습니다.\n재시도 하시겠습니까?" ), new CPopupManagerButton("재시도", gameObject, "POPUP_DidRetrieveMyProfile"), new CPopupManagerButton("종료", gameObject, "POPUP_DidExitGame")   );
			PopupManager.Play();	
		}
	}
	
	private void POPUP_DidRetrieveMyProfile()
	{
		g_iPPSendCount = 2;
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_myProfile();
	}

	public void PPdidListGameCurrencyProducts( string sData )
	{
		// Builds one SInfoInApp per non-null product, copying only the fields present, and appends
		// each to InfoPlayer.g_BribeVelInAppList without checking for duplicates.
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject all = json.GetField("products");
			if ( all )
			{
				foreach ( JSONObject each in all.list )
				{
					if ( each == null )
					{
						continue;
					}
					
					SInfoInApp p_info = new SInfoInApp();
					
					JSONObject eachCat = null;
					eachCat = each.GetField("product_id");
					if ( eachCat ) {
						p_info.product_id = (int)eachCat.n;
					}
					
					eachCat = each.GetField("std_price_vat");
					if ( eachCat ) {
						p_info.std_price_vat = (float) eachCat.n;
					}
					
					eachCat = each.GetField("price_vat");
					if ( eachCat ) {
						p_info.price_vat = (float) eachCat.n;
					}
					
					eachCat = each.GetField("product_name");
					if ( eachCat ) {
						p_info.product_name = eachCat.str;
					}
					
					eachCat = each.GetField("product_category");
					if ( eachCat ) {
						p_info.product_category = eachCat.str;
					}
					
					eachCat = each.GetField("sale_price_vat");
					if ( eachCat ) {
						p_info.sale_price_vat = (float)eachCat.n;
					}

					eachCat = each.GetField("currency");
					if ( eachCat ) {
						p_info.currency = eachCat.str;
					}
					
					eachCat = each.GetField("display_yn");
					if ( eachCat ) {
						p_info.display_yn = eachCat.str;
					}
					
					eachCat = each.GetField("bo_display_yn");
					if ( eachCat ) {
						p_info.bo_display_yn = eachCat.str;
					}
					
					eachCat = each.GetField("app_cash_id");
					if ( eachCat ) {
						p_info.app_cash_id = (int)eachCat.n;
					}
					
					eachCat = each.GetField("crt_dt");
					if ( eachCat ) {
						p_info.crt_dt = (int)eachCat.n;
					}
					
					eachCat = each.GetField("mileage");
					if ( eachCat ) {
						p_info.mileage = (float)eachCat.n;
					}
					
					eachCat = each.GetField("use_type");
					if ( eachCat ) {
						p_info.use_type = eachCat.str;
					}
					
					eachCat = each.GetField("payAppCashId");
					if ( eachCat ) {
						p_info.payAppCashId = (int)eachCat.n;
					}
					
					eachCat = each.GetField("on_sale");
					if ( eachCat ) {
						p_info.on_sale = eachCat.str;
					}
					
					eachCat = each.GetField("std_price_org");
					if ( eachCat ) {
						p_info.std_price_org = (float)eachCat.n;
					}
					
					eachCat = each.GetField("sale_price_org");
					if ( eachCat ) {
						p_info.sale_price_org = (float)eachCat.n;
					}
					
					eachCat = each.GetField("inapp_id");
					if ( eachCat ) {
						p_info.inapp_id = eachCat.str;
					}
					
					eachCat = each.GetField("point");
					if ( eachCat ) {
						p_info.point = (float)eachCat.n;
					}
					
					eachCat = each.GetField("price_org");
					if ( eachCat ) {
						p_info.price_org = (float)eachCat.n;
					}
					
					eachCat = each.GetField("cash");
					if ( eachCat ) {
						p_info.cash = (float)eachCat.n;
					}
					
					eachCat = each.GetField("product_detail");
					if ( eachCat ) {
						p_info.product_detail = eachCat.str;
					}
					
					eachCat = each.GetField("app_id");
					if ( eachCat ) {
						p_info.app_id = (int)eachCat.n;
					}
					
					
					InfoPlayer.g_BribeVelInAppList.Add( p_info );
				}
			}
			json.Clear();
		}
		
		SetLoadingPercent(15);
		
		g_iPPSendCount = 2;
		// After the currency products come the general products, then accounts, then friends, each
		// step started by the previous success handler.
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_listProducts();
	}
	
	public void PPfailedToListGameCurrencyProducts( string sData )
	{
		if ( g_iPPSendCount > 0 )
		{
			g_iPPSendCount--;
			BribevelPlusManager.g_BribevelPlus.BribevelPlus_listGameCurrencyProducts();
		}
		else
		{
			PopupManager.Add( EPopupManagerSkinType.NORMAL, new CPopupManagerContent( "네트워크 확인", "네트워크 연결에 문제가 발생했습니다.\n재시도 하시겠습니까?" ), new CPopupManagerButton("재시도", gameObject, "POPUP_DidListGameCurrencyProducts"), new CPopupManagerButton("종료", gameObject, "POPUP_DidExitGame")   );
			PopupManager.Play();	
		}
	}
	
	private void POPUP_DidListGameCurrencyProducts()
	{
		g_iPPSendCount = 2;
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_listGameCurrencyProducts();
	}
	
	public void PPdidListProducts( string sData )
	{
		// Each product's fields are copied when present; on_sale becomes true only for the exact
		// string "Y", and stays at its default when absent.
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			
			JSONObject all = json.GetField("products");
			if ( all )
			{
				foreach ( JSONObject each in all.list )
				{
					if ( each == null )
					{
						continue;
					}
					
					SPPProduct p_info = new SPPProduct();
					
					JSONObject eachCat = null;
					eachCat = each.GetField("app_cash_id");
					if ( eachCat ) {
						p_info.iApp_cash_id = (int)eachCat.n;
					}
					
					eachCat = each.GetField("use_type");
					if ( eachCat ) {
						p_info.sUse_type = eachCat.str;
					}
					
					eachCat = each.GetField("use_period");
					if ( eachCat ) {
						p_info.nUse_period = (int)eachCat.n;
					}
					
					eachCat = each.GetField("use_count");
					if ( eachCat ) {
						p_info.nUse_count = (int)eachCat.n;
					}
					
					eachCat = each.GetField("inapp_id");
					if ( eachCat ) {
						p_info.sInapp_id = eachCat.str;
					}
					
					eachCat = each.GetField("display_yn");
					if ( eachCat ) {
						p_info.bDisplay_yn = eachCat.b;
					}
					
					eachCat = each.GetField("bo_display_yn");
					if ( eachCat ) {
						p_info.bBo_display_yn = eachCat.b;
					}
					
					eachCat = each.GetField("pay_type");
					if ( eachCat ) {
						p_info.sPay_type = eachCat.str;
					}
					
					eachCat = each.GetField("currency");
					if ( eachCat ) {
						p_info.sCurrency = eachCat.str;
					}
					
					eachCat = each.GetField("app_id");
					if ( eachCat ) {
						p_info.iApp_id = (int)eachCat.n;
					}
					
					eachCat = each.GetField("product_name");
					if ( eachCat ) {
						p_info.sProduct_name = eachCat.str;
					}

					eachCat = each.GetField("std_price_org");
					if ( eachCat ) {
						p_info.iMusicPoint = (int)eachCat.n;
					}
					
					eachCat = each.GetField("sale_price_org");
					if ( eachCat ) {
						p_info.iSaleMusicPoint = (int)eachCat.n;
					}
					
					eachCat = each.GetField("on_sale");
					if ( eachCat ) {
						if ( eachCat.str.Equals("Y") )
						{
							p_info.bSale = true;
						}
						else
						{
							p_info.bSale = false;
						}
					}
					
					eachCat = each.GetField("product_id");
					if ( eachCat ) {
						p_info.iProductID = (int)eachCat.n;
					}
					
					eachCat = each.GetField("product_detail");
					if ( eachCat ) {
						p_info.sProduct_detail = eachCat.str;
					}
					
					eachCat = each.GetField("product_category");
					if ( eachCat ) {
						p_info.sProduct_category = eachCat.str;
					}
					
					// Products whose name contains "STAR POINT" go to the star point list; all
					// others go to the product list.
					if ( p_info.sProduct_name.Contains ( "STAR POINT" ) == true )
					{
						InfoPlayer.g_StartPointInAppList.Add ( p_info );	
					}
					else
					{
						InfoPlayer.g_BribeVelProductList.Add( p_info );
					}
				}
						
			}
			
			json.Clear();
		}
		
		SetLoadingPercent(20);
		
		g_iPPSendCount = 2;
		// Next step: the account balances, handled by PPdidListAccounts.
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_requestVaccounts();
	}
	
	public void PPfailedToListProducts( string sData )
	{
		if ( g_iPPSendCount > 0 )
		{
			g_iPPSendCount--;
			BribevelPlusManager.g_BribevelPlus.BribevelPlus_listProducts();
		}
		else
		{
			PopupManager.Add( EPopupManagerSkinType.NORMAL, new CPopupManagerContent( "네트워크 확인", "네트워크 연결에 문제가 발생했습니다.\n재시도 하시겠습니까?" ), new CPopupManagerButton("재시도", gameObject, "POPUP_DidListProducts"), new CPopupManagerButton("종료", gameObject, "POPUP_DidExitGame")   );
			PopupManager.Play();	
		}
	}
	
	private void POPUP_DidListProducts()
	{
		g_iPPSendCount = 2;
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_listProducts();
	}
	
	// 뮤직 코인, 스타포인트 계좌 정보
	public void PPdidListAccounts( string sData )
	{
		// Only accounts with app_id 212 are read; within those, app_cash_name selects the music
		// coin or star point fields.
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject payload = json.GetField("accounts");
			if ( payload )
			{
				foreach ( JSONObject each in payload.list )
				{
					if ( each == null )
					{
						continue;
					}
					
					JSONObject all = null;
					all = each.GetField("app_id");
					if ( all && all.n == 212 )
					{
						all = each.GetField("app_cash_name");
						if ( all )
						{
							string strResult = all.str;
							if ( string.IsNullOrEmpty( strResult ) ==  true )
							{
								continue;
							}
							
							// The account id, total and cash id of the "MUSIC COIN" account go
							// into the music coin fields and overwrite any earlier balance.
							if ( strResult.Equals("MUSIC COIN") )
							{
								all = each.GetField("account_id");
								if ( all ) {
									InfoPlayer.g_iMusicCoinAccountID = (int)all.n;
								}

								all = each.GetField("amt_total");
								if ( all ) {
									InfoPlayer.g_iMyMusicPoint = (int)all.n;
								}
								
		 						all = each.GetField("app_cash_id");
								if ( all ) {
									InfoPlayer.g_iMusicCoinBankCashID = (int)all.n;
								}
							}
							else if ( all.str.Equals("STAR POINT") )
							{
								all = each.GetField("account_id");
								if ( all ) {
									InfoPlayer.g_iStarPointAccountID = (int)all.n;
								}

								all = each.GetField("amt_total");
								if ( all ) {
									InfoPlayer.g_iMyStarPoint = (int)all.n;
								}
								
		 						all = each.GetField("app_cash_id");
								if ( all ) {
									InfoPlayer.g_iStarPointBankCashID = (int)all.n;
								}
							}
						}
					}
				}
			}
			json.Clear();
		}
		
		SetLoadingPercent(25);
		
		g_iPPSendCount = 2;
		InfoPlayer.g_bMyProfile = true;
		// Anonymous players skip the friend list and go straight to MYINFO; others request friends
		// with the arguments (0, 50).
		if ( InfoPlayer.g_bAnonymous == false )
		{
			BribevelPlusManager.g_BribevelPlus.BribevelPlus_listMyAppFriends(0, 50);
		}
		else
		{	
			g_nLoadState = LOADSTATE.MYINFO;
		}
	}
	
	/// <summary>
	/// Same retry scheme, re-requesting the accounts.
	/// </summary>
	public void PPfailedToListAccounts( string sData )
	{
		if ( g_iPPSendCount > 0 )
		{
			g_iPPSendCount--;
			BribevelPlusManager.g_BribevelPlus.BribevelPlus_requestVaccounts();
		}
		else
		{
			PopupManager.Add( EPopupManagerSkinType.NORMAL, new CPopupManagerContent( "네트워크 확인", "네트워크 연결에 문제가 발생했습니다.\n재시도 하시겠습니까?" ), new CPopupManagerButton("재시도", gameObject, "POPUP_DidAccountsFailed"), new CPopupManagerButton("종료", gameObject, "POPUP_DidExitGame")   );
			PopupManager.Play();	
		}
	}
	
	private void POPUP_DidAccountsFailed()
	{
		g_iPPSendCount = 2;
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_requestVaccounts();
	}

	//-- 유저의 구입 아이템 리스트를 받아온다.
	public void PPdidListInventoryItems( string sData )
	{
		// Product ids from both CONSUMABLE and NONCONSUMABLE lists are appended to the buy list
		// with no duplicate check.
		JSONObject jsonTable = new JSONObject( sData );
		if ( jsonTable )
		{
			JSONObject all = jsonTable.GetField("purchase");
			if ( all )
			{
				JSONObject eachCat = all.GetField("CONSUMABLE");
				if ( eachCat ) {
					foreach ( JSONObject each in eachCat.list )
					{
						if ( each == null )
						{
							continue;
						}
						
						JSONObject jsonProduct = null;
						jsonProduct = each.GetField("product_id");
						if ( jsonProduct ) {
							InfoPlayer.g_arrBuyList_ProductID.Add( (int)jsonProduct.n );
						}
					}
				}
				
				eachCat = all.GetField("NONCONSUMABLE");
				if ( eachCat ) {
					foreach ( JSONObject each in eachCat.list )
					{
						if ( each == null )
						{
							continue;
						}
						
						JSONObject jsonProduct = null;
						jsonProduct = each.GetField("product_id");
						if ( jsonProduct ) {
							InfoPlayer.g_arrBuyList_ProductID.Add( (int)jsonProduct.n );
						}
					}
				}
			}
			jsonTable.Clear();
		}
		
		SetLoadingPercent(30);
		
		g_iPPSendCount = 2;
		InfoPlayer.g_bMyProfile = true;
		// Continues the same way as PPdidListAccounts: friends for signed-in players, MYINFO for
		// anonymous ones.
		if ( InfoPlayer.g_bAnonymous == false )
		{
			BribevelPlusManager.g_BribevelPlus.BribevelPlus_listMyAppFriends(0, 50);
		}
		else
		{	
			g_nLoadState = LOADSTATE.MYINFO;
		}
	}
	
	public void PPfailedToListInventoryItems( string sData )
	{
		if ( g_iPPSendCount > 0 )
		{
			g_iPPSendCount--;
			BribevelPlusManager.g_BribevelPlus.BribevelPlus_listProducts();
		}
		else
		{
			PopupManager.Add( EPopupManagerSkinType.NORMAL, new CPopupManagerContent( "네트워크 확인", "네트워크 연결에 문제가 발생했습니다.\n재시도 하시겠습니까?" ), new CPopupManagerButton("재시도", gameObject, "POPUP_DidListInventoryItems"), new CPopupManagerButton("종료", gameObject, "POPUP_DidExitGame")   );
			PopupManager.Play();	
		}
	}
	
	private void POPUP_DidListInventoryItems()
	{
		g_iPPSendCount = 2;
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_listProducts();
	}
	
	public void PPdidListMyAppFriends( string sData )
	{
		// Appends each friend's id, nickname and image URL to the shared friends list, which
		// PHPRequestPlayFriendResult later turns into the id string.
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject payload = json.GetField("friendPayload");
			if ( payload )
			{
				JSONObject all = payload.GetField("friends");
				if ( all )
				{
					foreach ( JSONObject each in all.list )
					{
						if ( each == null )
						{
							continue;
						}
						
						SInfoFriend info = new SInfoFriend();
						JSONObject eachCat = null;
						eachCat = each.GetField("member_id");
						if ( eachCat ) {
							info.iPPID = (int)eachCat.n;
						}
						
						eachCat = each.GetField("nickname");
						if ( eachCat ) {
							info.sNick = eachCat.str;
						}
						
						eachCat = each.GetField("profile_img_url");
						if ( eachCat ) {
							info.sImgUrl = eachCat.str;
						}
						
						InfoFriendsList.GetInstance.g_arrFriendsList.Add ( info );
					}
				}
			}
			json.Clear();
		}
		
		SetLoadingPercent(30);
		
		g_iPPSendCount = 2;
		// Setting MYINFO hands loading over to Update, which starts the PHP user data chain.
		g_nLoadState = LOADSTATE.MYINFO;
	}
	
	public void PPfailedToListMyAppFriends( string sData )
	{
		// A failed friend list does not block loading: the state still moves to MYINFO, and with
		// no friends the friend-result step completes at once.
		g_nLoadState = LOADSTATE.MYINFO;
	}

	public void PPPaymentSuccess( string sData )
	{
		g_iPPSendCount = 2;
	}

	public void PPPaymentFailed( string sData )
	{
	}
	
	public void PPdidPurchaseProductsSingleId( string sData )
	{
		// The product id comes from the first element of the reply's top-level list; if it is
		// missing the id passed on stays 0.
		int nProduct_id = 0;
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject payload = (JSONObject)json.list[0];
			if(payload)
			{
				JSONObject all = null;
				all = payload.GetField("product_id");
				if(all)
				{
					nProduct_id = (int)all.n;
				}
			}
			json.Clear();
		}
		
		// The purchase is applied to whichever of lobby, wait, shop or my page is current; only
		// lobby and my page show a popup, and in other scenes nothing is updated.
		if ( CMain.g_CurScene == EScene.eLobbyScene )
		{
			PopupManager.Add( EPopupManagerSkinType.NORMAL, 
			                 new CPopupManagerContent( "뮤직 구매 성공", "정상 처리되었습니다.\n내보유곡에서 확인 하실 수 있습니다." ), 
			                 new CPopupManagerButton( "확인" ));
			PopupManager.Play();
			
			GameObject goLobbyScene = GameObject.Find("LobbyScene");
			if(goLobbyScene)
			{
				LobbyScene script = goLobbyScene.GetComponent<LobbyScene>();
				if(script)
				{
					script.ApplyPurchaseProducts ( nProduct_id );
				}
			}
		}
		else if ( CMain.g_CurScene == EScene.eGameWaitScene )
		{
			GameObject goGameWaitScene = GameObject.Find("GameWaitScene");
			if(goGameWaitScene)
			{
				GameWaitScene script = goGameWaitScene.GetComponent<GameWaitScene>();
				if(script)
				{
					script.ApplyPurchaseProducts ( nProduct_id );
				}
			}
		}
		else if ( CMain.g_CurScene == EScene.eShopScene )
		{
			GameObject goShopScene = GameObject.Find("ShopScene");
			if(goShopScene)
			{
				ShopScene script = goShopScene.GetComponent<ShopScene>();
				if(script)
				{
					script.ApplyPurchaseProducts ( nProduct_id );
				}
			}
		}
		else if ( CMain.g_CurScene == EScene.eMyPageScene )
		{
			PopupManager.Add( EPopupManagerSkinType.NORMAL, 
			                 new CPopupManagerContent( "아이템 구매 성공", "정상 처리되었습니다." ), 
			                 new CPopupManagerButton( "확인" ));
			PopupManager.Play();
			
			GameObject goMyPageScene = GameObject.Find("MyPageScene");
			if(goMyPageScene)
			{
				MyPageScene script = goMyPageScene.GetComponent<MyPageScene>();
				if(script)
				{
					script.SetCharacterItem ( nProduct_id );
				}
			}
		}
	}
	
	public void PPfailedToPurchaseProductsSingleId( string sData )
	{
		// Reads error.UserInfo.result_msg; an unreadable reply leaves it empty, which counts as a
		// generic failure below.
		string strResult = string.Empty;
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject payload = json.GetField("error");
			if ( payload )
			{
				JSONObject all = payload.GetField("UserInfo");
				if ( all )
				{
					JSONObject eachCat = all.GetField("result_msg");
					if ( eachCat ) {
						strResult = eachCat.str;
					}
				}
			}
			json.Clear();
		}
		
		// In my page the UI is unblocked first, then the message depends on whether the server
		// reported the item as already owned.
		if ( CMain.g_CurScene == EScene.eMyPageScene )
		{
			PruchaseFailedHideBlock();
			if ( strResult.Equals ( "API_ERR_ALREADY_HAVE_PRODUCT" ) )
			{
				PopupManager.Add( EPopupManagerSkinType.NORMAL, 
				new CPopupManagerContent( "아이템 구매 실패", "이미 보유중인 아이템입니다." ), 
				new CPopupManagerButton( "확인" ) );
				PopupManager.Play();
			}
			else
			{
				PopupManager.Add( EPopupManagerSkinType.NORMAL, 
				new CPopupManagerContent( "아이템 구매 실패", "아이템 구매에 실패했습니다.\n네트웍 상태를 확인 하시기 바랍니다." ), 
				new CPopupManagerButton( "확인" ) );
				PopupManager.Play();
			}
		}
		else
		{
			if ( strResult.Equals ( "API_ERR_ALREADY_HAVE_PRODUCT" ) )
			{
				if(CMain.g_CurScene == EScene.eLobbyScene || CMain.g_CurScene == EScene.eShopScene)
				{
					// Looks up the first music whose non-combined product id matches the attempted
					// product and checks whether its music id is already in the buy list; only the
					// first match is examined.
					bool bAlreadyMusicNoCombi = false;
					for ( int i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; ++i )
					{
						if ( InfoPlayer.g_BribeVel_ProductID == InfoMusicTable.GetInstance.g_DataList[i].Product_NonCom )
						{
							for(int n=0; n<InfoPlayer.g_arrBuyList.Count; ++n)
							{
								if ( InfoPlayer.g_arrBuyList[n] == InfoMusicTable.GetInstance.g_DataList[i].iMusicID )
								{
									bAlreadyMusicNoCombi = true;
									break;
								}
							}
							break;
						}
					}
					
					// When the server says it is owned but the local list lacks it, the purchase
					// is recorded through PHPDidAlreadyPruchaseInsert before the popup.
					if( bAlreadyMusicNoCombi == false )
					{
						PHPDidAlreadyPruchaseInsert();
					}
					
					PruchaseFailedHideBlock();
					PopupManager.Add( EPopupManagerSkinType.NORMAL, 
					                 new CPopupManagerContent( "뮤직 구매 실패", "이미 보유중인 곡입니다.\n내보유곡에서 확인 하실 수 있습니다." ), 
					                 new CPopupManagerButton( "확인" ) );
					PopupManager.Play();
				}
				else if ( CMain.g_CurScene == EScene.eGameWaitScene )
				{
					PruchaseFailedHideBlock();
					PopupManager.Add( EPopupManagerSkinType.NORMAL, 
					                 new CPopupManagerContent( "뮤직 구매 실패", "곡 구매에 실패했습니다.\n네트웍 상태를 확인 하시기 바랍니다." ), 
					                 new CPopupManagerButton( "확인" ) );
					PopupManager.Play();
				}
			}
			else
			{
				PruchaseFailedHideBlock();
				PopupManager.Add( EPopupManagerSkinType.NORMAL, 
				                 new CPopupManagerContent( "뮤직 구매 실패", "곡 구매에 실패했습니다.\n네트웍 상태를 확인 하시기 바랍니다." ), 
				                 new CPopupManagerButton( "확인" ) );
				PopupManager.Play();
			}
		}
	}
	
	/// <summary>
	/// Records the existing purchase with pay_id 0 and updates the lobby or shop at once, without
	/// waiting for MusicPurchase.php to reply.
	/// </summary>
	private void PHPDidAlreadyPruchaseInsert()
	{
		WWWForm www = new WWWForm();
		www.AddField( "app_id", 212 );
		www.AddField( "member_id", InfoPlayer.g_PPID );
		www.AddField( "use_type", "NONCONSUMABLE" );
		www.AddField( "product_id", InfoPlayer.g_BribeVel_ProductID );
		www.AddField( "pay_id", 0 );
		www.AddField( "gameAuth", DownManager.SHA(InfoPlayer.g_PPID+INI.HashKey) );
		DownManager.Add( EDownManagerType.PHP, INI.ConnectDBPath + "MusicPurchase.php", www, false, gameObject, "PHPDidAlready" );
		
		if ( CMain.g_CurScene == EScene.eLobbyScene )
		{
			GameObject goLobbyScene = GameObject.Find("LobbyScene");
			if(goLobbyScene)
			{
				LobbyScene script = goLobbyScene.GetComponent<LobbyScene>();
				if(script)
				{
					script.ApplyAlreadyPurchaseProducts ( InfoPlayer.g_BribeVel_ProductID );
				}
			}
		}
		else if ( CMain.g_CurScene == EScene.eShopScene )
		{
			GameObject goShopScene = GameObject.Find("ShopScene");
			if(goShopScene)
			{
				ShopScene script = goShopScene.GetComponent<ShopScene>();
				if(script)
				{
					script.ApplyAlreadyPurchaseProducts ( InfoPlayer.g_BribeVel_ProductID );
				}
			}
		}
	}
	
	private void PHPDidAlready( CDownManagerItem item )
	{
		string resultString = (string)item.objDownloaded;
	}

	/// <summary>
	/// Undoes the purchase-in-progress state of the current scene: lobby, shop and my page call
	/// SetBlock(false), the wait scene calls SetPurchaseFailed, other scenes do nothing.
	/// </summary>
	private void PruchaseFailedHideBlock()
	{
		if ( CMain.g_CurScene == EScene.eLobbyScene )
		{
			GameObject goLobbyScene = GameObject.Find("LobbyScene");
			if(goLobbyScene)
			{
				LobbyScene script = goLobbyScene.GetComponent<LobbyScene>();
				if(script)
				{
					script.SetBlock ( false );
				}
			}
		}
		else if ( CMain.g_CurScene == EScene.eGameWaitScene )
		{
			GameObject goGameWaitScene = GameObject.Find("GameWaitScene");
			if(goGameWaitScene)
			{
				GameWaitScene script = goGameWaitScene.GetComponent<GameWaitScene>();
				if(script)
				{
					script.SetPurchaseFailed ();
				}
			}
		}
		else if ( CMain.g_CurScene == EScene.eShopScene )
		{
			GameObject goShopScene = GameObject.Find("ShopScene");
			if(goShopScene)
			{
				ShopScene script = goShopScene.GetComponent<ShopScene>();
				if(script)
				{
					script.SetBlock ( false );
				}
			}
		}
		else if ( CMain.g_CurScene == EScene.eMyPageScene )
		{
			GameObject goMyPageScene = GameObject.Find("MyPageScene");
			if(goMyPageScene)
			{
				MyPageScene script = goMyPageScene.GetComponent<MyPageScene>();
				if(script)
				{
					script.SetBlock ( false );
				}
			}
		}
	}

	//피망 뮤직코인 차감 성공
	public void PPdidConsumeConsumableProduct( string sData )
	{
		// Subtracts the price of the first music whose combined product id equals
		// CMain.g_iPlayProductId, then clears both ids; if none matches the balance is unchanged.
		SInfoMusic temp = null;
		for ( int i = 0; i < InfoMusicTable.GetInstance.g_DataList.Count; ++i )
		{
			temp = InfoMusicTable.GetInstance.g_DataList[i];
			if ( CMain.g_iPlayProductId == temp.Product_Com )
			{
				InfoPlayer.g_iMyMusicPoint -= temp.iMusicPoint;
				break;
			}
		}
		
		CMain.g_iPlayProductId = 0;
		CMain.g_iPlayBuyId = 0;
		// 음악을 사용해 게임 시작했을 시 스프라이트에게 캐쉬 전달
		InfoPlayer.PlayGameSetUserCash( InfoPlayer.g_iMyMusicPoint );
	}
	
	public void PPfailedToConsumeConsumableProduct( string sData )
	{
		// Re-sends the consume request with the same ids after each failure; g_iPPSendCount is not
		// used here.
		BribevelPlusManager.g_BribevelPlus.BribevelPlus_consumeProduct ( CMain.g_iPlayProductId, CMain.g_iPlayBuyId );
	}
	
	public void PPdidChangeFacebookInterlock( string sData )
	{
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			int nResult = 0;
			JSONObject all = json.GetField("interlocked");
			if ( all ) {
				nResult = (int)all.n;
			}
			json.Clear();
		}
	}
	
	public void PPdidChangeTwitterInterlock( string sData )
	{
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			int nResult = 0;
			JSONObject all = json.GetField("interlocked");
			if ( all ) {
				nResult = (int)all.n;
			}
			json.Clear();
		}
	}
	
	public void PPdidPostToFacebook( string sData )
	{
		PopupManager.Add( EPopupManagerSkinType.NORMAL, 
		                 new CPopupManagerContent( "페이스북", "페이스북에 게임결과를 포스트 했습니다." ), 
		                 new CPopupManagerButton( "확인" ) );
		PopupManager.Play();
	}
	
	public void PPfailedToPostToFacebook( string sData )
	{
		PopupManager.Add( EPopupManagerSkinType.NORMAL, 
		                 new CPopupManagerContent( "페이스북", "Facebook에 포스트를 실패했습니다.\n피망플러스 내 정보 설정에서\nFacebook 계정을 확인해 주세요." ), 
		                 new CPopupManagerButton( "확인" ) );
		PopupManager.Play();
	}
	
	public void PPdidPostToTwitter( string sData )
	{
		PopupManager.Add( EPopupManagerSkinType.NORMAL, 
		                 new CPopupManagerContent( "트위터", "트위터에 게임결과를 포스트 했습니다." ), 
		                 new CPopupManagerButton( "확인" ) );
		PopupManager.Play();
	}
	
	public void PPfailedToPostToTwitter( string sData )
	{
		PopupManager.Add( EPopupManagerSkinType.NORMAL, 
		                 new CPopupManagerContent( "트위터", "Twitter에 포스트를 실패했습니다.\n피망플러스 내 정보 설정에서\nTwitter 계정을 확인해 주세요." ), 
		                 new CPopupManagerButton( "확인" ) );
		PopupManager.Play();
	}
	
	public void PPdidPostMessage( string sData )
	{
		string str = string.Empty;
		string strResult = "성공적으로 게시되었습니다.";
		
		// INI.bSNS_FaceBook picks the popup title; when false the post is reported as a Twitter
		// share.
		if ( INI.bSNS_FaceBook )
		{
			str = "페이스북 공유성공";
		}
		else
		{
			str = "트위터 공유성공";
		}
		
		PopupManager.Add( EPopupManagerSkinType.NORMAL, 
		                 new CPopupManagerContent( str, strResult ), 
		                 new CPopupManagerButton( "확인" ) );
		PopupManager.Play();
	}
	
	public void PPfailedToPostMessage( string sData )
	{
		string str = string.Empty;
		string strResult = string.Empty;
		
		if ( INI.bSNS_FaceBook )
		{
			str = "페이스북 공유실패";
			strResult = "사용자의 요청에의해 취소되었거나, 페이스북 오류입니다.\n네트워크 상태를 확인해 주세요.";
		}
		else
		{
			str = "트위터 공유실패";
			strResult = "사용자의 요청에의해 취소되었거나, 트위터 오류입니다.\n네트워크 상태를 확인해 주세요.";
		}
		
		PopupManager.Add( EPopupManagerSkinType.NORMAL, 
		                 new CPopupManagerContent( str, strResult ), 
		                 new CPopupManagerButton( "확인" ) );
		PopupManager.Play();
	}

	public void PPdidUpdateProfile( string sData )
	{
	}
	
	public void PPdidRetrieveNoticeInfos( string sData )
	{
	}
	
	// NoticeInfo 들어온 값이 실페 했음
	public void PPfailedToRetrieveNoticeInfos( string sData )
	{
	}
	
	// 국가별 모든 통합 랭킹 정보 출력.
	public void PPdidRetrieveFullRankingInfos( string sData )
	{
		// The list is cleared and the rank type set before parsing, so a malformed reply leaves an
		// empty list marked as received.
		InfoFriendsList.GetInstance.sInfoFullRanking.Clear();
		INI.eRankType = ERankType.eDidRank;

		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject payload = null;
			payload = json.GetField("rankingPayload");
			if ( payload )
			{
				JSONObject all = null;
				all = payload.GetField("total");
				
				int nRankTotal = 0;
				if ( all )
				{
					nRankTotal = (int)all.n;
				}
				
				// A total of 0 or less, or a missing total, adds one entry with bShowRank false so
				// the UI can show that there are no ranks.
				if ( nRankTotal > 0 )
				{
					all = payload.GetField("rankingInfos");
					if ( all ) {
						foreach ( JSONObject each in all.list )
						{
							if ( each != null )
							{
								JSONObject eachCat = null;
								classPlayerRank info = new classPlayerRank();
								info.bShowRank = true;
								
								eachCat = each.GetField("score");
								if ( eachCat ) {
									info.iScore = (int)eachCat.n;
								}
								eachCat = each.GetField("memberId");
								if ( eachCat ) {
									info.iMemberId = (int)eachCat.n;
								}
								eachCat = each.GetField("ranking");
								if ( eachCat ) {
									info.iRanking = (int)eachCat.n;
								}
								eachCat = each.GetField("imageUrl");
								if ( eachCat ) {
									info.sImageUrl = eachCat.str;
								}
								eachCat = each.GetField("nickname");
								if ( eachCat ) {
									info.sNickName = eachCat.str;
								}
								
								InfoFriendsList.GetInstance.sInfoFullRanking.Add( info );
							}
						}
					}
				}
				else
				{
					classPlayerRank info = new classPlayerRank();
					info.bShowRank = false;
					InfoFriendsList.GetInstance.sInfoFullRanking.Add ( info );
				}
			}
			json.Clear();
		}
		
		// Only the wait scene redraws the full ranking here.
		if(CMain.g_CurScene == EScene.eGameWaitScene)
		{
			GameObject goGameWaitScene = GameObject.Find("GameWaitScene");
			if(goGameWaitScene)
			{
				GameWaitScene script = goGameWaitScene.GetComponent<GameWaitScene>();
				if(script)
				{
					script.Draw_AllRankList();
				}
			}
		}
	}
	
	public void PPfailedToRetrieveFullRankingInfos( string sData )
	{
		// On failure the list is emptied and the rank type marks the failure, so the UI can tell a
		// failed request from an empty one.
		InfoFriendsList.GetInstance.sInfoFullRanking.Clear();
		INI.eRankType = ERankType.eFiailedRank;
	}
	
	// Country별 친구 전용 랭킹 정보 출력.
	public void PPdidRetrieveFriendRankingInfos( string sData )
	{
		// Same parsing as the full ranking, into the friends list, but no scene is redrawn here.
		InfoFriendsList.GetInstance.sInfoFriendsRanking.Clear();
		INI.eRankType = ERankType.eDidRank;

		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject payload = null;
			payload = json.GetField("rankingPayload");
			
			if ( payload )
			{
				JSONObject all = null;
				all = payload.GetField("total");
				
				int nRankTotal = 0;
				if ( all )
				{
					nRankTotal = (int)all.n;
				}
				
				if ( nRankTotal > 0 )
				{
					all = payload.GetField("rankingInfos");
					if ( all )
					{
						foreach ( JSONObject each in all.list )
						{
							if ( each != null )
							{
								JSONObject eachCat = null;
								classPlayerRank info = new classPlayerRank();
								info.bShowRank = true;
								
								eachCat = each.GetField("score");
								if ( eachCat ) {
									info.iScore = (int)eachCat.n;
								}
								eachCat = each.GetField("memberId");
								if ( eachCat ) {
									info.iMemberId = (int)eachCat.n;
								}
								eachCat = each.GetField("ranking");
								if ( eachCat ) {
									info.iRanking = (int)eachCat.n;
								}
								eachCat = each.GetField("imageUrl");
								if ( eachCat ) {
									info.sImageUrl = eachCat.str;
								}
								eachCat = each.GetField("nickname");
								if ( eachCat ) {
									info.sNickName = eachCat.str;
								}
								
								InfoFriendsList.GetInstance.sInfoFriendsRanking.Add ( info );
							}
						}
					}
				}
				else
				{
					classPlayerRank info = new classPlayerRank();
					info.bShowRank = false;
					InfoFriendsList.GetInstance.sInfoFriendsRanking.Add ( info );
				}
			}
			json.Clear();
		}
	}
	
	public void PPfailedToRetrieveFriendRankingInfos( string sData )
	{
		InfoFriendsList.GetInstance.sInfoFriendsRanking.Clear();	
		INI.eRankType = ERankType.eFiailedRank;
	}
	
	// Mi주변 모든 랭킹정보 진입.
	public void PPdidRetrieveAdjoinFullRankingInfos( string sData )
	{
		// Each element of rankingPayload is one entry; the first empty element adds a hidden
		// placeholder and stops the loop, so entries after it are dropped.
		InfoFriendsList.GetInstance.sInfoAdjoinFullRanking.Clear();
		INI.eRankType = ERankType.eDidRank;
		
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject payload = null;
			payload = json.GetField("rankingPayload");
			if ( payload )
			{
				foreach ( JSONObject each in payload.list )
				{
					if ( each != null )
					{
						classPlayerRank info = new classPlayerRank();
						
						if ( each.list.Count == 0 )
						{
							info.bShowRank = false;
							InfoFriendsList.GetInstance.sInfoAdjoinFullRanking.Add ( info );
							break;
						}
						
						JSONObject all = null;
						info.bShowRank = true;
						
						all = each.GetField("score");
						if ( all ) {
							info.iScore = (int)all.n;
						}
						all = each.GetField("memberId");
						if ( all ) {
							info.iMemberId = (int)all.n;
						}
						all = each.GetField("ranking");
						if ( all ) {
							info.iRanking = (int)all.n;
						}
						all = each.GetField("imageUrl");
						if ( all ) {
							info.sImageUrl = all.str;
						}
						all = each.GetField("nickname");
						if ( all ) {
							info.sNickName = all.str;
						}
						
						InfoFriendsList.GetInstance.sInfoAdjoinFullRanking.Add ( info );
					}
				}
			}
			json.Clear();
		}
		
		// Redraws the ranking in my page or the result scene when one of them is current.
		if ( CMain.g_CurScene == EScene.eMyPageScene )
		{
			GameObject goMyPage = GameObject.Find("MyPageScene");
			if ( goMyPage )
			{
				MyPageScene script = goMyPage.GetComponent<MyPageScene>();
				if ( script )
				{
					script.Draw_AllRankList();
				}
			}
		}
		else if ( CMain.g_CurScene == EScene.eResultScene )
		{
			GameObject goResultScene = GameObject.Find("ResultScene");
			if ( goResultScene )
			{
				ResultScene script = goResultScene.GetComponent<ResultScene>();
				if ( script )
				{
					script.Draw_AllRankList();
				}
			}
		}
	}
	
	public void PPfailedToRetrieveAdjoinFullRankingInfos( string sData )
	{
		InfoFriendsList.GetInstance.sInfoAdjoinFullRanking.Clear();
		INI.eRankType = ERankType.eFiailedRank;
		
		// On failure only my page is redrawn; the result scene keeps what it had.
		if ( CMain.g_CurScene == EScene.eMyPageScene )
		{
			GameObject goMyPage = GameObject.Find("MyPageScene");
			if ( goMyPage )
			{
				MyPageScene script = goMyPage.GetComponent<MyPageScene>();
				if ( script )
				{
					script.Draw_AllRankList();
				}
			}
		}
	}
	
	// Mi주변 친구 전용 랭킹정보 진입.
	public void PPdidRetrieveAdjoinFriendRankingInfos( string sData )
	{
		// Same parsing as the adjoining full ranking, into the friends list, without a redraw.
		InfoFriendsList.GetInstance.sInfoAdjoinFriendsRanking.Clear();
		INI.eRankType = ERankType.eDidRank;
		
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject payload = null;
			payload = json.GetField("rankingPayload");
			
			if ( payload )
			{
				foreach ( JSONObject each in payload.list )
				{
					if ( each != null )
					{
						classPlayerRank info = new classPlayerRank();
						
						if ( each.list.Count == 0 )
						{
							info.bShowRank = false;
							InfoFriendsList.GetInstance.sInfoAdjoinFriendsRanking.Add ( info );
							break;
						}
						
						JSONObject all = null;
						info.bShowRank = true;
						
						all = each.GetField("score");
						if ( all ) {
							info.iScore = (int)all.n;
						}
						all = each.GetField("memberId");
						if ( all ) {
							info.iMemberId = (int)all.n;
						}
						all = each.GetField("ranking");
						if ( all ) {
							info.iRanking = (int)all.n;
						}
						all = each.GetField("imageUrl");
						if ( all ) {
							info.sImageUrl = all.str;
						}
						all = each.GetField("nickname");
						if ( all ) {
							info.sNickName = all.str;
						}
						
						InfoFriendsList.GetInstance.sInfoAdjoinFriendsRanking.Add ( info );
					}
				}
			}
			json.Clear();
		}	
	}
	
	public void PPfailedToRetrieveAdjoinFriendRankingInfos( string sData )
	{
		InfoFriendsList.GetInstance.sInfoAdjoinFriendsRanking.Clear();	
		INI.eRankType = ERankType.eFiailedRank;
	}
	
	public void PPdidRegisterGameCurrencyProductOfTstore( string sData )
	{
		// When product.product_id is present the music point credit is applied through
		// FinishInAppMusicPoint.
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject payload = null;
			payload = json.GetField("product");
			
			if ( payload )
			{
				JSONObject all = null;
				all = payload.GetField("product_id");
				if ( all ) {
					FinishInAppMusicPoint((int) all.n );
				}
			}
			json.Clear();
		}
	}
	
	public void FinishInAppMusicPoint( int p_nProductID )
	{
		// Adds only the cash amount of the first in-app product with that id, rounded by
		// Convert.ToInt32; an unknown id adds nothing but the screens still refresh.
		for ( int i = 0; i < InfoPlayer.g_BribeVelInAppList.Count; i++ )
		{
			if( p_nProductID == InfoPlayer.g_BribeVelInAppList[i].product_id )
			{
				InfoPlayer.g_iMyMusicPoint += Convert.ToInt32( InfoPlayer.g_BribeVelInAppList[i].cash );
				break;
			}
		}
		
		if ( CMain.g_CurScene == EScene.eShopScene )
		{
			GameObject goShopScene = GameObject.Find("ShopScene");
			if(goShopScene)
			{
				ShopScene script = goShopScene.GetComponent<ShopScene>();
				if(script)
				{
					script.SetMusicPoint();
				}
			}
		}
		else if( CMain.g_CurScene == EScene.eMyPageScene )
		{
			GameObject goMyPageScene = GameObject.Find("MyPageScene");
			if(goMyPageScene)
			{
				MyPageScene script = goMyPageScene.GetComponent<MyPageScene>();
				if(script)
				{
					script.SetMusicPoint();
				}
			}
		}
	}
	
	//뮤직 코인 차감 성공
	public void PPdidDeductAccount( string sData )
	{
		// The reply carries the new balance in result.amt_total, which replaces the local one.
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject payload = null;
			payload = json.GetField("result");
			
			if ( payload )
			{
				JSONObject all = null;
				all = payload.GetField("amt_total");
				if ( all ) {
					FinishdeductMusicPoint((int) all.n );
				}
			}
			json.Clear();
		}
	}

	public void PPfailedToDeductAccount( string sData )
	{
		PopupManager.Add( EPopupManagerSkinType.NORMAL, 
		                 new CPopupManagerContent( "구매 실패", "피망플러스 포인트 차감에 실패하였습니다." ),
		                 new CPopupManagerButton( "확인" ));
		PopupManager.Play();
	}

	//MUSIC POINT 차감 완료
	public void FinishdeductMusicPoint( int p_amt_total )
	{
		// Sets the balance outright rather than subtracting; my page also refreshes its character
		// items with id 0.
		InfoPlayer.g_iMyMusicPoint = p_amt_total;
		
		if ( CMain.g_CurScene == EScene.eShopScene )
		{
			GameObject goShopScene = GameObject.Find("ShopScene");
			if(goShopScene)
			{
				ShopScene script = goShopScene.GetComponent<ShopScene>();
				if(script)
				{
					script.SetMusicPoint();
				}
			}
		}
		else if( CMain.g_CurScene == EScene.eMyPageScene )
		{
			GameObject goMyPageScene = GameObject.Find("MyPageScene");
			if(goMyPageScene)
			{
				MyPageScene script = goMyPageScene.GetComponent<MyPageScene>();
				if(script)
				{
					script.SetMusicPoint();
					script.SetCharacterItem( 0 );
				}
			}
		}
	}

	public void PPdidOpenPurchase( string sData )
	{
		float fcash = 0;
		float fpoint = 0;
		int nproductId = 0;
		string productName = string.Empty;
		
		JSONObject json = new JSONObject( sData );
		if ( json )
		{
			JSONObject payload = null;
			payload = json.GetField("purchased_product");
			
			if ( payload )
			{
				JSONObject all = null;
				
				all = payload.GetField("cash");
				if ( all )
				{
					string strCash = all.str;
					
					if ( string.IsNullOrEmpty( strCash ) == false )
					{
						fcash = Convert.ToSingle ( strCash );
					}
				}
				
				all = payload.GetField("point");
				if ( all )
				{
					string strPoint = all.str;
					
					if ( string.IsNullOrEmpty( strPoint ) == false )
					{
						fpoint = Convert.ToSingle ( strPoint );
					}
				}
				
				all = payload.GetField("productId");
				if ( all )
				{
					nproductId = (int)all.n;
				}
				
				all = payload.GetField("productName");
				if ( all )
				{
					productName = all.str ;
				}
			}
			json.Clear();
		}
		
		bool tocash = false;
		// A positive cash value in the reply adds cash plus point directly: cash "100" and point
		// "10" add 110. Otherwise the same sum is taken from the matching in-app product, or
		// nothing is added if there is none.
		if ( fcash > 0 )
		{
			tocash = true;
			InfoPlayer.g_iMyMusicPoint += (int)(fcash + fpoint);
		}
		else
		{
			for ( int i = 0; i < InfoPlayer.g_BribeVelInAppList.Count; i++ )
			{
				if ( InfoPlayer.g_BribeVelInAppList[i].product_id == nproductId )
				{
					InfoPlayer.g_iMyMusicPoint += (int)(InfoPlayer.g_BribeVelInAppList[i].cash + InfoPlayer.g_BribeVelInAppList[i].point);
					break;	
				}
			}
		}
		
		if(CMain.g_CurScene == EScene.eShopScene)
		{
			GameObject goShopScene = GameObject.Find("ShopScene");
			if(goShopScene)
			{
				ShopScene script = goShopScene.GetComponent<ShopScene>();
				if(script)
				{
					script.SetMusicPoint();
				}
			}
		}
		
		// Only when the reply carried a cash value does the popup include the product name.
		if ( tocash )
		{
			string strResult = productName + " \n정상 결제되었습니다.";
			PopupManager.Add( EPopupManagerSkinType.NORMAL, 
			                 new CPopupManagerContent( "뮤직코인 구매 성공", strResult ), 
			                 new CPopupManagerButton( "확인" ) );
			PopupManager.Play();
		}
		else
		{
			PopupManager.Add( EPopupManagerSkinType.NORMAL, 
			                 new CPopupManagerContent( "뮤직코인 구매 성공", "정상 결제되었습니다." ), 
			                 new CPopupManagerButton( "확인" ) );
			PopupManager.Play();
		}
	}
	
	public void PPfailedToOpenPurchase( string sData )
	{
		PopupManager.Add( EPopupManagerSkinType.NORMAL, 
		                 new CPopupManagerContent( "뮤직코인 구매 실패", "구매에 실패하였습니다.\n다시 시도해 주세요." ), 
		                 new CPopupManagerButton( "확인" ) );
		PopupManager.Play();
	}

	public void Show_ClickEffectBig( Vector3 p_Position )
	{
		// Spawns the click effect prefab at the given position with no rotation; Show_ClickEffect
		// below does the same with the small prefab.
		GameObject.Instantiate ( g_goGUIClick, p_Position, Quaternion.Euler( 0, 0, 0 ) );
	}
	
	public void Show_ClickEffect( Vector3 p_Position )
	{
		GameObject.Instantiate ( g_goGUIClickSmall, p_Position, Quaternion.Euler( 0, 0, 0 ) );
	}
}
