/// <summary>
/// 피망 상품 (listProducts) : 곡 상품과 스타포인트 상품.
/// </summary>
public class SPPProduct
{
	/// <summary>
	/// String fields default to empty, and the numeric and bool fields start at 0 and false.
	/// </summary>
	public int		iApp_cash_id;
	public string	sUse_type			= string.Empty;
	public int		nUse_period;
	public int		nUse_count;
	public string	sInapp_id			= string.Empty;
	/// <summary>
	/// These flags are bools here, while SInfoInApp keeps the same flags as strings.
	/// </summary>
	public bool		bDisplay_yn;
	public bool		bBo_display_yn;
	public string	sPay_type			= string.Empty;
	public string	sCurrency			= string.Empty;
	public int		iApp_id;
	public string	sProduct_name		= string.Empty;
	public int		iMusicPoint;
	public int		iSaleMusicPoint;
	public bool		bSale;
	public int		iProductID;
	public string	sProduct_detail		= string.Empty;
	public string	sProduct_category	= string.Empty;
}
