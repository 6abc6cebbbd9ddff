using UnityEngine;

using Parse;
using AlleTro;

public class MainMenuManager : MonoBehaviour 
{
    public static MainMenuManager instance = null;

    [Header("NGUI - Panels")]
    public GameObject optionsMenuRoot;
    public GameObject mainMenuRoot;
    public GameObject shopMenuRoot;
    public GameObject backgroundRoot;
    public GameObject topBarRoot;

    public Transform[] lifeUpgradeSprites;
    public Transform[] powerUpgradeSprites;
    public Transform[] fuelUpgradeSprites;
    public Transform[] controlUpgradeSprites;

	private int indexSelectedCar;
    public UILabel coinsLabeliOS;
    public UILabel coinsLabelAndroid;
	public GameObject topBarButton;
	
	public UILabel carPrice;
	public GameObject playArrow;
	public UIButton playButton;

	public GameObject soundOn;
	public GameObject soundOff;

	public Transform[] cameraPositions;
	private Transform nextCamPosition;
	
    private Vector3 camPosition;
    private Quaternion camRotation;
    public bool canMove;
    private float currTime;
    private float timeStopNormalize;

    public UIButton unlockAllButton;
    public UISprite unlockLabel;

	public GameObject unlockAll;

	private MainMenuSoundController mMSController;

	private CarsPurchasesManager cPurchases;
	private bool canPlay;
	private bool intro = true;

	public UIButton leftArrow;
	public UIButton rigthArrow;

	public GameObject facebookButton;
	public GameObject twitterButton;
	public GameObject googlePlusButton;
	[HideInInspector]public bool socialNetworkReward = false;

	public UISprite optionsButton;
	public UISprite homeButton;

	public GameObject topBar_Purchase;
	public GameObject topBar_No_Purchase;
	
	private bool twitterInstalled;
	private bool facebookInstalled;
	private bool googlePlusInstalled;
	private string facebookPackage = "com.facebook.katana";
	private string twitterPackage = "com.twitter.android";
	private string googlePlusPackage = "com.google.android.apps.plus";
	private string facebookURI;
	private string facebookWeb;
	private string twitterURI;
	private string twitterWeb;
	private string googlePlusURI;
	private string googlePlusWeb;
	public GameObject restoreButton;

	private bool SocialChecked;
	
	private void Awake() {
		instance = this;
	}

	void OnDestroy() {	
		#if UNITY_ANDROID
		Bridge.OnShowMoreAppFailed -= OnFailedShowMoreApps;
		#endif
		Bridge.OnPackageInstalled -= checkPackageInstalled;
	}

	void Start() {
		
		Debug.Log("MainMenuManager Start()");
		ConfigureSocialURLs();

		restoreButton.SetActive(false);
		googlePlusButton.SetActive(true);
		coinsLabelAndroid.transform.parent.gameObject.SetActive(true);
		coinsLabeliOS.transform.parent.gameObject.SetActive(false);

		Bridge.suscribeToListeners();
		Purchases();
		
		Time.timeScale = 1f;
		timeStopNormalize = 0;
		SingletonManager.Instance.mainMenu = this;

		EnableMainMenu_Button();
		
		indexSelectedCar = SingletonManager.Instance.indexSelectedCar;
		
		//Setup for camera
        CheckCarProperties();
        camPosition = Camera.main.transform.position;
        camRotation = Camera.main.transform.rotation;
		canMove = true;
		nextCamPosition = cameraPositions[indexSelectedCar];

		cPurchases = GameObject.Find("CarPurchasesManager").GetComponent<CarsPurchasesManager>();

		mMSController = GetComponent<MainMenuSoundController>();
		mMSController.ChangeCarEngineSound(SingletonManager.Instance.indexSelectedCar);

		SingletonManager.Instance.audioManager.SceneNeedsMute ();
		CheckInitAudio ();
		EnableSocialNetworksButtons ();

		SingletonManager.Instance.Car01Purchased = 1;
		SingletonManager.Instance.Car02Purchased = 1;
		SingletonManager.Instance.Car03Purchased = 1;
		DisableUnlockAllButton();
	}

