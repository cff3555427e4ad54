using UnityEngine;

/// <summary>
/// Implicit values 0 to 7, matching EDownManagerPHPResult up to ERROR_SERVERTIME.
/// </summary>
public enum EPHPResult : int
{
	NONE,				// 초기값
	SUCCESS,			// 성공
	NODATA,				// 데이터 없경우
	ERROR_QUERYFAILED,	// 쿼리 실패
	ERROR_CRITICAL,		// 쿼리 critical 에러
	ERROR_HASH,			// 해쉬코드 에러
	ERROR_UNKNOWN,		// 값을 알수 없는 에러
	ERROR_SERVERTIME,	// 서버시간 만료
};
