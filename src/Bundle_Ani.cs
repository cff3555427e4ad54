using UnityEngine;

/// <summary>
/// 애니메이션 번들의 메인 오브젝트 : eBundleAniType 순서의 24개 (Animation 의 clip).
/// </summary>
public class Bundle_Ani : MonoBehaviour
{
	public GameObject[]	goAni;
}