    void Update()
    {
        if ((nextCamPosition.position - Camera.main.transform.position).magnitude > 0.1f )
        {
            Camera.main.transform.position = camPosition;
            Camera.main.transform.rotation = camRotation;
			if (intro)
				timeStopNormalize += Time.deltaTime * 0.01f;
			else
            	timeStopNormalize += Time.deltaTime * 0.15f;

			camPosition.x = Mathf.Lerp(camPosition.x, nextCamPosition.position.x, timeStopNormalize);
			camPosition.y = Mathf.Lerp(camPosition.y, nextCamPosition.position.y, timeStopNormalize);
			camPosition.z = Mathf.Lerp(camPosition.z, nextCamPosition.position.z, timeStopNormalize);
			
			camRotation = Quaternion.Slerp(camRotation, nextCamPosition.rotation, timeStopNormalize);
        }
		else
		{
			if (mainMenuRoot.activeSelf)
			{
				intro = false;
				canMove = true;
				timeStopNormalize = 0;
				currTime = 0;
			}
		}
    }
	
	private void SetCoins()
	{
        coinsLabelAndroid.text = SingletonManager.Instance.CoinsEarned.ToString();
	}
	
	public void EnableOptions_Button()
	{
		optionsMenuRoot.SetActive(true);
        SingletonManager.Instance.RefreshPanelNGUI(optionsMenuRoot);
		homeButton.color = Color.white;
		SingletonManager.Instance.audioManager.SwitchSoundSprites (soundOn, soundOff);
		mainMenuRoot.SetActive(false);
		shopMenuRoot.SetActive(false);
        DisableTopBar();
        canMove = false;
	}
	
	private void Purchases()
	{
		unlockAll.SetActive(false);
	}

	public void EnableMainMenu_Button()
	{
		mainMenuRoot.SetActive(true);
        SingletonManager.Instance.RefreshPanelNGUI(mainMenuRoot);
		optionsButton.color = new Color(1,1,1);
		optionsMenuRoot.SetActive(false);
		shopMenuRoot.SetActive(false);
        backgroundRoot.SetActive(false);
		EnableTopBar();
		SetCoins();
	}
	
	public void EnableShop_Button()
	{
        Debug.Log ("**EnableShop Button Start** " + SingletonManager.Instance.coinsPurchasesManager + " null?");
        SingletonManager.Instance.coinsPurchasesManager.SetPrices();
		shopMenuRoot.SetActive(true);
        backgroundRoot.SetActive(true);
        SingletonManager.Instance.RefreshPanelNGUI(shopMenuRoot);
		mainMenuRoot.SetActive(false);
		optionsMenuRoot.SetActive(false);
        DisableTopBar(false);
        canMove = false;
        Debug.Log ("**EnableShop Button End**");
	}
	
	private void EnableTopBar()
	{
		topBarRoot.SetActive(true);
		topBarButton.SetActive(true);
		topBar_Purchase.SetActive(false);
		topBar_No_Purchase.SetActive(true);
        SingletonManager.Instance.RefreshPanelNGUI(topBarRoot);
	}
	
	private void DisableTopBar(bool complete = true)
	{
        if (complete)
        {
            topBarRoot.SetActive(false);
        }
        else
        {
    		topBarButton.SetActive(false);
        }
	}

	public void LoadSelectLevelMenu()
	{
		ScreenFadeInOut screen = GameObject.FindObjectOfType<ScreenFadeInOut>();
		if(screen == null){
			Debug.LogWarning("No se encuentra el ScreenFadeInOut añadido a la escena");
		}
		else{
			//Si el coche está comprado, se le da al player.
			if (canPlay)
			{
				canMove = false;
				SingletonManager.Instance.indexSelectedCar = indexSelectedCar;
				
				if (SingletonManager.Instance.IsFirstTimePlaying == 1)
				{
					//Al Tutorial por ahora
					SingletonManager.Instance.indexSelectedLevel = 1;//Tutorial
					screen.FadeOut(SingletonManager.Instance.indexSelectedLevel);
				}
				else
				{
					SingletonManager.Instance.indexSelectedLevel = 1;
					screen.FadeOut("CarUpgrades");
				}
			}
			else
			{
                //Aquí el coche no está comprado
                if (cPurchases.TryToPurchase(indexSelectedCar))
                {
                    SetCoins();
                    CheckIfCanPlay(-1);
                }
			}
		}
	}

