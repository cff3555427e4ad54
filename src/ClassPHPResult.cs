using System;
using UnityEngine;

public class ClassPHPResult
{
	public EPHPResult eResult; //결과에 따른 팝업
	/// <summary>
	/// These default to empty strings, so unset parts are never null.
	/// </summary>
	public string	  strHead	= string.Empty;	//헤드에 있는 에러값
	public string	  strBody	= string.Empty;	//바디
	public string	  strTail	= string.Empty;	//테일
	public DateTime	  dtServerNow;					//현재 서버 시간

	public ClassPHPResult() { }
}
