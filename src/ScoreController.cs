/*
 * Tracks the run's score. Forward progress along x earns a point each time the distance reaches a
 * multiple of gainPointsCoefficient. Each landing adds airtime, backflip and perfect-landing
 * bonuses and tells GUIController which labels to show. The object survives scene loads; Reset
 * registers it on SingletonManager and the car's onLanding event and reads the start and current
 * positions.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{

	int score;
	bool canAddPoints;
	[Range (3, 50)]public int gainPointsCoefficient;
	float lastCarPosition;
	int startCarPosition;
	[Range (50, 200)]public int airTimePoints;


	void Awake ()
	{
		DontDestroyOnLoad (this.gameObject);
	}

	void Start ()
	{
		Reset ();
	}

	void Update ()
	{
		if (SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing)
		{
			UpdateScore ();
		}
	}

	void OnLanding ()
	{
		bool perfectLanding = false;
		bool backflip = false;
		// The cast applies to AirTime alone, so only whole seconds count: 1.8 s at 100 points
		// gives 100.
		int airTimeScore = (int)SingletonManager.Instance.carController.AirTime * airTimePoints;
		SingletonManager.Instance.guiController.airTimePointsLabel.text = "+" + airTimeScore.ToString ();
		SingletonManager.Instance.guiController.backflipPointsLabel.text = "+150";
		SingletonManager.Instance.guiController.perfectLandingPointsLabel.text = "+50";
		SingletonManager.Instance.scoreController.Score += airTimeScore;

		if (SingletonManager.Instance.carController.backflips > 0)
		{

			// Two or more backflips all get the Double Backflip label, so 3 give +450; a single
			// one keeps the +150 set above.
			if (SingletonManager.Instance.carController.backflips > 1)
			{
				SingletonManager.Instance.guiController.backflipLabel.text = "Double Backflip";
				SingletonManager.Instance.guiController.backflipPointsLabel.text = "+" + SingletonManager.Instance.carController.backflips * 150;
			} else
			{
				SingletonManager.Instance.guiController.backflipLabel.text = "Backflip";
			}

			// Each backflip adds 150, as the label shows.
			SingletonManager.Instance.scoreController.Score += SingletonManager.Instance.carController.backflips * 150;
			backflip = true;
			if (SingletonManager.Instance.carController.perfectLanding)
			{
				perfectLanding = true;
				SingletonManager.Instance.scoreController.Score += 50;

			}
		} else
			if (SingletonManager.Instance.carController.perfectLanding)
		{
			backflip = false;
			perfectLanding = true;
			SingletonManager.Instance.scoreController.Score += 50;
		} else
		{
			backflip = false;
			perfectLanding = false;
		}

		SingletonManager.Instance.guiController.ShowLandingLabels (true, backflip, perfectLanding);

	}

	/// <summary>
	/// Only a new furthest x counts. With a coefficient of 10, distance 9 sets canAddPoints,
	/// reaching 10 adds one point and clears it, and later frames at 10 add nothing until the
	/// distance moves off the multiple.
	/// </summary>
	void UpdateScore ()
	{
		float actualCarPosition = SingletonManager.Instance.carController.transform.position.x;
		if (actualCarPosition > lastCarPosition)
		{
			lastCarPosition = actualCarPosition;
			int distance = (int)lastCarPosition - startCarPosition;

			if (distance % gainPointsCoefficient == 0)
			{
				if (canAddPoints)
				{
					score++;
				}
				canAddPoints = false;
			} else
			{
				canAddPoints = true;
			}
		}
	}

	public void SaveScore ()
	{
		if (SingletonManager.Instance.BestScore < score)
		{
			SingletonManager.Instance.BestScore = score;
		}
	}

	public void Reset ()
	{
		canAddPoints = true;
		SingletonManager.Instance.scoreController = this;
		SingletonManager.Instance.carController.onLanding += OnLanding;
		// The start x is truncated to an int, so distances are measured in whole units from it.
		startCarPosition = (int)SingletonManager.Instance.levelController.startTransform.position.x;
		lastCarPosition = SingletonManager.Instance.carController.transform.position.x;
	}

	public void DestroyController ()
	{
		Destroy (this.gameObject);
	}

	public int Score {
		get {
			return score;
		}
		set {
			score = value;
		}
	}
}