	public void UnlockAllCars()
	{
        SingletonManager.Instance.carPurchasesManager.TryToPurchase(-1);
	}

    public void DisableUnlockAllButton()
    {
        if (SingletonManager.Instance.Car01Purchased == 1 && 
            SingletonManager.Instance.Car02Purchased == 1 && 
            SingletonManager.Instance.Car03Purchased == 1)
        {
            unlockAllButton.state = UIButtonColor.State.Disabled;
            unlockAllButton.GetComponent<Collider>().enabled = false;
            unlockLabel.color = new Color(0.5f, 0.5f, 0.5f, 0.8f);
        }    
    }
	
	//Checkea el coche para saber si ya está comprado o no.
	public void CheckCarProperties()
	{
		switch(indexSelectedCar)
		{
		case 0://ESTE ES EL QUE TENEMOS POR DEFECTO
            CheckIfCanPlay(SingletonManager.Instance.Car00Purchased);
			break;
			
		case 1:
		    CheckIfCanPlay(SingletonManager.Instance.Car01Purchased);
			break;
			
		case 2:
			CheckIfCanPlay(SingletonManager.Instance.Car02Purchased);
			break;
			
		case 3:
            CheckIfCanPlay(SingletonManager.Instance.Car03Purchased);
			break;
		}
	}

    private void CheckIfCanPlay(int isCarPurchased)
    {
        if (isCarPurchased == 0)
        {
            canPlay = false;
            playArrow.SetActive(false);

            carPrice.enabled = true;
            if (Bridge.IsStoreLoaded && Bridge.IsConnected)
            {
                carPrice.text = SingletonManager.Instance.carPurchasesManager.GetPrice(indexSelectedCar);
            }
            else                
    		{
				Bridge.loadStore ();
            }
        }
        else
        {
            canPlay = true;
            playArrow.SetActive(true);
            carPrice.enabled = false;
            DisableUnlockAllButton();
        }
    }


    public void NextCar()
    {
        if (indexSelectedCar < cameraPositions.Length - 1)
        {
            if (canMove)
            {
                indexSelectedCar ++;
                nextCamPosition = cameraPositions[indexSelectedCar];
				mMSController.ChangeCarEngineSound(indexSelectedCar);
            }
        }
        else
        {
            if (canMove)
            {
                indexSelectedCar = 0;
                nextCamPosition = cameraPositions[indexSelectedCar];
				mMSController.ChangeCarEngineSound(indexSelectedCar);
            }
        }
        
        CheckCarProperties();
        timeStopNormalize = 0;
		intro = false;
    }

    public void PreviusCar()
    {
        if (indexSelectedCar > 0)
        {
            if (canMove)
            {
                indexSelectedCar --;
                nextCamPosition = cameraPositions[indexSelectedCar];
				mMSController.ChangeCarEngineSound(indexSelectedCar);
            }
            
        }
        else
        {
            if (canMove)
            {
                indexSelectedCar = cameraPositions.Length - 1;

                nextCamPosition = cameraPositions[indexSelectedCar];
				mMSController.ChangeCarEngineSound(indexSelectedCar);
            }
        }

        CheckCarProperties();
        timeStopNormalize = 0;
		intro = false;
    }

    public void SwitchSound()
    {
        if (SingletonManager.Instance.audioManager.SwitchOnOffMusic (false,  true)) {
			SingletonManager.Instance.IsSoundEnabled = 1;
		}else{
			SingletonManager.Instance.IsSoundEnabled = 0;
		}

        SingletonManager.Instance.audioManager.SwitchSoundSprites(soundOn, soundOff);
    }

    public void ShowLeaderboards()
    {
        if(SingletonManager.Instance.GameCenterAuth)
        {
            Bridge.showLeaderboard(AppEventHandler.LeaderboardId);
        }
        else
        {
            AlleTro.Dialog dialog = AlleTro.Dialog.Create("Leaderboard", "You are not logged in Google Play to see the leaderboards. Do you want to login now?", "Yes", "No");
            dialog.OnComplete += OnDialogComplete;
        }
    }

