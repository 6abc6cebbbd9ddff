// Stand-in for UniRate (the rate-this-app plugin): asked to rate, it opens the game's store page
// when the phone is online and does nothing offline.
using UnityEngine;

public class UniRate
{
	static UniRate instance;

	public static UniRate Instance
	{
		get { return instance ?? (instance = new UniRate ()); }
	}

	public const string StorePage = "market://details?id=com.om.downhill.super.bike.racing";

	public void RateIfNetworkAvailable ()
	{
		if (!LabCave.Bridge.IsConnected)
			return;
		LabCave.Bridge.Phone ("open store page " + StorePage);
		Application.OpenURL (StorePage);
	}
}
