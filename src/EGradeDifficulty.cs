/// <summary>
/// SPlayData.GradeDifficulty : IntegrateClass.nLevel 값 (1 ~ 3).
/// </summary>
public enum EGradeDifficulty : int
{
	EASY = 1,
	NORMAL = 2,
	HARD = 3,
}
