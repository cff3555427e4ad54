using UnityEngine;

/// <summary>
/// 팝업 버튼 : 이름과, 눌렸을 때 창이 닫힌 뒤 보낼 메시지.
/// </summary>
public class CPopupManagerButton
{
	public bool			bUse;
	public string		strName					= string.Empty;
	public GameObject	goSendMessageTarget;
	public string		strSendMessageFunction	= string.Empty;
	public object		objSendMessageParam;

	public CPopupManagerButton(string p_strName)
	{
		bUse = true;
		strName = p_strName;
	}

	public CPopupManagerButton(string p_strName, GameObject p_goTarget, string p_strFunction)
	{
		bUse = true;
		strName = p_strName;
		goSendMessageTarget = p_goTarget;
		strSendMessageFunction = p_strFunction;
	}
}
