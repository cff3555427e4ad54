using UnityEngine;

/// <summary>
/// eDefault is 0, the default. The listed causes are 1 to 6.
/// </summary>
public enum ENetError : int
{
	eDefault			= 0,

	//PHP 에러
	ePHPGetUserInfo		= 1,	//게임시작시 유저의 게임 사용 정보 획득 실패
	ePHPGetMusicInfo	= 2,	//게임시작시 유저의 음악 정보 획득 실패
	ePHPPlayMusic		= 3,	//게임시작시 곡별 PHP 확인 실패	
	
	//캐릭터 다운로드 에러
	eDownloadAsset		= 4,	//기본 로테이션 에셋 다운로드 실패
	
	//네트워크단 에러
	eCrashAsset			= 5,
	
	//게임종료 전송중 에러
	eSendResult			= 6,	//리절트 전송실패

}
