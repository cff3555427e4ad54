using UnityEngine;

/// <summary>
/// SHOW is 0, the default of an unset value.
/// </summary>
public enum TOASTBANNER_DISPLAY_STATE
{
	SHOW, // 표시
	POSTPONE, // 보류(delay - 한번 이런 상태가 되면 일정 주기로 시도함)
}
