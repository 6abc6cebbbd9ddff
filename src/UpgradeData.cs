using UnityEngine;

using System;
using System.Xml.Serialization;

/// <summary>
/// Values that one upgrade level adds to a car.
/// </summary>
[Serializable]
public class Upgrade
{
	/// <summary>
	/// Each field is added to the car's current value by ApplyUpgrade, so these are increments per
	/// level, not absolute stats.
	/// </summary>
	public int life;
	public float maxFuel;
	public float TimeSubFuelIdle;
	public float TimeSubFuelMoving;
	public float torqueOnAir;
	public float suspension;
	/// <summary>
	/// Passed to ResetCenterOfMass rather than added, so it is handed over as a displacement for
	/// the car controller to apply.
	/// </summary>
	public Vector3 centerOfMassDisp;
	public float maxTorqueAccelerate;
	public float maxTorqueDecelerate;
	public float maxTorqueBreak;
}

/// <summary>
/// Upgrade controller.
/// this class control logic about the upgrades and have a reference to
/// a list of upgrades for each type of car that player will get.
/// </summary>
/// 
public class UpgradeController : MonoBehaviour
{
	/// <summary>
	/// The upgrades for each upgrade level.
	/// </summary>
	public Upgrade[]upgrades;
	/// <summary>
	/// The prices depending on the level of the upgrades. No all upgrades are costly the same.
	/// </summary>
	public int[]prices;

	/// <summary>
	/// How many of the last upgrade levels are premium.
	/// </summary>
	public int premiumCoinsUpgrade;
	

