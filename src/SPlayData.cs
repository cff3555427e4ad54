/// <summary>
/// 곡 하나의 플레이 기록 (PlayList.php, FriendResult.php).
/// </summary>
public class SPlayData
{
	public int		PPID;
	public int		Id;
	public int		Score;
	public int		Grade;
	public int		GradeDifficulty;
	public int		GradeCollection;
	public int		Perfect;
	public int		Good;
	public int		Bad;
	public int		Miss;
	public int		Fever;
	public int		MaxCombo;
	public string	UpdateTime		= string.Empty;
}
