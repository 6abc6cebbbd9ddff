/*
 * Drives the NGUI in-game screens. Each frame it copies coins, score and fuel from the singleton's
 * level, score and car controllers into labels. Its button handlers switch which root panel is
 * active, set Time.timeScale for pausing and fade to other scenes. Start registers it on
 * SingletonManager and subscribes to car, health, level, input and fader events, so those
 * controllers must already be registered when it runs. LevelController calls back into it to show
 * the continue countdown and the score menu. ScoreController fills the landing labels before
 * ShowLandingLabels reveals them in sequence.
 */
using UnityEngine;
using System.Collections;

public class GUIController : MonoBehaviour
{
	/// <summary>
	/// Hooks invoked when pausing, resuming and opening the score menu; they start as empty
	/// lambdas, so calling them needs no null check.
	/// </summary>
	public System.Action pauseAction = () => { };
	public System.Action unPauseAction = () => { };
	public System.Action enableScore = () => { };

	[Header ("NGUI - Panels")]
	public GameObject pauseMenuRoot;
	public GameObject inGameRoot;
	public GameObject shopMenuRoot;
	public GameObject scoreMenuRoot;
	public GameObject continueGameRoot;
	public GameObject backgroundRoot;
	public GameObject topBarRoot;
	[Space (10)]
	public UIProgressBar fuelProgressBar;
	public UISprite brakePedal;
	public UISprite accPedal;
	public UILabel ingameCoinsLabel;
	public UILabel ingamePointsLabel;
	public UILabel coinsLabel_Purchases;
	public UILabel coinsLabel_No_Purchases;
	public UILabel coinsPickedLabel;
	public UILabel pointsLabel;
	public UILabel bestPointsLabel;
	public GameObject topBarButton;
	public GameObject soundOn;
	public GameObject soundOff;
	public UISprite loseLifeIcon;
	public UISprite loseFuelIcon;
	public UISprite fuelIcon;
	[Range (0f, 1f)]public float percentTweenFuelIcon;
	public UIButton pauseButton;
	/// <summary>
	/// Read from the pause button's first child in Start; DisablePauseButton and EnablePauseButton
	/// tint it.
	/// </summary>
	UISprite pauseIcon;
	public bool showTutorial;
	public GameObject tutorialSprites;
	[Space (20)]
	public UILabel airTimeLabel;
	public UILabel airTimePointsLabel;
	[Space (20)]
	public UILabel backflipLabel;
	public UILabel backflipPointsLabel;
	[Space (20)]
	public UILabel perfectLandingLabel;
	public UILabel perfectLandingPointsLabel;
	[Space (20)]
	public UILabel nextLevelLabel;
	[Space (20)]
	public Camera scoreCarCamera;
	public Transform scoreCarPosition;
	public GameObject[] scoreCars;
	[Space (20)]
	public int continueGameCDTime;
	public UILabel continueGameLabel;
	public UIProgressBar continueGameProgressBar;
	public AudioClip continueGameSound;
	public GameObject topBar_Purchase;
	public GameObject topBar_No_Purchase;

	void Start()
	{
		SingletonManager.Instance.guiController = this;
		// Every root panel is refreshed once, then EnableInGameGUI_Button hides all but the
		// in-game panel and sets timeScale to 1.
		RefreshAllRootPanels ();
		EnableInGameGUI_Button ();
		SingletonManager.Instance.RefreshPanelNGUI (inGameRoot);
		SingletonManager.Instance.audioManager.SceneNeedsMute ();

		// Both ways of losing show their icon; the spawned car's HealthController raises onLoseByLife.
		SingletonManager.Instance.carController.onLoseByFuel += LoseByFuel;
		SingletonManager.Instance.carController.GetComponent<HealthController> ().onLoseByLife += LoseByLife;
		SingletonManager.Instance.carController.onLowFuel += LowLevelFuel;
		SingletonManager.Instance.carController.onHighFuel += HighLevelFuel;


		// A lost game greys out the pause button.
		SingletonManager.Instance.levelController.onLoseGame += DisablePauseButton;
		SingletonManager.Instance.inputController.pressLeftScreen += DisableTutorial;
		SingletonManager.Instance.inputController.pressRightScreen += DisableTutorial;


		// pauseIcon must be set before DisablePauseButton runs on the next line, since that method
		// tints it.
		pauseIcon = pauseButton.transform.GetChild (0).GetComponent<UISprite> ();
		// The pause button stays disabled until the fader's finishFadeIn re-enables it; with no
		// fader in the scene it is never enabled.
		DisablePauseButton ();

		if (FindObjectOfType<ScreenFadeInOut> () == null)
		{
			Debug.LogWarning ("No se encuentra el gameObject con nombre 'ScreenFadeInOut' en la escena");
		} else
		{
			FindObjectOfType<ScreenFadeInOut> ().finishFadeIn += EnablePauseButton;
		}
		CheckIfTutorialIsNeed ();

		InstantiateScoreCar ();
	}

