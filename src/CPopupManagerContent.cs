/*
 * Holds the text and optional image for a popup; the constructors copy their arguments as given,
 * so passing null replaces the empty-string defaults.
 */
using UnityEngine;

/// <summary>
/// 팝업 내용 : 타이틀, 메시지, 이미지(없으면 null).
/// </summary>
public class CPopupManagerContent
{
	public string		strTitle	= string.Empty;
	public string		strMessage	= string.Empty;
	public Texture2D	texImage;

	public CPopupManagerContent(string p_strTitle, string p_strMessage)
	{
		strTitle = p_strTitle;
		strMessage = p_strMessage;
	}

	public CPopupManagerContent(string p_strTitle, string p_strMessage, Texture2D p_texImage)
	{
		strTitle = p_strTitle;
		strMessage = p_strMessage;
		texImage = p_texImage;
	}
}
