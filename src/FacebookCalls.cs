using UnityEngine;
using System.Collections;
using System.Globalization;

// The Facebook receivers on RunTimeScripts: they call the Prime31 binding and answer MainMenu on the same object.
[System.Serializable]
public class FacebookCalls : MonoBehaviour
{
	public virtual void Facebook_iOS_Initialize(string appId)
	{
		FacebookBinding.init(appId);
		SendMessage("GetFacebookValid", FacebookBinding.isSessionValid().ToString());
	}
	
	public virtual void Facebook_iOS_LogIn()
	{
		FacebookBinding.login();
		SendMessage("GetFacebookValid", FacebookBinding.isSessionValid().ToString());
	}
	
	public virtual void Facebook_iOS_LogOut()
	{
		FacebookBinding.logout();
	}
	
	public virtual void Facebook_iOS_GetAccessToken()
	{
		SendMessage("GetAccessToken", FacebookBinding.getAccessToken());
	}
	
	// The user's profile into the prefs; the locale (e.g. en_US) gives the device's country.
	public virtual IEnumerator getInfo()
	{
		yield return FacebookBinding.graphRequest("me", me => {
			PlayerPrefs.SetString("fb_id", (string)me["id"]);
			PlayerPrefs.SetString("fb_username", (string)me["username"]);
			PlayerPrefs.SetString("fb_first_name", (string)me["first_name"]);
			PlayerPrefs.SetString("fb_email", (string)me["email"]);
			RegionInfo region = new RegionInfo(((string)me["locale"]).Substring(3));
			PlayerPrefs.SetString("Device_locale", region.Name);
			PlayerPrefs.SetString("Device_country", region.EnglishName);
			SendMessage("SetFacebookUserName");
			SendMessage("SetFacebookProfilePicture");
		});
	}
	
	public virtual IEnumerator GetFriends()
	{
		yield return FacebookBinding.graphRequest("me/friends", friends => Debug.Log("Facebook friends: " + ((ArrayList)friends["data"]).Count));
	}
}
