/// <summary>
/// 결과화면 특수 애니메이션 키 (eBundleAniType 번호).
/// </summary>
public enum ENUM_Ani : int
{
	ANI_WIN		= (int)eBundleAniType.SUCCESS,
	ANI_LOSE	= (int)eBundleAniType.FAIL,
}
