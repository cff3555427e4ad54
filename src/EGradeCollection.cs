/// <summary>
/// SPlayData.GradeCollection : S 등급 횟수, OVERHIT 이상은 모두 표시.
/// </summary>
public enum EGradeCollection : int
{
	NOT_SHOW = 0,
	NOTE = 1,
	COMBO = 2,
	OVERHIT = 3,
}
