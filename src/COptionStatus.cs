/// <summary>
/// Static option flags, true by default, that OptionScene loads, toggles and saves.
/// </summary>
public class COptionStatus
{
	public static bool bDataNotice = true;

	public static bool bRumble = true;

	public static bool bGraphicOption = true;
}
