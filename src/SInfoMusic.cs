/// <summary>
/// 곡 정보 : SelectMusicTable.php 한 줄과 피망 상품 가격.
/// </summary>
public class SInfoMusic
{
	/// <summary>
	/// String fields default to empty, so they are null only if null is assigned.
	/// </summary>
	public int		iMusicID;
	/// <summary>
	/// AniEvent scales dance speed by Bpm / 110, so a Bpm of 132 plays the animations 1.2 times as
	/// fast.
	/// </summary>
	public float	Bpm;
	public string	Bundle					= string.Empty;
	public string	Version					= string.Empty;
	public int		FreePass;
	public int		New;
	public int		Difficulty;
	public string	Status					= string.Empty;
	public int		FileSize;
	public string	Title					= string.Empty;
	public string	Musician				= string.Empty;
	public int		Product_NonCom;
	public int		Product_Com;
	public int		iLeaderboard;

	// 상품 정보 (UpDatePPDroductsPoint)
	public string	Product_Type			= string.Empty;
	public int		iMusicPoint;
	public int		iSaleMusicPoint;
	public bool		bSale;
	public int		iUseCount;
	public int		iMusicPoint_NonCom;
	public int		iSaleMusicPoint_NonCom;
	public bool		bSale_NonCom;
	public bool		bMusicBuy;
	public bool		bLoadImage;
}
