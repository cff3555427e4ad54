/// <summary>
/// 목록의 썸네일 : 받은 이미지를 넣을 UITexture 와 그 이름(URL).
/// </summary>
public class ThumbImageInfo
{
	public UITexture	uitextureThumb;
	public string		strResourceName		= string.Empty;
	public bool			bLoad;
}
