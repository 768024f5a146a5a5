/*
 * Makes a world-space renderer act as a screen button: Start projects the renderer's bounds
 * through GUIcamera into screen points, and OnGUI draws an invisible repeat button over that area.
 * A press, or KeyPadEntry, calls ExecuteButton, which clears ButtonActive and then runs the action
 * of every flag that is set, so one press can trigger several actions. Most actions are coroutines
 * that read and write a PlayerPrefs value, play the attached sound, wait, and then set
 * ButtonActive back to true. PostHighScore, ExitGame and LoadLevel never restore it, so a button
 * using only those flags stays inactive after one press.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ImageButton : MonoBehaviour
{
	public Camera GUIcamera;

	public bool IsLevelLoadButton = true;

	public string LevelToLoad;

	public string LevelToLoadName;

	public bool UseLoadingScreen;

	public bool IsThumbstickButton;

	public bool IsMusicVolumeButton;

	public bool IsButtonsVisibleButton;

	public bool IsTutorialButton;

	public bool IsLinkButton;

	public bool IsWeaponButton;

	public bool IsOpenFeint;

	public bool isHighScore;

	public bool isLeaderBoards;

	public bool isExit;

	public bool isFogButton;

	public bool isButtonControls;

	public bool isCameraDistance;

	public string WeaponName;

	/// <summary>
	/// For the adjuster buttons this is the step direction and multiplier. For weapon buttons it is
	/// the weapon index.
	/// </summary>
	public int VolumeAdjustSide = 1;

	public string URL;

	public Texture2D OffTexture;

	public Texture2D OnTexture;

	public GUIStyle customButton;

	public GUIStyle customActive;

	private float ScreenWidth;

	private float ScreenHeight;

	private Vector3 screenPosMin;

	private Vector3 screenPosMax;

	private float CurrentMusicVolume;

	private float CurrentThumbstickMovement;

	private float CurrentButtonVisible;

	private float FogVisible;

	private int ButtonControlsOn;

	public GameObject MusicManager;

	public GameObject ThumbstickButtonManager;

	public GameObject WeaponIndicator;

	private int LeaderBoardID;

	/// <summary>
	/// Gate shared by every action. Because RepeatButton returns true on every frame while held,
	/// this keeps an action from rerunning until its coroutine finishes the wait.
	/// </summary>
	private bool ButtonActive = true;

	private bool KeyPressed;

	public void Start()
	{
		// Start must run before OnGUI can place the button, because the rectangle comes from these
		// two projected corners.
		screenPosMin = GUIcamera.WorldToScreenPoint(renderer.bounds.min);
		screenPosMax = GUIcamera.WorldToScreenPoint(renderer.bounds.max);
		ButtonActive = true;
	}

	public void OnGUI()
	{
		// GUI y runs down from the top while screen points run up, so the top edge is flipped. For
		// example, with Screen.height 480, max.y 300 and min.y 200, the top is 180 and the height
		// is 100.
		if (GUI.RepeatButton(new Rect(screenPosMax.x, Screen.height - screenPosMax.y, screenPosMin.x - screenPosMax.x, screenPosMax.y - screenPosMin.y), string.Empty, customButton))
		{
			if (!ButtonActive)
			{
				return;
			}
			ExecuteButton();
		}
	}

	public void ExecuteButton()
	{
		// Cleared before dispatch so that the coroutines started below are the ones that later
		// re-enable the button.
		ButtonActive = false;
		if (IsLevelLoadButton)
		{
			StartCoroutine_Auto(LoadLevel());
		}
		if (IsThumbstickButton)
		{
			StartCoroutine_Auto(SetThumbstickMovement());
		}
		if (IsMusicVolumeButton)
		{
			StartCoroutine_Auto(SetMusicVolume());
		}
		if (IsButtonsVisibleButton)
		{
			StartCoroutine_Auto(SetButtonsVisible());
		}
		if (IsTutorialButton)
		{
			StartCoroutine_Auto(SetTutorialPosition());
		}
		if (IsLinkButton)
		{
			StartCoroutine_Auto(GoToLink());
		}
		if (IsWeaponButton)
		{
			StartCoroutine_Auto(SetWeapon());
		}
		if (IsOpenFeint)
		{
			StartCoroutine_Auto(SetOpenFeint());
		}
		if (isHighScore)
		{
			PostHighScore();
		}
		if (isLeaderBoards)
		{
			StartCoroutine_Auto(ViewLeaderBoards());
		}
		if (isExit)
		{
			ExitGame();
		}
		if (isFogButton)
		{
			StartCoroutine_Auto(SetFog());
		}
		if (isButtonControls)
		{
			StartCoroutine_Auto(SetButtonControls());
		}
		if (isCameraDistance)
		{
			StartCoroutine_Auto(SetCameraDistance());
		}
	}

	/// <summary>
	/// Keypad route into the same actions. KeyPressed stays true for 0.2 s after the call, and the
	/// action runs only if no earlier press is still pending.
	/// </summary>
	public IEnumerator KeyPadEntry()
	{
		KeyPressed = true;
		if (ButtonActive)
		{
			ExecuteButton();
		}
		yield return new WaitForSeconds(0.2f);
		KeyPressed = false;
	}

	public IEnumerator SetThumbstickMovement()
	{
		audio.Play();
		// A missing key reads as 0. In that case the first press with side 1 gives 0.1.
		CurrentThumbstickMovement = PlayerPrefs.GetFloat("ThumbstickMovement");
		CurrentThumbstickMovement += 0.1f * VolumeAdjustSide;
		// Clamped to 0.1 to 0.5. For example, 0.5 plus 0.1 gives 0.6, which is reduced to 0.5.
		if (CurrentThumbstickMovement <= 0.1f)
		{
			CurrentThumbstickMovement = 0.1f;
		}
		if (CurrentThumbstickMovement >= 0.5f)
		{
			CurrentThumbstickMovement = 0.5f;
		}
		print(CurrentThumbstickMovement);
		PlayerPrefs.SetFloat("ThumbstickMovement", CurrentThumbstickMovement);
		ThumbstickButtonManager.SendMessage("UpdateIndicators");
		yield return new WaitForSeconds(0.5f);
		ButtonActive = true;
	}

	public IEnumerator SetButtonsVisible()
	{
		audio.Play();
		CurrentButtonVisible = PlayerPrefs.GetFloat("ButtonVisible");
		// Toggles between 0 and 0.5, and the button texture shows the new state.
		if (CurrentButtonVisible > 0f)
		{
			CurrentButtonVisible = 0f;
			renderer.material.mainTexture = OffTexture;
		}
		else
		{
			CurrentButtonVisible = 0.5f;
			renderer.material.mainTexture = OnTexture;
		}
		PlayerPrefs.SetFloat("ButtonVisible", CurrentButtonVisible);
		yield return new WaitForSeconds(1f);
		ButtonActive = true;
	}

	/// <summary>
	/// This adjuster plays no click sound. It clamps to 0 to 1 in steps of 0.2, so 0.9 plus 0.2
	/// becomes 1.
	/// </summary>
	public IEnumerator SetMusicVolume()
	{
		CurrentMusicVolume = PlayerPrefs.GetFloat("MusicVolume");
		CurrentMusicVolume += 0.2f * VolumeAdjustSide;
		if (CurrentMusicVolume <= 0f)
		{
			CurrentMusicVolume = 0f;
		}
		if (CurrentMusicVolume >= 1f)
		{
			CurrentMusicVolume = 1f;
		}
		print(CurrentMusicVolume);
		PlayerPrefs.SetFloat("MusicVolume", CurrentMusicVolume);
		MusicManager.SendMessage("UpdateIndicators");
		// Applies the new volume right away to the main camera's audio, read back from the value
		// just stored.
		Camera.main.audio.volume = PlayerPrefs.GetFloat("MusicVolume");
		yield return new WaitForSeconds(0.5f);
		ButtonActive = true;
	}

	public IEnumerator SetTutorialPosition()
	{
		audio.Play();
		yield return new WaitForSeconds(1f);
		ButtonActive = true;
	}

	public IEnumerator SetOpenFeint()
	{
		audio.Play();
		yield return new WaitForSeconds(1f);
		ButtonActive = true;
	}

	public IEnumerator SetFog()
	{
		audio.Play();
		// Toggles between 0 and 1. Any positive stored value counts as on.
		FogVisible = PlayerPrefs.GetFloat("FogOn");
		if (FogVisible > 0f)
		{
			FogVisible = 0f;
			renderer.material.mainTexture = OffTexture;
		}
		else
		{
			FogVisible = 1f;
			renderer.material.mainTexture = OnTexture;
		}
		PlayerPrefs.SetFloat("FogOn", FogVisible);
		yield return new WaitForSeconds(1f);
		ButtonActive = true;
	}

	public IEnumerator SetButtonControls()
	{
		audio.Play();
		// Toggles the int between 0 and 1 and swaps the texture to match.
		ButtonControlsOn = PlayerPrefs.GetInt("JoystickControls");
		if (ButtonControlsOn > 0)
		{
			ButtonControlsOn = 0;
			renderer.material.mainTexture = OffTexture;
		}
		else
		{
			ButtonControlsOn = 1;
			renderer.material.mainTexture = OnTexture;
		}
		PlayerPrefs.SetInt("JoystickControls", ButtonControlsOn);
		yield return new WaitForSeconds(1f);
		ButtonActive = true;
	}

	public IEnumerator SetCameraDistance()
	{
		audio.Play();
		// Reuses the thumbstick field as scratch. Values are clamped to 0.9 to 1, so a missing key
		// (0) plus 0.05 becomes 0.9.
		CurrentThumbstickMovement = PlayerPrefs.GetFloat("CameraDistance");
		CurrentThumbstickMovement += 0.05f * VolumeAdjustSide;
		if (CurrentThumbstickMovement <= 0.9f)
		{
			CurrentThumbstickMovement = 0.9f;
		}
		if (CurrentThumbstickMovement >= 1f)
		{
			CurrentThumbstickMovement = 1f;
		}
		print(CurrentThumbstickMovement);
		PlayerPrefs.SetFloat("CameraDistance", CurrentThumbstickMovement);
		ThumbstickButtonManager.SendMessage("UpdateIndicators");
		yield return new WaitForSeconds(0.5f);
		ButtonActive = true;
	}

	public IEnumerator ViewLeaderBoards()
	{
		audio.Play();
		yield return new WaitForSeconds(1f);
		ButtonActive = true;
	}

	/// <summary>
	/// Runs synchronously, and ButtonActive is never restored here. It rewrites the "Text_SUBMIT"
	/// object's text, stops its animation and fixes its scale.
	/// </summary>
	public void PostHighScore()
	{
		audio.Play();
		GameObject submitText = GameObject.Find("Text_SUBMIT");
		TextMesh textMesh = (TextMesh)submitText.GetComponent(typeof(TextMesh));
		textMesh.text = "DONE";
		submitText.animation.Stop();
		submitText.transform.localScale = new Vector3(8f, 8f, 1f);
	}

	public IEnumerator GoToLink()
	{
		audio.Play();
		Application.OpenURL(URL);
		yield return new WaitForSeconds(1f);
		ButtonActive = true;
	}

	public IEnumerator SetWeapon()
	{
		// Weapon 0 can always be chosen. Any other index needs a positive int stored under
		// WeaponName. The button re-enables whether or not the weapon was selected.
		if (PlayerPrefs.GetInt(WeaponName) > 0 || VolumeAdjustSide == 0)
		{
			audio.Play();
			// The indicator moves to this button's x and y at a fixed depth.
			WeaponIndicator.transform.position = new Vector3(transform.position.x, transform.position.y, -40f);
			PlayerPrefs.SetInt("CurrentGun", VolumeAdjustSide);
		}
		yield return new WaitForSeconds(1f);
		ButtonActive = true;
	}

	public void ExitGame()
	{
		print("QUIT GAME");
		Application.Quit();
	}

	public IEnumerator LoadLevel()
	{
		print("here");
		audio.Play();
		// The short wait lets the click sound start before the camera is told GetAudioTime and the
		// scene is replaced.
		yield return new WaitForSeconds(0.2f);
		Camera.main.SendMessage("GetAudioTime");
		if (UseLoadingScreen)
		{
			// With the loading screen, "LevelSplash" is loaded instead of LevelToLoad.
			Application.LoadLevel("LevelSplash");
		}
		else
		{
			Application.LoadLevel(LevelToLoad);
		}
	}

	public void Main()
	{
	}
}