    public void RateUs()
    {
		UniRate.Instance.RateIfNetworkAvailable ();
    }
	
	//Enviar feedback.
	public void SendFeedback()
	{
		string appEmail="support@gamestudio.example";
		string subject = "Stunt Monster Truck Racing feedback! v1.2.0";

		#if UNITY_ANDROID 
			subject += " (Android)";
		#elif UNITY_IPHONE
			subject += " (iOS)";
		#else
			subject += " (Unknown)";
		#endif

		Bridge.sendMail(subject, appEmail);
	}
	
	public void Restore()
	{
		Bridge.restorePurchases();
	}
	
	public void ShowMoreGames()
	{
		
		if(AppEventHandler.isiOSorAndroid){
			#if UNITY_ANDROID
			Bridge.OnShowMoreAppFailed -= OnFailedShowMoreApps;
			Bridge.OnShowMoreAppFailed += OnFailedShowMoreApps;
			#endif
			Bridge.showMoreApps();
            SingletonManager.Instance.ShowingMoreGames = true;
            SingletonManager.Instance.Badge = 0;
		}
	}

	public void OnFailedShowMoreApps(){

		#if UNITY_ANDROID
		Bridge.OnShowMoreAppFailed -= OnFailedShowMoreApps;
		#endif
		Bridge.showHZInterstitialAd("main-menu");//Attempts to show facebook ad
	}

	void CheckInitAudio()
	{
		if (SingletonManager.Instance.IsSoundEnabled == 0)
		{
			SingletonManager.Instance.audioManager.SwitchOnOffMusic (true,  true);
			SingletonManager.Instance.audioManager.SwitchSoundSprites(soundOn, soundOff);
		}
		else
		{
			if (!SingletonManager.Instance.audioManager.SourceMusicBegan)
			{
				SingletonManager.Instance.audioManager.SourceMusicBegan = true;
				SingletonManager.Instance.audioManager.PlayMusic(true);
			}
				
			SingletonManager.Instance.audioManager.SwitchSoundSprites(soundOn, soundOff);
		}
	}

	public bool CanMove {
		get {
			return canMove;
		}
		set {
			canMove = value;
		}
	}

	private void OnDialogComplete(bool result){
		if (result) {
			SingletonManager.Instance.PlayerConnectionAttemps = 0;
			SingletonManager.Instance.ShouldShowLeaderboard = true;
			Bridge.initGameCenterManager();
		}
	}

	public void EnableSocialNetworksButtons(){

		//primero se mira si se han llegado a comprobar ya los paquetes
		if(!SocialChecked){
			
			Bridge.addEventListener("PACKAGE_INSTALLED");
			Bridge.OnPackageInstalled += checkPackageInstalled;
		}

		if (!SingletonManager.LoadFacebookButton ()) {

			//si no ha sido pulsado, se muestra
			facebookButton.SetActive(true);

			//si aún no se ha comprobado, se lanza a consultar la petición al nativo
			if(!SocialChecked){
				Bridge.CheckIsPackageInstalled(facebookPackage);
			}
		} else {

			//si ha sido pulsado, se deja de mostrar
			facebookButton.SetActive(false);
		}
		
		if (!SingletonManager.LoadTwitterButton ()) {
			
			//si no ha sido pulsado, se muestra
			twitterButton.SetActive(true);

			//si aún no se ha comprobado, se lanza a consultar la petición al nativo
			if(!SocialChecked){
				Bridge.CheckIsPackageInstalled(twitterPackage);
			}
		} else {
			
			//si ha sido pulsado, se deja de mostrar
			twitterButton.SetActive(false);
		}

		if (!SingletonManager.LoadGooglePlusButton ()) {
			//si no ha sido pulsado, se muestra
			googlePlusButton.SetActive(true);

			//si aún no se ha comprobado, se lanza a consultar la petición al nativo
			if(!SocialChecked){
				Bridge.CheckIsPackageInstalled(googlePlusPackage);
			}
		} else {
			
			//si ha sido pulsado, se deja de mostrar
			googlePlusButton.SetActive(false);
		}

		SocialChecked = true;
	}
	
