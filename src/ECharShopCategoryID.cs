/// <summary>
/// Explicit values UPPER 0 through GLOVES 5, with UPPER as the default.
/// </summary>
public enum ECharShopCategoryID : int
{
	UPPER = 0,
	LOWER = 1,
	ACCESSORY = 2,
	BEAUTY = 3,
	SHOES = 4,
	GLOVES = 5,
}
