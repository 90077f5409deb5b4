/// <summary>
/// Exposes two constant strings, a key and a game version, through read-only static properties.
/// </summary>
public static class Level5IDConfig {
	private const string ConstAPKey = "YOUR_AP_KEY";
	private const string ConstGameVersion = "1.0.0";


	public static string APKey {
		get { return ConstAPKey; }
	}
	public static string GameVersion {
		get { return ConstGameVersion; }
	}
}
