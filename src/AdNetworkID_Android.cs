public class AdNetworkID_Android {
	// The game's store links: the publisher sets its own ids here.
	public const string MORE_APPS_URL = "market://search?q=pub:PUBLISHER_NAME";
	public const string Rate_US_URL = "market://details?id=PACKAGE_NAME";
}
