// Stand-in for the LabCave / AlleTro native bridge (the publisher's plugin that reaches the phone's
// store, ads, Google Play Games, mail, share sheet and dialogs). What the phone would show is printed
// as one line starting "[phone] "; results come back to the game as the static events below.
// The store answers unpaid: only a test may set StorePays (or call ReportRefund / ResetForTest).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LabCave
{
	public class Bridge
	{
		public static event Action OnShowMoreAppFailed;
		public static event Action<string, bool> OnPackageInstalled;   // (packageName, installed)
		public static event Action<string> OnPurchaseSucceeded;        // productId (store paid)
		public static event Action<string> OnPurchaseFailed;           // productId (store unpaid/refused)
		public static event Action<string> OnPurchaseRestored;         // productId, per owned product on restore
		public static event Action<string> OnPurchaseRefunded;         // productId
		public static event Action<string> OnIncentivizedAdCompleted;  // ad tag, e.g. "free-coins", "check-point"
		public static event Action<bool> OnPlayerAuthenticated;        // sign-in result

		/// <summary>Test-only: when true the store completes purchases. Nothing else sets it.</summary>
		public static bool StorePays;

		const string Id = "com.om.downhill.super.bike.racing.";

		// The catalogue. The prices are placeholders, not the real store's.
		static readonly Dictionary<string, string> prices = new Dictionary<string, string> {
			{ Id + "secondcar", "1,99 €" },
			{ Id + "thirdcar", "2,99 €" },
			{ Id + "fourthcar", "3,99 €" },
			{ Id + "unlockall", "4,99 €" },
			{ Id + "doublecoins", "1,99 €" },
			{ Id + "stackofcoins", "0,99 €" },
			{ Id + "pileofcoins", "2,99 €" },
			{ Id + "vaultofcoins", "4,99 €" },
		};
		// Bought once and kept (restorable, refundable); the coin packs are consumed.
		static readonly string[] nonConsumables = {
			Id + "secondcar", Id + "thirdcar", Id + "fourthcar", Id + "unlockall", Id + "doublecoins"
		};
		static readonly List<string> owned = new List<string> ();
		static readonly HashSet<string> fetchedAds = new HashSet<string> ();

		/// <summary>Every score reported, by leaderboard id.</summary>
		public static readonly Dictionary<string, List<long>> ReportedScores = new Dictionary<string, List<long>> ();
		public static readonly List<string> UnlockedAchievements = new List<string> ();

		public static bool IsStoreLoaded { get; private set; }
		public static bool IsConnected
		{
			get { return Application.internetReachability != NetworkReachability.NotReachable; }
		}

		internal static void Phone (string line) { Console.WriteLine ("[phone] " + line); }

		// ---- store ----

		public static void loadStore ()
		{
			if (IsStoreLoaded) return;
			IsStoreLoaded = true;
			Phone ("store: " + prices.Count + " products loaded");
		}

		/// <summary>The product's price text, or "" while the store is not loaded (or for an unknown id).</summary>
		public static string getProductLocalizedPrice (string productId)
		{
			string price;
			return IsStoreLoaded && prices.TryGetValue (productId, out price) ? price : "";
		}

		public static void buyProduct (string productId)
		{
			Phone ("store: buy " + productId);
			if (!StorePays || !prices.ContainsKey (productId))
			{
				Phone ("store: purchase not completed");
				Raise (OnPurchaseFailed, productId);
				return;
			}
			if (Array.IndexOf (nonConsumables, productId) >= 0 && !owned.Contains (productId))
				owned.Add (productId);
			Phone ("store: purchase completed");
			Raise (OnPurchaseSucceeded, productId);
		}

		public static void restorePurchases ()
		{
			Phone ("store: restore purchases (" + owned.Count + " owned)");
			foreach (string productId in owned.ToArray ())
				Raise (OnPurchaseRestored, productId);
		}

		/// <summary>Test-only: the store reports a refund; the product is no longer owned.</summary>
		public static void ReportRefund (string productId)
		{
			owned.Remove (productId);
			Phone ("store: refunded " + productId);
			Raise (OnPurchaseRefunded, productId);
		}

		// ---- ads ----

		public static void fetchHZIncentivizedAd (string tag) { fetchedAds.Add (tag); }

		public static bool isAvailableHZIncentivizedAd (string tag) { return IsConnected && fetchedAds.Contains (tag); }

		/// <summary>Plays a rewarded video to the end when online (fetched or not); offline there is none.</summary>
		public static void showHZIncentivizedAd (string tag)
		{
			if (!IsConnected)
			{
				Phone ("no video available (" + tag + "): no connection");
				return;
			}
			fetchedAds.Remove (tag);
			Phone ("rewarded video (" + tag + ") played to the end");
			Raise (OnIncentivizedAdCompleted, tag);
		}

		public static void showHZInterstitialAd (string tag)
		{
			Phone (IsConnected ? "interstitial ad (" + tag + ")" : "no interstitial ad (" + tag + "): no connection");
		}

		public static void showMoreApps ()
		{
			if (IsConnected)
			{
				Phone ("more apps page");
				return;
			}
			Phone ("more apps page failed: no connection");
			Action a = OnShowMoreAppFailed;
			if (a != null) a ();
		}

		// ---- Google Play Games ----

		public static void initGameCenterManager ()
		{
			bool signedIn = IsConnected;
			Phone (signedIn ? "Google Play Games: signed in as the local player" : "Google Play Games: sign-in failed, no connection");
			Action<bool> a = OnPlayerAuthenticated;
			if (a != null) a (signedIn);
		}

		public static void reportScore (long score, string leaderboardId)
		{
			List<long> list;
			if (!ReportedScores.TryGetValue (leaderboardId, out list))
				ReportedScores[leaderboardId] = list = new List<long> ();
			list.Add (score);
			Phone ("score " + score + " reported to " + leaderboardId);
		}

		public static void UnlockAchievement (string achievementId)
		{
			if (!UnlockedAchievements.Contains (achievementId))
				UnlockedAchievements.Add (achievementId);
			Phone ("achievement unlocked: " + achievementId);
		}

		public static void showLeaderboard (string leaderboardId)
		{
			List<long> list;
			if (!ReportedScores.TryGetValue (leaderboardId, out list) || list.Count == 0)
			{
				Phone ("leaderboard " + leaderboardId + ": no scores yet");
				return;
			}
			List<long> sorted = new List<long> (list);
			sorted.Sort ((a, b) => b.CompareTo (a));
			Phone ("leaderboard " + leaderboardId + ": " + string.Join (", ", sorted));
		}

		// ---- phone services ----

		/// <summary>No social app is installed on this phone.</summary>
		public static void CheckIsPackageInstalled (string packageName)
		{
			Action<string, bool> a = OnPackageInstalled;
			if (a != null) a (packageName, false);
		}

		public static void addEventListener (string eventName) { }

		public static void suscribeToListeners () { }

		public static void sendMail (string subject, string to) { Phone ("mail to " + to + ": " + subject); }

		public static void startShareIntent (string title, string text) { Phone ("share (" + title + "): " + text); }

		/// <summary>Leaves the app for the page (the engine sends OnApplicationPause true, then false).</summary>
		public static void openUrl (string url)
		{
			Phone ("open " + url);
			Application.OpenURL (url);
		}

		public static void showMessage (string title, string text) { Phone (title + ": " + text); }

		/// <summary>Test-only: store unloaded and unpaid, nothing owned or fetched, no scores,
		/// achievements or open dialog. Event handlers stay.</summary>
		public static void ResetForTest ()
		{
			StorePays = false;
			IsStoreLoaded = false;
			owned.Clear ();
			fetchedAds.Clear ();
			ReportedScores.Clear ();
			UnlockedAchievements.Clear ();
			AlleTro.Dialog.Open = null;
		}

		static void Raise (Action<string> e, string arg)
		{
			if (e != null) e (arg);
		}
	}
}

namespace AlleTro
{
	/// <summary>The same bridge under the publisher account's name.</summary>
	public class Bridge : LabCave.Bridge { }

	/// <summary>A native message box with one OK button.</summary>
	public class Message
	{
		public static Message Create (string title, string message)
		{
			LabCave.Bridge.Phone (title + ": " + message);
			return new Message ();
		}
	}

	/// <summary>A native yes/no dialog; it stays Open until Answer closes it and raises OnComplete.</summary>
	public class Dialog
	{
		public string yes, no;
		public event Action<bool> OnComplete;

		public static Dialog Open { get; internal set; }

		public static Dialog Create (string title, string message, string yes, string no)
		{
			LabCave.Bridge.Phone ("dialog: " + title + ": " + message + " [" + yes + " / " + no + "]");
			Open = new Dialog { yes = yes, no = no };
			return Open;
		}

		/// <summary>The player taps yes (true) or no (false) on the open dialog, if any.</summary>
		public static void Answer (bool result)
		{
			Dialog d = Open;
			if (d == null) return;
			Open = null;
			LabCave.Bridge.Phone ("dialog answered: " + (result ? d.yes : d.no));
			Action<bool> a = d.OnComplete;
			if (a != null) a (result);
		}
	}
}
