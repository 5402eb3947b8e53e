/// <summary>
/// The build's settings, with the values of the offline build. Each is public static so that a
/// test or another build can change it.
/// </summary>
public class GameConfig
{
	public enum NGSPayMethod
	{
		PURCHASED,
		MMPAY,
		EGAMEPAY,
		UNIPAY,
		XIAO_MI,
		CMPAY,
		EHOO,
	}

	public enum ServerID
	{
		SERVER_MAIN,
		SERVER_CM,
	}

	public enum BuildTarget
	{
		THREE_KINGDOMS,
		LU_BU_ZHUAN,
	}

	/// <summary>
	/// Picks the text table for TextResLang.get. The shown code reads popup and log texts by
	/// number, and item and char names by their name ids.
	/// </summary>
	public enum TextResGroupEnum
	{
		Popup,
		Extra,
		Attribute,
		LogMessage,
		Item,
		Char,
	}

	public static bool OnlineMode = false;
	public static bool DebugMode = false;
	public static NGSPayMethod ngsPayMethod = NGSPayMethod.PURCHASED;
	/// <summary>
	/// Typed with ItemMallManager's AndroidPayMethod enum, whose first value is PAY_NONE.
	/// </summary>
	public static ItemMallManager.AndroidPayMethod androidPayMethod = ItemMallManager.AndroidPayMethod.PAY_NONE;
	public static ServerID GameServerID = ServerID.SERVER_MAIN;
	public static BuildTarget GameBuildTarget = BuildTarget.THREE_KINGDOMS;

	public static bool DisplaySoundPage = true;
	public static bool EnableLogoPage = true;
	public static bool EnableChargeGoldcoin = true;
	public static bool EnableContactButton = true;
	public static bool DisplayBuildInfo = true;
	public static string BuildInfo = "offline 1.0";

	public static bool EnableBackgroundMusic = true;
	public static bool EnableSoundEffect = true;

	public static bool PLAY168_LOGIN_DOOR = false;
	public static bool MGAME_LOGIN_DOOR = false;
	public static bool ENABLE_360_LOGIN = false;

	public static bool ENABLE_UMENG = true;
	public static string UMENG_APP_KEY = "YOUR_APP_KEY";
	public static string UMENG_CHANNEL = "YOUR_CHANNEL";
}
