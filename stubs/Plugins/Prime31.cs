// Stand-in for the Prime31 iOS plug-in bindings (Flurry, Game Center, AdMob, Etcetera, Facebook): written from the game's calls; each call is logged, and a device without the service answers,
// but Facebook logs in the local test account given by the setting FACEBOOK_ACCOUNT (id,user name,first name,e-mail,locale), with no network.
using System;
using System.Collections;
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
	const string tokenKey = "FBAccessTokenKey";	// the session's token, kept on the device as the SDK keeps it, so a log-in lasts to the next start
	static string[] Account() { string a = Environment.GetEnvironmentVariable("FACEBOOK_ACCOUNT"); return string.IsNullOrEmpty(a) ? null : a.Split(','); }
	public static void init(string applicationId) { Debug.Log("FacebookBinding.init(" + applicationId + ")"); }
	public static void login() { Debug.Log("FacebookBinding.login()"); if (Account() != null) PlayerPrefs.SetString(tokenKey, Guid.NewGuid().ToString("N")); }
	public static void logout() { Debug.Log("FacebookBinding.logout()"); PlayerPrefs.DeleteKey(tokenKey); }
	public static bool isSessionValid() { Debug.Log("FacebookBinding.isSessionValid()"); return Account() != null && PlayerPrefs.HasKey(tokenKey); }
	public static string getAccessToken() { Debug.Log("FacebookBinding.getAccessToken()"); return PlayerPrefs.GetString(tokenKey); }
	// A graph request ("me" or "me/friends") answered from the account; run it as a coroutine: the answer comes on the next frame, as from the network.
	public static IEnumerator graphRequest(string graphPath, Action<Hashtable> completionHandler)
	{
		Debug.Log("FacebookBinding.graphRequest(" + graphPath + ")");
		yield return null;
		string[] a = Account();
		Hashtable answer = new Hashtable();
		if (graphPath == "me/friends") answer["data"] = new ArrayList();
		else { answer["id"] = a[0]; answer["username"] = a[1]; answer["first_name"] = a[2]; answer["email"] = a[3]; answer["locale"] = a[4]; }
		completionHandler(answer);
	}
	public static void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption)
	{ Debug.Log("FacebookBinding.postMessageWithLinkAndLinkToImage(" + message + ", " + link + ", " + linkName + ", " + linkToImage + ", " + caption + ")"); }
}
