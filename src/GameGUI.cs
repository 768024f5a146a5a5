/*
 * Runs the heads-up display and the post-race screens of a racing scene. Start hides every panel
 * and fills the start panel from MainMenu statics and PlayerPrefs; the race-begin message then
 * starts the countdown that enables control. During the race LateUpdate rewrites the timer and the
 * current lap row every frame, lap messages keep a stored best lap, and coroutines play the crash,
 * pause/resume and ranking animations. ShowResults works out place, best time and points and
 * slides the results group in, whose buttons submit to a web leaderboard, post to Facebook or step
 * through the competition code screens. Best lap, best time and points are kept in PlayerPrefs
 * under per-track keys, so they survive the scene reload that Retry does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class GameGUI : MonoBehaviour 
{
	// ======================= OBJECTS =======================
	public GameObject groupTime;
	public GameObject groupRank;
	public GameObject groupIntro;
	public GameObject groupDash;
	public GameObject groupResults;
	public GameObject groupPause;
	public GameObject groupResume;
	public GameObject groupStartText;
	public GameObject groupResultButtons;
	public GameObject groupEnterCode;
	public GameObject groupCodeConfirmation;
	
	public GameObject Competition_Badge;
	public GameObject Competition_BadgeResults;
	public SpriteText Competition_PreRaceHeadline;
	public SpriteText Competition_PreRaceBody;
	public SpriteText Competition_PostRaceName;
	
	public SpriteText Competition_CodeEntryHeadline;
	public SpriteText Competition_CodeEntryBody;
	public SpriteText Competition_ConfirmationHeadline;
	public SpriteText Competition_ConfirmationBody;
	public GameObject Competition_ConfirmationURL_Button;
	public UITextField CodeTextField;
	public GameObject CompetitionBG;
	public GameObject NormalBG;
		
	public SpriteText textTimer;
	public SpriteText[] textLaps;
	public SpriteText textLapBest;
	public SpriteText textCountdown;
	public SpriteText textCountdownResume;
	public TextMesh[] textRanking;
	public TextMesh textDelta;
	
	public UISlider sliderRate;
	public UIButton submitButton;
	public UIButton retryButton;
	public UIButton shareButton;
	
	public SpriteText textRateTrack;
	public SpriteText textResultsTrackName;
	public SpriteText textResultsCreatorName;
	public SpriteText textResultsTime;
	public SpriteText textResultsBestTime;
	public SpriteText textResultsPoints;
	public SpriteText textTotalPoints;
	public SpriteText textCourse;
	public SpriteText textMode;
	public SpriteText textLapsStart;
	public SpriteText textPassAndPlayPlayer;
	public SpriteText textQualifyTimeResults;
	public SpriteText textBestTimeResults;
	
	public PulseColorButton BrakePedal;
	public PulseColorButton GasPedal;
	
	public GameObject Controls;	
	public UIButton GasPedalButton;
	public UIButton BrakePedalButton;
	
	public SpriteText textPlace;
	public SpriteText textPlaceBig;
	
	public GameObject pauseButton;
	public Material materialFontWhite;
	public Material materialFontBlue;
	
	public Renderer blackout;
	public SpriteText prefabText;
	public Transform messagePosition;
	
	/// <summary>
	/// Best lap in seconds for the current track, read from PlayerPrefs in Start; _LapComplete
	/// treats any value below 0.1 as no record yet.
	/// </summary>
	[HideInInspector]
	public float bestLap;
	
	// ======================= AUDIO =======================
	public AudioSource CrowdAudio;
	public AudioSource RaceAudio;
	public AudioClip CountDownLowClip;
	public AudioClip CountDownHighClip;
	public AudioClip CheckPointClip;
	public AudioClip CrowdClip;
	
	// ======================= PRIVATE =======================
	private bool isShowingResults;
	private bool isFinished;
	
	/// <summary>
	/// Rest and hidden positions of the HUD groups, taken in Awake. Each End value is the start
	/// local position moved 5 units up (intro, time) or down (dash), and ShowResults and Countdown
	/// use these pairs as slide endpoints.
	/// </summary>
	private Vector3 IntroStart;
	private Vector3 IntroEnd;
	private Vector3 TimeStart;
	private Vector3 TimeEnd;
	private Vector3 DashStart;
	private Vector3 DashEnd;
	/// <summary>
	/// Rest and offset positions of the results group, set when ShowResults runs rather than in
	/// Awake.
	/// </summary>
	private Vector3 GroupStart;
	private Vector3  GroupEnd;
	
	private float RaceTime = 0;
	private float lap1Time = 0;
	private float lap2Time = 0;
	
	/// <summary>
	/// Stops PostToFacebook from posting a second time; it is a plain field, so each scene load
	/// starts it at false again.
	/// </summary>
	private bool FacebookPost = false;
	
	/// <summary>
	/// Uppercased track and mode names, used as keys for Language.Get.
	/// </summary>
	private string newCourseText;
	private string newModeText;
	
	public virtual void Awake()
	{
		// The positions are captured here, before any slide animation runs, so that later
		// animations always return the groups to where they were placed in the scene.
		IntroStart = groupIntro.transform.localPosition;
		IntroEnd = new Vector3(IntroStart.x, IntroStart.y+5, IntroStart.z);
		TimeStart = groupTime.transform.localPosition;
		TimeEnd = new Vector3(TimeStart.x, TimeStart.y+5, TimeStart.z);
		DashStart = groupDash.transform.localPosition;
		DashEnd = new Vector3(DashStart.x, DashStart.y-5, DashStart.z);
		print(PlayerPrefs.GetString("fb_id"));
		print(PlayerPrefs.GetString("fb_username"));
		print(PlayerPrefs.GetString("fb_email"));
		print(PlayerPrefs.GetString("fb_locale"));
		print(PlayerPrefs.GetString("InScenery"));
	}
	
	public virtual void Start()
	{
		// Hide GUI
		groupTime.SetActiveRecursively(false);
		groupRank.SetActiveRecursively(false);
		groupIntro.SetActiveRecursively(false);
		groupDash.SetActiveRecursively(false);
		groupResults.SetActiveRecursively(false);
		groupPause.SetActiveRecursively(false);
		groupResume.SetActiveRecursively(false);
		groupStartText.SetActiveRecursively(false);
		pauseButton.SetActiveRecursively(false);
		groupResultButtons.SetActiveRecursively(false);
		// Controls is the only group switched on at this point; ShowResults switches it off again.
		Controls.SetActiveRecursively(true);
		groupEnterCode.SetActiveRecursively(false);
		groupCodeConfirmation.SetActiveRecursively(false);
		
		// Registers this component with Messenger under "race"; the methods under MESSAGES take
		// that channel's message types.
		Messenger.use.Listen("race", this);
		
		// Set Lap/Best Best
		textLaps[0].Text = Language.Get("LAP") + " 1" + ": -:--.-";
		
		// Every lap row gets a placeholder, and rows with an index above MainMenu.Laps are
		// blanked. With Laps = 3 and five rows, rows 0–3 keep text and row 4 is empty; SetBestLap
		// then overwrites row 3, the one just after the last lap row, with the best-lap or qualify
		// line.
		for(int i=0; i<textLaps.Length; i++) 
		{
			textLaps[i].Text = Language.Get("LAP") + " " + (i+1) + ": -:--.-";
			if(i > MainMenu.Laps)
				textLaps[i].Text = string.Empty;
		}
		
		// GetFloat returns 0 when the key is missing. SetBestLap only formats values above 1, so a
		// track with no saved lap shows "-:--.-", and the value is written straight back
		// unchanged.
		bestLap = PlayerPrefs.GetFloat("BestLap:" + MainMenu.DataBaseTrackID);
		print(bestLap);
		SetBestLap(bestLap, false);
		
		groupStartText.SetActiveRecursively(true);
		
		newCourseText = MainMenu.Track;
		newCourseText = newCourseText.ToUpper();
		
		newModeText = MainMenu.Mode;
		newModeText = newModeText.ToUpper();
		
		print(newCourseText);
		print(newModeText);
		
		// Tracks with an id up to 3 show their name through Language, using the uppercased name as
		// the key. Higher ids show the stored name as it is, and PostToFacebook and ShowResults
		// use the same split.
		if (MainMenu.DataBaseTrackID <= 3) 
		{
			textCourse.Text = Language.Get("COURSE") + ": " + Language.Get(newCourseText);
		}
		else
		{
			textCourse.Text = Language.Get("COURSE") + ": " + MainMenu.Track;	
		}
		textMode.Text = Language.Get("MODE") + ": " + Language.Get(newModeText);
		textLapsStart.Text = Language.Get("LAPS") + ": " + MainMenu.Laps;
		print(Language.Get(newModeText));
		print(MainMenu.Laps);
		
		if (MainMenu.Mode == "Pass and Play") 
		{
			textPassAndPlayPlayer.Text = Language.Get("PLAYER") + " " + PlayerPrefs.GetInt("PlayerNumber");
		}
		else
		{
			textPassAndPlayPlayer.Text = "";	
		}
		print(MainMenu.CompetitionSelected);
		// In competition mode the pass-and-play label is reused for the qualify time and the badge
		// receives UpdateCompBadge. Otherwise the competition texts are emptied and the
		// competition objects hidden.
		if (MainMenu.CompetitionSelected == true) 
		{
			NormalBG.active = false;
			textPassAndPlayPlayer.Text = Language.Get("QUALIFY TIME") + ": " + Helpers.FormatTimePrecise(MainMenu.Competition_TargetTime);
			Competition_Badge.SendMessage("UpdateCompBadge");
		}
		else
		{
			print (MainMenu.Competition_CodeRequired);
			print (MainMenu.Competition_TargetTime);
			Competition_PreRaceHeadline.Text = ("");
			Competition_PreRaceBody.Text = ("");
			Competition_Badge.active = false;
			CompetitionBG.active = false;
		}
		
		FacebookPost = false;
		
	}
	
	/// <summary>
	/// Reloads the current scene to race again. In Pass and Play, a finished player 2 resets
	/// PlayerNumber to 0 first; player 1 keeps its number, and for player 1 ShowResults labels this
	/// button NEXT PLAYER.
	/// </summary>
	public virtual void Retry()
	{
		if (MainMenu.Mode == "Pass and Play" && PlayerPrefs.GetInt("PlayerNumber") == 2)
		{
			PlayerPrefs.SetInt("PlayerNumber", 0);	
		}
		Application.LoadLevel(Application.loadedLevelName);
	}
	/// <summary>
	/// Returns from code entry to the results. SetActiveRecursively(true) turns every child of the
	/// results group back on, so the rating controls, badge and best-time label must be hidden or
	/// reset again, as ShowResults does.
	/// </summary>
	public virtual void CodeEnterBack()
	{
		groupEnterCode.SetActiveRecursively(false);
		groupResults.SetActiveRecursively(true);
		groupResultButtons.SetActiveRecursively(true);
		
		if(GameDirector.userTrack == false)
		{
			textRateTrack.gameObject.SetActiveRecursively(false);
			sliderRate.gameObject.SetActiveRecursively(false);
		}
		
		if(MainMenu.CompetitionSelected == false)
		{
			Competition_BadgeResults.active = false;
		}
		else
		{
			textBestTimeResults.Text = string.Empty;
			textResultsBestTime.Text = string.Empty + Helpers.FormatTimePrecise(MainMenu.Competition_TargetTime);
		}
	}
	
	/// <summary>
	/// Broadcasts CompetitionCode with the typed text to this object and its children. The success
	/// and error methods below show the matching confirmation texts.
	/// </summary>
	public virtual void TryCode()
	{
		print("TRY CODE");
		BroadcastMessage("CompetitionCode", CodeTextField.Text);
									
	}
	
	public virtual void CodeSuccess()
	{
		groupEnterCode.SetActiveRecursively(false);
		groupCodeConfirmation.SetActiveRecursively(true);
		Competition_ConfirmationHeadline.Text = MainMenu.Competition_ConfirmationScreenHeadline_IOS;
		Competition_ConfirmationBody.Text = MainMenu.Competition_ConfirmationScreenBody_IOS;
	}
	/// <summary>
	/// Leaves the results screen, not code entry, for the case where Submit found no code required.
	/// </summary>
	public virtual void Success_NoCode()
	{
		groupResults.SetActiveRecursively(false);
		groupResultButtons.SetActiveRecursively(false);
		groupCodeConfirmation.SetActiveRecursively(true);
		Competition_ConfirmationHeadline.Text = MainMenu.Competition_ConfirmationScreenHeadline_IOS;
		Competition_ConfirmationBody.Text = MainMenu.Competition_ConfirmationScreenBody_IOS;
	}
	/// <summary>
	/// Error screens hide the confirmation link button. CodeError1 and CodeError3 set the same
	/// texts.
	/// </summary>
	public virtual void CodeError1()
	{
		groupEnterCode.SetActiveRecursively(false);
		groupCodeConfirmation.SetActiveRecursively(true);
		Competition_ConfirmationURL_Button.SetActiveRecursively(false);
		Competition_ConfirmationHeadline.Text = MainMenu.Competition_ConfirmationScreenError1Headline_IOS;
		Competition_ConfirmationBody.Text = MainMenu.Competition_ConfirmationScreenError1Body_IOS;		
	}
	public virtual void CodeError2()
	{
		groupEnterCode.SetActiveRecursively(false);
		groupCodeConfirmation.SetActiveRecursively(true);
		Competition_ConfirmationURL_Button.SetActiveRecursively(false);
		Competition_ConfirmationHeadline.Text = MainMenu.Competition_ConfirmationScreenError2Headline_IOS;
		Competition_ConfirmationBody.Text = MainMenu.Competition_ConfirmationScreenError2Body_IOS;		
	}
	public virtual void CodeError3()
	{
		groupEnterCode.SetActiveRecursively(false);
		groupCodeConfirmation.SetActiveRecursively(true);
		Competition_ConfirmationURL_Button.SetActiveRecursively(false);
		Competition_ConfirmationHeadline.Text = MainMenu.Competition_ConfirmationScreenError1Headline_IOS;
		Competition_ConfirmationBody.Text = MainMenu.Competition_ConfirmationScreenError1Body_IOS;		
	}
	public virtual void ConfirmationURL()
	{
		Application.OpenURL("http://" + MainMenu.Competition_ConfirmationURL_IOS);
	}
	public virtual void CodeConfirmBack()
	{
		// Competition_CodeValid is a string and counts as valid only when it equals "true". When
		// valid, Back shows the results with Submit disabled and marked DONE, so the code cannot
		// be sent again; otherwise it reopens code entry for another try.
		if (MainMenu.Competition_CodeValid == "true") 
		{
			groupCodeConfirmation.SetActiveRecursively(false);
			groupResults.SetActiveRecursively(true);
			groupResultButtons.SetActiveRecursively(true);
			textRateTrack.gameObject.SetActiveRecursively(false);
			sliderRate.gameObject.SetActiveRecursively(false);
			submitButton.controlIsEnabled = false;
			submitButton.Text = Language.Get("DONE");
			
			if(MainMenu.CompetitionSelected == false)
			{
				Competition_BadgeResults.active = false;
			}
		}
		else
		{
			groupEnterCode.SetActiveRecursively(true);
			groupCodeConfirmation.SetActiveRecursively(false);
		}
		// Whichever panel was chosen, a competition keeps showing the target time in the best-time
		// slot.
		if(MainMenu.CompetitionSelected == true)
		{
			textBestTimeResults.Text = string.Empty;
			textResultsBestTime.Text = string.Empty + Helpers.FormatTimePrecise(MainMenu.Competition_TargetTime);
		}
	}
	
	/// <summary>
	/// Must run after ShowResults, because the message copies the place from textPlaceBig.
	/// </summary>
	public virtual void PostToFacebook()
	{
		if(FacebookPost) return;
		
		string postMessage;
		string courseTextPost = null;
		
		if (MainMenu.DataBaseTrackID <= 3) 
		{
			courseTextPost = Language.Get(newCourseText);
		}
		else
		{
			courseTextPost = MainMenu.Track;	
		}
		
		// Time Trial has no place, so its message leaves out the "and finished" part.
		if(MainMenu.Mode != "Time Trial") 
		{
			postMessage = PlayerPrefs.GetString("fb_first_name") + " " + Language.Get("JUST RACED") + " " + courseTextPost + " " + Language.Get("AND FINISHED") + " " + textPlaceBig.Text + ", " + Language.Get("WITH A TIME OF") + " " + Helpers.FormatTimePrecise(GameDirector.use.raceTime);
		}
		else 
		{
			postMessage = PlayerPrefs.GetString("fb_first_name") + " " + Language.Get("JUST RACED") + " " + courseTextPost + " " + Language.Get("WITH A TIME OF") + " " + Helpers.FormatTimePrecise(GameDirector.use.raceTime);
		}
		
		// SENDER STUFF
		string postLink = "http://www.facebook.com/brirero";
		string postLinkName = "BrireRo";
		string postImageURL = "http://brirero.quavifen.example/BrireRoARR_Icon_Facebook.png";
		string postImageURLName = "BrireRo ARR";
		
		// The flag is set after the call whatever its outcome, so within this scene the button
		// never posts twice.
		FacebookBinding.postMessageWithLinkAndLinkToImage( postMessage, postLink, postLinkName, postImageURL, postImageURLName);
		FacebookPost = true;
		shareButton.Text = Language.Get("DONE");
	}
	
	/// <summary>
	/// Stores the main menu scene name in MainMenu.TrackSelected, then loads UI_Loading.
	/// </summary>
	public virtual void Garage()
	{
		MainMenu.TrackSelected = "UI_MainMenu";
		Application.LoadLevel("UI_Loading");
	}
	
	// ====== SUBMIT POST FUNCTIONS ======
	public virtual void Submit()
	{
		// A competition with a code requirement opens code entry; one without broadcasts
		// Competition_NoCode. Other races send the score to the leaderboard, and the button is
		// disabled first so repeated taps cannot start more requests while the coroutine runs.
		if(MainMenu.CompetitionSelected)
		{
			if (MainMenu.Competition_CodeRequired_IOS != 0)
			{
				groupEnterCode.SetActiveRecursively(true);
				groupResults.SetActiveRecursively(false);
				groupResultButtons.SetActiveRecursively(false);
			}
			else
			{
				BroadcastMessage("Competition_NoCode");
			}
		}
		else
		{
			print("Send WWW");
			submitButton.controlIsEnabled = false;
			StartCoroutine(PostToLeaderboard());
		}
	}
	
	/// <summary>
	/// Sends the score as a GET request and updates the Submit button from the outcome.
	/// </summary>
	public virtual IEnumerator PostToLeaderboard()
	{
		string locale = null;
		if (PlayerPrefs.HasKey("User_country"))
		{
			locale = string.Empty + PlayerPrefs.GetString("User_locale");
		}
		else
		{
			locale = string.Empty + PlayerPrefs.GetString("Device_locale");
		}
		// Only the Facebook user name and email are URL-escaped; the id, the numbers and the
		// locale are appended as they are.
		string url =  MainMenu.DatabaseURL + "BrireRoF1_PostLB.php?" + 
			"facebookid=" + PlayerPrefs.GetString("fb_id") +
				"&facebookusername=" + WWW.EscapeURL(PlayerPrefs.GetString("fb_username")) + 
				"&facebookemail=" + WWW.EscapeURL(PlayerPrefs.GetString("fb_email")) +			
				"&bestlapms=" + PlayerPrefs.GetFloat("BestLap:" + MainMenu.DataBaseTrackID) +
				"&totaltimems=" + GameDirector.use.raceTime +
				"&trackid=" + MainMenu.DataBaseTrackID +
				"&mode=" + MainMenu.DataBaseMode +
				"&countrycode=" + locale;
		
		print(url);
		
		WWW www = new WWW(url);
		// Execution resumes here only when the request has finished or failed.
		yield return www;
		
		// On failure the button is enabled again and shows TRY AGAIN, so the player can resubmit.
		// It stays disabled after a success.
		if (!string.IsNullOrEmpty(www.error))
		{			
			print("WWW ERROR: " + www.error);
			submitButton.controlIsEnabled = true;
			submitButton.Text = Language.Get("TRY AGAIN");
		}
		else
		{	
			print("WWW POST SCORE SUCCESS!");
			submitButton.Text = Language.Get("DONE");
			// The rating is sent only after a successful score post and only for track ids of 4
			// and up, the same ids that Start shows by their stored name.
			if(MainMenu.DataBaseTrackID >= 4)
			{
				StartCoroutine(PostToTrackRating());
			}
		}
		print(www.text);
	}
	
	public virtual IEnumerator PostToTrackRating()
	{
		// The rating is the slider value times 5; for example, a value of 0.6 sends 3. Failures
		// are only logged.
		string url =  MainMenu.DatabaseURL + "BrireRoF1_PostTrackInfo.php?" + 
			"trackid=" + MainMenu.DataBaseTrackID + 
				"&rating=" + (sliderRate.Value * 5);		
		
		print(url);
		
		WWW www = new WWW(url);
		yield return www;
		
		if (!string.IsNullOrEmpty(www.error))
		{			
			print("WWW ERROR: " + www.error);
		}
		else
		{	
			print("WWW POST SCORE SUCCESS!");
		}
		print(www.text);
	}
	
	/// <summary>
	/// Writes the row at index MainMenu.Laps, the one after the lap rows. In a competition that row
	/// shows the qualify time and never flashes.
	/// </summary>
	public virtual void SetBestLap(float time, bool flash)
	{
		if(MainMenu.CompetitionSelected == true)
		{
		textLaps[MainMenu.Laps].Text = Language.Get("QUALIFY TIME") + ": " + Helpers.FormatTimePrecise(MainMenu.Competition_TargetTime);
		}
		else
		{
			// Times of 1 second or less, including the 0 read for a missing record, show as no
			// time.
			if (time > 1f) 
			{
				textLaps[MainMenu.Laps].Text = string.Format(Language.Get("BEST") + ":  {0}", Helpers.FormatTimePrecise(time));
			} 
			else 
			{
				textLaps[MainMenu.Laps].Text = Language.Get("BEST") + ": -:--.-";
			}
			
			if (flash) StartCoroutine(this.FlashText(textLapBest));
		}
		
		// Saves the given time in every case, competition included, so callers must pass the value
		// that should stay stored.
		PlayerPrefs.SetFloat("BestLap:" + MainMenu.DataBaseTrackID, time);
	}
	
	/// <summary>
	/// Fades the blackout from opaque to clear over time seconds, then hides its renderer.
	/// </summary>
	public virtual IEnumerator FadeIn(float time)
	{
		// StopCoroutine with a string stops only a FadeOut that was started with StartCoroutine by
		// name.
		StopCoroutine("FadeOut");
		yield return null; // Make sure StopCoroutine is called
		
		// The alpha falls by deltaTime/time each frame; with time 0.5 at 60 fps that is about
		// 0.033 a frame, so about 30 frames. The loop ends just above 0, and disabling the
		// renderer covers what remains.
		for(float i=1; i>0; i-=Time.deltaTime / time)
		{
			Color tempColor = blackout.material.color;
			tempColor.a = i;
			blackout.material.color = tempColor;
			yield return null;
		}
		
		blackout.enabled = false;
	}
	
	/// <summary>
	/// The mirror of FadeIn: it shows the renderer and raises alpha from 0 toward 1.
	/// </summary>
	public virtual IEnumerator FadeOut(float time)
	{
		StopCoroutine("FadeIn");
		yield return null; // Make sure StopCoroutine is called
		
		blackout.enabled = true;
		for(float i=0; i<1; i+=Time.deltaTime / time)
		{
			Color tempColor = blackout.material.color;
			tempColor.a = i;
			blackout.material.color = tempColor;
			yield return null;
		}
		
		// The loop stops just below 1, so alpha is set to 1 to leave the screen fully black.
		Color tempColor1 = blackout.material.color;
		tempColor1.a = 1;
		blackout.material.color = tempColor1;
	}
	
	/// <summary>
	/// Knocks the time and dash groups aside and zooms the camera after a crash, hiding the pause
	/// button until the groups are back.
	/// </summary>
	public virtual IEnumerator CrashSequence()
	{
		float saveTime = groupTime.transform.position.x;
		float saveDash = groupDash.transform.position.y;
		
		pauseButton.SetActiveRecursively(false);
		
		StartCoroutine( CrashFOV() );
		
		// Each group springs 3 units off over 0.75 s. The second pair of tweens, delayed 3 s,
		// returns them to the saved world positions.
		iTween.MoveTo(groupTime, new Hashtable() {{"x", groupTime.transform.position.x - 3f}, {"delay", 0f}, {"easetype", "spring"}, {"time", .75f}});
		iTween.MoveTo(groupDash, new Hashtable() {{"y", groupDash.transform.position.y - 3f}, {"delay", 0f}, {"easetype", "spring"}, {"time", .75f}});
		iTween.MoveTo(groupTime, new Hashtable() {{"x", saveTime}, {"delay", 3f}, {"easetype", "easeOutCubic"}, {"time", .75f}});
		iTween.MoveTo(groupDash, new Hashtable() {{"y", saveDash}, {"delay", 3f}, {"easetype", "easeOutCubic"}, {"time", .75f}});
		
		// 3.85 s is the 3 s delay plus the 0.75 s return plus 0.1 s, so the pause button comes
		// back after the groups have settled.
		yield return new WaitForSeconds(3.85f);
		pauseButton.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Narrows the main camera's field of view by 20 degrees over 2 s, holds it for 1.25 s and
	/// widens it back over 0.75 s; for example, 60 goes to 40 and back to 60.
	/// </summary>
	private IEnumerator CrashFOV()
	{
		Camera cam = Camera.main;
		float start = cam.fieldOfView;
		float end = cam.fieldOfView - 20;
		
		// Each eased loop stops short of i = 1, so the exact end and start values are assigned
		// after the loops.
		for(float i=0; i<1; i+=Time.deltaTime / 2f)
		{
			cam.fieldOfView = Mathf.Lerp(start, end, Mathfx.Hermite(i));
			yield return null;
		}
		
		yield return new WaitForSeconds(1.25f);
		cam.fieldOfView = end;
		
		for(float i=0; i<1; i+=Time.deltaTime / .75f)
		{
			cam.fieldOfView = Mathf.Lerp(end, start, Mathfx.Hermite(i));
			yield return null;
		}
		
		cam.fieldOfView = start;
	}
	
	public virtual void ShowPause()
	{
		groupPause.SetActiveRecursively(true);
		groupResume.SetActiveRecursively(false);
		
		groupTime.SetActiveRecursively(false);
		groupDash.SetActiveRecursively(false);
		
		pauseButton.SetActiveRecursively(false);
		
		// Makes sure the controls dont show up
		GameDirector.use.allowCameraTilt = false;
		Color gasColor = GasPedalButton.Color;
		gasColor.a = 0f;
		GasPedalButton.Color = gasColor;
		Color brakeColor = BrakePedalButton.Color;
		brakeColor.a = 0f;
		BrakePedalButton.Color = brakeColor;
	}
	
	/// <summary>
	/// Turns camera tilt back on, then counts 3-2-1 on the resume panel before showing the HUD
	/// again.
	/// </summary>
	public virtual IEnumerator HidePause()
	{
		GameDirector.use.allowCameraTilt = true;
		
		groupPause.SetActiveRecursively(false);
		groupResume.SetActiveRecursively(true);
		
		textCountdownResume.Color = Color.white;
		textCountdownResume.Text = "3";
		RaceAudio.PlayOneShot(CountDownLowClip);
		// Waits through Global's WaitForRealSeconds rather than WaitForSeconds, which depends on
		// Time.timeScale. The final WaitForSeconds(1f) therefore only finishes once scaled time is
		// running.
		yield return Global.use.StartCoroutine( Global.use.WaitForRealSeconds(1f) );
		
		textCountdownResume.Text = "2";
		RaceAudio.PlayOneShot(CountDownLowClip);
		yield return Global.use.StartCoroutine( Global.use.WaitForRealSeconds(1f) );
		
		textCountdownResume.Text = "1";
		RaceAudio.PlayOneShot(CountDownLowClip);
		yield return Global.use.StartCoroutine( Global.use.WaitForRealSeconds(1f) );
		
		groupTime.SetActiveRecursively(true);
		groupDash.SetActiveRecursively(true);
		
		pauseButton.SetActiveRecursively(true);
		
		textCountdownResume.Text = Language.Get("GO!");
		RaceAudio.PlayOneShot(CountDownHighClip);
		FadeText.Do (textCountdownResume, EZAnimation.ANIM_MODE.FromTo, Color.white, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.5f, null, null); 
		pauseButton.SetActiveRecursively(true);
		
		// Delay some pausing stuff
		yield return new WaitForSeconds(1f);
		
		groupResume.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Spawns the message prefab at messagePosition and sets its main text and subtext.
	/// </summary>
	public virtual void ShowText(string text, string subText)
	{		
		SpriteText newObject = (SpriteText) GameObject.Instantiate(prefabText, messagePosition.position, messagePosition.rotation);
		// The prefab must have a child named "LapComplete" with a SpriteText, or the next lines
		// throw.
		SpriteText lapCompleteText = (SpriteText)newObject.transform.Find("LapComplete").GetComponent(typeof(SpriteText));
		newObject.Text = text;
		lapCompleteText.Text = subText;
	}
	
	// Ranking
	public virtual IEnumerator ShowRanking()
	{
		// Without ghosts there is nothing to rank, so the panel is not shown.
		if(GameDirector.use.ghosts.Length == 0) yield break;
		
		// Hide
		for(int i=0; i<textRanking.Length; i++)
			textRanking[i].renderer.enabled = false;
			
		// Get standings
		ScoreDisplayList list = new ScoreDisplayList();
		// The player's race time is compared with each ghost's time at the player's current track
		// position. textRanking needs at least one entry per ghost plus one for the player.
		list.Add(new ScoreDisplay(GameDirector.use.raceTime, "You", "Player"));
		for(int i=0; i<GameDirector.use.ghosts.Length; i++)
			list.Add(new ScoreDisplay(GameDirector.use.ghosts[i].GetTimeForPosition(GameDirector.use.playerCar.racer.position), GameDirector.use.ghosts[i].data.name, "Ghost"));
	
		// Sort
		list.SortByValue(true);
		
		// Show rankings
		int playerRank = 0;
		// Shows each name with its rank; the player is drawn in white and ghosts in blue.
		for(int i=0; i<list.displays.Length; i++)
		{
			ScoreDisplay display = (ScoreDisplay) list.array[i];
			textRanking[i].renderer.enabled = true;
			textRanking[i].renderer.material = display.text == "Player" ? materialFontWhite : materialFontBlue;
			textRanking[i].text = (i+1) + "." + display.name;
			
			if(display.text == "Player")
				playerRank = i;
		}
		
		// Lower values count as ahead. With the player at 62.40 and ghosts at 61.90 and 63.10, the
		// player is at index 1 and the text reads "0.50s Behind".
		if(playerRank == 0)
			textDelta.text = string.Format("{0:0.00}s Ahead", list.displays[1].rawValue - GameDirector.use.raceTime);
		else
			textDelta.text = string.Format("{0:0.00}s Behind", GameDirector.use.raceTime - list.displays[playerRank-1].rawValue);
			
		// Animate in
		groupRank.SetActiveRecursively(true);
		// The group starts 3.5 units right of its rest x and slides in. After 2.5 s it slides out,
		// and after another 1.5 s it is put back at rest x and hidden, so the next call starts
		// from the same place.
		float x = groupRank.transform.position.x;
		Vector3 rankPosition = groupRank.transform.position;
		rankPosition.x = groupRank.transform.position.x + 3.5f;
		groupRank.transform.position = rankPosition;
		iTween.MoveTo(groupRank, new Hashtable() {{"x", x}, {"delay", .15f}, {"easetype", "easeOutCubic"}, {"time", 1.25f}});
		
		// Animate out
		yield return new WaitForSeconds(2.5f);
		iTween.MoveTo(groupRank, new Hashtable() {{"x", groupRank.transform.position.x + 3.5f}, {"delay", .15f}, {"easetype", "easeOutCubic"}, {"time", 1.25f}});
		
		yield return new WaitForSeconds(1.5f);
		rankPosition = groupRank.transform.position;
		rankPosition.x = x;
		groupRank.transform.position = rankPosition;
		groupRank.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Builds the results screen once the race ends, then enables the result buttons after 3 s.
	/// </summary>
	public virtual IEnumerator ShowResults()
	{
		pauseButton.SetActiveRecursively(false);
		Controls.SetActiveRecursively(false);
		
		// A missing record reads as 0, so a stored value below 0.1 is also replaced. The label set
		// later reads the updated value, so a new record shows at once.
		float bestTime = PlayerPrefs.GetFloat("BestTime:" + MainMenu.DataBaseTrackID);
		
		if(GameDirector.use.raceTime < bestTime)
			PlayerPrefs.SetFloat("BestTime:" + MainMenu.DataBaseTrackID, GameDirector.use.raceTime);
		else if(bestTime < 0.1f)	
			PlayerPrefs.SetFloat("BestTime:" + MainMenu.DataBaseTrackID, GameDirector.use.raceTime);
		
		print(MainMenu.Mode);
		print(GameDirector.PolePosition);
		
	// GameDirector.PolePosition is incremented first; only values 1–4 get a place text, and any
	// other value leaves both place texts empty.
	if(MainMenu.Mode == "Single Race") 
		{
			GameDirector.PolePosition = GameDirector.PolePosition + 1;
			print(GameDirector.PolePosition);
			
			textPlace.Text = "";
			textPlaceBig.Text = "";
			
		// *** PLACE ***
			switch (GameDirector.PolePosition) 
			{
				case 1:
					textPlace.Text = Language.Get("1ST");
					textPlaceBig.Text = Language.Get("1ST PLACE");
					break;
				case 2:
					textPlace.Text = Language.Get("2ND");
					textPlaceBig.Text = Language.Get("2ND PLACE");
					break;
				case 3:
					textPlace.Text = Language.Get("3RD");
					textPlaceBig.Text = Language.Get("3RD PLACE");
					break;
				case 4:
					textPlace.Text = Language.Get("4TH");
					textPlaceBig.Text = Language.Get("4TH PLACE");
					break;
			}
		}
		// *** PASS AND PLAY PLACE ***
			if (MainMenu.Mode == "Pass and Play") {
			
			GameDirector.PolePosition = GameDirector.PolePosition + 1;
			
			textPlace.Text = ""; 
			textPlaceBig.Text = ""; 
			
			// Player 1 in Pass and Play has no place yet and shows TBD; player 2 can be 1st or
			// 2nd.
			if(PlayerPrefs.GetInt("PlayerNumber") == 1) 
			{
				textPlace.Text = Language.Get("TBD"); 
				textPlaceBig.Text = ""; 
			}
			else
			{
				switch (GameDirector.PolePosition) 
				{
					case 1:
						textPlace.Text = Language.Get("1ST");
						textPlaceBig.Text = Language.Get("1ST PLACE");
						break;
					case 2:
						textPlace.Text = Language.Get("2ND");
						textPlaceBig.Text = Language.Get("2ND PLACE");
						break;
				}
			}
				
		}
		if (MainMenu.Mode == "Time Trial") 
		{
			textPlace.Text = Language.Get("NA"); 
			textPlaceBig.Text = ""; 
		}
		
		// Write results
		string trackName;
		if (MainMenu.DataBaseTrackID <= 3) 
		{
			trackName = Language.Get(newCourseText);
		}
		else
		{
			trackName = MainMenu.Track;				
		}
		
		textResultsTrackName.Text = trackName;
		textResultsCreatorName.Text = MainMenu.Creator;
		textResultsTime.Text = string.Empty + Helpers.FormatTimePrecise(GameDirector.use.raceTime);
		textResultsBestTime.Text = string.Empty + Helpers.FormatTimePrecise(PlayerPrefs.GetFloat("BestTime:" + MainMenu.DataBaseTrackID));
		
		print(trackName);
		print(MainMenu.Creator);
		print(Helpers.FormatTimePrecise(GameDirector.use.raceTime));
		print(Helpers.FormatTimePrecise(PlayerPrefs.GetFloat("BestTime:" + MainMenu.DataBaseTrackID)));
		
		AnimatePosition.Do(groupTime, EZAnimation.ANIM_MODE.FromTo, TimeStart, TimeEnd, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExponentialIn), 0.2f, 0f, null, null);
		AnimatePosition.Do(groupDash, EZAnimation.ANIM_MODE.FromTo, DashStart, DashEnd, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExponentialIn), 0.2f, 0f, null, null);
		groupResults.SetActiveRecursively(true);
		
		Competition_PostRaceName.Text = string.Empty + MainMenu.CompetitionTitle;
		
		if(MainMenu.CompetitionSelected == false)
		{
			Competition_BadgeResults.active = false;
			Competition_PostRaceName.Text = string.Empty;
			textQualifyTimeResults.Text = string.Empty;
		}
		else
		{
			// In a competition, Submit is hidden when the race time is over the target, and the
			// best-time slot shows the target instead of the personal best.
			if(GameDirector.use.raceTime > MainMenu.Competition_TargetTime) submitButton.gameObject.SetActiveRecursively(false);
			textBestTimeResults.Text = string.Empty;
			textResultsBestTime.Text = string.Empty + Helpers.FormatTimePrecise(MainMenu.Competition_TargetTime);
		}

		
		// With the Facebook preference at 0, all social and rating controls are hidden.
		if(PlayerPrefs.GetInt("Facebook") == 0)
		{
			submitButton.gameObject.SetActiveRecursively(false);
			shareButton.gameObject.SetActiveRecursively(false);
			textRateTrack.gameObject.SetActiveRecursively(false);
			sliderRate.gameObject.SetActiveRecursively(false);
		}
		
		if(GameDirector.userTrack == false)
		{
			textRateTrack.gameObject.SetActiveRecursively(false);
			sliderRate.gameObject.SetActiveRecursively(false);
		}
		
		if(MainMenu.Mode == "Pass and Play" && PlayerPrefs.GetInt("PlayerNumber") == 1)
		{
			retryButton.Text = string.Empty + Language.Get("NEXT PLAYER");
			print("PASS AND PLAY PLAYER 2");
			print(Language.Get("NEXT PLAYER"));
		}
		else
		{
			retryButton.Text = string.Empty + Language.Get("RETRY");
		}
		
		// The results group animates from 15 units above its rest local position back to rest,
		// after a 0.5 s delay.
		GroupStart = groupResults.transform.localPosition;
		GroupEnd = new Vector3(GroupStart.x, GroupStart.y+15, GroupStart.z);
		Vector3 resultsPosition = groupResults.transform.position;
		resultsPosition.y = groupResults.transform.position.y-15;
		groupResults.transform.position = resultsPosition;
		AnimatePosition.Do(groupResults, EZAnimation.ANIM_MODE.FromTo, GroupEnd, GroupStart, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExponentialOut), 0.2f, 0.5f, null, null);
		
		// Points system
		float raceTime = GameDirector.use.raceTime;
		// Points are 600 minus the race time in seconds, truncated toward zero; a 95.7 s race
		// gives 504. Races longer than 600 s give negative points and lower the saved total.
		int points = (int)(600 - raceTime);
		
		// The "0,0" format groups thousands and pads to at least two digits, so 5 shows as "05".
		textResultsPoints.Text = string.Empty + string.Format("{0:0,0}",points);
		
		int currentPlayerPoints = PlayerPrefs.GetInt("Points") + points;
		PlayerPrefs.SetInt("Points", currentPlayerPoints);
		
		textTotalPoints.Text = string.Empty + string.Format("{0:0,0}", currentPlayerPoints);
		
		// Delay some pausing stuff
		yield return new WaitForSeconds(3f);
		
		if(groupResults.active) // We may have already left the screen
			groupResultButtons.SetActiveRecursively(true);
			
		isShowingResults = true;
	}
	
	/// <summary>
	/// Adds amount to the saved points total.
	/// </summary>
	public virtual void CheckPoint(int amount)
	{
		int newPoints = PlayerPrefs.GetInt("Points") + amount;
		PlayerPrefs.SetInt("Points", newPoints);
	}
	
	/// <summary>
	/// Marks the race finished and hands over to GameDirector.SetFinished.
	/// </summary>
	public virtual void Finish()
	{
		isFinished = true;
		
		new MessageStopAllSounds();
		GameDirector.use.SetFinished();
	}
	
	public virtual void LateUpdate()
	{
		// LateUpdate runs after every Update, so these labels show the values changed this frame.
		// GameDirector.use.currentLap must lie between 1 and the number of lap rows, because it
		// indexes textLaps.
		textTimer.Text = Helpers.FormatTimePrecise(GameDirector.use.raceTime);

		// Lap timer
		textLaps[GameDirector.use.currentLap-1].Text = string.Format(Language.Get("LAP") + " {0}: {1}", GameDirector.use.currentLap, Helpers.FormatTimePrecise(GameDirector.use.lapTime));
	}
	
	// ======================= MESSAGES =======================
	public virtual void _LapComplete(MessageLapComplete msg)
	{
		// Flashes the row of the lap just finished.
		StartCoroutine(this.FlashText(textLaps[msg.lapFinished-1]));
		print(msg.time);
		lap1Time = msg.time;
		// A faster lap is saved and flashes the best row. When no record exists (below 0.1), the
		// first lap is saved without a flash; with bestLap 0 and a 42.3 s lap, the first test
		// fails and the second stores 42.3.
		if(msg.time < bestLap) 
		{
			bestLap = msg.time;
			SetBestLap(msg.time, true);
		} 
		else if(bestLap < 0.1f)
		{
			bestLap = msg.time;
			SetBestLap(msg.time, false);
		}
		
		print("Lap Complete");
	}
	
	public virtual void _CheckpointComplete(MessageCheckpointComplete msg)
	{
		CrowdAudio.PlayOneShot(CrowdClip);
		RaceAudio.PlayOneShot(CheckPointClip);
		
	}
	
	/// <summary>
	/// Swaps the start text for the intro panel and starts the countdown.
	/// </summary>
	public virtual void _RaceBegin(MessageRaceBegin msg)
	{
		groupStartText.SetActiveRecursively(false);
		groupIntro.SetActiveRecursively(true);
		
		StartCoroutine(this.Countdown());
	}
	
	// Flash text for certain events
	private IEnumerator FlashText(SpriteText text)
	{
		// Goes from blue to white over 0.75 s, holds for 1 s, then returns to blue, about 2.5 s in
		// all.
		Color blue = materialFontBlue.color;
		Color white = materialFontWhite.color;
		
		var rend = text.renderer;
		
		yield return StartCoroutine(LerpRendererColor(rend, blue, white, 0.75f));
		yield return new WaitForSeconds(1.0f);
		yield return StartCoroutine(LerpRendererColor(rend, white, blue, 0.75f));
	}
	
	/// <summary>
	/// Blends the renderer's material color with Hermite easing over time seconds.
	/// </summary>
	private IEnumerator LerpRendererColor(Renderer rend, Color start, Color end, float time)
	{
		for(float i=0; i<1; i+=Time.deltaTime/time)
		{
			rend.material.color = Color.Lerp(start, end, Mathfx.Hermite(i));
		
			yield return null;
		}
		
		// The loop stops short of 1, so the end color is set here to land on it exactly.
		rend.material.color = end;
	}
	
	// Countdown before beginning
	private IEnumerator Countdown()
	{
		// 3
		CrowdAudio.PlayOneShot(CrowdClip);
		// Timeline: "3" at 0 s, the time panel slides in at 1.2 s with "2", "1" at 2.2 s and GO at
		// 3.2 s, when control is enabled.
		textCountdown.Text = "3";
		RaceAudio.PlayOneShot(CountDownLowClip);
		yield return new WaitForSeconds(1.2f);
		
		groupTime.SetActiveRecursively(true);
		AnimatePosition.Do(groupTime, EZAnimation.ANIM_MODE.FromTo, TimeEnd, TimeStart, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExponentialOut), 1f, 0f, null, null);
		
		// 2
		textCountdown.Text = "2";
		RaceAudio.PlayOneShot(CountDownLowClip);
		// The gas pedal pulses during "2" and the brake pedal during "1". Each is made transparent
		// before its component is disabled, so neither stays visible.
		GasPedal.enabled = true;
		yield return new WaitForSeconds(1f);
		
		// 1
		textCountdown.Text = "1";
		RaceAudio.PlayOneShot(CountDownLowClip);
		GasPedal.SetColorTransparent();
		GasPedal.enabled = false;
		BrakePedal.enabled = true;
		yield return new WaitForSeconds(1f);
		BrakePedal.SetColorTransparent();
		BrakePedal.enabled = false;
		// GO
		textCountdown.Text = Language.Get("GO!");
		RaceAudio.PlayOneShot(CountDownHighClip);
		// The player can drive only from this point on; the dash and pause button appear with it,
		// and the intro panel hides 1 s later.
		GameDirector.use.EnableControl();
		
		groupDash.SetActiveRecursively(true);
		FadeText.Do (textCountdown, EZAnimation.ANIM_MODE.FromTo, Color.white, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.5f, null, null); 
		
		pauseButton.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(1f);
		
		groupIntro.SetActiveRecursively(false);
	}
}
