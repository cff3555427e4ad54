using UnityEngine;

/// <summary>
/// A texture kept under its file name; bDownload tells whether tTexture has arrived.
/// </summary>
public class SDownTexture
{
	public string		sName;			// 파일 이름
	public Texture 		tTexture;		// 텍스쳐
	public bool			bDownload;		// 받은 여부
}
