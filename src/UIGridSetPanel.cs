using UnityEngine;

#region Inventory Variables
/// <summary>
/// Serializable so Unity shows and saves the grid arrays in the inspector.
/// </summary>
[System.Serializable]
public class UIGridSet
{
	public UIGrid[] all;
	public UIGrid[] character; // 캐릭터(swap)
	public UIGrid[] inGame; // 인게임(move)
}

public class GridPosition
{
	public float positionX; //local position의 x값
	public Vector4 clipping = new Vector4(0,0,0,0); //UIScrollPanel UITexture DragObject clipping 값들
	
	public GridPosition(float x, Vector4 c)
	{
		positionX = x;
		clipping = c;
	}

} // class GridPosition

public class UIGridSetPanel
{
	/// <summary>
	/// Each array starts with 7 null slots; entries must be assigned before use, and indexes stop
	/// at 6.
	/// </summary>
	public GridPosition[] allPosition = new GridPosition[7];
	public GridPosition[] inGamePosition = new GridPosition[7]; // 인게임 탭 선택시 그리드에 데이터 바인딩용
	public GridPosition[] characterPosition = new GridPosition[7]; // 캐릭터 탭 선택시 그리드에 데이터 바인딩용
} // class UIGridSetPanel
#endregion Inventory Variables

#region Shop Variables
public class ShopCategory
{
	/// <summary>
	/// 0 means no category filter; the other values each pick one item kind.
	/// </summary>
	public const int ALL = 0; // 모든 아이템 보여져라
	public const int TOP = 1; // 상의
	public const int BOTTOM = 2; // 하의
	public const int ACC = 3; // 악세사리
	public const int BEAUTY = 4; // 뷰티
	public const int SHOES = 5; // 신발류
	public const int GLOVES = 6; // 장갑류
} // class ShopCategory
#endregion Shop Variables

#region PurchasePopup Variables
public class ItemPurchaseType
{
	public const int GO_INVEN = 0; 
	public const int GO_TRY = 1;
} // class ItemPurchaseType
#endregion PurchasePopup Variables

#region Category Type
public class CATEGORIZE_MAIN
{
	public const int INVENTORY = 0;
	public const int SHOP = 1;
	
} // class CATEGORIZE_MAIN

public class CATEGORIZE_SUB
{
	/// <summary>
	/// Values follow tab order on screen, left to right.
	/// </summary>
	public const int ALL = 0; // 가장 왼쪽
	public const int INGAME = 1;// 가운데
	public const int CHARACTER = 2; // 가장 오른쪽	
	
	
} // class CATEGORIZE_SUB

#endregion Category Type