	void Update ()
	{
		// Runs while paused too, because timeScale 0 does not stop Update, so the labels keep
		// reflecting current values.
		UpdateIngameGUI ();
	}

	/// <summary>
	/// Only the no-purchase coin label is written, matching EnableTopBar, which shows only the
	/// no-purchase bar.
	/// </summary>
	void SetCoins ()
	{
		coinsLabel_No_Purchases.text = SingletonManager.Instance.CoinsEarned.ToString ();
	}

	void UpdateScoreMenuGUI ()
	{
		SetCoins ();
		coinsPickedLabel.text = SingletonManager.Instance.levelController.Coins.ToString ();
		pointsLabel.text = SingletonManager.Instance.scoreController.Score.ToString ();
		bestPointsLabel.text = SingletonManager.Instance.BestScore.ToString ();
	}

	public void EnablePauseMenu_Button ()
	{
		// Freezes physics and scaled time, which also holds back Invoke timers such as the delayed
		// landing labels.
		Time.timeScale = 0;
		pauseMenuRoot.SetActive (true);
		backgroundRoot.SetActive (true);
		SingletonManager.Instance.RefreshPanelNGUI (pauseMenuRoot);
		SingletonManager.Instance.audioManager.SwitchSoundSprites (soundOn, soundOff);
		inGameRoot.SetActive (false);
		pauseAction ();

	}

	public void EnableInGameGUI_Button ()
	{
		Time.timeScale = 1;
		inGameRoot.SetActive (true);
		SingletonManager.Instance.RefreshPanelNGUI (inGameRoot);
		pauseMenuRoot.SetActive (false);
		scoreMenuRoot.SetActive (false);
		shopMenuRoot.SetActive (false);
		backgroundRoot.SetActive (false);
		continueGameRoot.SetActive (false);
		DisableTopBar ();
		unPauseAction ();
	}

	public void EnableShop_Button ()
	{
		shopMenuRoot.SetActive (true);
		backgroundRoot.SetActive (true);
		SingletonManager.Instance.RefreshPanelNGUI (shopMenuRoot);
		// Passing false hides only the top-bar button and leaves the bar root as it was.
		DisableTopBar (false);
		scoreMenuRoot.SetActive (false);
		inGameRoot.SetActive (false);
		SwitchScoreCarCamera (false);
	}

	public void EnableContinueGameMenu ()
	{
		// Time is not paused here, so the car keeps its lose state while the countdown runs.
		continueGameRoot.SetActive (true);
		SingletonManager.Instance.RefreshPanelNGUI (continueGameRoot);
		DisableTopBar ();
		inGameRoot.SetActive (false);
		StartCoroutine (StartContinueGameCountDown());
	}

	/// <summary>
	/// Drains the bar from 1 toward 0 over continueGameCDTime seconds; with 5 seconds and 2
	/// elapsed, 3 / 5 gives 0.6. When time runs out the level ends through EndLoseLevel(true),
	/// which opens the score menu at once.
	/// </summary>
	IEnumerator StartContinueGameCountDown ()
	{
		SingletonManager.Instance.audioManager.Play (continueGameSound, Vector3.zero, false);
		float endTime = Time.timeSinceLevelLoad + continueGameCDTime;

		while (Time.timeSinceLevelLoad < endTime)
		{
			float currentSeconds = endTime - Time.timeSinceLevelLoad;
			continueGameProgressBar.value = currentSeconds/continueGameCDTime;
			// A zero-second wait resumes on a later frame, so the bar updates about once per
			// frame.
			yield return new WaitForSeconds (0);
		}
		continueGameProgressBar.enabled = false;
		yield return new WaitForSeconds (0.2f);
		SingletonManager.Instance.levelController.EndLoseLevel (true);
	}

