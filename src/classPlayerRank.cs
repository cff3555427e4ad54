/// <summary>
/// 리더보드 랭킹 한 줄.
/// </summary>
public class classPlayerRank
{
	public bool		bShowRank;
	public int		iScore;
	public int		iMemberId;
	public int		iRanking;
	public string	sImageUrl		= string.Empty;
	public string	sNickName		= string.Empty;
}
