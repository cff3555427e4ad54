using UnityEngine;

/// <summary>
/// NOTHING is 0, so a default-initialized state reads as unset.
/// </summary>
public enum ECharState : int
{
	NOTHING			= 0,	//설정없음
	NORMAL			= 1,	//평상시
	MOVETO_TARGET	= 2,	//타겟으로 이동
	MOVETO_COUPLE	= 3,	//짝꿍이동
	MOVETO_STAGEITEM= 4,	//스테이지 아이템으로 이동
	ING_COUPLE		= 5,	//짝꿍진행중
	ING_STAGEITEM	= 6,	//스테이지 아이템 진행중
	ING_EMOTION		= 7,	//이모션 진행중
}
