/// <summary>
/// 브라우저 탭 하나 (BrowserMusic.php).
/// </summary>
public class SInfoBrowser
{
	public int		nBrowserID;
	public int		nMusicID;
	public int		nBaseID;
	public string	sButtonText		= string.Empty;
}
