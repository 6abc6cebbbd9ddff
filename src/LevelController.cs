/*
 * Runs one level's state machine: countdown, starting, playing and lose. Awake spawns the selected
 * car and, on a fresh start, the checkpoint and score controllers. The fader's fade-in plays the
 * countdown, InitLevel moves to starting after the particle duration, and InputController's first
 * touch moves to playing. Losing either opens GUIController's continue countdown or ends the run
 * through EndLoseLevel, which saves progress, tears down the persistent controllers and shows the
 * score menu.
 */
using UnityEngine;
using LabCave;

public class LevelController : MonoBehaviour
{
	public enum LevelState
	{
		starting,
		playing,
		loseGame,
		countDown
	}

	public delegate void OnFinishGame ();

	public event OnFinishGame onLoseGame;

	public LevelState currentLevelState;
	public GameObject[] cars;
	private Object currentCar;
	public Transform startTransform;
	private int coins;
	public int levelNumber;
	public int timeToShowScoreIfLose;
	public AudioClip goSound;
	public ParticleSystem countDownPSystem;
	public CheckPointController checkPointController;
	public ScoreController scoreController;
	const int starsToUnlockAchievement = 6;

	void Awake ()
	{
		SingletonManager.Instance.levelController = this;

		// A checkpoint controller already present means this is a continue, so only the car is
		// spawned and the checkpoint restores state. Otherwise the checkpoint and score
		// controllers are created fresh.
		if (SingletonManager.Instance.checkPointController == null)
		{
			Instantiate (checkPointController);
			currentCar = Instantiate (cars [SingletonManager.Instance.indexSelectedCar], startTransform.position, cars [SingletonManager.Instance.indexSelectedCar].transform.rotation);
			Instantiate (scoreController);
		} else
		{
			currentCar = Instantiate (cars [SingletonManager.Instance.indexSelectedCar], startTransform.position, cars [SingletonManager.Instance.indexSelectedCar].transform.rotation);
			SingletonManager.Instance.checkPointController.StartFromCheckPoint ();
		}
		currentCar.name = "car";
	}

	void Start ()
	{
		SwitchState (LevelState.countDown);
		// Fuel loss ends the game only once this 3-second delay has passed; before then
		// onLoseByFuel has no LoseByfuel handler.
		Invoke ("RegisterToOnLoseByFuelGame", 3f);

		SingletonManager.Instance.GamesPlayed++;
		if(!SingletonManager.Instance.PlayerHasPlayed){
			SingletonManager.Instance.PlayerHasPlayed = true;
			SingletonManager.Instance.SaveData();
		}

		// Prefetches the incentivized ad for the check-point placement.
		Bridge.fetchHZIncentivizedAd ("check-point");
	}

	void Update ()
	{
		// While lost, the car is told to brake every frame.
		if (currentLevelState == LevelState.loseGame)
		{
			SingletonManager.Instance.carController.SwitchCarState (CarController.currentCarState.braking);
		}
	}

	public void SwitchState (LevelState newState)
	{	
		switch (newState)
		{
			case LevelState.countDown:
				currentLevelState = LevelState.countDown;
				ScreenFadeInOut scFade = FindObjectOfType<ScreenFadeInOut> ();
				// With a fader, PlayCountDown waits for its fade-in and InitLevel fires after the
				// particle system's duration. Without one, the level skips straight to starting.
				if (scFade)
				{
					scFade.finishFadeIn += PlayCountDown;
					Invoke ("InitLevel", countDownPSystem.duration);
				} else
				{
					Debug.LogWarning ("No se encuentra el fader!!");
					SwitchState (LevelState.starting);
				}
				break;
			case LevelState.starting:
				currentLevelState = LevelState.starting;
				break;
			case LevelState.playing:
				currentLevelState = LevelState.playing;
				break;
			case LevelState.loseGame:
				// GUIController subscribes DisablePauseButton to onLoseGame. If the checkpoint
				// allows a continue, the current coins and score are stored and the continue menu
				// appears after timeToShowScoreIfLose seconds; otherwise the run ends at once.
				onLoseGame ();
				SingletonManager.Instance.carController.SwitchCarState (CarController.currentCarState.broken);
				currentLevelState = LevelState.loseGame;
				if (SingletonManager.Instance.checkPointController.CanContinue ())
				{
					SingletonManager.Instance.checkPointController.UpdateCheckPoint (coins, SingletonManager.Instance.scoreController.Score);
					Invoke ("ShowContinueGameMenu", timeToShowScoreIfLose);
				} else
				{
					EndLoseLevel ();
				}
				break;
		}
	}

	void LoseByfuel ()
	{
		SwitchState (LevelState.loseGame);
	}

	void ShowContinueGameMenu ()
	{
		SingletonManager.Instance.guiController.EnableContinueGameMenu ();
	}

