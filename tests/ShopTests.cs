using UnityEngine;
using Xunit;

/// <summary>Buying cars and coins: the store answers unpaid unless a test makes it pay.</summary>
public class ShopTests
{
	const string Id = "com.om.downhill.super.bike.racing.";

	// On a locked car Play asks the store for it; unpaid, the car stays locked. Unlock all is
	// greyed out because the menu's Start marks every car owned.
	[Fact]
	public void PlayOnALockedCarAsksTheStoreWhichAnswersUnpaid ()
	{
		World.Fresh ();
		LabCave.Bridge.ReportRefund (Id + "secondcar");
		string said = World.Run ("click MainMenuManager.NextCar", "click MainMenuManager.LoadSelectLevelMenu", "wait 1.1", "click MainMenuManager.UnlockAllCars");
		Assert.Contains ("[phone] store: buy " + Id + "secondcar" + System.Environment.NewLine + "[phone] store: purchase not completed", said);
		Assert.Equal ("MainMenu", Host.SceneName);
		Assert.Equal (0, SingletonManager.Instance.Car01Purchased);
		Assert.False (SingletonManager.Instance.PlayerBuying);
		Assert.Contains ("no button for MainMenuManager.UnlockAllCars on the screen", said);
		Look.NoExceptions ();
	}

	// Pack prices come from the store once it answers (BUY before), pack sizes from the scene;
	// a rewarded video pays the free coins, no video offline.
	[Fact]
	public void TheCoinShopShowsStorePricesAndPaysFreeCoinsForAVideo ()
	{
		World.Fresh (false);
		Host.SetReachability (NetworkReachability.NotReachable);
		Scenes.Start ();
		Host.Step ();
		string show = World.Run ("click MainMenuManager.EnableShop_Button", "show");
		Assert.Contains ("Pack1Price=\"BUY\" Pack1Coins=\"500\" Pack2Price=\"BUY\" Pack2Coins=\"2000\" Pack3Price=\"BUY\" Pack3Coins=\"5000\"", show);
		show = World.Run ("network on", "click MainMenuManager.EnableMainMenu_Button", "click MainMenuManager.EnableShop_Button", "show");
		Assert.Contains ("Pack1Price=\"0,99 €\" Pack1Coins=\"500\" Pack2Price=\"2,99 €\" Pack2Coins=\"2000\" Pack3Price=\"4,99 €\"", show);

		string said = World.Run ("click CoinPurchasesManager.PurchaseFreeCoins", "network off", "click CoinPurchasesManager.PurchaseFreeCoins", "network on", "show");
		Assert.Contains ("[phone] rewarded video (free-coins) played to the end", said);
		Assert.Contains ("[phone] no video available (free-coins): no connection", said);
		Assert.Contains ("Coins=\"200\"", said);
		Assert.Equal (200, SingletonManager.Instance.CoinsEarned);
		Assert.Contains ("CoinsEarned\t200", Look.Prefs ());
		Look.NoExceptions ();
	}

	[Fact]
	public void AnUnpaidStoreGrantsNoCoinsNorX2 ()
	{
		World.Fresh ();
		string said = World.Run ("click MainMenuManager.EnableShop_Button", "click CoinPurchasesManager.BuyFirstPackCoins",
			"click CoinPurchasesManager.BuySecondPackCoins", "click CoinPurchasesManager.BuyThirdPackCoins", "click CoinPurchasesManager.BuyX2Coins");
		Assert.Equal (4, Look.Count (said, "[phone] store: purchase not completed"));
		Assert.Equal (0, SingletonManager.Instance.CoinsEarned);
		Assert.Equal (1, SingletonManager.Instance.X2Multiplier);
		Assert.False (SingletonManager.Instance.PlayerBuying);
	}

	// A paying store (set by this test only) grants through AppEventHandler: the car (saved), the
	// packs, x2 once (2, not 3), and an unlock-all that the store reports.
	[Fact]
	public void APaidStoreGrantsCarsCoinPacksAndX2Once ()
	{
		World.Fresh ();
		LabCave.Bridge.ReportRefund (Id + "thirdcar");
		LabCave.Bridge.StorePays = true;
		World.Run ("click MainMenuManager.NextCar", "click MainMenuManager.NextCar", "click MainMenuManager.LoadSelectLevelMenu", "wait 1.1");
		Assert.Equal ("MainMenu", Host.SceneName);
		Assert.Equal (1, SingletonManager.Instance.Car02Purchased);
		Assert.Contains ("Car02Purchased\t1", Look.Prefs ());
		Assert.Equal (UIButtonColor.State.Disabled, SingletonManager.Instance.mainMenu.unlockAllButton.state);

		string show = World.Run ("click MainMenuManager.EnableShop_Button", "click CoinPurchasesManager.BuyFirstPackCoins", "click CoinPurchasesManager.BuySecondPackCoins",
			"click CoinPurchasesManager.BuyThirdPackCoins", "click CoinPurchasesManager.BuyX2Coins", "click CoinPurchasesManager.BuyX2Coins", "show");
		Assert.Contains ("Coins=\"7500\"", show);
		Assert.Equal (7500, SingletonManager.Instance.CoinsEarned);
		Assert.Equal (2, SingletonManager.Instance.X2Multiplier);
		Assert.Contains ("X2Multiplier\t2", Look.Prefs ());

		LabCave.Bridge.ReportRefund (Id + "unlockall");
		Assert.Equal (0, SingletonManager.Instance.Car03Purchased);
		LabCave.Bridge.buyProduct (Id + "unlockall");
		Assert.Equal (3, SingletonManager.Instance.Car01Purchased + SingletonManager.Instance.Car02Purchased + SingletonManager.Instance.Car03Purchased);
		Look.NoExceptions ();
	}
}
