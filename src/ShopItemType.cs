/// <summary>
/// Last is 3, equal to the number of entries before it.
/// </summary>
internal enum ShopItemType
{
    Point = 0,     //포인트 충전
    GameItem,      //자체 복구제 기능을 포함하여 게임 아이템으로 변경됨
    Equip,         //캐릭터에 장착
    Last,          //마지막 구문
}
