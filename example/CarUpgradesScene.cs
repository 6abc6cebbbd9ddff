using UnityEngine;

/// <summary>
/// The CarUpgrades scene as the Unity editor would have saved it: a camera, the fade, the coin
/// shop's manager and UpgradeManager with its panels — the upgrades (four tracks, each with its
/// button, price label, coin icon and 8 level sprites; the x2 button; back, play, more games),
/// the shop (packs, the x2 offer, the two free-coins layouts, back) and the top bar (coins, shop
/// button). It relies on the objects kept from the MainMenu scene. Placeholder numbers only.
/// </summary>
public static class CarUpgradesScene
{
	public static void Build ()
	{
		GameObject camera = SceneKit.Obj ("Main Camera", null, 0, 3, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		MainMenuScene.ScreenFade (0.5f);

		Transform ui = SceneKit.Obj ("UI Root").transform;
		GameObject upgradesRoot = SceneKit.Panel ("UpgradesRoot", ui);
		GameObject shop = SceneKit.Panel ("ShopMenuRoot", ui);
		GameObject topBar = SceneKit.Panel ("TopBarRoot", ui);
		UpgradeManager upgrades = SceneKit.Add<UpgradeManager> ("UpgradeManager", ui);
		upgrades.upgradesRoot = upgradesRoot;
		upgrades.shopMenuRoot = shop;
		upgrades.topBarRoot = topBar;

		// The four tracks, in UpgradeManager's coin icon order: torque on air, power, fuel, control.
		string[] tracks = { "TorqueOnAir", "Power", "Fuel", "Control" };
		UIButton[] buttons = new UIButton[4];
		UILabel[] prices = new UILabel[4];
		GameObject[][] levels = new GameObject[4][];
		upgrades.upgradeCoinSprite = new GameObject[4];
		for (int t = 0; t < 4; t++)
		{
			buttons [t] = SceneKit.Button ("UpgradeManager.Upgrade" + tracks [t], upgradesRoot.transform);
			prices [t] = SceneKit.Label (tracks [t] + "Price", buttons [t].transform);
			upgrades.upgradeCoinSprite [t] = SceneKit.Sprite (tracks [t] + "Coin", buttons [t].transform).gameObject;
			levels [t] = new GameObject[8];
			for (int l = 0; l < 8; l++)
			{
				// Level sprite l + 1 of 8; its label says so in the show command.
				levels [t] [l] = SceneKit.Sprite (tracks [t] + "Level" + (l + 1), upgradesRoot.transform).gameObject;
				SceneKit.Label (tracks [t] + "Level", levels [t] [l].transform, (l + 1) + "/8");
			}
		}
		upgrades.torqueOnAirUpgradeButton = buttons [0];
		upgrades.powerUpgradeButton = buttons [1];
		upgrades.fuelUpgradeButton = buttons [2];
		upgrades.controlUpgradeButton = buttons [3];
		upgrades.torqueOnAirUpgrade_Price = prices [0];
		upgrades.powerUpgrade_Price = prices [1];
		upgrades.fuelUpgrade_Price = prices [2];
		upgrades.controlUpgrade_Price = prices [3];
		upgrades.torqueOnAirUpgradeSprites = levels [0];
		upgrades.powerUpgradeSprites = levels [1];
		upgrades.fuelUpgradeSprites = levels [2];
		upgrades.controlUpgradeSprites = levels [3];
		upgrades.x2_Button = SceneKit.Button ("CoinPurchasesManager.BuyX2Coins", upgradesRoot.transform);
		upgrades.x2_Price = SceneKit.Label ("X2Price", upgrades.x2_Button.transform);
		SceneKit.Button ("UpgradeManager.LoadPreviousScene", upgradesRoot.transform);
		SceneKit.Button ("UpgradeManager.LoadSingleplayerLevel", upgradesRoot.transform);
		SceneKit.Button ("UpgradeManager.LoadMultiplayerLevel", upgradesRoot.transform);

		// Shop panel: the packs, the x2 offer (hidden by the no-purchase layout), free coins, back.
		MainMenuScene.CoinShop (shop.transform, upgrades.gameObject);
		upgrades.x2_Go = SceneKit.Sprite ("X2Offer", shop.transform).gameObject;
		upgrades.freeCoins_Purchase = SceneKit.Sprite ("FreeCoinsPurchase", shop.transform).gameObject;
		upgrades.freeCoins_No_Purchase = SceneKit.Sprite ("FreeCoinsNoPurchase", shop.transform).gameObject;
		SceneKit.Button ("CoinPurchasesManager.PurchaseFreeCoins", upgrades.freeCoins_No_Purchase.transform);
		SceneKit.Button ("UpgradeManager.EnableUpgrades_Button", shop.transform);

		// Top bar: the coins (two layouts), the shop button.
		upgrades.topBar_Purchase = SceneKit.Sprite ("TopBarPurchase", topBar.transform).gameObject;
		upgrades.coinsLabel_Purchases = SceneKit.Label ("CoinsPurchase", upgrades.topBar_Purchase.transform);
		upgrades.topBar_No_Purchase = SceneKit.Sprite ("TopBarNoPurchase", topBar.transform).gameObject;
		upgrades.coinsLabel_No_Purchases = SceneKit.Label ("Coins", upgrades.topBar_No_Purchase.transform);
		upgrades.topBarButton = SceneKit.Button ("UpgradeManager.EnableShop_Button", topBar.transform).gameObject;
	}
}
