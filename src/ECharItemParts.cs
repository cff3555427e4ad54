using UnityEngine;

/// <summary>
/// LENGTH is 20, the count of FACE through EXTERNAL.
/// </summary>
public enum ECharItemParts : int
{
	FACE = 0,
	HAIRCOLOR = 1,
	
	UPUN = 2,
	LOUN = 3,
	
	HAIR = 4,
	UPPER = 5,
	LOWER = 6,
	GLOVES = 7,
	SHOES = 8,
	OUTER = 9,
	HAT = 10,
	HANDITEM = 11,	
	BACK = 12,
	FACEACC = 13,
	HAIRACC = 14,
	NECKLACE = 15,
	BRACELET = 16,
	RING = 17,
	EARRING = 18,
	EXTERNAL = 19,	//외부 아이템 : TPose 왜곡	
	LENGTH,
	SIZE = LENGTH,
	MultiMAX = EXTERNAL,	//외부 아이템 제외
	BODY = FACE,	//뼈대를 가진 파츠
}
