using UnityEngine;
using LabCave;

/// <summary>
/// The app's settings and the handler of what the native bridge reports: purchases, restores and
/// refunds, finished rewarded videos, the player's sign-in and the return from a social page.
/// One instance lives across scene loads, so each report is handled once.
/// </summary>
public class AppEventHandler : MonoBehaviour
{
	public enum Account
	{
		AlleTro,
		Wellanor,
		Dradarel,
		JalviTra
	}

#if UNITY_ANDROID || UNITY_IPHONE
	public static bool isiOSorAndroid = true;
#else
	public static bool isiOSorAndroid = false;
#endif
	public static Account account = Account.AlleTro;
	public static string LeaderboardId = "leaderboard_best_score";
	public static int GamesBetweenAds = 3;
	/// <summary>
	/// Seconds played since the last interstitial ad.
	/// </summary>
	public static float totalTime;
	public static string[] Achievements = {
		"achievement_coins_1",
		"achievement_coins_2",
		"achievement_points_1",
		"achievement_points_2",
		"achievement_points_3"
	};

	private static AppEventHandler instance;

	void Awake ()
	{
		if (instance != null && instance != this)
		{
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		Bridge.OnPurchaseSucceeded += OnPurchaseSucceeded;
		Bridge.OnPurchaseRestored += OnPurchaseSucceeded;
		Bridge.OnPurchaseFailed += OnPurchaseFailed;
		Bridge.OnPurchaseRefunded += OnPurchaseRefunded;
		Bridge.OnIncentivizedAdCompleted += OnIncentivizedAdCompleted;
		Bridge.OnPlayerAuthenticated += OnPlayerAuthenticated;
	}

	void OnDestroy ()
	{
		if (instance != this)
			return;
		instance = null;
		Bridge.OnPurchaseSucceeded -= OnPurchaseSucceeded;
		Bridge.OnPurchaseRestored -= OnPurchaseSucceeded;
		Bridge.OnPurchaseFailed -= OnPurchaseFailed;
		Bridge.OnPurchaseRefunded -= OnPurchaseRefunded;
		Bridge.OnIncentivizedAdCompleted -= OnIncentivizedAdCompleted;
		Bridge.OnPlayerAuthenticated -= OnPlayerAuthenticated;
	}

	void Update ()
	{
		totalTime += Time.deltaTime;
	}

	void OnPurchaseSucceeded (string productId)
	{
		SingletonManager.Instance.PlayerBuying = false;
		switch (productId)
		{
			case "com.om.downhill.super.bike.racing.unlockall":
				SingletonManager.Instance.carPurchasesManager.PurchaseCar (-1);
				break;
			case "com.om.downhill.super.bike.racing.secondcar":
				SingletonManager.Instance.carPurchasesManager.PurchaseCar (1);
				break;
			case "com.om.downhill.super.bike.racing.thirdcar":
				SingletonManager.Instance.carPurchasesManager.PurchaseCar (2);
				break;
			case "com.om.downhill.super.bike.racing.fourthcar":
				SingletonManager.Instance.carPurchasesManager.PurchaseCar (3);
				break;
			case "com.om.downhill.super.bike.racing.doublecoins":
				SingletonManager.Instance.coinsPurchasesManager.PurchaseX2Coins ();
				break;
			case "com.om.downhill.super.bike.racing.stackofcoins":
				SingletonManager.Instance.coinsPurchasesManager.PurchaseFirstPackCoins ();
				break;
			case "com.om.downhill.super.bike.racing.pileofcoins":
				SingletonManager.Instance.coinsPurchasesManager.PurchaseSecondPackCoins ();
				break;
			case "com.om.downhill.super.bike.racing.vaultofcoins":
				SingletonManager.Instance.coinsPurchasesManager.PurchaseThirdPackCoins ();
				break;
		}
	}

	void OnPurchaseFailed (string productId)
	{
		SingletonManager.Instance.PlayerBuying = false;
	}

	void OnPurchaseRefunded (string productId)
	{
		switch (productId)
		{
			case "com.om.downhill.super.bike.racing.unlockall":
				SingletonManager.Instance.carPurchasesManager.RefundCar (-1);
				break;
			case "com.om.downhill.super.bike.racing.secondcar":
				SingletonManager.Instance.carPurchasesManager.RefundCar (1);
				break;
			case "com.om.downhill.super.bike.racing.thirdcar":
				SingletonManager.Instance.carPurchasesManager.RefundCar (2);
				break;
			case "com.om.downhill.super.bike.racing.fourthcar":
				SingletonManager.Instance.carPurchasesManager.RefundCar (3);
				break;
			case "com.om.downhill.super.bike.racing.doublecoins":
				SingletonManager.Instance.coinsPurchasesManager.RefundX2Coins ();
				break;
		}
	}

	void OnIncentivizedAdCompleted (string tag)
	{
		if (tag == "free-coins")
		{
			SingletonManager.Instance.coinsPurchasesManager.GrantFreeCoins ();
		} else if (tag == "check-point")
		{
			SingletonManager.Instance.levelController.ResetLevel ();
		}
	}

	void OnPlayerAuthenticated (bool signedIn)
	{
		SingletonManager.Instance.GameCenterAuth = signedIn;
		SingletonManager.Instance.SaveData ();
		if (signedIn && SingletonManager.Instance.ShouldShowLeaderboard)
		{
			SingletonManager.Instance.ShouldShowLeaderboard = false;
			Bridge.showLeaderboard (LeaderboardId);
		}
	}

	/// <summary>
	/// The app goes to the background (the data is saved) and comes back, e.g. from a social page:
	/// the coins promised by a social button are granted once.
	/// </summary>
	void OnApplicationPause (bool paused)
	{
		if (paused)
		{
			SingletonManager.Instance.SaveData ();
		} else if (SingletonManager.Instance.mainMenu && SingletonManager.Instance.mainMenu.socialNetworkReward)
		{
			SingletonManager.Instance.mainMenu.socialNetworkReward = false;
			SingletonManager.Instance.coinsPurchasesManager.GrantSocialCoins ();
		}
	}
}