	public void StopContinueGameCountDown ()
	{
		// Stops every coroutine started on this component, cancelling the countdown before it
		// reaches EndLoseLevel; Invoke timers are not affected.
		StopAllCoroutines ();
	}

	public void EnableScoreMenu_Button ()
	{
		scoreMenuRoot.SetActive (true);
		backgroundRoot.SetActive (true);
		SingletonManager.Instance.RefreshPanelNGUI (scoreMenuRoot);
		EnableTopBar ();
		shopMenuRoot.SetActive (false);
		inGameRoot.SetActive (false);
		continueGameRoot.SetActive (false);
		UpdateScoreMenuGUI ();
		enableScore ();
		SwitchScoreCarCamera (true);
	}

	void EnableTopBar ()
	{
		topBarButton.SetActive (true);
		topBarRoot.SetActive (true);
		topBar_Purchase.SetActive (false);
		topBar_No_Purchase.SetActive (true);
		SingletonManager.Instance.RefreshPanelNGUI (topBarRoot);
	}

	/// <summary>
	/// complete hides the whole top-bar root; false hides only its button, as the shop does.
	/// </summary>
	void DisableTopBar (bool complete = true)
	{
		if (complete)
		{
			topBarRoot.SetActive (false);
		} else
		{
			topBarButton.SetActive (false);
		}
	}

	/// <summary>
	/// From the pause menu it reloads the selected level, and from the score menu it goes to the
	/// CarUpgrades scene. If neither panel is active, only the cleanup and the timeScale reset
	/// happen.
	/// </summary>
	public void ReStart_Button ()
	{
		// The score controller survives scene loads, so it and the checkpoint controller are torn
		// down before leaving.
		SingletonManager.Instance.levelController.DestroyCheckPointController ();
		// Restores normal time, which the pause menu set to 0, before the fade starts.
		Time.timeScale = 1;
		if (FindObjectOfType<ScreenFadeInOut> () == null)
		{
			Debug.LogWarning ("No se encuentra el ScreenFadeInOut añadido a la escena");
		} else
		{
			if (pauseMenuRoot.activeSelf)
			{
				FindObjectOfType<ScreenFadeInOut> ().FadeOut (SingletonManager.Instance.indexSelectedLevel);
			} else
				if (scoreMenuRoot.activeSelf)
			{
				FindObjectOfType<ScreenFadeInOut> ().FadeOut ("CarUpgrades");
			}
		}
	}

	public void GoHome_Button ()
	{
		SingletonManager.Instance.levelController.DestroyCheckPointController ();
		Time.timeScale = 1;

		if (FindObjectOfType<ScreenFadeInOut> () == null)
		{
			Debug.LogWarning ("No se encuentra el ScreenFadeInOut añadido a la escena");
		} else
		{
			FindObjectOfType<ScreenFadeInOut> ().FadeOut ("MainMenu");
		}
	}

	public void ShowMoreGames ()
	{
		// Only on mobile; ShowingMoreGames and the badge reset are set right after the request,
		// whether or not it later fails.
		if (AppEventHandler.isiOSorAndroid)
		{
			// The handler unsubscribes itself on failure; it is taken off first, so repeated calls
			// keep one handler.
			LabCave.Bridge.OnShowMoreAppFailed -= OnFailedShowMoreApps;
			LabCave.Bridge.OnShowMoreAppFailed += OnFailedShowMoreApps;
			LabCave.Bridge.showMoreApps ();
			SingletonManager.Instance.ShowingMoreGames = true;
			SingletonManager.Instance.Badge = 0;
		}
	}

	/// <summary>
	/// On failure an interstitial is shown instead.
	/// </summary>
	public void OnFailedShowMoreApps ()
	{
		LabCave.Bridge.OnShowMoreAppFailed -= OnFailedShowMoreApps;
		LabCave.Bridge.showHZInterstitialAd ("main-menu");
	}

	void OnDestroy ()
	{
		// The event is static on Bridge, so the handler is removed to stop it reaching a destroyed
		// component.
		LabCave.Bridge.OnShowMoreAppFailed -= OnFailedShowMoreApps;
	}