	void ShowScoreMenu ()
	{
		SingletonManager.Instance.guiController.EnableScoreMenu_Button ();
		// The interstitial shows only on mobile, after at least GamesBetweenAds games and when no
		// ad was seen at the checkpoint; showing it resets the game count and the timer.
		if (AppEventHandler.isiOSorAndroid && SingletonManager.Instance.GamesPlayed >= AppEventHandler.GamesBetweenAds && !SingletonManager.Instance.checkPointController.IsADSeen)
		{
			Bridge.showHZInterstitialAd ("score-menu");
			AppEventHandler.totalTime = 0;
			SingletonManager.Instance.GamesPlayed = 0;
		}
	}

	void SaveData ()
	{
		if (SingletonManager.Instance.IsFirstTimePlaying == 1)
		{
			SingletonManager.Instance.IsFirstTimePlaying = 0;
		}

		// This compares with BestScore before SaveScore updates it a few lines below, so that
		// order keeps the report tied to a new best.
		if (SingletonManager.Instance.BestScore < SingletonManager.Instance.scoreController.Score && SingletonManager.Instance.GameCenterAuth)
		{
			Debug.Log ("Report Score");
			Bridge.reportScore (SingletonManager.Instance.scoreController.Score, AppEventHandler.LeaderboardId);
		}

		SingletonManager.Instance.CoinsEarned += Coins;
		SingletonManager.Instance.scoreController.SaveScore ();

		// Thresholds are strict, so exactly 800 coins does not unlock. Each flag is set even when
		// not signed in, so that unlock is not reported on a later run.
		if (!SingletonManager.Instance.Coins01Achieve && Coins > 800)
		{
			if (SingletonManager.Instance.GameCenterAuth)
			{
				Bridge.UnlockAchievement (AppEventHandler.Achievements [0]);
			}
			SingletonManager.Instance.Coins01Achieve = true;
		}

		if (!SingletonManager.Instance.Coins02Achieve && Coins > 1500)
		{
			if (SingletonManager.Instance.GameCenterAuth)
			{
				Bridge.UnlockAchievement (AppEventHandler.Achievements [1]);
			}
			SingletonManager.Instance.Coins02Achieve = true;
		}

		if (!SingletonManager.Instance.Points01Achieve && SingletonManager.Instance.scoreController.Score > 1000)
		{
			if (SingletonManager.Instance.GameCenterAuth)
			{
				Bridge.UnlockAchievement (AppEventHandler.Achievements [2]);
			}
			SingletonManager.Instance.Points01Achieve = true;
		}

		if (!SingletonManager.Instance.Points02Achieve && SingletonManager.Instance.scoreController.Score > 1500)
		{
			if (SingletonManager.Instance.GameCenterAuth)
			{
				Bridge.UnlockAchievement (AppEventHandler.Achievements [3]);
			}
			SingletonManager.Instance.Points02Achieve = true;
		}

		if (!SingletonManager.Instance.Points03Achieve && SingletonManager.Instance.scoreController.Score > 2000)
		{
			if (SingletonManager.Instance.GameCenterAuth)
			{
				Bridge.UnlockAchievement (AppEventHandler.Achievements [4]);
			}
			SingletonManager.Instance.Points03Achieve = true;
		}
		SingletonManager.Instance.SaveData ();
	}

	void PlayCountDown ()
	{
		countDownPSystem.Play (true);
		SingletonManager.Instance.audioManager.Play (goSound, transform.position, false);
	}

	void InitLevel ()
	{
		SwitchState (LevelState.starting);
	}

	public void ResetLevel ()
	{
		FindObjectOfType<ScreenFadeInOut> ().FadeOut (SingletonManager.Instance.indexSelectedLevel);
	}

	/// <summary>
	/// From the continue countdown the score menu opens at once; a direct loss waits
	/// timeToShowScoreIfLose seconds.
	/// </summary>
	public void EndLoseLevel (bool fromContinueLevel = false)
	{
		SaveData ();
		DestroyCheckPointController ();
		if (fromContinueLevel)
		{
			ShowScoreMenu ();
		} else
		{
			Invoke ("ShowScoreMenu", timeToShowScoreIfLose);
		}

	}

	public int Coins {
		get {
			return coins;
		}
		set {
			coins = value;
		}
	}

	/// <summary>
	/// Each controller is checked with Unity's null test before being destroyed.
	/// </summary>
	public void DestroyCheckPointController ()
	{
		if (SingletonManager.Instance.checkPointController)
		{
			SingletonManager.Instance.checkPointController.DestroyController ();
		}

		if (SingletonManager.Instance.scoreController)
		{
			SingletonManager.Instance.scoreController.DestroyController ();
		}
	}

	/// <summary>
	/// Called by Invoke from Start.
	/// </summary>
	void RegisterToOnLoseByFuelGame ()
	{
		SingletonManager.Instance.carController.onLoseByFuel += LoseByfuel;
	}
}
