/// <summary>
/// Build-wide constant flags, plus two static flags that can change at runtime; GameUIController
/// reads IS_IPHONEX for its layout.
/// </summary>
public class GlobalConfig
{
	public const bool IS_RELEASE = true;

	public const bool LEVEL_CHEAT = false;

	public static bool IS_IPHONEX;
	public static bool NEED_SHOW_TUTORRIAL;
}