	public void SelectLevel_Button ()
	{
		Time.timeScale = 1;

		if (FindObjectOfType<ScreenFadeInOut> () == null)
		{
			Debug.LogWarning ("No se encuentra el ScreenFadeInOut añadido a la escena");
		} else
		{
			FindObjectOfType<ScreenFadeInOut> ().FadeOut ("SelectLevel");
		}
	}

	/// <summary>
	/// Turns off the button component and forces the pressed look with a grey icon, so it reads as
	/// unavailable.
	/// </summary>
	void DisablePauseButton ()
	{
		pauseButton.enabled = false;
		pauseButton.state = UIButtonColor.State.Pressed;
		pauseIcon.color = Color.gray;
	}

	void EnablePauseButton ()
	{
		pauseButton.enabled = true;
		pauseButton.state = UIButtonColor.State.Normal;
		pauseIcon.color = Color.white;
	}

	void UpdateIngameGUI ()
	{
		ingameCoinsLabel.text = SingletonManager.Instance.levelController.Coins.ToString ("0");
		ingamePointsLabel.text = SingletonManager.Instance.scoreController.Score.ToString ("0");

		// Fraction of fuel left; 30 of 120 fuel gives 0.25, which also sets the red-to-green bar
		// colour.
		fuelProgressBar.value = SingletonManager.Instance.carController.CurrentFuel / SingletonManager.Instance.carController.maxFuel;
		fuelProgressBar.foregroundWidget.color = Color.Lerp (Color.red, Color.green, fuelProgressBar.value);
	}

	/// <summary>
	/// Unsubscribes itself, so the icon tween is enabled once per low-fuel spell; HighLevelFuel
	/// subscribes it again and stops the tween.
	/// </summary>
	void LowLevelFuel ()
	{
		SingletonManager.Instance.carController.onLowFuel -= LowLevelFuel;
		fuelIcon.GetComponent<TweenScale>().enabled = true;
	}

	void HighLevelFuel ()
	{
		SingletonManager.Instance.carController.onLowFuel += LowLevelFuel;
		fuelIcon.GetComponent<TweenScale>().enabled = false;
	}

	public void SwitchSound ()
	{

		// The toggle's return value decides the stored flag, 1 for on and 0 for off, and the
		// on/off sprites are then refreshed to match.
		if (SingletonManager.Instance.audioManager.SwitchOnOffMusic (false, true))
		{
			SingletonManager.Instance.IsSoundEnabled = 1;
		} else
		{
			SingletonManager.Instance.IsSoundEnabled = 0;
		}
		SingletonManager.Instance.audioManager.SwitchSoundSprites (soundOn, soundOff);
	}

	/// <summary>
	/// Shows the matching lose icon; MakePixelPerfect sizes the sprite to its native pixel size.
	/// </summary>
	void LoseByLife ()
	{
		loseLifeIcon.gameObject.SetActive (true);
		loseLifeIcon.MakePixelPerfect ();
	}

	void LoseByFuel ()
	{
		loseFuelIcon.gameObject.SetActive (true);
		loseFuelIcon.MakePixelPerfect ();
	}

