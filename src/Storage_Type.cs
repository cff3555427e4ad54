using UnityEngine;

/// <summary>
/// Implicit values: APP is 0, the default, and MEMBER is 1.
/// </summary>
public enum Storage_Type
{
    // 게임이 시작할 때 부터 종료할 때 까지 저장되는 최상위 저장소. 대체로 선언할 필요는 없다.
    APP,
    // 로그인할 때 부터 로그아웃할 때 까지 저장되어 있다. 유저가 바뀌면 자동으로 리셋된다.
    MEMBER,
}
