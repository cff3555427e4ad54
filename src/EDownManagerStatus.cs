using UnityEngine;

/// <summary>
/// Implicit values in declared order. NONE 0 is the default.
/// </summary>
public enum EDownManagerStatus : int
{
	NONE,				// 초기값
	DOWNLOADING,		// 다운로드중
	WAITING_RETRY,		// 재시도대기중	
	SUCCESS,			// 성공
	FAIL,				// 실패
	UNLOADED,			// 언로드 됨
};
