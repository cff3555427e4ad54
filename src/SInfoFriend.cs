/// <summary>
/// 친구 정보.
/// </summary>
public class SInfoFriend
{
	public int		iPPID;
	public string	sNick		= string.Empty;
	public string	sImgUrl		= string.Empty;
}