    /// <summary>
    /// Init
    /// give reference to my singleton and then
    /// dondestroyonload of this object.
    /// all the information inside this class is 
    /// gonna be required tough the entire game.
    /// </summary>
    void Start()
    { 
		// Registers this instance so other scripts reach the upgrade data through
		// SingletonManager; it must run before any of them call into it.
		SingletonManager.Instance.upgradeController = this;
        // Keeps the prices and upgrade tables alive across scene loads, since purchases and
        // ApplyUpgrade happen in different scenes.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Applies the upgrades.
    /// You just bought a shinny upgrade!
    /// Lets try now how fast this new horse can run
    /// </summary>
    public void ApplyUpgrade()
    {
        // Each car keeps its own four upgrade levels (fuel, air torque, control, power), and each
        // level indexes the shared upgrades array; an index past the array's end throws. A
        // selected car index outside 0 to 3 applies nothing.
        if (SingletonManager.Instance.indexSelectedCar == 0)
        {
            // Values are added, so calling this twice on the same car controller doubles the
            // bonus; call it once per car setup.
            SingletonManager.Instance.carController.maxFuel += upgrades[SingletonManager.Instance.Car00Fuel].maxFuel;
            SingletonManager.Instance.carController.timeSubFuelIdle += upgrades[SingletonManager.Instance.Car00Fuel].TimeSubFuelIdle;
            SingletonManager.Instance.carController.timeSubFuelMoving += upgrades[SingletonManager.Instance.Car00Fuel].TimeSubFuelMoving;
            SingletonManager.Instance.carController.torqueOnAir += upgrades[SingletonManager.Instance.Car00TorqueOnAir].torqueOnAir;
            SingletonManager.Instance.carController.suspension += upgrades[SingletonManager.Instance.Car00Control].suspension;
            // Control drives both suspension and centre of mass, so the same level index is used
            // for both lines.
            SingletonManager.Instance.carController.ResetCenterOfMass(upgrades[SingletonManager.Instance.Car00Control].centerOfMassDisp);
            // Power drives all three torque limits from one level index.
            SingletonManager.Instance.carController.maxTorqueAccelerate += upgrades[SingletonManager.Instance.Car00Power].maxTorqueAccelerate;
            SingletonManager.Instance.carController.maxTorqueDecelerate += upgrades[SingletonManager.Instance.Car00Power].maxTorqueDecelerate;
            SingletonManager.Instance.carController.maxTorqueBreak += upgrades[SingletonManager.Instance.Car00Power].maxTorqueBreak;
        }
        else
        if (SingletonManager.Instance.indexSelectedCar == 1)
        {
            SingletonManager.Instance.carController.maxFuel += upgrades[SingletonManager.Instance.Car01Fuel].maxFuel;
            SingletonManager.Instance.carController.timeSubFuelIdle += upgrades[SingletonManager.Instance.Car01Fuel].TimeSubFuelIdle;
            SingletonManager.Instance.carController.timeSubFuelMoving += upgrades[SingletonManager.Instance.Car01Fuel].TimeSubFuelMoving;
            SingletonManager.Instance.carController.torqueOnAir += upgrades[SingletonManager.Instance.Car01TorqueOnAir].torqueOnAir;
            SingletonManager.Instance.carController.suspension += upgrades[SingletonManager.Instance.Car01Control].suspension;
            SingletonManager.Instance.carController.ResetCenterOfMass(upgrades[SingletonManager.Instance.Car01Control].centerOfMassDisp);
            SingletonManager.Instance.carController.maxTorqueAccelerate += upgrades[SingletonManager.Instance.Car01Power].maxTorqueAccelerate;
            SingletonManager.Instance.carController.maxTorqueDecelerate += upgrades[SingletonManager.Instance.Car01Power].maxTorqueDecelerate;
            SingletonManager.Instance.carController.maxTorqueBreak += upgrades[SingletonManager.Instance.Car01Power].maxTorqueBreak;
        }
        else
        if (SingletonManager.Instance.indexSelectedCar == 2)
        {
            SingletonManager.Instance.carController.maxFuel += upgrades[SingletonManager.Instance.Car02Fuel].maxFuel;
            SingletonManager.Instance.carController.timeSubFuelIdle += upgrades[SingletonManager.Instance.Car02Fuel].TimeSubFuelIdle;
            SingletonManager.Instance.carController.timeSubFuelMoving += upgrades[SingletonManager.Instance.Car02Fuel].TimeSubFuelMoving;
            SingletonManager.Instance.carController.torqueOnAir += upgrades[SingletonManager.Instance.Car02TorqueOnAir].torqueOnAir;
            SingletonManager.Instance.carController.suspension += upgrades[SingletonManager.Instance.Car02Control].suspension;
            SingletonManager.Instance.carController.ResetCenterOfMass(upgrades[SingletonManager.Instance.Car02Control].centerOfMassDisp);
            SingletonManager.Instance.carController.maxTorqueAccelerate += upgrades[SingletonManager.Instance.Car02Power].maxTorqueAccelerate;
            SingletonManager.Instance.carController.maxTorqueDecelerate += upgrades[SingletonManager.Instance.Car02Power].maxTorqueDecelerate;
            SingletonManager.Instance.carController.maxTorqueBreak += upgrades[SingletonManager.Instance.Car02Power].maxTorqueBreak;
        }
        else
        if (SingletonManager.Instance.indexSelectedCar == 3)
        {
            SingletonManager.Instance.carController.maxFuel += upgrades[SingletonManager.Instance.Car03Fuel].maxFuel;
            SingletonManager.Instance.carController.timeSubFuelIdle += upgrades[SingletonManager.Instance.Car03Fuel].TimeSubFuelIdle;
            SingletonManager.Instance.carController.timeSubFuelMoving += upgrades[SingletonManager.Instance.Car03Fuel].TimeSubFuelMoving;
            SingletonManager.Instance.carController.torqueOnAir += upgrades[SingletonManager.Instance.Car03TorqueOnAir].torqueOnAir;
            SingletonManager.Instance.carController.suspension += upgrades[SingletonManager.Instance.Car03Control].suspension;
            SingletonManager.Instance.carController.ResetCenterOfMass(upgrades[SingletonManager.Instance.Car03Control].centerOfMassDisp);
            SingletonManager.Instance.carController.maxTorqueAccelerate += upgrades[SingletonManager.Instance.Car03Power].maxTorqueAccelerate;
            SingletonManager.Instance.carController.maxTorqueDecelerate += upgrades[SingletonManager.Instance.Car03Power].maxTorqueDecelerate;
            SingletonManager.Instance.carController.maxTorqueBreak += upgrades[SingletonManager.Instance.Car03Power].maxTorqueBreak;
        }
    }

    /// <summary>
    /// Calculates the price.
    /// I can buy this new truck yet?
    /// this is the question that this function
    /// will answer using the price given
    /// </summary>
    /// <returns>The price to buy.</returns>
    /// <param name="carUpgrade">Car upgrade.</param>
    public int CalculatePrice(int carUpgrade)
    {
        int price = 0;
        // A level at or past the end of prices costs 0, which marks a car with every level bought.
        if (carUpgrade < prices.Length)
        {
            price = prices[carUpgrade];
        }
        return price;
    }

    /// <summary>
    /// Determines if next upgrade is the same money.
    /// Some of the are normal upgrades and you can buy it with the earned coins
    /// the other are premium and they are fro people who worshipped the Big Boss.
    /// </summary>
    /// <returns><c>true</c> if is next upgrade normal; otherwise, <c>false</c>.</returns>
    /// <param name="carUpgrade">Car upgrade.</param>
    public bool isNextUpgradeNormal(int carUpgrade)
    {
        // The last premiumCoinsUpgrade levels are premium. Example: 10 prices with 3 premium makes
        // levels 0 to 6 normal and 7 to 9 premium.
        if (carUpgrade < prices.Length - premiumCoinsUpgrade)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Can an specific car be upgraded.
    /// </summary>
    /// <returns><c>true</c>, if in every position I can put one upgrade, <c>false</c> otherwise.</returns>
    /// <param name="carUpgrade">Car upgrade.</param>
    public bool CanUpgrade(int carUpgrade)
    {
        // The price is read before the premium check, but it is only charged for normal levels.
        int price = 0;
        price = CalculatePrice(carUpgrade);
		
        
        // Premium levels, and any level past the table, always return false here and charge
        // nothing.
        if (carUpgrade < prices.Length - premiumCoinsUpgrade)
        {
            if (SingletonManager.Instance.CoinsEarned >= price)
            {
                // Coins are deducted here, so callers must treat a true result as a completed
                // purchase and not call it again just to test affordability.
                SingletonManager.Instance.CoinsEarned -= price;
                return true;
            }
            else
            {
				// The coin shortage prompt is only shown on mobile builds; elsewhere the purchase
				// simply fails.
				if(AppEventHandler.isiOSorAndroid)
				{
					AskForCoinsPackage (price);
				}
                
                return false;
            }
           
        }
        else
        {
            return false;
        }
    }

	
	private void AskForCoinsPackage(int price)
	{
		// Example: price 500 with 320 coins earned gives 180 missing, which is the number shown to
		// the player.
		int amountMissing = price - SingletonManager.Instance.CoinsEarned;

		string[] coinsToBuy = new string[]
		{
			"com.om.downhill.super.bike.racing.stackofcoins",
			"com.om.downhill.super.bike.racing.pileofcoins",
			"com.om.downhill.super.bike.racing.vaultofcoins"
		};

		// Stops at the first coin package that would cover the price; if no package is large
		// enough, no message is shown.
		for(int i = 0 ; i < SingletonManager.Instance.coinsPurchasesManager.coins.Length ; i++)
		{

			// Compares the current coins plus the package size against the full price, not against
			// the missing amount.
			if(SingletonManager.Instance.CoinsEarned + SingletonManager.Instance.coinsPurchasesManager.coins[i].numItems >= price)
			{
				if(LabCave.Bridge.IsStoreLoaded)// this condition is because still the android Bridge waits for loading the lib
				{
					LabCave.Bridge.showMessage("Not enough coins!" , "You need " + amountMissing.ToString() + " more coins.");
					break;
				}
				else
				{	   
					// The store is loaded first when not ready, then the same message is shown.
					LabCave.Bridge.loadStore();
					LabCave.Bridge.showMessage("Not enough coins!" , "You need " + amountMissing.ToString() + " more coins.");
					break;
				}
			}
		}
	}

	/// <summary>
	/// Raises the buy more coins dialog complete event.
	/// </summary>
	/// <param name="result">If set to <c>true</c> result.</param>
	void OnBuyMoreCoinsDialogComplete(bool result)
	{
		// Only a confirmed dialog starts a store purchase; PlayerBuying is set before buyProduct
		// so the purchase result can be matched to this request.
		if (result) 
		{
			SingletonManager.Instance.PlayerBuying = true;
			LabCave.Bridge.buyProduct(SingletonManager.Instance.PackageToBuy);
		}
	}
}
