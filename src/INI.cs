using UnityEngine;

/// <summary>
/// 개발용 환경 설정 변수 모음
/// </summary>
public class INI
{
	public static bool	 DeveloperMode	= false;		// 개발자모드 (Debug.Log 유무 변경)
	public static EScene StartScene;

	public static string HashKey        = "YOUR_HASH_KEY";
	public static bool	 bSNS_FaceBook	= false;
	public static int	 UseTimeLine	= 0;

	public static string DeviceVer = "UNKNOWN";
	public static string APPVer	   = "1.01";
	public static string DeviceBundleVer = "v1.0.1";
	public static string UnityVer  = "U350";

	/// <summary>
	/// This stays empty until SetINI runs, so SetINI has to run before any file access.
	/// </summary>
	public static string FilePath		 = string.Empty; 		// 파일 경로
	/// <summary>
	/// Only SetINI fills this, from ConnectBribeVel. Changing that setting later has no effect
	/// until SetINI is called again.
	/// </summary>
	public static string ConnectDBPath   = string.Empty; 		// data.php
	public static string ConnectFTPPath  = string.Empty; 		// xml data
	public static string URL_WriteReview = string.Empty; 		// 리뷰 URL
	public static string URL_NeoCS		 = string.Empty; 		// 고객센타 URL

	public static int World = 1; // 1 : 한국어, 2 : 영어 , 3 : 인도네시아어
	
	/// <summary>서버 경로 설정</summary>
	public static int ConnectBribeVel		= 3; // 1 : local 개발자PC, 2 : local CDN, 3 : Test Server
	public static int ConnectBribeVelFTP	= 3; // 1 : local 개발자PC, 2 : local CDN, 3 : Test Server

	/// <summary>서버 경로 설정</summary>
	public static int ConnectPP			= 2; // 1 : QA, 2 : Live Server

	public static int iTotalLeaderboard	= 50744; // FinalIndex공식(50001+(1000*((계급^2-1)+(넘어온주차/1000))))

	public static bool UseSimpleShader = false;									// 간단한 쉐이더 사용여부
	public static float CharacterOutlineThickness = 0.008f;						// 캐릭터 외각선 두께
	public static float SkinOutlineThicknessMultiply = 0.7f;					// 의상의 외각선 두께는 캐릭터의 0.7배
	public static float MoveSpeed = 10.0f;										// 캐릭터 이동 속도
	
	public static float AnimationBlendingTime = 0.3f;							// 애니메이션을 교체할 때 소요되는 블렌딩 시간
	public static float IntervalComponent = 0.15f;								// 사진촬영시 파트들 순차 오픈 인터벌
	public static float LookAtSpeed = 2f;										// 룩엣 회전 속도

	public static float ResolutionWidth = 960f;									// 현재 기기의 해상도 가로
	public static float ResolutionHeight = 640f;								// 현재 기기의 해상도 세로
	public static float SendNetTime = 30f;										// 네트워크 중계가 끊겼는지 판단하는 시간 

	public static float OffSetAnimSpeed = 1.0f;
	
	// 게임 환경 설정
	public static int UseVibrate		= 1; // 1 : 진동모드 ON  0 : 진동모드 OFF  2 : 무음모드 ON  0 : 무음모드 OFF
	public static int UseDataNetwork	= 1; // 1 : WIFI 0 : Network
	public static bool OffLineMode = false;  // true : off line mode (내부DB로만 진행) false : 정상가동
	public static int UseHighGraphic	= 1; // 1 : 그래픽 고품질 모드 0 : 그래픽 저품질 모드

	public static int nDefaultMenuMyPage = 0; // 마이페이지 기본 메뉴 인덱스
	public static int nDefaultMenuShopPage = 0; // 상점 기본 메뉴 인덱스
	
