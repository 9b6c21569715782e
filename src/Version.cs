/// <summary>
/// The build's figures. buildId is empty, or the build time in the form yyyy-MM-dd_HH-mm-ss that
/// PrefMgr parses.
/// </summary>
public static class Version
{
	public static string productName = "Game";
	public static string version = "1.0";
	public static string buildNumber = "1";
	public static string buildId = "";
}
