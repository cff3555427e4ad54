/// <summary>
/// 이벤트 정보 (GetEvent.php).
/// </summary>
public class SEventData
{
	public int		iEventID;
	public int		iEventCount;
	public string	sEventCondition		= string.Empty;	// FREE_PLAY, REVIEW_WRITE
	public string	sEventMessage		= string.Empty;
}