	public static int MaleTutorialBonus = 112800101;		//남자 튜토리얼 KeyID
	public static int FemaleTutorialBonus = 122800701;		//여자 튜토리얼 KeyID
	public static ERankType eRankType;
	/// <summary>오프라인 상태일 때를 대비해서 기본 곡 로드
	/// "곡 아이디,곡 패턴,Resources 폴더 내 음악 경로/곡 파일명,Resources 폴더 내 튜토리얼 안무 경로/파일명,곡당 튜토리얼 유무,곡종류=0:카라,1:소녀계,2:미친곡,3:bl계,4:BB걸,STATUS="",KOR="",ENG="",BPM,곡의 음악리스트 번호와 디비의 번호 연동"</summary>
	public static string OffLineData		= "21,120,shinee_juliette,shinee_juliette,1,1,2,OK,,줄리엣,샤이니,296,300,1;1,120,orangecaramel_magicgirl,orangecaramel_magicgirl,1,1,1,OK,,마법소녀,오렌지 캬라멜,254,274,1;22,120,shinee_ringdingdong,shinee_ringdingdong,1,1,2,OK,,Ring Ding Dong,샤이니,297,301,1;23,120,snsd_babybaby,snsd_babybaby,1,1,2,OK,,Baby Baby,소녀시대,298,302,1;24,120,snsd_snsd,snsd_snsd,1,1,1,OK,,소녀시대,소녀시대,299,303,1;2,120,rainbow_a,rainbow_a,1,1,2,OK,,A,레인보우,255,275,1;3,120,Kara_Jumping,Kara_Jumping,1,1,1,OK,,점핑,카라,256,276,1;4,120,Kara_Step,Kara_Step,1,1,2,OK,,STEP,카라,257,277,1;5,120,Kara_Mister,Kara_Mister,1,1,3,OK,,미스터,카라,258,278,1;6,120,wenospeakamerican,wenospeakamerican,1,1,1,OK,,We no speak americano,Yolanda Be cool & DC,259,279,1;7,120,BoPeep,BoPeep,1,1,1,OK,,Bo Peep Bo Peep,티아라,260,280,1;8,120,BEG_abracadabra,BEG_abracadabra,1,1,3,OK,,아브라카다브라,브아걸,261,281,1;9,120,parkmyungsoo_kingofsea,parkmyungsoo_kingofsea,1,1,1,OK,,바다의 왕자,박명수,262,292,1;10,120,apink_idontknow,apink_idontknow,1,1,1,OK,,몰라요,A-Pink,263,282,1;11,120,spankers_EveryoneaDJ,spankers_EveryoneaDJ,1,1,2,OK,,Everyone a DJ,Spankers,264,293,1;12,120,snsd_gee,snsd_gee,1,1,1,OK,,Gee,소녀시대,265,283,1;13,120,snsd_genie,snsd_genie,1,1,2,OK,,소원을 말해봐,소녀시대,266,284,1;14,120,snsd_kissingyou,snsd_kissingyou,1,1,1,OK,,Kissing you,소녀시대,267,285,1;15,120,superjr_sorrysorry,superjr_sorrysorry,1,1,3,OK,,Sorry Sorry,슈퍼주니어,268,286,1;16,120,pororo,pororo,1,1,2,OK,,뽀롱뽀롱 뽀로로,뽀로로,269,287,1;17,120,turkish,turkish,1,1,1,OK,,터키 행진곡,모짜르트,270,288,1;18,120,DJDOC_dancingwithdoc,DJDOC_dancingwithdoc,1,1,1,OK,,DOC와 춤을,DJ DOC,271,289,1;19,120,nobrain_ufallinloveme,nobrain_ufallinloveme,1,1,3,OK,,넌 내게 반했어,노브레인,272,290,1;20,120,freedom_uv,freedom_uv,1,1,3,OK,,이태원 프리덤,UV,273,291,1;";

	/// <summary>
	/// This counts only entries whose STATUS is OK, so changing any status can shift which song it
	/// picks.
	/// </summary>
	public static int TutorialMusic = 5; //STATUS="OK"인 musicdata.xml에서 인덱스 번호

	/// <summary>환경 변수 설정
	/// Device일 경우 각 Device에 맞는 경로로 바뀌도록</summary>
	public static void SetINI()
	{
		// Keeps the display from dimming or locking while the game runs, so long stretches of play
		// without touches are not interrupted.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// There is no default branch, so on any other platform FilePath stays empty.
		switch(Application.platform)
		{
		// Windows Editor
		case RuntimePlatform.WindowsEditor:
			FilePath = Application.dataPath + "/../Downloads";
			break;
		// Editor
		case RuntimePlatform.OSXEditor:
			FilePath = Application.dataPath + "/../Downloads";
			break;
		// iPhone
		case RuntimePlatform.IPhonePlayer:
	        // Two levels above the data folder is the app's container. An existing Library/Caches
	        // folder stays in use; otherwise files go to Documents.
	        string OLD_dir = Application.dataPath + "/../../Library/Caches/";
	        if(System.IO.Directory.Exists(OLD_dir))
			{
	            FilePath = Application.dataPath + "/../../Library/Caches"; //Library 폴더 아래 Cache폴더
	        }
			else
	        {
	            FilePath = Application.dataPath + "/../../Documents"; //Document로 바로 가자	
	        }
	        break;
        // Android
		case RuntimePlatform.Android:
			FilePath = Application.persistentDataPath;
			break;
		}

		// Only values 1 to 3 are handled, and any other value leaves ConnectDBPath empty. Values 1
		// and 2 select the same address.
		switch(ConnectBribeVel)
		{
		case 1: ConnectDBPath = "http://qa.api.example/php/"; break;
		case 2: ConnectDBPath = "http://qa.api.example/php/"; break;
		case 3: ConnectDBPath = "http://api.example/php/"; break;
		}

		// FTP
		switch(ConnectBribeVelFTP)
		{
		case 1: ConnectFTPPath = "ftp://203.0.113.157/mstar/"; break;
		case 2: ConnectFTPPath = "http://qa.cdn.example/mstar/"; break;
		case 3: ConnectFTPPath = "http://cdn.example/mstar/"; break;
		}
	}
}
