/*
 * Starts the analytics session only while the Flurry preference is 0 and then sets it to 1;
 * quitting deletes the key, so the next launch starts again.
 */
using UnityEngine;

public class FlurryController :MonoBehaviour
{
	void Awake(){
		if (PlayerPrefs.HasKey("Flurry")==false){
			PlayerPrefs.SetInt("Flurry",0);
		}
		
		if (PlayerPrefs.GetInt("Flurry")==0){
			Debug.Log("FLURRY STARTED");
			FlurryBinding.startSession("YOUR_FLURRY_API_KEY");
			PlayerPrefs.SetInt("Flurry",1);
		}
	}
	
	public void OnApplicationQuit() {
		//remove memory flag
		PlayerPrefs.DeleteKey("Flurry");
		Debug.Log("QUIT");
    }
}
