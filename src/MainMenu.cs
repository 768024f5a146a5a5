/*
 * Runs a racing game's main menu as one Unity component. It seeds and reads PlayerPrefs for
 * points, owned cars, car stats and settings, and switches panels through the UIPanelManager
 * fields. As panels come and go it moves the garage model and fades the garage text. Start calls
 * SetUpGame, which must run before any car browsing or upgrade, because it fills PlayerCarsArray
 * and builds the Engine/Chassis key names those methods read. Static fields carry the chosen
 * track, mode, laps, competition state and panel name across the level load into UI_Loading. Most
 * work with other objects goes out by name through BroadcastMessage or SendMessage, so renaming a
 * method here or in a receiver breaks the link without a compile error.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityEngine.SocialPlatforms;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Globalization;

[Serializable]
public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// Drives the main panels. GetCurrentPanel, FadeTextIn and CompetitionIn read the name of its
	/// CurrentPanel to decide what to do.
	/// </summary>
	public UIPanelManager mainMenu;
	public UIPanelManager titleBar;
	public MainMenuHelper mainMenuHelper;

//Visible
	
//Garage
	public GameObject GarageObject;

	/// <summary>
	/// Shows the point total formatted by UpdatePlayerPoints. It fades together with the points
	/// label and the car title whenever the garage moves aside.
	/// </summary>
	public SpriteText PlayerPoints;
	public SpriteText PlayerPointsLabel;
	
	public SpriteText PlayerCarTitle;
	public SpriteText PlayerTopSpeed;
	public SpriteText Player0to60;
	public SpriteText PlayerWeight;
	
	public GameObject CompetitionGarage;
	
	public GameObject CompetitionButton;
	
	public Renderer CompetitionIcon;
	public Renderer CompetitionIconLoadOut;
	
	public SpriteText CompetitionAnnounce;
	
	public SpriteText CompetitionDetailsHeadline;
	public SpriteText CompetitionDetailsBody;
	
	public UIBtnWWW CompetitionRules;
	
	public SpriteText LoadOutCircuit;
	public SpriteText LoadOutTrack;
	public SpriteText LoadOutMode;
	public SpriteText LoadOutLaps;
		
	/// <summary>
	/// UpdateUpgradeSliders sets both engine/chassis pairs to the same 0–1 value. UpgradeEngine and
	/// UpgradeChassis move only the first pair.
	/// </summary>
	public UISlider EngineSlider;
	public UISlider ChassisSlider;
	
	public UISlider EngineSlider1;
	public UISlider ChassisSlider1;
	
	public UITextField CodeTextField;
	public SpriteText PrizeText;
	
	public UISlider TiltSlider;
	public UISlider SoundSlider;
	
	public UIButton EngineButton;
	public UIButton ChassisButton;
	
	public UIScrollList TrackScrollList;
	public GameObject TrackListItem;
	
	public UIScrollList CircuitScrollList;
	public UIListItemContainer UserCircuitButton;
	
	public UIScrollList LeaderScrollList;
	public GameObject LeaderListItem;
	public GameObject LeaderSeperatorItem;
	
	public UIScrollList ScoreScrollList;
	public GameObject ScoreListItem;
	public GameObject ScoreSeperatorItem;
	
	/// <summary>
	/// Indexed by CarNumber, as CarName is. Both need an entry for each of the four cars that
	/// CalculatePlayerCars scans.
	/// </summary>
	public Texture2D[] CarPaint;
	public Material CarMaterial;
	
	public Material ReflectionMaterial;
	
	public GameObject PreviousCar;
	public GameObject NextCar;
	
	public UIStateToggleBtn PushNotesButton;
	public UIStateToggleBtn FacebookButton;
	
	public UIScrollList CreditsScroll;
	public SpriteText LeaderboardTitle;
	public UIScrollList LeaderboardList;
	
	public UIButton[] LeaderboardButton;
	public SpriteText[] LeaderboardScore;
	
	public GameObject QuitButton;
	
//Hidden
//Control What Panels Are Being Shown
	[NonSerialized]
	public static string Panel = "Panel_Main";
	/// <summary>
	/// Static, so it outlives the load into UI_Loading. It holds a built-in track name, "User" from
	/// SelectUser, or one of the two editor names set in TrackEditor.
	/// </summary>
	[NonSerialized]
	public static string TrackSelected;
	[NonSerialized]
	public static bool Garage;
	
//User Track
	[NonSerialized]
	public static int NumTracks = 5;
	/// <summary>
	/// Cleared by each built-in track selector.
	/// </summary>
	[NonSerialized]
	public static string Creator = string.Empty;
	
//Car Settings
	[NonSerialized]
	public static int CarNumber;
	
//Load Out Screen
	[NonSerialized]
	public static string Circuit;
	/// <summary>
	/// Display name of the track. For built-in tracks, SetLoadText upper-cases it and uses it as a
	/// Language.Get key.
	/// </summary>
	[NonSerialized]
	public static string Track;
	[NonSerialized]
	public static string Mode;
	/// <summary>
	/// Each mode method sets this to 2.
	/// </summary>
	[NonSerialized]
	public static int Laps;
	
	float currentSteeringStiffness;
	float currentTireStiffness;
	
	public string[] CarName;
	
	/// <summary>
	/// PlayerPrefs key names such as "Engine2" for the current car, rebuilt whenever
	/// UpdateCarChange runs. UpgradeEngine and UpgradeChassis read and write through these keys, so
	/// they must be set before an upgrade runs.
	/// </summary>
	string SelectedCarEngine;
	string SelectedCarChassis;
	
//Player Cars 
	public UnityScript.Lang.Array PlayerCars = new UnityScript.Lang.Array();
	/// <summary>
	/// Plain int copy of PlayerCars holding one 0/1 ownership flag per car. ChangeCarNext and
	/// ChangeCarPrevious step through it.
	/// </summary>
	int[] PlayerCarsArray;
	
//Player Points
	string[] UsedCodes;
	
	/// <summary>
	/// Loaded in SetUpGame from the "UsedCodes" string array through PlayerPrefsX.
	/// </summary>
	UnityScript.Lang.Array UsedCodesArray = new UnityScript.Lang.Array();
	
	[NonSerialized]
	public static bool HasMoreThanOneCar;
	
//Debug Mode
	[NonSerialized]
	public static bool FPS;
	
//Sounds
	public GameObject ButtonSound;
	public GameObject AmbientSound;

//Facebook
	[NonSerialized]
	public static string FacebookApplicationID = "YOUR_FACEBOOK_APP_ID";
	
	public SpriteText UsernameText;
	
	public GameObject UserProfilePicture;
	public Texture2D FacebookTexture;
	
//Credits
	bool CreditsScreen;
	
	string UserCodes;
	
	WWW hs_get;
	/// <summary>
	/// SetTrackName keeps LeadboardTrackName in step with LeaderboardTitle. SetUpGame starts both
	/// at "Germany".
	/// </summary>
	int LeaderboardTrackID = 1;
	string LeadboardTrackName = "Germany";
	
	[NonSerialized]
	public static string FacebookToken;
	[NonSerialized]
	public static bool FacebookSessionValid;
	
	[NonSerialized]
	public static string AdmobAccountID = "YOUR_ADMOB_PUBLISHER_ID";
	
	bool HasAdReady;
	
	[NonSerialized]
	public static string DatabaseURL = "http://microsite.example/transfer/";
	/// <summary>
	/// Numeric mode code set by the mode methods: 1 for time trial, 2 for single race, 3 for pass
	/// and play.
	/// </summary>
	[NonSerialized]
	public static int DataBaseMode;
	/// <summary>
	/// The built-in track selectors set this to a value from 1 to 5. SetLoadText treats any value
	/// up to NumTracks as a built-in track.
	/// </summary>
	[NonSerialized]
	public static int DataBaseTrackID;
	
	WWW BonusCodeQuery;
	
	[NonSerialized]
	public static bool UserTrackDownloaded;
	
//UrbanAirship
	[NonSerialized]
	public static string UrbanAirshipKey = "YOUR_URBAN_AIRSHIP_KEY";
	[NonSerialized]
	public static string UrbanAirshipApp = "YOUR_URBAN_AIRSHIP_APP_SECRET";

//Competition
	[NonSerialized]
	public static bool CompetitionActive;
	[NonSerialized]
	public static bool CompetitionSelected;
	
	[NonSerialized]
	public static string CompetitionTitle;
	
	[NonSerialized]
	public static string Competition_BadgeImage;
	
	[NonSerialized]
	public static string Competition_GarageScreenHeadline;
	
	[NonSerialized]
	public static string Competition_CompetitionDetailsHeadline;
	[NonSerialized]
	public static string Competition_CompetitionDetailsBody;
	
	[NonSerialized]
	public static string Competition_PreRaceHeadline;
	[NonSerialized]
	public static string Competition_PreRaceBody;
	
	[NonSerialized]
	public static string Competition_CodeEntryScreenHeadline;
	[NonSerialized]
	public static string Competition_CodeEntryScreenBody;
	
	[NonSerialized]
	public static string Competition_ConfirmationScreenHeadline;
	[NonSerialized]
	public static string Competition_ConfirmationScreenBody;

	[NonSerialized]
	public static string Competition_ConfirmationScreenError1Headline;
	[NonSerialized]
	public static string Competition_ConfirmationScreenError1Body;
	
	[NonSerialized]
	public static string Competition_ConfirmationScreenError2Headline;
	[NonSerialized]
	public static string Competition_ConfirmationScreenError2Body;

	[NonSerialized]
	public static string Competition_OfficialRules;
	
	[NonSerialized]
	public static int Competition_CodeRequired;
	[NonSerialized]
	public static int Competition_CodeRequired_IOS;
	[NonSerialized]
	public static int Competition_TargetTime;
	
		[NonSerialized]
	public static string Competition_ConfirmationURL;
	[NonSerialized]
	public static string Competition_ConfirmationURL_IOS;
	
	[NonSerialized]
	public static string Competition_ConfirmationScreenHeadline_IOS;
	[NonSerialized]
	public static string Competition_ConfirmationScreenBody_IOS;

	[NonSerialized]
	public static string Competition_ConfirmationScreenError1Headline_IOS;
	[NonSerialized]
	public static string Competition_ConfirmationScreenError1Body_IOS;
	
	[NonSerialized]
	public static string Competition_ConfirmationScreenError2Headline_IOS;
	[NonSerialized]
	public static string Competition_ConfirmationScreenError2Body_IOS;
	
	[NonSerialized]
	public static string Competition_GarageScreenHeadline_IOS;
	
	[NonSerialized]
	public static string Competition_CompetitionDetailsHeadline_IOS;
	[NonSerialized]
	public static string Competition_CompetitionDetailsBody_IOS;
	
	[NonSerialized]
	public static string Competition_PreRaceHeadline_IOS;
	[NonSerialized]
	public static string Competition_PreRaceBody_IOS;
	
	[NonSerialized]
	public static string Competition_CodeEntryScreenHeadline_IOS;
	[NonSerialized]
	public static string Competition_CodeEntryScreenBody_IOS;
	
	[NonSerialized]
	public static string Competition_CodeValid;
	[NonSerialized]
	public static string Competition_CodeCountry;
	[NonSerialized]
	public static string Competition_CodeOrigin;
	[NonSerialized]
	public static string Competition_CodeUsed;

	/// <summary>
	/// The built-in track the competition runs on. ModeSingle compares it with DataBaseTrackID, and
	/// GoToCompetition maps it to a track selector.
	/// </summary>
	[NonSerialized]
	public static int CompetitionTrackID = 1;
	[NonSerialized]
	public static int CompetitionID = 1;
	
//Debug Build
	[NonSerialized]
	public static bool DebugBuild;
	
	//TESTING
	
	public Renderer Flag;
	/// <summary>
	/// Flag textures in the order EN, FR, ES, DE, PT, PL, CS, SK. GetCurrentLanguage and the
	/// language methods use this order and all eight indices.
	/// </summary>
	public Texture2D[] CountryFlag;
	
	public GameObject GUICam;
	
	public SpriteText Text_Locale;
	
	public GameObject Button_Locale;
	
	public virtual void Start()
	{
		// Begin runs 1.5 seconds later, well after SetUpGame below has finished, and brings in the
		// main panel.
		Invoke("Begin", 1.5f);
		MoveGarageInLoad();
		titleBar.BringIn("Panel_Title");
		SetUpGame();
		
		// Only logs culture information to the console; nothing here changes the culture.
		print(CultureInfo.CurrentCulture);
		print(CultureInfo.CurrentUICulture);
		print(CultureInfo.InvariantCulture);
		print((Func<string, CultureInfo>)CultureInfo.GetCultureInfo);
		    
		    // The locale label and button stay hidden until SetFacebookUserName fills them in and
		    // shows them.
		    Text_Locale.Text = string.Empty;
		   Button_Locale.SetActiveRecursively(false);
	}

	public virtual void Update()
	{
		// Advances the credits by 0.001 per frame, so scroll speed follows the frame rate. Past
		// 1.5 the position wraps to -0.2, the same start CreditsIn uses. Going from -0.2 to 1.5
		// takes 1700 frames, about 28 seconds at 60 fps.
		if(CreditsScreen == true){
			CreditsScroll.ScrollPosition = CreditsScroll.ScrollPosition + 0.001f;
			if(CreditsScroll.ScrollPosition > 1.5f){
				CreditsScroll.ScrollPosition = -0.2f;
			}
		}
	}

	public virtual void SetUpGame()
	{
		// A missing "Points" key marks a first run. Points, settings, the selected car and stats
		// for cars 0–3 are seeded once, with every car owned and unupgraded. Later runs keep
		// whatever PlayerPrefs already hold.
		if (!PlayerPrefs.HasKey("Points")) {
			PlayerPrefs.SetInt("Points", 0);
			
			PlayerPrefs.SetInt("Facebook", 0);
			PlayerPrefs.SetInt("PushNotes", 1);
			
			PlayerPrefs.SetFloat("Tilt", 0.5f);
			PlayerPrefs.SetFloat("SoundVolume", 0.7f);
			
			PlayerPrefs.SetInt("SteeringStiffness", 65);
			PlayerPrefs.SetInt("TireStiffness", 25);
			
			PlayerPrefs.SetInt("CarSelected", 0);
			PlayerPrefs.SetString("CarName", CarName[0]);
			
			PlayerPrefs.SetInt("HasCar0", 1);
			PlayerPrefs.SetInt("Engine0", 0);
			PlayerPrefs.SetInt("Chassis0", 0);
			PlayerPrefs.SetInt("TopSpeed0", 310);
			PlayerPrefs.SetFloat("Accel0", 4.0f);
			PlayerPrefs.SetInt("Weight0", 565);
			
			
			PlayerPrefs.SetInt("HasCar1", 1);
			PlayerPrefs.SetInt("Engine1", 0);
			PlayerPrefs.SetInt("Chassis1", 0);
			PlayerPrefs.SetInt("TopSpeed1", 292);
			PlayerPrefs.SetFloat("Accel1", 4.9f);
			PlayerPrefs.SetInt("Weight1", 537);
			
			PlayerPrefs.SetInt("HasCar2", 1);
			PlayerPrefs.SetInt("Engine2", 0);
			PlayerPrefs.SetInt("Chassis2", 0);
			PlayerPrefs.SetInt("TopSpeed2", 297);
			PlayerPrefs.SetFloat("Accel2", 5.1f);
			PlayerPrefs.SetInt("Weight2", 596);
			
			PlayerPrefs.SetInt("HasCar3", 1);
			PlayerPrefs.SetInt("Engine3", 0);
			PlayerPrefs.SetInt("Chassis3", 0);
			PlayerPrefs.SetInt("TopSpeed3", 299);
			PlayerPrefs.SetFloat("Accel3", 4.1f);
			PlayerPrefs.SetInt("Weight3", 500);	
			
			
		} 
		
		// Checked separately on "ARTrack", so a save that has points but lacks these keys still
		// gets the track counter and the once-only achievement flags that GameCenter reads.
		if(!PlayerPrefs.HasKey("ARTrack")){
			
			PlayerPrefs.SetInt("ARTrack", 0);
			PlayerPrefs.SetInt("SteerMaster", 0);
			PlayerPrefs.SetInt("DemolitionDerby", 0);
			PlayerPrefs.SetInt("TracksMade", 0);
			
				PlayerPrefs.SetInt("TracksMade1", 0);
				PlayerPrefs.SetInt("TracksMade5", 0);
				PlayerPrefs.SetInt("TracksMade10", 0);	
				PlayerPrefs.SetInt("TracksMade15", 0);	
				PlayerPrefs.SetInt("TracksMade20", 0);	
		}
		

		//SET CURRENT
		PlayerPrefs.SetInt("PlayerNumber", 0);
				
		FPS = false;
	
		// Reset here, before CalculatePlayerCars, because that method only ever sets the flag to
		// true.
		HasMoreThanOneCar = false;
		
		UpdatePlayerPoints();
		
		
		// Order matters: CalculatePlayerCars fills PlayerCarsArray, and UpdateCarChange sets the
		// Engine/Chassis key names. Car changes and upgrades need both.
		CalculatePlayerCars();
		CarNumber = PlayerPrefs.GetInt("CarSelected");
		
		UpdateCarChange();
		
		UsedCodesArray = PlayerPrefsX.GetStringArray("UsedCodes");
		
		// Broadcasts reach components on this object and its children. Without
		// SendMessageOptions.DontRequireReceiver, Unity logs an error when no component answers.
		BroadcastMessage("ClearLeaderboard");
		
		BroadcastMessage("ClearCircuits");
		
		SetTrackName("Germany");
		
		UserTrackDownloaded = false;
		
		CompetitionActive = false;
		
		CompetitionSelected = false;
		
		// Competition objects start inactive. CompetitionDownloaded shows them only if
		// CompetitionActive is true by then.
		CompetitionGarage.SetActiveRecursively(false);
		
		//HIDE COMP BUTTON ON LOADOUT
		
		float r = 0;
		// Keeps the icon's RGB and sets its alpha to 0. FadeTextOut fades this icon only at alpha
		// exactly 1.0, so the hidden icon is skipped.
		CompetitionIconLoadOut.material.color = new Color(CompetitionIconLoadOut.material.color.r, CompetitionIconLoadOut.material.color.g, CompetitionIconLoadOut.material.color.b, r); 
		
		UsernameText.Text = Language.Get("LOG IN");
		
		FacebookItinitialize(FacebookApplicationID);
		
		GetCurrentLanguage();
		
		// The AdMob ID must be chosen before SetUpAdMob below reads it. The three iPad generations
		// listed get the iPad ID; every other device gets the iPhone ID.
		if(iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || iPhoneSettings.generation == iPhoneGeneration.iPad2Gen || iPhoneSettings.generation == iPhoneGeneration.iPad3Gen){
			AdmobAccountID = "YOUR_ADMOB_PUBLISHER_ID_IPAD";
		} else {
			AdmobAccountID = "YOUR_ADMOB_PUBLISHER_ID_IPHONE";
		}
		
		// While the stored setting is 1, push registration repeats on every launch.
		if(PlayerPrefs.GetInt("PushNotes") == 1){
			SetUrbanAirship();
		}
		
		SetUpAdMob();
			
		// Removes the quit button object at startup on every platform.
		Destroy(QuitButton);
		
		// GameCenter reports any track-count achievements whose flags are still unset.
		GameCenter();
		
		if(GameCenterBinding.isGameCenterAvailable()){
			GameCenterBinding.authenticateLocalPlayer();
		}
	}

	public virtual void  Begin()
	{
		// Records the panel just brought in, so BringInPreviousPanel and PointsOut can return to
		// it.
		mainMenu.BringIn("Panel_Main");
		GetCurrentPanel();
	}
	
	
	public virtual void SetUpLeaderboards()
	{
		// Passes the stored Facebook ID to SetUpUserLeaderboards receivers; GetString gives an
		// empty string if none was saved.
		BroadcastMessage("SetUpUserLeaderboards",PlayerPrefs.GetString("fb_id"));
	}
	
	public virtual void GetScores(string TrackID)
	{
		BroadcastMessage("getSpecificScores", TrackID);
	}
	
	public virtual void SetTrackName(string TrackName)
	{
		LeadboardTrackName = TrackName;
		LeaderboardTitle.Text = TrackName;
	}

	public virtual void TryCode()
	{
		// Sends the typed code unchanged, with no trimming or empty check, to BonusCode receivers.
		BroadcastMessage("BonusCode", CodeTextField.Text);
	}
	
	public virtual void CodePreviouslyWon()
	{
		mainMenu.BringIn("Panel_PreviouslyWon");
	}
	
	public virtual void CodeTryAgain()
	{
		mainMenu.BringIn("Panel_TryAgain");
	}
	
	public virtual void WinningCode()
	{
		// The field is cleared only on a win, so a code that doesn't win stays in the box.
		print("YOU WIN!");
		GeneratePrize();
		CodeTextField.Text = string.Empty;
	}
	
	public virtual void GeneratePrize()
	{
		// The int overload of Random.Range excludes the upper bound, so Prize runs from 1 to 9 and
		// every case below can occur. Cases 1–3 grant a car, even one already owned, and cases 4–9
		// grant points. For example, a roll of 6 adds 1500 points.
		int Prize = UnityEngine.Random.Range(1, 10);
		
		string PrizeString = null;
		
		switch(Prize){
			case 1:
				PrizeString = Language.Get("THE") + " " + CarName[1];
				PlayerPrefs.SetInt("HasCar1", 1);
				// Ownership is recalculated at once, so the new car can be reached through
				// ChangeCarNext.
				CalculatePlayerCars();
				break;
				
			case 2:
				PrizeString = Language.Get("THE") + " " + CarName[2];
				PlayerPrefs.SetInt("HasCar2", 1);
				CalculatePlayerCars();
				break;
				
			case 3:
				PrizeString = Language.Get("THE") + " " + CarName[3];
				PlayerPrefs.SetInt("HasCar3", 1);
				CalculatePlayerCars();
				break;
				
			case 4:
				PrizeString = "500 "+ Language.Get("POINTS");
				AddPlayerPoints(500);
				break;
				
			case 5:
				PrizeString = "1000 " + Language.Get("POINTS");
				AddPlayerPoints(1000);
				break;
				
			case 6:
				PrizeString = "1500 "+ Language.Get("POINTS");
				AddPlayerPoints(1500);
				break;
				
			case 7:
				PrizeString = "2500 "+ Language.Get("POINTS");
				AddPlayerPoints(2500);
				break;
				
			case 8:
				PrizeString = "5000 "+ Language.Get("POINTS");
				AddPlayerPoints(5000);
				break;
				
			case 9:
				PrizeString = "10,000 "+ Language.Get("POINTS");
				AddPlayerPoints(10000);		
				break;
				
		}
		
		// Every case from 1 to 9 sets PrizeString, so the message never has a null part.
		PrizeText.Text = Language.Get("YOU WON")+" "+PrizeString+"!";
		
		mainMenu.BringIn("Panel_Prize");
	
	}
	
	public virtual void GetCurrentPanel()
	{
		// Panel is static, so the last recorded name outlives a reload of this scene.
		Panel = mainMenu.CurrentPanel.gameObject.name;
	}
	
	public virtual void  BringInPreviousPanel()
	{
		mainMenu.BringIn(Panel);
	}
	
	public virtual void  MoveGarageIn()
	{
		// Animates from the current local position over one second, so a call made mid-animation
		// starts from wherever the garage is. MoveGarageIn and MoveGarageInLoad differ only in
		// their target position.
		AnimatePosition.Do(GarageObject, EZAnimation.ANIM_MODE.FromTo, GarageObject.transform.localPosition, new Vector3(0, -0.5f, 0), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExponentialOut), 1.0f, 0.0f, null, null);	
	}
	
	public virtual void  MoveGarageInLoad()
	{
		AnimatePosition.Do(GarageObject, EZAnimation.ANIM_MODE.FromTo, GarageObject.transform.localPosition, new Vector3(-6.5f, -0.5f, 3), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExponentialOut), 1.0f, 0.0f, null, null);	
	}
	
	public virtual void  FadeTextOut()
	{
		// Each fade takes 0.5 seconds from gray to clear, the reverse of the fades in FadeTextIn.
		FadeText.Do(PlayerPoints, EZAnimation.ANIM_MODE.FromTo, Color.gray, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);	
		
		FadeText.Do(PlayerPointsLabel, EZAnimation.ANIM_MODE.FromTo, Color.gray, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);	
		
		FadeText.Do(PlayerCarTitle, EZAnimation.ANIM_MODE.FromTo, Color.gray, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);	
		
		FadeMaterial.Do(CompetitionIcon.material, EZAnimation.ANIM_MODE.FromTo, Color.gray, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);
		
		FadeText.Do(CompetitionAnnounce, EZAnimation.ANIM_MODE.FromTo, Color.gray, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);	
		
		// Fades the load-out badge only when it is fully opaque; the alpha-0 value from SetUpGame
		// skips it.
		if(CompetitionIconLoadOut.material.color.a == 1.0f){
				FadeMaterial.Do(CompetitionIconLoadOut.material, EZAnimation.ANIM_MODE.FromTo, Color.gray, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);
		}
		
	}
	
	public virtual void  FadeTextIn()
	{
		FadeText.Do(PlayerPoints, EZAnimation.ANIM_MODE.FromTo, Color.clear, Color.gray, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);	
		
		FadeText.Do(PlayerPointsLabel, EZAnimation.ANIM_MODE.FromTo, Color.clear, Color.gray, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);	
		
		FadeText.Do(PlayerCarTitle, EZAnimation.ANIM_MODE.FromTo, Color.clear, Color.gray, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);	
		
		// The garage announcement fades back in only off the load-out panel and while a
		// competition is running. Otherwise the load-out badge fades in if a competition race is
		// chosen. A single call never fades in both.
		if(mainMenu.CurrentPanel.gameObject.name != "Panel_LoadOut" && CompetitionActive == true){
				FadeMaterial.Do(CompetitionIcon.material, EZAnimation.ANIM_MODE.FromTo, Color.clear, Color.gray, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);
				
				FadeText.Do(CompetitionAnnounce, EZAnimation.ANIM_MODE.FromTo, Color.clear, Color.gray, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);	
		} else if(CompetitionSelected == true) {
			FadeMaterial.Do(CompetitionIconLoadOut.material, EZAnimation.ANIM_MODE.FromTo, Color.clear, Color.gray, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);
		}
	}
	
	public virtual void  UpdatePlayerPoints()
	{
		// The "0,0" custom format would print zero as "00", so zero is written plainly. 12500
		// becomes "12,500", using the current culture's group separator.
		int Points = PlayerPrefs.GetInt("Points");
		if (Points == 0) {
			PlayerPoints.Text = string.Empty + Points;
		} else {
			PlayerPoints.Text = string.Format("{0:0,0}", Points);
		}
		
		// Each point change in this class ends here, so the enabled state of the upgrade buttons
		// follows the new total.
		UpdateUpgradeButtons();
	}
	
	public virtual void  AddPlayerPoints(int amount)
	{
		// Same read-add-store steps as PointTransaction. A negative amount subtracts, and nothing
		// stops the total at zero.
		int PlayerPointTotal = PlayerPrefs.GetInt("Points");
			PlayerPointTotal += amount;
		PlayerPrefs.SetInt("Points", PlayerPointTotal);
		UpdatePlayerPoints();	
	}
	
	
	public virtual void  CalculatePlayerCars()
	{
		int Car;
		// Scans exactly cars 0–3 through their "HasCarN" keys. A missing key reads as 0, meaning
		// not owned.
		for (Car = 0; Car < 4; Car++) {
			string HasCar = "HasCar" + Car;
			PlayerCars[Car] = PlayerPrefs.GetInt(HasCar);
				// Car 0 is skipped, so the flag means some car other than car 0 is owned.
				if(Car > 0){
					if(object.Equals(PlayerCars[Car], 1)){
						HasMoreThanOneCar = true;
					}
				}
				
		}
		
		// Converts the flags to an int[] for the car-stepping loops.
		PlayerCarsArray = (int[]) PlayerCars.ToBuiltin(typeof(int));
	}
	
	public virtual void  ChangeCarNext()
	{
		// Steps forward with wraparound until it lands on an owned car. Example: with cars 0 and 2
		// owned and CarNumber at 2, it moves to 3 (not owned), wraps to 0 and stops. The loop
		// needs at least one flag equal to 1.
		CarNumber++;
		
		if(CarNumber > PlayerCarsArray.Length - 1){
			CarNumber = 0;
		}
		while(PlayerCarsArray[CarNumber] != 1){
			CarNumber++;
			if(CarNumber > PlayerCarsArray.Length - 1){
				CarNumber = 0;
			}
		}
		
		UpdateCarChange();
		UpdateUpgradeSliders();
	}
	
	public virtual void  ChangeCarPrevious()
	{
		// Mirror of ChangeCarNext. From car 0 it wraps to the last index and walks backward to the
		// nearest owned car.
		CarNumber--;
		
		if(CarNumber < 0){
			CarNumber = PlayerCarsArray.Length - 1;
		}
		while(PlayerCarsArray[CarNumber] != 1){
			CarNumber--;
			if(CarNumber < 0){
				CarNumber = PlayerCarsArray.Length - 1;
			}
		}
		
		
		UpdateCarChange();
		UpdateUpgradeSliders();
	}
	
	public virtual void  UpdateCarChange()
	{
		
		// Shows the stats stored under "TopSpeedN", "AccelN" and "WeightN". The upgrade methods
		// rewrite these keys, so upgraded values appear here.
		PlayerCarTitle.Text = CarName[CarNumber];
		
		string ySelectedCarTopSpeed = "TopSpeed" + CarNumber;
		string ySelectedCarAccel = "Accel" + CarNumber;
		string ySelectedCarWeight = "Weight" + CarNumber;
		
		PlayerTopSpeed.Text = string.Empty + PlayerPrefs.GetInt(ySelectedCarTopSpeed) + " kph";
		Player0to60.Text = string.Empty + PlayerPrefs.GetFloat(ySelectedCarAccel) + " sec";
		PlayerWeight.Text = string.Empty + PlayerPrefs.GetInt(ySelectedCarWeight) + " kg";
		// Saves the choice, so the next SetUpGame reopens on this car. The paint on the shared
		// CarMaterial switches to this car's texture.
		PlayerPrefs.SetInt("CarSelected", CarNumber);
		PlayerPrefs.SetString("CarName", CarName[CarNumber]);
		CarMaterial.SetTexture("_MainTex", CarPaint[CarNumber]);
		SelectedCarEngine = "Engine" + CarNumber;
		SelectedCarChassis = "Chassis" + CarNumber;
	}
	
	public virtual void  UpdateUpgradeSliders()
	{
		// Rebuilt here too, so this method also works when run on its own after CarNumber changes.
		SelectedCarEngine = "Engine" + CarNumber;
		SelectedCarChassis = "Chassis" + CarNumber;
		
		// Levels are stored from 0 to 100 in steps of 20 and shown on a 0–1 scale; level 40 gives
		// 0.4.
		float uCurrentEngine = PlayerPrefs.GetInt(SelectedCarEngine)*0.01f;
		float uCurrentChassis = PlayerPrefs.GetInt(SelectedCarChassis)*0.01f;
		
		EngineSlider.Value = uCurrentEngine;
		ChassisSlider.Value = uCurrentChassis;
		EngineSlider1.Value = uCurrentEngine;
		ChassisSlider1.Value = uCurrentChassis;
	}
	
	public virtual void  SetLoadText()
	{
		// Track and Mode must both be set before this runs, or ToUpper throws on null. The mode
		// methods call this only after setting Mode.
		string CircuitName = Track;
		CircuitName = CircuitName.ToUpper();
		
		string ModeName = Mode;
		ModeName = ModeName.ToUpper();
		
		print(CircuitName);
		print(ModeName);
		
		// Example: after SelectGermany, DataBaseTrackID is 3, which does not exceed NumTracks (5).
		// The labels then show the pro-circuit text and Language.Get("GERMANY"). Higher IDs show
		// Circuit and Track unchanged.
		if(DataBaseTrackID <= NumTracks){
		
			LoadOutCircuit.Text = Language.Get("PRO CIRCUIT")+ " " + Language.Get("WORLD");
			LoadOutTrack.Text = Language.Get(CircuitName);
		} else {
			
			
			LoadOutCircuit.Text = Circuit;
			LoadOutTrack.Text = Track;
		}
		
		LoadOutMode.Text = Language.Get(ModeName);
		LoadOutLaps.Text = string.Empty + Laps;
	}
	
	public virtual void  DebugInput()
	{
		// Keyboard shortcuts for testing: P adds 500 points, Shift+P resets points to 0, W rolls a
		// prize, R wipes and reseeds PlayerPrefs, Z fades the garage text, and U refreshes the
		// upgrade buttons.
		if (Input.GetKeyUp(KeyCode.P)) {
			if(Input.GetKey(KeyCode.LeftShift)){
				PlayerPrefs.SetInt("Points", 0);	
				UpdatePlayerPoints();	
			} else {
				AddPlayerPoints(500);
			}	
		}
		
			if (Input.GetKeyUp(KeyCode.W)) {
			GeneratePrize();
			}
			
			if (Input.GetKeyUp(KeyCode.R)) {
			// DeleteAll removes every key, so the SetUpGame call right after takes the first-run
			// branch.
			PlayerPrefs.DeleteAll();
			SetUpGame();	
			}
			
			if (Input.GetKeyUp(KeyCode.Z)) {
			FadeTextOut();	
			}
			
			if (Input.GetKeyUp(KeyCode.U)) {
			UpdateUpgradeButtons();	
			}
	}

	
	public virtual void  UpdateOptions()
	{
		SoundSlider.Value = PlayerPrefs.GetFloat("SoundVolume");
		TiltSlider.Value = PlayerPrefs.GetFloat("Tilt");
		
		
//FACEBOOK
		
		if(PlayerPrefs.GetInt("Facebook") == 1){
			// State 0 means on and state 1 means off, for both this toggle and the push toggle.
			FacebookButton.SetToggleState(0);
		}else{
			FacebookButton.SetToggleState(1);
		}
		
//PUSH NOTIFICATIONS
		
		if(PlayerPrefs.GetInt("PushNotes") == 1){
			// Passing true also sets the button. Turning push on this way registers with the push
			// service again.
			PushNotesOn(true);
		} else {
			PushNotesOff(true);
		}
	}
	
	public virtual void  AdjustTilt()
	{
		PlayerPrefs.SetFloat("Tilt", TiltSlider.Value);
	}
	
	public virtual void  AdjustSound()
	{
		PlayerPrefs.SetFloat("SoundVolume", SoundSlider.Value);
		// Both sound objects re-read the saved volume, so the value must be stored before these
		// messages go out.
		ButtonSound.SendMessage ("ReAdjustSoundVolume"); 
		AmbientSound.SendMessage ("ReAdjustSoundVolume"); 
		print("Set Sound: "+PlayerPrefs.GetFloat("SoundVolume"));
	}
	
	
	public virtual void FacebookItinitialize(string Account)
	{
		BroadcastMessage("Facebook_iOS_Initialize", Account);
	}
	
	public virtual void GetFacebookValid(string SessionValid)
	{
		print("FACEBOOK VALID: "+SessionValid);
		
		// Only the exact string "True" counts as a valid session. Anything else, including "true",
		// takes the logout path.
		if(SessionValid == "True"){
			FacebookSessionValid = true;
			PlayerPrefs.SetInt("Facebook", 1);
			UsernameText.Text = Language.Get("LOADING PROFILE");
			FacebookButton.SetToggleState(0);
			BroadcastMessage("Facebook_iOS_GetAccessToken");	
			
			BroadcastMessage("GetFriends");
			FlurryBinding.logEvent("FacebookLogIn", false);
		} else {
			UpdateFacebookLogOut();
		}
	}
	
	public virtual void GetAccessToken(string Token)
	{
		// Kept in a static so it outlives this scene. Profile info is requested next.
		FacebookToken = Token;
		Debug.Log("Facebook access token received");
		BroadcastMessage("getInfo");
	}
	
	public virtual void SetFacebookUserName()
	{
		// Prefers the stored username and falls back to the first name when the username is empty
		// or missing; GetString returns an empty string for a missing key.
		if(PlayerPrefs.GetString("fb_username") != string.Empty){
			UsernameText.Text = PlayerPrefs.GetString("fb_username");
		}else {
			UsernameText.Text = PlayerPrefs.GetString("fb_first_name");
		}
		
		// A country picked in the country list wins over the device country. Only the picked
		// country goes through Language.Get.
		if(PlayerPrefs.HasKey("User_country")){
			Text_Locale.Text = string.Empty + Language.Get(PlayerPrefs.GetString("User_country"));
		} else {
			Text_Locale.Text = string.Empty + PlayerPrefs.GetString("Device_country");
		}
		Button_Locale.SetActiveRecursively(true);
		
		print(PlayerPrefs.GetString("User_country"));
		print(PlayerPrefs.GetString("Device_country"));
		
		// Finds the child named "Button" on the user-circuit item. If that child or its
		// WebUserCircuitInfo is missing, this line throws before GetCompetition is sent.
		UserCircuitButton.transform.Find("Button").GetComponent<WebUserCircuitInfo>().facebookID = PlayerPrefs.GetString("fb_id");
		
		BroadcastMessage("GetCompetition");
	}
	
	public virtual void SetFacebookProfilePicture()
	{
		print("GET PICTURE STEP 1");
	}

	public virtual void FacebookToggle()
	{
		print("Facebook");
		if(FacebookButton.StateNum == 0){
			FacebookOn();	
		} 
		
		if(FacebookButton.StateNum == 1){
			FacebookOff();	
		}
	}
	
	public virtual void FacebookOn()
	{
		print("LOG ONTO FACEBOOK");
		// Sends a login request only when the stored flag does not already say logged in.
		if(PlayerPrefs.GetInt("Facebook") == 1){
			
		} else {
			BroadcastMessage("Facebook_iOS_LogIn");
		}
	}
	
	public virtual void FacebookOff()
	{
		// Logs out, resets the stored flag and profile picture, clears both lists and hides the
		// locale button. A running competition is switched off as well.
		BroadcastMessage("Facebook_iOS_LogOut");
		UpdateFacebookLogOut();
		BroadcastMessage("ClearLeaderboard");
		BroadcastMessage("ClearCircuits");
		
		FacebookButton.SetToggleState(1);
			
		Button_Locale.SetActiveRecursively(false);
		
		if(CompetitionActive == true){
			CompetitionOff();	
		}
	}
	
	public virtual void UpdateFacebookLogOut()
	{
		PlayerPrefs.SetInt("Facebook", 0);
		UsernameText.Text = Language.Get("LOG IN");
		UserProfilePicture.renderer.material.mainTexture = FacebookTexture;
	}
	
	public virtual void PushNotesToggle()
	{
		// Passes false because the player has already moved the toggle.
		if(PushNotesButton.StateNum == 0){
			PushNotesOn(false);	
		} 
		
		if(PushNotesButton.StateNum == 1){
			PushNotesOff(false);	
		}
	}
	
	public virtual void PushNotesOn(bool setButton)
	{
		SetUrbanAirship();
		PlayerPrefs.SetInt("PushNotes", 1);
		print("Push Notes On");
		
		if(setButton == true){
			PushNotesButton.SetToggleState(0);
		}
	}
	
	public virtual void PushNotesOff(bool setButton)
	{
		
		NotificationServices.UnregisterForRemoteNotifications();
	
		PlayerPrefs.SetInt("PushNotes", 0);
		print("Push Notes Off");
		
		if(setButton == true){
			PushNotesButton.SetToggleState(1);
		}
	}
	
	public virtual void SetUrbanAirship()
	{
		// Registers for alert, badge and sound notifications, then gives the push service its key
		// and app secret.
		EtceteraBinding.registerForRemoteNotifcations(P31RemoteNotificationType.Alert | P31RemoteNotificationType.Badge | P31RemoteNotificationType.Sound);
	
		EtceteraBinding.setUrbanAirshipCredentials(UrbanAirshipKey, UrbanAirshipApp);
		
		print("REGISTERED FOR URBAN AIRSHIP PUSH");
	}
	
	
	public virtual void CompetitionDownloaded()
	{
		// Shows the garage competition objects only if CompetitionActive is already true, then
		// tells both badges to refresh.
		CompetitionGarage.SetActiveRecursively(CompetitionActive);
		CompetitionGarage.BroadcastMessage("UpdateCompBadge");
		//message load out to update the badge
		CompetitionIconLoadOut.BroadcastMessage("UpdateCompBadge");
		
		CompetitionRules.URL = "http://"+Competition_OfficialRules;
		
		CompetitionAnnounce.SendMessage("LoadText", SendMessageOptions.DontRequireReceiver);
		CompetitionDetailsHeadline.SendMessage("LoadText", SendMessageOptions.DontRequireReceiver);
		CompetitionDetailsBody.SendMessage("LoadText", SendMessageOptions.DontRequireReceiver);
		CompetitionIconLoadOut.material.SetColor ("_MainColor", Color.gray);
		FadeText.Do(CompetitionAnnounce, EZAnimation.ANIM_MODE.FromTo, Color.clear, Color.gray, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0.0f, null, null);	
	}
	
	public virtual void CompetitionOff()
	{
		// The flag is cleared first, so the SetActiveRecursively call below hides the garage
		// objects. Receivers of CompetitionIconOff are optional.
		CompetitionActive = false;
		
		CompetitionGarage.SetActiveRecursively(CompetitionActive);
		
		CompetitionAnnounce.Text = string.Empty;
		CompetitionDetailsHeadline.Text = string.Empty;
		CompetitionDetailsBody.Text = string.Empty;
		
		mainMenu.gameObject.BroadcastMessage("CompetitionIconOff", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void RaceIn()
	{
		// Panel-entry handlers share one pattern: move the garage, fade the text, and hide the
		// competition button while a competition runs. The matching exit handlers undo each step.
		MoveGarageIn();
		FadeTextOut();
		if(CompetitionActive == true){
			CompetitionButton.active = false;
		}
		BroadcastMessage("CircuitCheck");
	}
	
	public virtual void PointsIn()
	{
		MoveGarageIn();
		FadeTextOut();
		FlurryBinding.logEvent("GetPoints", false);
		
		if(CompetitionActive == true){
			CompetitionButton.active = false;
		}
	}
	
	public virtual void SelectLocaleIn()
	{
		MoveGarageIn();
		// Unlike the other entry handlers, this one fades the text out only while a competition is
		// running.
		if(CompetitionActive == true){
			CompetitionButton.active = false;
			FadeTextOut();
		}
	}
	
	public virtual void SelectLocaleOut()
	{
		// Leaving locale selection always switches the competition off. For a logged-in player it
		// then re-reads the name and country, which sends GetCompetition again.
		CompetitionOff();
		
		MoveGarageInLoad();
		
		if(PlayerPrefs.GetInt("Facebook") == 1){
			SetFacebookUserName();
		}
		FadeTextIn();
	}
	
	public virtual void OptionsIn()
	{
		MoveGarageIn();
		FadeTextOut();
		if(CompetitionActive == true){
			CompetitionButton.active = false;
		}
		FlurryBinding.logEvent("Options", false);
	}

	public virtual void OptionsOut()
	{
		MoveGarageInLoad();
		FadeTextIn();
		
		if(PlayerPrefs.GetInt("Facebook") == 1){
			// Leaving options requests the competition again for a logged-in player.
			BroadcastMessage("GetCompetition");
		}
		
		if(CompetitionActive == true){
			CompetitionButton.active = true;
		}
	}
	
	public virtual void LanguageIn()
	{
		MoveGarageInLoad();
		GetCurrentLanguage();
	}
	
	public virtual void MoreGames()
	{
		FlurryBinding.logEvent("MoreGames", false);
		Application.OpenURL("http://microsite.example/redirect/itunes.php");
	}
	
	public virtual void LeaderBoardsIn()
	{
		MoveGarageIn();
		FadeTextOut();
		// The banner shows only while the leaderboards are open; LeaderBoardsOut destroys it.
		ShowAdMob();
		FlurryBinding.logEvent("LeaderBoards", false);
		if(CompetitionActive == true){
			CompetitionButton.active = false;
		}
	}
	
	public virtual void LeaderBoardsOut()
	{
		MoveGarageInLoad();
		FadeTextIn();
		HideAdMob();
		
		if(CompetitionActive == true){
			CompetitionButton.active = true;
		}
	}
	
	public virtual void RaceOut()
	{
		MoveGarageInLoad();
		FadeTextIn();
		
		if(CompetitionActive == true){
			CompetitionButton.active = true;
		}
	}
	
	public virtual void LoadOutIn()
	{
		MoveGarageInLoad();
		FadeTextIn();
	}
	
	public virtual void LoadOutOut()
	{
		MoveGarageIn();
		FadeTextOut();
		// Leaving the load-out screen drops any competition choice, so a competition race must be
		// picked again.
		CompetitionSelected = false;
	}
	
	public virtual void CompetitionIn()
	{
		// Acts only from the main panel, so a badge tap on any other panel does nothing.
		if(mainMenu.CurrentPanel.gameObject.name == "Panel_Main"){
			MoveGarageOut();
			FadeTextOut();
			mainMenu.BringIn("Panel_Competition");
			ButtonSound.audio.Play();
		}
	}
	
	public virtual void CompetitionOut()
	{
		MoveGarageIn();
		FadeTextIn();
		
		if(CompetitionActive == true){
			CompetitionButton.active = true;
		}
	}
	
	public virtual void GoToCompetition()
	{
		
		//CHECK TO SEE IF TRACK MATCHES WITH COMPETITON
		if(CompetitionTrackID == 1){
			SelectMonaco();
		} else if(CompetitionTrackID == 2){
			SelectItaly();
		} else if(CompetitionTrackID == 3){
			SelectGermany();
		} else if(CompetitionTrackID == 4){
			SelectValeroCornerStore();
		} else if(CompetitionTrackID == 5){
			SelectCircuitOfTheAmericas();
		}
		
		// ModeSingle may already set CompetitionSelected when the IDs match. It is forced true
		// afterward either way, and then the loading scene starts.
		ModeSingle();
		CompetitionSelected = true;
		GoToRace();
		
	}
	
	public virtual void UpgradeIn()
	{
		MoveGarageOut();
		// Records mainMenu's current panel name in Panel; PointsOut later brings that panel back.
		GetCurrentPanel();
		FlurryBinding.logEvent("Upgrade", false);
		
		if(CompetitionActive == true){
			CompetitionButton.active = false;
		}
	}
	
	public virtual void  UpgradeOut()
	{
		GetCurrentPanel();
		// Refreshes the stats and sliders, which the upgrade methods may have changed.
		UpdateCarChange();
		UpdateUpgradeSliders();
		
		if(CompetitionActive == true){
			CompetitionButton.active = true;
		}
	}
	
	public virtual void  PointsOut()
	{
		FadeTextIn();
		MoveGarageOut();
		mainMenu.BringIn(Panel);
		
		if(CompetitionActive == true){
			CompetitionButton.active = true;
		}
	}
	
	public virtual void  MoveGarageOut()
	{
		// MoveGarageOut and MoveGarageOutLoad both move the garage to the MoveGarageInLoad target.
		MoveGarageInLoad();
	}
	
	public virtual void MoveGarageOutLoad()
	{
		MoveGarageInLoad();
	}
	
	public virtual void CreditsIn()
	{
		// Restarts at -0.2 on every entry. Update drives the scroll while CreditsScreen is true.
		CreditsScroll.ScrollPosition = -0.2f;
		CreditsScreen = true;
	}
	
	public virtual void CreditsOut()
	{
		CreditsScreen = false;
	}
	
	public virtual void  QuitGame()
	{
		print("QUIT GAME");
		Application.Quit();
	}
	
	//ADMOB
	public virtual void SetUpAdMob()
	{
		// Calls init and then destroyBanner, so no banner appears until ShowAdMob runs.
		AdMob_iOS.init(AdmobAccountID);
		AdMob_iOS.destroyBanner();
		
		print("SET UP AD MOB");
	}
	
	public virtual void ShowAdMob()
	{
		AdMob_iOS.createBanner(-10,-10);
		print("SHOW AD MOB");
		
	}
	
	public virtual void HideAdMob()
	{
		AdMob_iOS.destroyBanner();
		print("HIDE AD MOB");
	}
	
	public virtual void HasAdMobAd()
	{
		HasAdReady = true;
		
		print("HAS AD MOB");
	}
	
	public virtual void GameCenter()
	{
		if(GameCenterBinding.isGameCenterAvailable()){
			GameCenterBinding.authenticateLocalPlayer();
		} else {
		}
		
		// Each threshold (1, 5, 10, 15 and 20 tracks) reports its achievement with value 100 once,
		// then sets its flag so later launches skip it. With 7 tracks and no flags set, one call
		// reports the first two achievements.
		int trackies = PlayerPrefs.GetInt("TracksMade");
		
		if(trackies >= 1){
			if(PlayerPrefs.GetInt("TracksMade1") == 0){
				GameCenterBinding.reportAchievement("10000", 100);
				PlayerPrefs.SetInt("TracksMade1",1);
			}
		}
		
		if(trackies >= 5){
			if(PlayerPrefs.GetInt("TracksMade5") == 0){
				GameCenterBinding.reportAchievement("10001", 100);
				PlayerPrefs.SetInt("TracksMade5",1);
			}
		}
		
		if(trackies >= 10){
			if(PlayerPrefs.GetInt("TracksMade10") == 0){
				GameCenterBinding.reportAchievement("10002", 100);
				PlayerPrefs.SetInt("TracksMade10",1);
			}
		}
		
		if(trackies >= 15){
			if(PlayerPrefs.GetInt("TracksMade15") == 0){
				GameCenterBinding.reportAchievement("10003", 100);
				PlayerPrefs.SetInt("TracksMade15",1);
			}
		}
		
		if(trackies >= 20){
			if(PlayerPrefs.GetInt("TracksMade20") == 0){
				GameCenterBinding.reportAchievement("10004", 100);
				PlayerPrefs.SetInt("TracksMade20",1);
			}
		}
		
	}
	
	public virtual void DeleteUserTrack(string trackName)
	{
		// Only logs the result; nothing on screen changes here.
		if(mainMenuHelper.TrytoDelete(trackName)){
			Debug.Log("Track Deleted");
		} else {
			Debug.Log("ERROR>> Track not deleted!");
		}
	}
	
	public virtual void SelectMonaco()
	{
		// Every built-in selector sets the same four statics: the track name, an ID from 1 to 5,
		// an empty Creator and the downloaded flag.
		TrackSelected = "Monaco";
		Track = TrackSelected;
		DataBaseTrackID = 1;
		Creator = string.Empty;
		UserTrackDownloaded = true;
	}
	
	public virtual void SelectItaly()
	{
		TrackSelected = "Italy";
		Track = TrackSelected;
		DataBaseTrackID = 2;
		Creator = string.Empty;
		UserTrackDownloaded = true;
	}
	
	public virtual void SelectGermany()
	{
		TrackSelected = "Germany";
		Track = TrackSelected;
		DataBaseTrackID = 3;
		Creator = string.Empty;
		UserTrackDownloaded = true;
	}
	
	public virtual void SelectValeroCornerStore()
	{
		TrackSelected = "Valero Corner Store";
		Track = TrackSelected;
		DataBaseTrackID = 4;
		Creator = string.Empty;
		UserTrackDownloaded = true;
	}
	
	public virtual void SelectCircuitOfTheAmericas()
	{
		TrackSelected = "Circuit of The Americas";
		Track = TrackSelected;
		DataBaseTrackID = 5;
		Creator = string.Empty;
		UserTrackDownloaded = true;
	}
	
	public virtual void SelectUser(string TrackInfo)
	{
		// DataBaseTrackID keeps its previous value. SetUpUserTrack receivers get the raw track
		// info string.
		TrackSelected = "User";
		
		print("User Track: "+TrackInfo);
		BroadcastMessage("SetUpUserTrack", TrackInfo);
	}
	
	public virtual void ModeWorld()
	{
		Circuit = "World";
	}
	
	public virtual void ModeUser(string FacebookID)
	{
		// User circuits need a Facebook login; without one, the login panel comes up instead.
		if(PlayerPrefs.GetInt("Facebook") == 1){
			Circuit = "User";
			
			BroadcastMessage("getUserTrackList", FacebookID);	
			
			mainMenu.BringIn("Panel_UserCircuit");
		} else {
			mainMenu.BringIn("Panel_LogIn");
		}
	}
	
	public virtual void ModeTrial()
	{
		Mode = "Time Trial";
		DataBaseMode = 1;
		Laps = 2;
		FadeTextIn();
		SetLoadText();
	}
	
	public virtual void ModeSingle()
	{
		Mode = "Single Race";
		DataBaseMode = 2;
		Laps = 2;
		
		// Marks a competition race only when the active competition's track is the selected one,
		// for example CompetitionTrackID 3 after SelectGermany.
		if(CompetitionActive == true && CompetitionTrackID == DataBaseTrackID){
			CompetitionSelected = true;	
		}
		
		FadeTextIn();
		SetLoadText();
	}
	
	public virtual void ModePass()
	{
		Mode = "Pass and Play";
		DataBaseMode = 3;
		Laps = 2;
		FadeTextIn();
		SetLoadText();
	}
	
	public virtual void TrackEditor()
	{
		FadeTextOut();
		
		if(PlayerPrefs.GetInt("Facebook") == 1){
			// The level load is requested first. The values set after it are static, so the next
			// scene can still see them.
			Application.LoadLevel("UI_Loading");
	
			UserTrackDownloaded = true;
			
			// The older devices listed here get the editor without AR; all others get the AR
			// editor.
			if(iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || 
			iPhoneSettings.generation == iPhoneGeneration.iPhone3G ||
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch1Gen ||
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch2Gen ||
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen){
				TrackSelected = "TrackEditor_No_AR";
				Debug.Log("Track Editor without AR selected...");
			} else {
				TrackSelected = "TrackEditor";
				Debug.Log("TrackEditor with AR selected...");
			}
			FlurryBinding.logEvent("CourseCreator", false);	
		} else {
			mainMenu.BringIn("Panel_LogIn");
		}
	}
	
	public virtual void GoToRace()
	{
		Application.LoadLevel("UI_Loading");
	}
	
	//Upgrade Points
	
	public virtual void  UpgradeEngine()
	{
		// Needs a level below 100 and at least 2000 points. Each step adds 20, so five upgrades
		// reach 100. Car 0's first step: top speed 310 + 20×0.115 = 312.3, stored as 312, and
		// accel 4.0 − 20×0.0025 = 3.95.
		float Engine = PlayerPrefs.GetInt(SelectedCarEngine);
	
		if(Engine < 100){
			if(PlayerPrefs.GetInt("Points") >= 2000){
				Engine = Engine + 20;
				EngineSlider.Value = Engine*0.01f;
				PlayerPrefs.SetInt(SelectedCarEngine, (int)Engine);
				PointTransaction(-2000);
				
				string EngineTopSpeed = "TopSpeed" + CarNumber;
				string EngineAccel = "Accel" + CarNumber;
				
				
				int topSpeed = PlayerPrefs.GetInt(EngineTopSpeed);
				float Accel = PlayerPrefs.GetFloat(EngineAccel);
				print(topSpeed);
				print(Accel);
				
				
				// The gain uses the new level, so it grows with each step: the second step adds
				// 40×0.115 = 4.6, taking 312 to 316.
				float newTopSpeed = topSpeed + (Engine*0.115f);
				float newAccel = Accel - (Engine*0.0025f);
				
				PlayerPrefs.SetInt(EngineTopSpeed, (int)newTopSpeed);
				PlayerPrefs.SetFloat(EngineAccel, newAccel);
				
				print(PlayerPrefs.GetInt(EngineTopSpeed));
				print(PlayerPrefs.GetFloat(EngineAccel));
			}
		}
	}
	
	public virtual void  UpgradeChassis()
	{
		
		// Same rules as UpgradeEngine, at 1500 points per step. For car 0 at level 20: top speed
		// 310 + 0.556 truncates to 310, accel drops by 0.0228, and weight 565 − 2.052 = 562.948 is
		// stored as 562.
		float Chassis = PlayerPrefs.GetInt(SelectedCarChassis);
		
		if(Chassis < 100){
			if(PlayerPrefs.GetInt("Points") >= 1500){
				Chassis = Chassis + 20;
				ChassisSlider.Value = Chassis*0.01f;
				PlayerPrefs.SetInt(SelectedCarChassis, (int)Chassis);
				PointTransaction(-1500);
				
				string ChassisTopSpeed = "TopSpeed" + CarNumber;
				string ChassisAccel = "Accel" + CarNumber;
				string ChassisWeight = "Weight" + CarNumber;
				
				
				int topSpeed = PlayerPrefs.GetInt(ChassisTopSpeed);
				float Accel = PlayerPrefs.GetFloat(ChassisAccel);
				int Weight = PlayerPrefs.GetInt(ChassisWeight);
				print(topSpeed);
				print(Accel);
				print(Weight);
				
				
				float newTopSpeed = topSpeed + (Chassis*0.0278f);
				float newAccel = Accel - (Chassis*0.00114f);
				float newWeight = Weight - (Chassis*0.1026f);
				
				PlayerPrefs.SetInt(ChassisTopSpeed, (int)newTopSpeed);
				PlayerPrefs.SetFloat(ChassisAccel, newAccel);
				PlayerPrefs.SetInt(ChassisWeight, (int)newWeight);
				
				print(PlayerPrefs.GetInt(ChassisTopSpeed));
				print(PlayerPrefs.GetFloat(ChassisAccel));
				print(PlayerPrefs.GetInt(ChassisWeight));
			}
		}
	}
	
	public virtual void UpdateUpgradeButtons()
	{
		int Points = PlayerPrefs.GetInt("Points");
		// These thresholds must match the 2000 and 1500 checks in UpgradeEngine and
		// UpgradeChassis.
		if(Points >= 2000){EngineButton.controlIsEnabled = true;} else {EngineButton.controlIsEnabled = false;}
		if(Points >= 1500){ChassisButton.controlIsEnabled = true;} else {ChassisButton.controlIsEnabled = false;}
	}
	
	public virtual void  CalculateTopSpeed()
	{
	}
	
	public virtual void  CalculateAcceleration()
	{
	}
	
	public virtual void  CalaculateWeight()
	{
	}
	
	public virtual void  PointTransaction(int amount)
	{
		// Called with negative amounts for upgrade purchases; otherwise the same steps as
		// AddPlayerPoints.
		int PlayerPointTotal = PlayerPrefs.GetInt("Points");
			PlayerPointTotal += amount;
		PlayerPrefs.SetInt("Points", PlayerPointTotal);
		UpdatePlayerPoints();
	}
	
	public virtual void GetCurrentLanguage()
	{
		// The language code picks a CountryFlag index. A code not listed leaves the flag
		// unchanged.
		string CurrentLanguage = string.Empty + Language.GetLanguage();
		switch(CurrentLanguage){
			case "EN":
				Flag.material.mainTexture = CountryFlag[0];
				break;
				
			case "FR":
				Flag.material.mainTexture = CountryFlag[1];
				break;
				
			case "ES":
				Flag.material.mainTexture = CountryFlag[2];
				break;
				
			case "DE":
				Flag.material.mainTexture = CountryFlag[3];
				break;
				
			case "PT":
				Flag.material.mainTexture = CountryFlag[4];
				break;
				
			case "PL":
				Flag.material.mainTexture = CountryFlag[5];
				break;
				
			case "CS":
				Flag.material.mainTexture = CountryFlag[6];
				break;
				
			case "SK":
				Flag.material.mainTexture = CountryFlag[7];
				break;
				

		}
	}
	
	public virtual void English()
	{
		print("EN");
		// Each language method switches the language, tells every object under GUICam to reset its
		// text, and sets the matching flag.
		Language.SwitchLanguage("EN");
		GUICam.BroadcastMessage("ResetLanguage");
		Flag.material.mainTexture = CountryFlag[0];
	}
	
	public virtual void French()
	{
		print("FR");
		Language.SwitchLanguage("FR");
		GUICam.BroadcastMessage("ResetLanguage");
		Flag.material.mainTexture = CountryFlag[1];
	}
	
	public virtual void Spanish()
	{
		print("ES");
		Language.SwitchLanguage("ES");
		GUICam.BroadcastMessage("ResetLanguage");
		Flag.material.mainTexture = CountryFlag[2];
	}
	
	public virtual void German()
	{
		print("DE");
		Language.SwitchLanguage("DE");
		GUICam.BroadcastMessage("ResetLanguage");
		Flag.material.mainTexture = CountryFlag[3];
	}
	
	public virtual void Portuguese()
	{
		print("PT");
		Language.SwitchLanguage("PT");
		GUICam.BroadcastMessage("ResetLanguage");
		Flag.material.mainTexture = CountryFlag[4];
	}
	
	public virtual void Polish()
	{
		print("PL");
		Language.SwitchLanguage("PL");
		GUICam.BroadcastMessage("ResetLanguage");
		Flag.material.mainTexture = CountryFlag[5];
	}
	
	public virtual void Czech()
	{
		print("CS");
		Language.SwitchLanguage("CS");
		GUICam.BroadcastMessage("ResetLanguage");
		Flag.material.mainTexture = CountryFlag[6];
	}
	
	public virtual void Slovak()
	{
		print("SK");
		Language.SwitchLanguage("SK");
		GUICam.BroadcastMessage("ResetLanguage");
		Flag.material.mainTexture = CountryFlag[7];
	}
	
	/////////////////////////////////////
	//SETTING UP COUNTRIES
	////////////////////////////////////
	//http://www.sitepoint.com/web-foundations/iso-2-letter-language-codes/
	
	public virtual void Austria()
	{
		// Each country method stores a locale code and a country name. SetFacebookUserName later
		// shows that name through Language.Get.
		PlayerPrefs.SetString("User_locale", "AT");
		PlayerPrefs.SetString("User_country", "Austria");
	}
	
	public virtual void Belgium()
	{
		PlayerPrefs.SetString("User_locale", "BE");
		PlayerPrefs.SetString("User_country", "Belgium");
	}
	
	public virtual void CzechRepublic()
	{
		PlayerPrefs.SetString("User_locale", "CZ");
		PlayerPrefs.SetString("User_country", "Czech Republic");
	}
	
	public virtual void France()
	{
		PlayerPrefs.SetString("User_locale", "FR");
		PlayerPrefs.SetString("User_country", "France");
	}
	
	public virtual void Germany()
	{
		PlayerPrefs.SetString("User_locale", "DE");
		PlayerPrefs.SetString("User_country", "Germany");
	}
	
	public virtual void Poland()
	{
		PlayerPrefs.SetString("User_locale", "PL");
		PlayerPrefs.SetString("User_country", "Poland");
	}
	
	public virtual void Portugal()
	{
		PlayerPrefs.SetString("User_locale", "PT");
		PlayerPrefs.SetString("User_country", "Portugal");
	}
	
	public virtual void Slovakia()
	{
		PlayerPrefs.SetString("User_locale", "SK");
		PlayerPrefs.SetString("User_country", "Slovakia");
	}
	
	public virtual void Spain()
	{
		PlayerPrefs.SetString("User_locale", "ES");
		PlayerPrefs.SetString("User_country", "Spain");
	}
	
	public virtual void Switzerland()
	{
		PlayerPrefs.SetString("User_locale", "CH");
		PlayerPrefs.SetString("User_country", "Switzerland");
	}
	
	public virtual void UnitedKingdom()
	{
		PlayerPrefs.SetString("User_locale", "UK");
		PlayerPrefs.SetString("User_country", "United Kingdom");
	}
	
	public virtual void UnitedStates()
	{
		PlayerPrefs.SetString("User_locale", "US");
		PlayerPrefs.SetString("User_country", "United States");
	}
	
	public virtual void Italy()
	{
		PlayerPrefs.SetString("User_locale", "IT");
		PlayerPrefs.SetString("User_country", "Italy");
	}
	
	public virtual void Netherlands()
	{
		PlayerPrefs.SetString("User_locale", "NL");
		PlayerPrefs.SetString("User_country", "Netherlands");
	}
	
	public virtual void Australia()
	{
		PlayerPrefs.SetString("User_locale", "AU");
		PlayerPrefs.SetString("User_country", "Australia");
	}
	
	public virtual void Japan()
	{
		PlayerPrefs.SetString("User_locale", "JP");
		PlayerPrefs.SetString("User_country", "Japan");
	}
	
	public virtual void Singapore()
	{
		PlayerPrefs.SetString("User_locale", "SG");
		PlayerPrefs.SetString("User_country", "Singapore");
	}
	
	public virtual void Bahrain()
	{
		PlayerPrefs.SetString("User_locale", "BH");
		PlayerPrefs.SetString("User_country", "Bahrain");
	}
	
	public virtual void Brazil()
	{
		PlayerPrefs.SetString("User_locale", "BR");
		PlayerPrefs.SetString("User_country", "Brazil");
	}
	
	public virtual void Argentina()
	{
		PlayerPrefs.SetString("User_locale", "AR");
		PlayerPrefs.SetString("User_country", "Argentina");
	}
	
	public virtual void Hungary()
	{
		PlayerPrefs.SetString("User_locale", "HU");
		PlayerPrefs.SetString("User_country", "Hungary");
	}
	
	public virtual void Canada()
	{
		PlayerPrefs.SetString("User_locale", "CA");
		PlayerPrefs.SetString("User_country", "Canada");
	}
	
	public virtual void SouthKorea()
	{
		PlayerPrefs.SetString("User_locale", "KR");
		PlayerPrefs.SetString("User_country", "South Korea");
	}
	
	public virtual void UAE()
	{
		PlayerPrefs.SetString("User_locale", "AE");
		PlayerPrefs.SetString("User_country", "UAE");
	}
	
	public virtual void SouthAfrica()
	{
		PlayerPrefs.SetString("User_locale", "ZA");
		PlayerPrefs.SetString("User_country", "South Africa");
	}
	
	public virtual void India()
	{
		PlayerPrefs.SetString("User_locale", "IN");
		PlayerPrefs.SetString("User_country", "India");
	}
	
	public virtual void Malaysia()
	{
		PlayerPrefs.SetString("User_locale", "MY");
		PlayerPrefs.SetString("User_country", "Malaysia");
	}
	
	public virtual void Russia()
	{
		// Nothing here refreshes the locale label; for a logged-in player, SelectLocaleOut
		// re-reads it.
		PlayerPrefs.SetString("User_locale", "RU");
		PlayerPrefs.SetString("User_country", "Russia");
	}
}
