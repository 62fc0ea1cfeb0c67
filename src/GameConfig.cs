/// <summary>
/// Game-wide constants for retries, scoring intervals, ad thresholds and the store page address.
/// </summary>
public class GameConfig {

	public const int retry = 3;
	public const int score_first = 3;
	public const int score_interval = 5;
	public const int show_ad_min_level = 5;
	public const int restart_ads_count = 3;
	public const string GAME_APPSTORE_URL = "market://details?id=com.example.drawgame";
}
