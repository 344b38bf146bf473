/// <summary>
/// PlayerPrefs keys, under the "wa_" prefix like the rest of the game's keys.
/// </summary>
public static class PP_Constants {
	public const string SaveData = "wa_savedata";
	public const string sentAppEvent = "wa_sentAppEvent";
	public const string Tutorial = "wa_tutorial";
}
