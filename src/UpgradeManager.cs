/*
 * Runs an upgrade and shop screen built from NGUI widgets, with all of its persistent state held
 * on SingletonManager.Instance. That state includes the selected car index, four level counters
 * per car for cars 0 to 3, the coin count and the double-coins multiplier. Start registers the
 * manager with the singleton and then opens the upgrades panel. CheckCarProperties redraws the
 * level sprites, prices and coin count from the stored levels. Each Upgrade method asks
 * upgradeController.CanUpgrade, raises and saves the level when it returns true, and always
 * redraws afterwards. The remaining methods switch between the shop and upgrades panels, fade to
 * other scenes through ScreenFadeInOut, or call the LabCave bridge for the more-apps screen,
 * falling back to an interstitial if it fails.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour {

	/// <summary>
	/// Panel roots are shown and hidden to switch screens; topBarRoot is hidden as a whole only
	/// when DisableTopBar receives true.
	/// </summary>
	public GameObject shopMenuRoot, upgradesRoot, topBarRoot;

	public UIButton torqueOnAirUpgradeButton;
	/// <summary>
	/// Each sprite array is indexed by level minus one, so level n lights element n-1. Every array
	/// must therefore hold at least as many entries as the highest level a car can store.
	/// </summary>
	public GameObject[] torqueOnAirUpgradeSprites; 
	public UIButton powerUpgradeButton;
	public GameObject[] powerUpgradeSprites;
	public UIButton fuelUpgradeButton;
	public GameObject[] fuelUpgradeSprites;
	public UIButton controlUpgradeButton;
	public GameObject[] controlUpgradeSprites;
	
	/// <summary>
	/// Only coinsLabel_No_Purchases and the five price labels are written in this class.
	/// </summary>
	public UILabel coinsLabel_Purchases, coinsLabel_No_Purchases, torqueOnAirUpgrade_Price, powerUpgrade_Price, fuelUpgrade_Price, controlUpgrade_Price, x2_Price;

	public GameObject topBarButton; 
	public UIButton x2_Button;

	/// <summary>
	/// Indexes 0 to 3 belong to torque-on-air, power, fuel and control, matching the indexUpgrade
	/// values passed to DisableButton. The array needs at least four entries.
	/// </summary>
	public GameObject[] upgradeCoinSprite;

	public GameObject topBar_Purchase, topBar_No_Purchase;

	public GameObject x2_Go, freeCoins_Purchase, freeCoins_No_Purchase;

	void Start(){
		// Registration comes before the panel is built, so the singleton already refers to this
		// manager and its GameObject while the upgrades view is being populated.
		SingletonManager.Instance.upgradeManager = this;
		SingletonManager.Instance.coinsPurchasesManager.GUISceneController = this.gameObject;
		EnableUpgrades_Button ();
		EnablePurchases ();

		SingletonManager.Instance.audioManager.SceneNeedsMute ();
	}

	/// <summary>
	/// Called at the end of every CheckCarProperties, so the coin count is redrawn after each
	/// upgrade attempt.
	/// </summary>
	public void SetCoins(){
		coinsLabel_No_Purchases.text = SingletonManager.Instance.CoinsEarned.ToString();
	}

	/// <summary>
	/// Fixes the layout to the no-purchase variant: the x2 object is hidden and the no-purchase
	/// free-coins object is shown.
	/// </summary>
	private void EnablePurchases(){
		x2_Go.SetActive (false);
		freeCoins_Purchase.SetActive (false);
		freeCoins_No_Purchase.SetActive (true);
	}

	/// <summary>
	/// Passing false hides only topBarButton, so the top bar itself stays visible over the shop.
	/// </summary>
	public void EnableShop_Button(){
		shopMenuRoot.gameObject.SetActive (true);
		SingletonManager.Instance.RefreshPanelNGUI (shopMenuRoot);
		DisableTopBar (false);		
		upgradesRoot.gameObject.SetActive (false);
	}

	/// <summary>
	/// x2 button states: if X2Multiplier is above 1, the button is disabled with "DONE!".
	/// Otherwise, on iOS or Android it shows the store's localized price when the store is loaded,
	/// or "BUY" while a store load is requested. That label is not updated again until this method
	/// runs again. On other platforms the label is left untouched.
	/// </summary>
	public void EnableUpgrades_Button(){
		upgradesRoot.gameObject.SetActive (true);
		EnableTopBar ();
		if (SingletonManager.Instance.X2Multiplier > 1) {
			x2_Button.enabled = false;
			x2_Button.defaultColor = Color.grey;
			x2_Price.text = "DONE!";
		} else if (AppEventHandler.isiOSorAndroid) {
			if(LabCave.Bridge.IsStoreLoaded){
				x2_Price.text = LabCave.Bridge.getProductLocalizedPrice("com.om.downhill.super.bike.racing.doublecoins");
			}
			else{
				x2_Price.text = "BUY";
				LabCave.Bridge.loadStore();
			}
		}
		// The upgrades panel is refreshed and the shop is hidden before CheckCarProperties fills
		// in the sprites and prices for the selected car.
		SingletonManager.Instance.RefreshPanelNGUI (upgradesRoot);
		shopMenuRoot.gameObject.SetActive (false);
		CheckCarProperties ();
	}

	private void EnableTopBar(){
		topBarButton.SetActive (true);
		topBarRoot.SetActive (true);
		topBar_Purchase.SetActive (false);
		topBar_No_Purchase.SetActive (true);
		SingletonManager.Instance.RefreshPanelNGUI (topBarRoot);
	}

	/// <summary>
	/// With complete true the whole top bar is hidden; with false only the top-bar button is
	/// hidden.
	/// </summary>
	private void DisableTopBar(bool complete = true){
		if (complete) {
			topBarRoot.SetActive (false);
		} else {
			topBarButton.SetActive (false);
		}
	}

	/// <summary>
	/// Every level sprite and coin icon is switched off first, so that only the current level's
	/// sprite stays lit; without this, sprites from a previous car or level would remain visible.
	/// The selected car's four levels then drive the display. For example, if Car01Power is 3,
	/// powerUpgradeSprites[2] is shown and powerUpgrade_Price shows prices[3]. Level 0 lights no
	/// sprite.
	/// </summary>
	private void CheckCarProperties(){
		
		for(int i=0; i<upgradeCoinSprite.Length; i++){
			upgradeCoinSprite[i].SetActive(false);
		}

		for (int i = 0; i < torqueOnAirUpgradeSprites.Length; i++) {
			torqueOnAirUpgradeSprites [i].SetActive (false);
		}	
		for (int i = 0; i < powerUpgradeSprites.Length; i++) {
			powerUpgradeSprites [i].SetActive (false);
		}
		for (int i = 0; i < fuelUpgradeSprites.Length; i++) {
			fuelUpgradeSprites [i].SetActive (false);
		}
		for (int i = 0; i < controlUpgradeSprites.Length; i++) {
			controlUpgradeSprites [i].SetActive (false);
		}

		switch(SingletonManager.Instance.indexSelectedCar){

			case 0: 
				if(SingletonManager.Instance.Car00TorqueOnAir > 0)
					torqueOnAirUpgradeSprites[SingletonManager.Instance.Car00TorqueOnAir - 1].SetActive(true);
			
				if(SingletonManager.Instance.Car00Power > 0)
					powerUpgradeSprites[SingletonManager.Instance.Car00Power - 1].SetActive(true);
			
				if(SingletonManager.Instance.Car00Fuel > 0)
					fuelUpgradeSprites[SingletonManager.Instance.Car00Fuel - 1].SetActive(true);
			
				if(SingletonManager.Instance.Car00Control > 0)
					controlUpgradeSprites[SingletonManager.Instance.Car00Control - 1].SetActive(true);
			
				// All four coin icons are turned on before the price checks, because DisableButton
				// turns off the icon of any upgrade that has reached level 8. Reversing this order
				// would bring the icons back on maxed upgrades.
				upgradeCoinSprite[0].SetActive(true);
				upgradeCoinSprite[1].SetActive(true);
				upgradeCoinSprite[2].SetActive(true);
				upgradeCoinSprite[3].SetActive(true);

				// Levels 0 to 7 index the prices array, which therefore needs at least eight
				// entries. At level 8 or above, the button is greyed out and its label shows "---"
				// instead.
				if(SingletonManager.Instance.Car00TorqueOnAir < 8){
					torqueOnAirUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car00TorqueOnAir]).ToString();
				}else{
						DisableButton(torqueOnAirUpgradeButton, torqueOnAirUpgrade_Price, 0);
					
				}
				
				if(SingletonManager.Instance.Car00Power < 8){
					powerUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car00Power]).ToString();
				}else{
					DisableButton(powerUpgradeButton, powerUpgrade_Price, 1);
				}
				
				if(SingletonManager.Instance.Car00Fuel < 8){
					fuelUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car00Fuel]).ToString();
				}else{
					DisableButton(fuelUpgradeButton, fuelUpgrade_Price, 2);
				}
				
				if(SingletonManager.Instance.Car00Control < 8){
					controlUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car00Control]).ToString();
				}else{
					DisableButton(controlUpgradeButton, controlUpgrade_Price, 3);
				}
				break;

			case 1:
				if(SingletonManager.Instance.Car01TorqueOnAir > 0)
					torqueOnAirUpgradeSprites[SingletonManager.Instance.Car01TorqueOnAir - 1].SetActive(true);

				if(SingletonManager.Instance.Car01Power > 0)
					powerUpgradeSprites[SingletonManager.Instance.Car01Power - 1].SetActive(true);

				if(SingletonManager.Instance.Car01Fuel > 0)
					fuelUpgradeSprites[SingletonManager.Instance.Car01Fuel - 1].SetActive(true);

				if(SingletonManager.Instance.Car01Control > 0)
					controlUpgradeSprites[SingletonManager.Instance.Car01Control - 1].SetActive(true);

				upgradeCoinSprite[0].SetActive(true);
				upgradeCoinSprite[1].SetActive(true);
				upgradeCoinSprite[2].SetActive(true);
				upgradeCoinSprite[3].SetActive(true);
				
				if(SingletonManager.Instance.Car01TorqueOnAir < 8){
					torqueOnAirUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car01TorqueOnAir]).ToString();
				}else{
					DisableButton(torqueOnAirUpgradeButton, torqueOnAirUpgrade_Price, 0);
				}
				
				if(SingletonManager.Instance.Car01Power < 8){
					powerUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car01Power]).ToString();
				}else{
					DisableButton(powerUpgradeButton, powerUpgrade_Price, 1);
				}
				
				if(SingletonManager.Instance.Car01Fuel < 8){
					fuelUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car01Fuel]).ToString();
				}else{
					DisableButton(fuelUpgradeButton, fuelUpgrade_Price, 2);
				}
				
				if(SingletonManager.Instance.Car01Control < 8){
					controlUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car01Control]).ToString();
				}else{
					DisableButton(controlUpgradeButton, controlUpgrade_Price, 3);
				}
				break;

			case 2:
				if(SingletonManager.Instance.Car02TorqueOnAir > 0)
					torqueOnAirUpgradeSprites[SingletonManager.Instance.Car02TorqueOnAir - 1].SetActive(true);
				
				if(SingletonManager.Instance.Car02Power > 0)
					powerUpgradeSprites[SingletonManager.Instance.Car02Power - 1].SetActive(true);
				
				if(SingletonManager.Instance.Car02Fuel > 0)
					fuelUpgradeSprites[SingletonManager.Instance.Car02Fuel - 1].SetActive(true);

				if(SingletonManager.Instance.Car02Control > 0)
					controlUpgradeSprites[SingletonManager.Instance.Car02Control - 1].SetActive(true);

				upgradeCoinSprite[0].SetActive(true);
				upgradeCoinSprite[1].SetActive(true);
				upgradeCoinSprite[2].SetActive(true);
				upgradeCoinSprite[3].SetActive(true);
				
				if(SingletonManager.Instance.Car02TorqueOnAir < 8){
					torqueOnAirUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car02TorqueOnAir]).ToString();
				}else{
					DisableButton(torqueOnAirUpgradeButton, torqueOnAirUpgrade_Price, 0);
				}
				
				if(SingletonManager.Instance.Car02Power < 8){
					powerUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car02Power]).ToString();
				}else{
					DisableButton(powerUpgradeButton, powerUpgrade_Price, 1);
				}
				
				if(SingletonManager.Instance.Car02Fuel < 8){
					fuelUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car02Fuel]).ToString();
				}else{
					DisableButton(fuelUpgradeButton, fuelUpgrade_Price, 2);
				}
				
				if(SingletonManager.Instance.Car02Control < 8){
					controlUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car02Control]).ToString();
				}else{
					DisableButton(controlUpgradeButton, controlUpgrade_Price, 3);
				}
				break;

			case 3: 
				if(SingletonManager.Instance.Car03TorqueOnAir > 0)
					torqueOnAirUpgradeSprites[SingletonManager.Instance.Car03TorqueOnAir - 1].SetActive(true);

				if(SingletonManager.Instance.Car03Power > 0)
					powerUpgradeSprites[SingletonManager.Instance.Car03Power - 1].SetActive(true);

				if(SingletonManager.Instance.Car03Fuel > 0)
					fuelUpgradeSprites[SingletonManager.Instance.Car03Fuel - 1].SetActive(true);

				if(SingletonManager.Instance.Car03Control > 0)
					controlUpgradeSprites[SingletonManager.Instance.Car03Control - 1].SetActive(true);

				upgradeCoinSprite[0].SetActive(true);
				upgradeCoinSprite[1].SetActive(true);
				upgradeCoinSprite[2].SetActive(true);
				upgradeCoinSprite[3].SetActive(true);
				
				if(SingletonManager.Instance.Car03TorqueOnAir < 8){
					torqueOnAirUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car03TorqueOnAir]).ToString();
				}else{
					DisableButton(torqueOnAirUpgradeButton, torqueOnAirUpgrade_Price, 0);
				}
				
				if(SingletonManager.Instance.Car03Power < 8){
					powerUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car03Power]).ToString();
				}else{
					DisableButton(powerUpgradeButton, powerUpgrade_Price, 1);
				}
				
				if(SingletonManager.Instance.Car03Fuel < 8){
					fuelUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car03Fuel]).ToString();
				}else{
					DisableButton(fuelUpgradeButton, fuelUpgrade_Price, 2);
				}
				
				if(SingletonManager.Instance.Car03Control < 8){
					controlUpgrade_Price.text = (SingletonManager.Instance.upgradeController.prices[SingletonManager.Instance.Car03Control]).ToString();
				}else{
					DisableButton(controlUpgradeButton, controlUpgrade_Price, 3);
				}
				break;

			// Any index outside 0 to 3 only logs a warning, so every sprite and coin icon stays
			// hidden; the coin count is still refreshed below.
			default: 
				Debug.LogWarning("Error al upgradear coche, indexCarSelected Erroneo");
				break;
		}
		
		SetCoins ();
	}

	/// <summary>
	/// Marks an upgrade as maxed. Its price label is set to "---" and the button is disabled and
	/// greyed. The label's left anchor is set to relative 0, with an absolute offset equal to the
	/// negative of its right anchor's offset. Finally, the coin icon at indexUpgrade is hidden.
	/// </summary>
	private void DisableButton(UIButton button, UILabel label, int indexUpgrade){
			label.text = "---";
			button.isEnabled = false;
			button.defaultColor = Color.grey;
			label.leftAnchor.Set(0f, -label.rightAnchor.absolute);
			upgradeCoinSprite [indexUpgrade].SetActive (false);
	}
	
	/// <summary>
	/// The four Upgrade methods share one pattern. They pick the selected car's counter for this
	/// stat and pass its current level to CanUpgrade. Only when that returns true do they increment
	/// the counter and call SaveData. An index outside 0 to 3 changes nothing. The screen is
	/// redrawn in every case. For example, Car02TorqueOnAir at 4 with CanUpgrade(4) true becomes 5,
	/// lights sprite 4 and shows prices[5].
	/// </summary>
	public void UpgradeTorqueOnAir(){
		if(SingletonManager.Instance.indexSelectedCar == 0){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car00TorqueOnAir)){
				SingletonManager.Instance.Car00TorqueOnAir ++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar == 1){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car01TorqueOnAir)){
				SingletonManager.Instance.Car01TorqueOnAir ++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar == 2){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car02TorqueOnAir)){
				SingletonManager.Instance.Car02TorqueOnAir ++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar == 3){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car03TorqueOnAir)){
				SingletonManager.Instance.Car03TorqueOnAir ++;
				SingletonManager.Instance.SaveData();
			}
		}
		// The screen is redrawn even when no upgrade happened, so the UI always reflects the
		// stored level.
		CheckCarProperties();
	}

	/// <summary>
	/// Same flow as UpgradeTorqueOnAir, applied to the selected car's Power counter.
	/// </summary>
	public void UpgradePower(){
		if(SingletonManager.Instance.indexSelectedCar == 0){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car00Power)){
				SingletonManager.Instance.Car00Power ++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar == 1){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car01Power)){
				SingletonManager.Instance.Car01Power ++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar == 2){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car02Power)){
				SingletonManager.Instance.Car02Power ++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar == 3){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car03Power)){
				SingletonManager.Instance.Car03Power ++;
				SingletonManager.Instance.SaveData();
			}
		}
		CheckCarProperties();
	}
	
	/// <summary>
	/// Same flow as UpgradeTorqueOnAir, applied to the selected car's Fuel counter.
	/// </summary>
	public void UpgradeFuel(){
		if(SingletonManager.Instance.indexSelectedCar == 0){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car00Fuel)){
				SingletonManager.Instance.Car00Fuel ++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar == 1){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car01Fuel)){
				SingletonManager.Instance.Car01Fuel ++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar == 2){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car02Fuel)){
				SingletonManager.Instance.Car02Fuel ++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar == 3){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car03Fuel)){
				SingletonManager.Instance.Car03Fuel ++;
				SingletonManager.Instance.SaveData();
			}
		}
		CheckCarProperties();
	}
	
	/// <summary>
	/// Same flow as UpgradeTorqueOnAir, applied to the selected car's Control counter.
	/// </summary>
	public void UpgradeControl(){
		if(SingletonManager.Instance.indexSelectedCar == 0){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car00Control)){
				SingletonManager.Instance.Car00Control ++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar == 1){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car01Control)){
				SingletonManager.Instance.Car01Control ++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar == 2){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car02Control)){
				SingletonManager.Instance.Car02Control ++;
				SingletonManager.Instance.SaveData();
			}
		}
		else if(SingletonManager.Instance.indexSelectedCar == 3){
			if(SingletonManager.Instance.upgradeController.CanUpgrade(SingletonManager.Instance.Car03Control)){
				SingletonManager.Instance.Car03Control ++;
				SingletonManager.Instance.SaveData();
			}
		}
		CheckCarProperties();
	}

	/// <summary>
	/// Looks up the ScreenFadeInOut in the scene on every call and fades out to the build index in
	/// indexSelectedLevel. If none is found, only a warning is logged and no level loads.
	/// </summary>
	public void LoadSingleplayerLevel(){
		ScreenFadeInOut loadLevel = FindObjectOfType<ScreenFadeInOut>();
		if(loadLevel == null){
			Debug.LogWarning("No se encuentra el ScreenFadeInOut añadido a la escena");
		}else{
			loadLevel.FadeOut (SingletonManager.Instance.indexSelectedLevel);
		}
	}
	

	/// <summary>
	/// Acts only on iOS or Android; on other platforms this method does nothing.
	/// </summary>
	public void LoadMultiplayerLevel(){
		if (AppEventHandler.isiOSorAndroid) {
			// The handler detaches itself when it runs, so one failure triggers one interstitial;
			// it is taken off first, so repeated taps without a failure keep one handler.
			LabCave.Bridge.OnShowMoreAppFailed -= OnFailedShowMoreApps;
			LabCave.Bridge.OnShowMoreAppFailed += OnFailedShowMoreApps;
			LabCave.Bridge.showMoreApps();
			// ShowingMoreGames and Badge are set straight after the request, whether or not the
			// more-apps screen actually appears.
			SingletonManager.Instance.ShowingMoreGames = true;
			SingletonManager.Instance.Badge = 0;
		}
	}

	/// <summary>
	/// Detaches itself first, so a single failure leads to a single interstitial, shown for the
	/// "main-menu" placement.
	/// </summary>
	public void OnFailedShowMoreApps()
	{
		LabCave.Bridge.OnShowMoreAppFailed -= OnFailedShowMoreApps;
		LabCave.Bridge.showHZInterstitialAd("main-menu");
	}

	/// <summary>
	/// Removes the handler so the bridge event no longer calls into this destroyed manager.
	/// Removing a handler that is not attached has no effect on a C# event.
	/// </summary>
	void OnDestroy(){
		LabCave.Bridge.OnShowMoreAppFailed -= OnFailedShowMoreApps;
	}

	/// <summary>
	/// Uses the same lookup as LoadSingleplayerLevel, but fades out to the scene named "MainMenu".
	/// </summary>
	public void LoadPreviousScene(){
		ScreenFadeInOut loadLevel = FindObjectOfType<ScreenFadeInOut>();
		if(loadLevel == null){
			Debug.LogWarning("No se encuentra el ScreenFadeInOut añadido a la escena");
		}else{
			loadLevel.FadeOut ("MainMenu");
		}
	}
}
