using UnityEngine;

/// <summary>
/// IGNORE is -1, outside the emotion values 0 to 8.
/// </summary>
public enum EFaceEmotion : int
{
	IGNORE = -1,	//변경안함
	NORMAL = 0,
	SMILE = 1,
	ANGRY = 2,
	NORMALFIX = 3,	//순정
	NORMALLEFTFIX = 4,	//고개 왼쪽 방향
	NORMALRIGHTFIX = 5,	//고개 오른쪽 방향
	SMILEFIX = 6,	//웃기 고정	
	ANGRYFIX = 7,	//화난상태 고정
	SLEEPFIX = 8,	//졸기
	NONE = IGNORE,	//기본값 : 변경안함
}
