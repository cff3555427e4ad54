using UnityEngine;

/// <summary>
/// Implicit values 0 to 5. NONE is the default of unset fields.
/// </summary>
public enum EDownManagerType : int
{
	NONE,				// 초기값
	ASSETBUNDLE,		// AssetBundle 이미지
	TEXTURE2D,			// 원본 이미지
	TEXTURE2D_FORCEDOWN,// 원본이미지 강제다운로드
	STRING,				// 문자열
	PHP,				// PHP 파서
}
