// Stand-in for the Prime31 iOS plug-in bindings (Flurry, Game Center, AdMob, Etcetera, Facebook): written from the game's calls; each call is logged, and a device without the service answers.
using UnityEngine;

public static class FlurryBinding
{
	public static void startSession(string apiKey) { Debug.Log("FlurryBinding.startSession(" + apiKey + ")"); }
	public static void logEvent(string eventName, bool isTimed) { Debug.Log("FlurryBinding.logEvent(" + eventName + ", " + isTimed + ")"); }
}

public static class GameCenterBinding
{
	public static bool isGameCenterAvailable() { Debug.Log("GameCenterBinding.isGameCenterAvailable()"); return false; }
	public static void authenticateLocalPlayer() { Debug.Log("GameCenterBinding.authenticateLocalPlayer()"); }
	public static void reportAchievement(string achievementId, float percentComplete) { Debug.Log("GameCenterBinding.reportAchievement(" + achievementId + ", " + percentComplete + ")"); }
}

public static class AdMob_iOS
{
	public static void init(string publisherId) { Debug.Log("AdMob_iOS.init(" + publisherId + ")"); }
	public static void createBanner(float originX, float originY) { Debug.Log("AdMob_iOS.createBanner(" + originX + ", " + originY + ")"); }
	public static void destroyBanner() { Debug.Log("AdMob_iOS.destroyBanner()"); }
}

public static class EtceteraBinding
{
	public static void registerForRemoteNotifcations(P31RemoteNotificationType types) { Debug.Log("EtceteraBinding.registerForRemoteNotifcations(" + types + ")"); }
	public static void setUrbanAirshipCredentials(string appKey, string appSecret) { Debug.Log("EtceteraBinding.setUrbanAirshipCredentials(" + appKey + ", " + appSecret + ")"); }
}

public static class FacebookBinding
{
	public static void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption)
	{ Debug.Log("FacebookBinding.postMessageWithLinkAndLinkToImage(" + message + ", " + link + ", " + linkName + ", " + linkToImage + ", " + caption + ")"); }
}
