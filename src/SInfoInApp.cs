/// <summary>
/// 피망 게임머니 상품 (listGameCurrencyProducts).
/// </summary>
public class SInfoInApp
{
	/// <summary>
	/// String fields start as empty strings and numbers at zero, so a value that is never filled in
	/// reads as empty or 0 rather than null.
	/// </summary>
	public int		product_id;
	public float	std_price_vat;
	public float	price_vat;
	public string	product_name	= string.Empty;
	public string	product_category	= string.Empty;
	public float	sale_price_vat;
	public string	currency		= string.Empty;
	/// <summary>
	/// The display flags are kept as strings here, while SPPProduct holds its flags as bools.
	/// </summary>
	public string	display_yn		= string.Empty;
	public string	bo_display_yn	= string.Empty;
	public int		app_cash_id;
	public int		crt_dt;
	public float	mileage;
	public string	use_type		= string.Empty;
	public int		payAppCashId;
	public string	on_sale			= string.Empty;
	public float	std_price_org;
	public float	sale_price_org;
	public string	inapp_id		= string.Empty;
	public float	point;
	public float	price_org;
	public float	cash;
	public string	product_detail	= string.Empty;
	public int		app_id;
}
