using UnityEngine;

/// <summary>
/// Values are implicit from 0 in declared order, so FACE is 33. Inserting an entry shifts every
/// later value.
/// </summary>
public enum ECharItemType
{
	BACK	= 0,
	BOOTS,
	BOOTSLONG,	//부츠(후프스)_롱
	BRACELET,
	EARRING,
	FACEACC,
	GLOVES,
	HAIR,
	HAT,
	HBAGHAND,	//핸드타입 가방
	HBAGLONG,	//숄더타입 가방
	JACKET,
	JACKETHAT,	//후드 타입 자켓
	JACKETLONG,	//슈는 타입 자켓
	MASKA,		//얼굴가림 마스크 : 3D상에서 착용
	MASKB,		//얼굴가림 마스크 : 2D상의 착용
	MASKC,		//얼굴가림 마스크 : 2D, 3D 혼합
	MASKD,		//얼굴가림 마스크 : 2D, 3D 혼합
	NECKLACE,
	ONEPIECE,
	ONEPIECEALL,	//원피스_전신
	ONEPIECESWIM,	//원피스_수영복 (물에 서는 캐릭터만 착용 가능)
	ONEPIECEWIDE,	//원피스_롱
	PANTS,		//하의
	PANTSHOT,
	PANTSKNEE,	
	PANTSWIM,	//수영복하의
	RING,
	SHIRT,
	SHIRTSWIM,
	SHOES,		//신발
	SKIRT,
	SKIRTWIDE,
	
	//본품
	FACE,
	HAIRCOLOR,
	UPUN,
	LOUN,

}
