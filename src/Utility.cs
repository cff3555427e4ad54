using UnityEngine;

/// <summary>
/// 여러 곳에서 쓰는 도움 함수.
/// </summary>
public static class Utility
{
	/// <summary>
	/// 0 : 네트워크 없음, 1 : 3G/4G, 2 : WIFI/LAN (Application.internetReachability).
	/// </summary>
	public static int CanUseNetWork()
	{
		return (int)Application.internetReachability;
	}

	/// <summary>
	/// p_goRoot 아래 모든 자식에서 이름이 같은 첫 오브젝트를 찾는다. 없으면 null.
	/// </summary>
	public static GameObject FindObjectTransform(GameObject p_goRoot, string p_strName)
	{
		for (int i = 0; i < p_goRoot.transform.childCount; i++)
		{
			GameObject goChild = p_goRoot.transform.GetChild(i).gameObject;
			if (goChild.name == p_strName)
			{
				return goChild;
			}

			GameObject goFind = FindObjectTransform(goChild, p_strName);
			if (goFind != null)
			{
				return goFind;
			}
		}
		return null;
	}

	/// <summary>
	/// PHP 응답 "{head}body}tail" 을 나눈다 : head 는 결과 번호(EPHPResult), tail 은 SHA(body + 해쉬키).
	/// '}' 가 없으면 전체가 body 이다.
	/// </summary>
	public static ClassPHPResult DecodingPHPResult(string p_strText, string p_strHashKey)
	{
		ClassPHPResult cResult = new ClassPHPResult();
		string[] arrPart = (p_strText == null ? string.Empty : p_strText.Trim()).Split('}');
		if (arrPart.Length > 1)
		{
			cResult.strHead = arrPart[0].TrimStart('{');
			cResult.strBody = arrPart[1];
			cResult.strTail = (arrPart.Length > 2) ? arrPart[2] : string.Empty;
		}
		else
		{
			cResult.strBody = arrPart[0];
		}

		int nHead = 0;
		if (cResult.strHead == string.Empty)
		{
			cResult.eResult = (cResult.strBody == string.Empty) ? EPHPResult.NODATA : EPHPResult.SUCCESS;
		}
		else if (int.TryParse(cResult.strHead, out nHead))
		{
			cResult.eResult = (EPHPResult)nHead;
		}
		else
		{
			cResult.eResult = EPHPResult.ERROR_UNKNOWN;
		}

		if (cResult.strTail != string.Empty && cResult.strTail != DownManager.SHA(cResult.strBody + p_strHashKey))
		{
			cResult.eResult = EPHPResult.ERROR_HASH;
		}
		return cResult;
	}

	/// <summary>
	/// PlayList.php 응답을 풀어 내 플레이 기록에 넣는다.
	/// </summary>
	public static void DecodingPHPResult_PlayList(string p_strText)
	{
		ClassPHPResult cResult = DecodingPHPResult(p_strText, INI.HashKey);
		if (cResult.eResult == EPHPResult.SUCCESS || cResult.eResult == EPHPResult.NODATA)
		{
			InfoPlayer.SetPlayList(cResult.strBody);
		}
	}

	/// <summary>
	/// FriendResult.php 응답을 풀어 친구 플레이 기록에 넣는다.
	/// </summary>
	public static void DecodingPHPResult_FriendsPlayList(string p_strText)
	{
		ClassPHPResult cResult = DecodingPHPResult(p_strText, INI.HashKey);
		if (cResult.eResult == EPHPResult.SUCCESS || cResult.eResult == EPHPResult.NODATA)
		{
			InfoFriendsList.GetInstance.SetPlayList(cResult.strBody);
		}
	}
}
