/// <summary>
/// 파츠 슬롯 이름 : ECharItemParts 번호와 같다.
/// </summary>
public enum EPartsType : int
{
	/// <summary>
	/// Each member takes its number from ECharItemParts, so casting between the two enums keeps the
	/// slot; renaming a member here leaves its number unchanged.
	/// </summary>
	head_face_face			= (int)ECharItemParts.FACE,
	head_face_hairColor		= (int)ECharItemParts.HAIRCOLOR,
	head_face_mouth_upper	= (int)ECharItemParts.UPUN,
	head_face_mouth_lower	= (int)ECharItemParts.LOUN,
	head_hair_main			= (int)ECharItemParts.HAIR,
	body_foundation_top		= (int)ECharItemParts.UPPER,
	body_foundation_Bottom	= (int)ECharItemParts.LOWER,
	arm_gloves_single		= (int)ECharItemParts.GLOVES,
	foot_shoes_single		= (int)ECharItemParts.SHOES,
	body_jacket_single		= (int)ECharItemParts.OUTER,
	head_hat_single			= (int)ECharItemParts.HAT,
	head_mask_single		= (int)ECharItemParts.FACEACC,
	acce_earring_single		= (int)ECharItemParts.EARRING,
}