	public void EnableNextLevelLabel ()
	{
		// Tweens are enabled before the label is activated, while the Disable counterpart resets
		// them to the start so the next show replays from the beginning. The landing-label pairs
		// below follow the same pattern.
		UITweener[] tweens = nextLevelLabel.GetComponents<UITweener> ();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens [i].enabled = true;
		}
		nextLevelLabel.gameObject.SetActive (true);
	}

	public void DisableNextLevelLabel ()
	{
		UITweener[] tweens = nextLevelLabel.GetComponents<UITweener> ();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens [i].ResetToBeginning ();
		}
		nextLevelLabel.gameObject.SetActive (false);
	}

	/// <summary>
	/// Airtime is shown first and each further label follows one second after the previous one
	/// through name-based Invoke; all three give airtime at 0 s, backflip at 1 s and perfect
	/// landing at 2 s. Without airtime nothing shows, whatever the other flags are.
	/// </summary>
	public void ShowLandingLabels (bool airtime = false, bool backflip = false, bool perfectLanding = false)
	{
		if (airtime && backflip && perfectLanding)
		{
			ShowAirTimeLabels ();
			Invoke ("ShowBackFlipLabels", 1f);
			Invoke ("ShowPerfectLandingLabels", 2f);
		} else if (airtime && backflip)
		{
			ShowAirTimeLabels ();
			Invoke ("ShowBackFlipLabels", 1f);
		} else if (airtime && perfectLanding)
		{
			ShowAirTimeLabels ();
			Invoke ("ShowPerfectLandingLabels", 1f);
		} else if (airtime)
		{
			ShowAirTimeLabels ();
		}

	}

	public void ShowAirTimeLabels ()
	{
		UITweener[] tweens = airTimeLabel.GetComponents<UITweener> ();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens [i].enabled = true;
		}
		airTimeLabel.gameObject.SetActive (true);
	}

	public void DisabelAirtTimeLabels ()
	{
		UITweener[] tweens = airTimeLabel.GetComponents<UITweener> ();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens [i].ResetToBeginning ();
		}
		airTimeLabel.gameObject.SetActive (false);
	}

	public void ShowBackFlipLabels ()
	{
		UITweener[] tweens = backflipLabel.GetComponents<UITweener> ();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens [i].enabled = true;
		}
		backflipLabel.gameObject.SetActive (true);
	}

	public void DisableBackFlipLabels ()
	{
		UITweener[] tweens = backflipLabel.GetComponents<UITweener> ();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens [i].ResetToBeginning ();
		}
		backflipLabel.gameObject.SetActive (false);
	}

	public void ShowPerfectLandingLabels ()
	{
		UITweener[] tweens = perfectLandingLabel.GetComponents<UITweener> ();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens [i].enabled = true;
		}
		perfectLandingLabel.gameObject.SetActive (true);
	}

	public void DisablePerfectLandingLabels ()
	{
		UITweener[] tweens = perfectLandingLabel.GetComponents<UITweener> ();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens [i].ResetToBeginning ();
		}
		perfectLandingLabel.gameObject.SetActive (false);
	}

	void CheckIfTutorialIsNeed ()
	{
		// The check uses Unity's null rules; when the reference is missing, the warning is
		// logged and the SetActive below still throws.
		if (!tutorialSprites)
		{
			Debug.LogWarning ("Los sprites de los tutoriales no estan añadidos");
		}
		if (showTutorial)
		{
			tutorialSprites.SetActive (true);
		} else
		{
			tutorialSprites.SetActive (false);
		}
	}

	/// <summary>
	/// The first press on either half of the screen hides the tutorial; both handlers are removed,
	/// so this runs once.
	/// </summary>
	void DisableTutorial ()
	{
		SingletonManager.Instance.inputController.pressLeftScreen -= DisableTutorial;
		SingletonManager.Instance.inputController.pressRightScreen -= DisableTutorial;
		tutorialSprites.gameObject.SetActive (false);
	}

	/// <summary>
	/// Indexes scoreCars with the same selected-car index LevelController uses for cars, so both
	/// arrays must share an order. The camera stays off until the score menu turns it on.
	/// </summary>
	void InstantiateScoreCar ()
	{
		SwitchScoreCarCamera (false);
		Instantiate (scoreCars [SingletonManager.Instance.indexSelectedCar], scoreCarPosition.position, scoreCarPosition.rotation);
	}

	void SwitchScoreCarCamera (bool state)
	{
		scoreCarCamera.enabled = state;
	}

	void RefreshAllRootPanels ()
	{
		SingletonManager.Instance.RefreshPanelNGUI (pauseMenuRoot);
		SingletonManager.Instance.RefreshPanelNGUI (inGameRoot);
		SingletonManager.Instance.RefreshPanelNGUI (shopMenuRoot);
		SingletonManager.Instance.RefreshPanelNGUI (scoreMenuRoot);
		SingletonManager.Instance.RefreshPanelNGUI (continueGameRoot);
		SingletonManager.Instance.RefreshPanelNGUI (backgroundRoot);
		SingletonManager.Instance.RefreshPanelNGUI (topBarRoot);
	}

	/// <summary>
	/// The share text embeds the current run's score.
	/// </summary>
	public void OnClickScoreShare ()
	{
		LabCave.Bridge.startShareIntent ("Share your score", "Check out my score! Try to beat my " + SingletonManager.Instance.scoreController.Score + " points in #DownhillSuperBikeRacing. Download now!");
	}
}