	private void checkPackageInstalled(string packageName, bool result){

		if (packageName == facebookPackage) {
			facebookInstalled = result;
		}else if (packageName == twitterPackage) {
			twitterInstalled = result;
		}else if (packageName == googlePlusPackage) {
			googlePlusInstalled = result;
		}
	}

	public void DisableFacebookButton(){
		facebookButton.SetActive (false);
		SingletonManager.SaveFacebookButton (true);
	}

	public void DisableTwitterButton(){
		twitterButton.SetActive (false);
		SingletonManager.SaveTwitterButton (true);
	}	

	public void DisableGooglePlusButton(){
		googlePlusButton.SetActive (false);
		SingletonManager.SaveGooglePlusButton (true);
	}

	private void ConfigureSocialURLs(){
		if (AppEventHandler.account == AppEventHandler.Account.AlleTro) {
			
			facebookURI = "fb://facewebmodal/f?href=https://www.facebook.com/ExampleStudioGames";
			facebookWeb = "https://www.facebook.com/ExampleStudioGames";
			
			twitterURI = "twitter://user?user_id=1000000001";
			twitterWeb = "https://twitter.com/examplestudio";
			
			googlePlusURI = "gplus://plus.google.com/+ExampleStudioGames/posts";
			googlePlusWeb = "https://plus.google.com/+ExampleStudioGames/posts";
		}else if (AppEventHandler.account == AppEventHandler.Account.Wellanor){
			
			facebookURI = "fb://facewebmodal/f?href=https://www.facebook.com/examplepublishera";
			facebookWeb = "https://www.facebook.com/examplepublishera";
			
			twitterURI = "twitter://user?user_id=1000000002";
			twitterWeb = "https://twitter.com/examplepublishera";
			
			googlePlusURI = "gplus://plus.google.com/100000000000000000002/posts";
			googlePlusWeb = "https://plus.google.com/100000000000000000002/posts";
		}else if (AppEventHandler.account == AppEventHandler.Account.Dradarel){
			
			facebookURI = "fb://facewebmodal/f?href=https://www.facebook.com/ExamplePublisherB";
			facebookWeb = "https://www.facebook.com/ExamplePublisherB";
			
			twitterURI = "twitter://user?user_id=1000000003";
			twitterWeb = "https://twitter.com/ExamplePublisherB";
			
			googlePlusURI = "gplus://plus.google.com/100000000000000000003/posts";
			googlePlusWeb = "https://plus.google.com/100000000000000000003/posts";
		}else if (AppEventHandler.account == AppEventHandler.Account.JalviTra){
			
			facebookURI = "fb://facewebmodal/f?href=https://www.facebook.com/ExamplePublisherC";
			facebookWeb = "https://www.facebook.com/ExamplePublisherC";
			
			twitterURI = "twitter://user?user_id=1000000004";
			twitterWeb = "https://twitter.com/ExamplePublisherC";
			
			googlePlusURI = "gplus://plus.google.com/100000000000000000004/posts";
			googlePlusWeb = "https://plus.google.com/100000000000000000004/posts";
		}

	}

	public void OnClickFacebookButton(){
		
		if (facebookInstalled) {
			Bridge.openUrl (facebookURI);
		}else{
			Bridge.openUrl(facebookWeb);
		}

        //Si hay conexión, se desactiva el botón y se da la recompensa. 
        //en caso contrario, no.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
            Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork )
        {
			socialNetworkReward = true;
            DisableFacebookButton();
            
        }
        else
        {
            socialNetworkReward = false;
        }
    }
	
	public void OnClickTwitterButton()
	{
		if (twitterInstalled) {
			Bridge.openUrl (twitterURI);
		}else{
			Bridge.openUrl(twitterWeb);
		}
		
		//Si hay conexión, se desactiva el botón y se da la recompensa. 
		//en caso contrario, no.
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
		    Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork )
		{
			socialNetworkReward = true;
			DisableTwitterButton();
			
		}
		else
		{
			socialNetworkReward = false;
		}
	}

	public void OnClickGoogleButton(){
		 
		Bridge.openUrl (googlePlusWeb);

		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
		    Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ) {
			socialNetworkReward = true;
			DisableGooglePlusButton ();

		} else {
			socialNetworkReward = false;
		}	
	}

}
