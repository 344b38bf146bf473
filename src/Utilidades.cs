/// <summary>
/// Holds shared constants and settings: store and more-games addresses, ad game ids, share text,
/// and the prefix that GameController puts before its PlayerPrefs keys. It also holds grid limits
/// and the coin economy values, including the two hint costs that GameController checks with
/// CoinsController.IsPurchasable before charging. The rest are coin amounts, displayed price
/// strings, daily gift values, a videoEach schedule and an interstitial interval.
/// </summary>
public class Utilidades
{
	public const string googleURL = "https://play.google.com/store/apps/details?id=com.example.wordgame";
	public const string appleURL = "https://itunes.apple.com/us/app/example-word-game/id0000000000";
	public static string googleMoreGamesUrl = "https://play.google.com/store/apps/developer?id=ExampleDeveloper";
	public static string appleMoreGamesUrl = "https://itunes.apple.com/us/app/example-word-game-more/id0000000001";
	public const string googleUnityId = "YOUR_GOOGLE_UNITY_ADS_GAME_ID";
	public const string appleUnityId = "YOUR_APPLE_UNITY_ADS_GAME_ID";

	public const string shareText = "Can you help me with this puzzle?";
	public const string shareSubject = "Word Adventure";

	public const string prefix = "wa_";

	public const int maxLetters = 20;
	public const int nbCols = 12;

	public const int rewardPerLevel = 4;
	/// <summary>
	/// The hint prices that GameController charges: revealing a letter and removing a decoy tile.
	/// </summary>
	public const int revealCost = 20;
	public const int removeCost = 10;

	public const int defaultCoins = 200;
	public const int coinsItemValue1 = 100;
	public const int coinsItemValue2 = 220;
	public const int coinsItemValue3 = 550;
	public const int coinsItemValue4 = 1200;
	public const int coinsItemValue5 = 3000;
	public const int coinsItemVideoValue = 10;
	public const int coinsItemTwitterValue = 220;
    public const int coinsItemInviteFriendsValue = 10;

	public const int giftEach = 43200;
	public const int coinsDailyGift = 25;
	public const int firstTimeDailyGift = 200;

	public const string coinsItemPrice1 = "$0.99";
	public const string coinsItemPrice2 = "$1.99";
	public const string coinsItemPrice3 = "$4.99";
	public const string coinsItemPrice4 = "$9.99";
	public const string coinsItemPrice5 = "$19.99";

	public static int[] videoEach = new int[] {120, 180, 240, 300, 900, 900, 1800, 2700, 3600, 7200, 10800 };

	public const float showInterstialEach = 120;
}
