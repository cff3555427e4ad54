/// <summary>
/// 시스템 애니메이션 번호 (_arrCInfoTableCharSystemAni 순서) 와 감정 애니메이션 키.
/// </summary>
public enum ECharAnimationName : int
{
	LEFT_80		= (int)ECharSystemAniType.HEAD_LEFT,
	RIGHT_80	= (int)ECharSystemAniType.HEAD_RIGHT,
	UP_60		= (int)ECharSystemAniType.HEAD_UP,
	DOWN_40		= (int)ECharSystemAniType.HEAD_DOWN,
	BREATH		= (int)ECharSystemAniType.BREATHING,
	SIGN_YES	= (int)ECharSystemAniType.SIGN_YES,
	SIGN_NO		= (int)ECharSystemAniType.SIGN_NO,
	EMETION		= (int)eBundleAniType.MISS,	// TOP 레이어 감정 애니 "21"
}
