using UnityEngine;
using Xunit;

/// <summary>The upgrade screen and the rules of buying an upgrade.</summary>
public class UpgradeTests
{
	// The screen shows the selected car's levels, the next prices (dashes at the cap), the
	// coins, and x2 as done when owned.
	[Fact]
	public void TheUpgradeScreenShowsTheSelectedCarsState ()
	{
		World.Fresh ();
		SingletonManager player = SingletonManager.Instance;
		player.Car01Power = 3;
		player.Car01Fuel = 8;
		player.Car00Power = 5;
		player.CoinsEarned = 1234;
		player.X2Multiplier = 2;
		World.Run ("click MainMenuManager.NextCar");
		Look.ToUpgrades ();
		string show = Look.Show ();
		Assert.Contains ("TorqueOnAirPrice=\"10\" PowerPrice=\"40\" PowerLevel=\"3/8\" FuelPrice=\"---\" FuelLevel=\"8/8\" ControlPrice=\"10\"", show);
		Assert.Contains ("X2Price=\"DONE!\" Coins=\"1234\"", show);
		Assert.Equal ("panels: UpgradesRoot TopBarRoot", Look.Line (show, "panels:"));
		Assert.DoesNotContain ("BuyX2Coins", Look.Line (show, "buttons:"));
		Assert.DoesNotContain ("UpgradeFuel", Look.Line (show, "buttons:"));
		Look.NoExceptions ();
	}

	// An upgrade from level n costs prices[n]; coins paid, level up, saved.
	[Fact]
	public void BuyingAnUpgradePaysItsLevelsPriceAndSaves ()
	{
		World.Fresh ();
		SingletonManager.Instance.CoinsEarned = 100;
		SingletonManager.Instance.Car00Fuel = 4;
		Look.ToUpgrades ();
		string show = World.Run ("click UpgradeManager.UpgradeFuel", "click UpgradeManager.UpgradeTorqueOnAir", "click UpgradeManager.UpgradeControl", "show");
		Assert.Equal (100 - 50 - 10 - 10, SingletonManager.Instance.CoinsEarned);
		Assert.Contains ("TorqueOnAirPrice=\"20\" TorqueOnAirLevel=\"1/8\" PowerPrice=\"10\" FuelPrice=\"60\" FuelLevel=\"5/8\" ControlPrice=\"20\" ControlLevel=\"1/8\"", show);
		Assert.Contains ("Coins=\"30\"", show);
		string prefs = Look.Prefs ();
		Assert.Contains ("Car00Fuel\t5", prefs);
		Assert.Contains ("CoinsEarned\t30", prefs);
		Look.NoExceptions ();
	}

	// Cap: buying level 8 turns the track to dashes, hides its coin and disables its button.
	[Fact]
	public void TheEighthLevelShowsDashesAndDisablesTheTrack ()
	{
		World.Fresh ();
		SingletonManager.Instance.CoinsEarned = 500;
		SingletonManager.Instance.Car00Power = 7;
		Look.ToUpgrades ();
		string said = World.Run ("click UpgradeManager.UpgradePower", "click UpgradeManager.UpgradePower", "show");
		Assert.Contains ("no button for UpgradeManager.UpgradePower on the screen", said);
		Assert.Equal (8, SingletonManager.Instance.Car00Power);
		Assert.Equal (420, SingletonManager.Instance.CoinsEarned);
		Assert.Contains ("PowerPrice=\"---\" PowerLevel=\"8/8\"", said);
		Assert.False (Look.Obj ("PowerCoin").activeSelf);
		Assert.DoesNotContain ("UpgradePower", Look.Line (said, "buttons:"));
		Look.NoExceptions ();
	}

	// A premium level (here the last one, made premium by this test) is refused: nothing paid, no message.
	[Fact]
	public void APremiumLevelIsRefused ()
	{
		World.Fresh ();
		SingletonManager.Instance.CoinsEarned = 500;
		SingletonManager.Instance.Car00Control = 7;
		Look.ToUpgrades ();
		SingletonManager.Instance.upgradeController.premiumCoinsUpgrade = 1;
		string said = World.Run ("click UpgradeManager.UpgradeControl");
		Assert.Equal (7, SingletonManager.Instance.Car00Control);
		Assert.Equal (500, SingletonManager.Instance.CoinsEarned);
		Assert.DoesNotContain ("[phone]", said);
	}

	[Fact]
	public void ShortOfCoinsTheUpgradeIsRefusedWithAMessage ()
	{
		World.Fresh ();
		SingletonManager.Instance.CoinsEarned = 5;
		SingletonManager.Instance.Car00TorqueOnAir = 2;
		Look.ToUpgrades ();
		string said = World.Run ("click UpgradeManager.UpgradeTorqueOnAir");
		Assert.Contains ("[phone] Not enough coins!: You need 25 more coins.", said);
		Assert.Equal (2, SingletonManager.Instance.Car00TorqueOnAir);
		Assert.Equal (5, SingletonManager.Instance.CoinsEarned);
	}

	// The shop panel (free coins refresh this screen's label), more
	// games, back to the menu (the kept objects stay single), and on to the level.
	[Fact]
	public void TheUpgradeScreenLeadsToTheShopTheMenuTheLevelAndMoreGames ()
	{
		World.Fresh ();
		Look.ToUpgrades ();
		string show = World.Run ("click UpgradeManager.EnableShop_Button", "click CoinPurchasesManager.PurchaseFreeCoins", "show");
		Assert.Equal ("panels: ShopMenuRoot TopBarRoot", Look.Line (show, "panels:"));
		Assert.Contains ("Pack1Price=\"0,99 €\"", show);
		Assert.Contains ("Coins=\"200\"", show);
		Assert.DoesNotContain ("EnableShop_Button", Look.Line (show, "buttons:"));
		show = World.Run ("click UpgradeManager.EnableUpgrades_Button", "show");
		Assert.Equal ("panels: UpgradesRoot TopBarRoot", Look.Line (show, "panels:"));

		string said = World.Run ("click UpgradeManager.LoadMultiplayerLevel", "network off", "click UpgradeManager.LoadMultiplayerLevel", "network on");
		Assert.Contains ("[phone] more apps page" + System.Environment.NewLine, said);
		Assert.Contains ("[phone] more apps page failed: no connection" + System.Environment.NewLine + "[phone] no interstitial ad (main-menu)", said);

		World.Run ("click UpgradeManager.LoadPreviousScene", "wait 1.1");
		Assert.Equal ("MainMenu", Host.SceneName);
		Assert.Single (Object.FindObjectsOfType<UpgradeController> ());
		Assert.Single (Object.FindObjectsOfType<AudioManager> ());
		Assert.Single (Object.FindObjectsOfType<AppEventHandler> ());
		Look.NoExceptions ();

		Look.ToUpgrades ();
		World.Run ("click UpgradeManager.LoadSingleplayerLevel", "wait 1.1");
		Assert.Equal ("Level", Host.SceneName);
	}
}
