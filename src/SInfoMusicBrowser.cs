/// <summary>
/// 브라우저 탭에 속한 곡 (BrowserMusic.php).
/// </summary>
public class SInfoMusicBrowser
{
	public int			iBrowserID;
	public int			iOrderNO;
	public SInfoMusic	_sInfoMusic;
}
