/*
 * Holds the player's progress, settings and session flags in one lazily created object, and copies
 * most of them to and from Unity PlayerPrefs. The first read of Instance builds the object and
 * runs LoadData. For each key, LoadData either reads the stored value through the matching
 * property or, if the key is absent, writes the field's starting value, so a fresh install gets
 * every key seeded. SaveData writes the same keys back, and ResetData overwrites them with
 * starting values. The static social-button helpers keep their own "True"/"False" string keys.
 * Most boolean flags are stored as 0/1 ints, and upgrade levels pass through setters that drop
 * values above 8.
 */
using UnityEngine;

public class SingletonManager{
	
	/// <summary>
	/// These scene and controller references are plain public fields. Nothing in this class assigns
	/// or saves them, so they stay null until other code sets them on the shared instance.
	/// </summary>
	public MainMenuManager mainMenu;
	/// <summary>
	/// indexSelectedCar is loaded and saved under the key "indexSelectedCar", and ResetData writes
	/// 0 to it. indexSelectedLevel is never stored, so it starts at 0 in every run.
	/// </summary>
	public int indexSelectedCar;
	public int indexSelectedLevel;
	
	public UpgradeController upgradeController;
	public LevelController levelController;
	public CheckPointController checkPointController;
	public CarController carController;
	
	public HealthController healthController;
	public ParticleSystemController particleSystemController;
	public SoundController soundController;
	public GUIController guiController;
	public InputController inputController;
    
	public CoinPurchasesManager coinsPurchasesManager;
	public CarsPurchasesManager carPurchasesManager;
	public UpgradeManager upgradeManager;
	public ScoreController scoreController;
    public AudioManager audioManager;

	/// <summary>
	/// Both start at 0. bestScore is stored under the key "PointsEarned", not "BestScore". Changing
	/// that key string would make existing saves miss the key and come back as 0.
	/// </summary>
	private int coinsEarned;
	private int bestScore;
    /// <summary>
    /// isFirstTimePlaying, isSoundEnabled and x2Multiplier are ints so they go straight into
    /// PlayerPrefs.SetInt. Their starting value of 1 is also what LoadData seeds on a fresh install
    /// and what ResetData writes.
    /// </summary>
    private int isFirstTimePlaying = 1;

    private int isSoundEnabled = 1;
    private int x2Multiplier = 1;

    /// <summary>
    /// Only car00Purchased starts at 1, so on a first launch the first car counts as owned and the
    /// other three as not owned. ResetData writes the same 1/0/0/0 pattern.
    /// </summary>
    private int car00Purchased = 1;
    private int car01Purchased;
    private int car02Purchased;
    private int car03Purchased;

    /// <summary>
    /// Each of the four cars has four upgrade levels, sixteen fields in all. They start at 0 and
    /// are only changed through setters that ignore values above 8.
    /// </summary>
    private int car00TorqueOnAir = 0;
    private int car00Fuel = 0;
    private int car00Control = 0;
    private int car00Power = 0;

    private int car01TorqueOnAir = 0;
    private int car01Fuel = 0;
    private int car01Control = 0;
    private int car01Power = 0;

    private int car02TorqueOnAir = 0;
    private int car02Fuel = 0;
    private int car02Control = 0;
    private int car02Power = 0;

    private int car03TorqueOnAir = 0;
    private int car03Fuel = 0;
    private int car03Control = 0;
    private int car03Power = 0;

    /// <summary>
    /// playerHasPlayed and the five achievement fields are ints behind bool properties. That lets
    /// LoadData and SaveData move them with GetInt/SetInt while callers see true or false.
    /// </summary>
    private int playerHasPlayed = 0;
    private int connectionAttemps = 0;

    private int coins01Achieve = 0;
    private int coins02Achieve = 0;
    private int points01Achieve = 0;
    private int points02Achieve = 0;
    private int points03Achieve = 0;

    /// <summary>
    /// gameCenterAuth is a plain bool but is persisted as 1 or 0 under "GameCenterAuth".
    /// </summary>
    private bool gameCenterAuth = false;
    /// <summary>
    /// playerBuying, showingAd, showingMoreGames, badge, gamesPlayed, shouldShowLeaderboards and
    /// packageToBuy are not read or written by LoadData, SaveData or ResetData. They return to
    /// these initial values each time the process starts.
    /// </summary>
    private bool playerBuying = false;
    private bool showingAd = false;
    private bool showingMoreGames = false;

    private int badge;
    private int gamesPlayed;
    private bool shouldShowLeaderboards;

    private string packageToBuy = string.Empty;

    //CROSS PROMOTION
    private long LastTimeCrossPromotion = 0;
    /// <summary>
    /// The long timestamp declared just above cannot go into PlayerPrefs directly, which holds only
    /// int, float and string, so it is saved as decimal text and parsed back with long.Parse. This
    /// check time fits the float store. The six icon strings start empty and are saved as they are.
    /// </summary>
    private float LastCheckTimeCrossPromotion = 0F;
    private string IconTopUrl = string.Empty;
    private string IconMidUrl = string.Empty;
    private string IconBotUrl = string.Empty;
    private string IconTopName = string.Empty;
    private string IconMidName = string.Empty;
    private string IconBotName = string.Empty;

    #region SINGLETON PATTERN

		/// <summary>
		/// Stays null until Instance is first read. Nothing in this class sets it back to null, so
		/// the object lives for the rest of the process.
		/// </summary>
		private static SingletonManager instance = null;
    
		public static SingletonManager Instance{
			get
			{
				// On first access the new object calls LoadData before it is returned, so every
				// caller sees stored values rather than bare initializers. Later reloads need an
				// explicit call.
				if (instance == null){
					instance = new SingletonManager();
                    instance.LoadData();
				}
				return instance;
			}
		}
 
		/// <summary>
		/// A private constructor leaves Instance as the only way to get an object, so all callers
		/// share one set of fields.
		/// </summary>
		private SingletonManager(){}
	#endregion

		/// <summary>
		/// Any key that already exists overwrites the in-memory field. Calling this again after
		/// startup therefore discards changes that were not written with SaveData first. The
		/// closing PlayerPrefs.Save makes the seeded defaults reach disk even if SaveData never
		/// runs.
		/// </summary>
		public void LoadData(){

        // Values are assigned through the properties, not the fields, so setter rules apply to
        // loaded data too: the upgrade setters reject anything over 8, and the bool properties
        // turn any positive int into true.
        if(PlayerPrefs.HasKey("IsFirstTimePlaying"))
            IsFirstTimePlaying = PlayerPrefs.GetInt("IsFirstTimePlaying");
        else
            PlayerPrefs.SetInt("IsFirstTimePlaying", IsFirstTimePlaying);

        if(PlayerPrefs.HasKey("indexSelectedCar"))
            indexSelectedCar = PlayerPrefs.GetInt("indexSelectedCar");
        else
            PlayerPrefs.SetInt("indexSelectedCar", indexSelectedCar);

        if(PlayerPrefs.HasKey("IsSoundEnabled"))
            IsSoundEnabled = PlayerPrefs.GetInt("IsSoundEnabled");
        else
            PlayerPrefs.SetInt("IsSoundEnabled", IsSoundEnabled);

        if(PlayerPrefs.HasKey("CoinsEarned"))
            CoinsEarned = PlayerPrefs.GetInt("CoinsEarned");
        else
            PlayerPrefs.SetInt("CoinsEarned", coinsEarned);

        if(PlayerPrefs.HasKey("X2Multiplier"))
            X2Multiplier = PlayerPrefs.GetInt("X2Multiplier");
        else
            PlayerPrefs.SetInt("X2Multiplier", X2Multiplier);


        // The best score is read from the key "PointsEarned". SaveData and ResetData use the same
        // key.
        if (PlayerPrefs.HasKey ("PointsEarned"))
            BestScore = PlayerPrefs.GetInt("PointsEarned");
        else
            PlayerPrefs.SetInt ("PointsEarned", BestScore);

//---------------------------------------------------
        if (PlayerPrefs.HasKey ("Car00Purchased"))
            Car00Purchased = PlayerPrefs.GetInt("Car00Purchased");
        else
            PlayerPrefs.SetInt ("Car00Purchased", Car00Purchased);

        if (PlayerPrefs.HasKey ("Car01Purchased"))
            Car01Purchased = PlayerPrefs.GetInt("Car01Purchased");
        else
            PlayerPrefs.SetInt ("Car01Purchased", Car01Purchased);

        if (PlayerPrefs.HasKey ("Car02Purchased"))
            Car02Purchased = PlayerPrefs.GetInt("Car02Purchased");
        else
            PlayerPrefs.SetInt ("Car02Purchased", Car02Purchased);

        if (PlayerPrefs.HasKey ("Car03Purchased"))
            Car03Purchased = PlayerPrefs.GetInt("Car03Purchased");
        else
            PlayerPrefs.SetInt ("Car03Purchased", Car03Purchased);

//------------------------------------------------------
        if (PlayerPrefs.HasKey ("Car00TorqueOnAir"))
            Car00TorqueOnAir = PlayerPrefs.GetInt("Car00TorqueOnAir");
        else
            PlayerPrefs.SetInt ("Car00TorqueOnAir", Car00TorqueOnAir);

        // Because the upgrade setters ignore values above 8, a stored level of 9 here leaves
        // car00Fuel at its initial 0. The next SaveData then writes 0 back over the stored 9.
        if (PlayerPrefs.HasKey ("Car00Fuel"))
            Car00Fuel = PlayerPrefs.GetInt("Car00Fuel");
        else
            PlayerPrefs.SetInt ("Car00Fuel", Car00Fuel);

        if (PlayerPrefs.HasKey ("Car00Control"))
            Car00Control = PlayerPrefs.GetInt("Car00Control");
        else
            PlayerPrefs.SetInt ("Car00Control", Car00Control);

        if (PlayerPrefs.HasKey ("Car00Power"))
            Car00Power = PlayerPrefs.GetInt("Car00Power");
        else
            PlayerPrefs.SetInt ("Car00Power", Car00Power);
//----------------------------------------------
        if (PlayerPrefs.HasKey ("Car01TorqueOnAir"))
            Car01TorqueOnAir = PlayerPrefs.GetInt("Car01TorqueOnAir");
        else
            PlayerPrefs.SetInt ("Car01TorqueOnAir", Car01TorqueOnAir);

        if (PlayerPrefs.HasKey ("Car01Fuel"))
            Car01Fuel = PlayerPrefs.GetInt("Car01Fuel");
        else
            PlayerPrefs.SetInt ("Car01Fuel", Car01Fuel);

        if (PlayerPrefs.HasKey ("Car01Control"))
            Car01Control = PlayerPrefs.GetInt("Car01Control");
        else
            PlayerPrefs.SetInt ("Car01Control", Car01Control);

        if (PlayerPrefs.HasKey ("Car01Power"))
            Car01Power = PlayerPrefs.GetInt("Car01Power");
        else
            PlayerPrefs.SetInt ("Car01Power", Car01Power);
//----------------------------------------------
        if (PlayerPrefs.HasKey ("Car02TorqueOnAir"))
            Car02TorqueOnAir = PlayerPrefs.GetInt("Car02TorqueOnAir");
        else
            PlayerPrefs.SetInt ("Car02TorqueOnAir", Car02TorqueOnAir);

        if (PlayerPrefs.HasKey ("Car02Fuel"))
            Car02Fuel = PlayerPrefs.GetInt("Car02Fuel");
        else
            PlayerPrefs.SetInt ("Car02Fuel", Car02Fuel);

        if (PlayerPrefs.HasKey ("Car02Control"))
            Car02Control = PlayerPrefs.GetInt("Car02Control");
        else
            PlayerPrefs.SetInt ("Car02Control", Car02Control);

        if (PlayerPrefs.HasKey ("Car02Power"))
            Car02Power = PlayerPrefs.GetInt("Car02Power");
        else
            PlayerPrefs.SetInt ("Car02Power", Car02Power);
//----------------------------------------------
        if (PlayerPrefs.HasKey ("Car03TorqueOnAir"))
            Car03TorqueOnAir = PlayerPrefs.GetInt("Car03TorqueOnAir");
        else
            PlayerPrefs.SetInt ("Car03TorqueOnAir", Car03TorqueOnAir);

        if (PlayerPrefs.HasKey ("Car03Fuel"))
            Car03Fuel = PlayerPrefs.GetInt("Car03Fuel");
        else
            PlayerPrefs.SetInt ("Car03Fuel", Car03Fuel);

        if (PlayerPrefs.HasKey ("Car03Control"))
            Car03Control = PlayerPrefs.GetInt("Car03Control");
        else
            PlayerPrefs.SetInt ("Car03Control", Car03Control);

        if (PlayerPrefs.HasKey ("Car03Power"))
            Car03Power = PlayerPrefs.GetInt("Car03Power");
        else
            PlayerPrefs.SetInt ("Car03Power", Car03Power);

        //----------------------------------------------
        if (PlayerPrefs.HasKey ("PlayerHasPlayed"))
            PlayerHasPlayed = (PlayerPrefs.GetInt ("PlayerHasPlayed") > 0);
        else
            PlayerPrefs.SetInt ("PlayerHasPlayed", PlayerHasPlayed ? 1 : 0);
        
        // Any stored int above 0 reads as true. On a fresh install the default false is seeded as
        // 0.
        if (PlayerPrefs.HasKey ("GameCenterAuth"))
            GameCenterAuth = (PlayerPrefs.GetInt ("GameCenterAuth") > 0);
        else
            PlayerPrefs.SetInt ("GameCenterAuth", GameCenterAuth ? 1 : 0);

        if (PlayerPrefs.HasKey ("PlayerConnectionAttemps"))
            PlayerConnectionAttemps = PlayerPrefs.GetInt ("PlayerConnectionAttemps");
        else
            PlayerPrefs.SetInt ("PlayerConnectionAttemps", PlayerConnectionAttemps);

        //-------------------------------------------------------
        if (PlayerPrefs.HasKey ("Coins01Achieve"))
            Coins01Achieve = (PlayerPrefs.GetInt ("Coins01Achieve") > 0);
        else
            PlayerPrefs.SetInt ("Coins01Achieve", Coins01Achieve ? 1 : 0);

        if (PlayerPrefs.HasKey ("Coins02Achieve"))
            Coins02Achieve = (PlayerPrefs.GetInt ("Coins02Achieve") > 0);
        else
            PlayerPrefs.SetInt ("Coins02Achieve", Coins02Achieve ? 1 : 0);

        if (PlayerPrefs.HasKey ("Points01Achieve"))
            Points01Achieve = (PlayerPrefs.GetInt("Points01Achieve") > 0);
        else
            PlayerPrefs.SetInt ("Points01Achieve", Points01Achieve ? 1 : 0);

        if (PlayerPrefs.HasKey ("Points02Achieve"))
            Points02Achieve = (PlayerPrefs.GetInt ("Points02Achieve") > 0);
        else
            PlayerPrefs.SetInt ("Points02Achieve", Points02Achieve ? 1 : 0);
    
        if (PlayerPrefs.HasKey ("Points03Achieve"))
            Points03Achieve = (PlayerPrefs.GetInt ("Points03Achieve") > 0);
        else
            PlayerPrefs.SetInt ("Points03Achieve", Points03Achieve ? 1 : 0);

        //------------------------------------
        if (PlayerPrefs.HasKey ("LastTimeCrossPromotion"))
            LastTimeCrossPromotion = long.Parse(PlayerPrefs.GetString ("LastTimeCrossPromotion"));
        else
            PlayerPrefs.SetString ("LastTimeCrossPromotion", "" + LastTimeCrossPromotion);

        // The timestamp just above was read with long.Parse from the text written as "" + value.
        // This check time uses GetFloat and SetFloat directly.
        if (PlayerPrefs.HasKey ("LastCheckTimeCrossPromotion"))
            LastCheckTimeCrossPromotion = PlayerPrefs.GetFloat ("LastCheckTimeCrossPromotion");
        else
            PlayerPrefs.SetFloat ("LastCheckTimeCrossPromotion", LastCheckTimeCrossPromotion);

        // The three icon URLs and three icon names default to empty strings. On a fresh install
        // they are seeded as empty strings.
        if (PlayerPrefs.HasKey ("IconTopUrl"))
            IconTopUrl = PlayerPrefs.GetString ("IconTopUrl");
        else
            PlayerPrefs.SetString ("IconTopUrl", IconTopUrl);

        if (PlayerPrefs.HasKey ("IconMidUrl"))
            IconMidUrl = PlayerPrefs.GetString ("IconMidUrl");
        else
            PlayerPrefs.SetString ("IconMidUrl", IconMidUrl);

        if (PlayerPrefs.HasKey ("IconBotUrl"))
            IconBotUrl = PlayerPrefs.GetString ("IconBotUrl");
        else
            PlayerPrefs.SetString ("IconBotUrl", IconBotUrl);

        if (PlayerPrefs.HasKey ("IconTopName"))
            IconTopName = PlayerPrefs.GetString ("IconTopName");
        else
            PlayerPrefs.SetString ("IconTopName", IconTopName);

        if (PlayerPrefs.HasKey ("IconMidName"))
            IconMidName = PlayerPrefs.GetString ("IconMidName");
        else
            PlayerPrefs.SetString ("IconMidName", IconMidName);

        if (PlayerPrefs.HasKey ("IconBotName"))
            IconBotName = PlayerPrefs.GetString ("IconBotName");
        else
            PlayerPrefs.SetString ("IconBotName", IconBotName);
	
            // Writes the seeded defaults and the unchanged keys to disk.
            PlayerPrefs.Save ();
    }
		
		/// <summary>
		/// Writes every persisted field under the same keys LoadData reads, then flushes with
		/// PlayerPrefs.Save. The two key lists must stay in step: a key written only here is never
		/// loaded back, and a key only in LoadData is seeded once and never updated.
		/// </summary>
		public void SaveData(){

            PlayerPrefs.SetInt("IsFirstTimePlaying", IsFirstTimePlaying);
            PlayerPrefs.SetInt("indexSelectedCar", indexSelectedCar);
            PlayerPrefs.SetInt("IsSoundEnabled", IsSoundEnabled);
            PlayerPrefs.SetInt("CoinsEarned", CoinsEarned);
            PlayerPrefs.SetInt("X2Multiplier", X2Multiplier);
            // The best score goes under "PointsEarned", matching LoadData.
            PlayerPrefs.SetInt ("PointsEarned", BestScore);

            PlayerPrefs.SetInt ("Car00Purchased", Car00Purchased);
            PlayerPrefs.SetInt ("Car01Purchased", Car01Purchased);
            PlayerPrefs.SetInt ("Car02Purchased", Car02Purchased);
            PlayerPrefs.SetInt ("Car03Purchased", Car03Purchased);

            PlayerPrefs.SetInt ("Car00TorqueOnAir", Car00TorqueOnAir);
            PlayerPrefs.SetInt ("Car00Fuel", Car00Fuel);
            PlayerPrefs.SetInt ("Car00Control", Car00Control);
            PlayerPrefs.SetInt ("Car00Power", Car00Power);

            PlayerPrefs.SetInt ("Car01TorqueOnAir", Car01TorqueOnAir);
            PlayerPrefs.SetInt ("Car01Fuel", Car01Fuel);
            PlayerPrefs.SetInt ("Car01Control", Car01Control);
            PlayerPrefs.SetInt ("Car01Power", Car01Power);

            PlayerPrefs.SetInt ("Car02TorqueOnAir", Car02TorqueOnAir);
            PlayerPrefs.SetInt ("Car02Fuel", Car02Fuel);
            PlayerPrefs.SetInt ("Car02Control", Car02Control);
            PlayerPrefs.SetInt ("Car02Power", Car02Power);

            PlayerPrefs.SetInt ("Car03TorqueOnAir", Car03TorqueOnAir);
            PlayerPrefs.SetInt ("Car03Fuel", Car03Fuel);
            PlayerPrefs.SetInt ("Car03Control", Car03Control);
            PlayerPrefs.SetInt ("Car03Power", Car03Power);

            // Bools are written as 1 or 0, which LoadData turns back into true or false with a ">
            // 0" test.
            PlayerPrefs.SetInt ("PlayerHasPlayed", PlayerHasPlayed ? 1 : 0);
            PlayerPrefs.SetInt ("GameCenterAuth", GameCenterAuth ? 1 : 0);
            PlayerPrefs.SetInt ("PlayerConnectionAttemps", PlayerConnectionAttemps);

            PlayerPrefs.SetInt ("Coins01Achieve", Coins01Achieve ? 1 : 0);
            PlayerPrefs.SetInt ("Coins02Achieve", Coins02Achieve ? 1 : 0);
            PlayerPrefs.SetInt ("Points01Achieve", Points01Achieve ? 1 : 0);
            PlayerPrefs.SetInt ("Points02Achieve", Points02Achieve ? 1 : 0);
            PlayerPrefs.SetInt ("Points03Achieve", Points03Achieve ? 1 : 0);

            // Concatenating with "" gives the decimal text that long.Parse in LoadData expects,
            // for example 1234 becomes "1234".
            PlayerPrefs.SetString ("LastTimeCrossPromotion", "" + LastTimeCrossPromotion);
            PlayerPrefs.SetFloat ("LastCheckTimeCrossPromotion", LastCheckTimeCrossPromotion);
            PlayerPrefs.SetString ("IconTopUrl", IconTopUrl);
            PlayerPrefs.SetString ("IconMidUrl", IconMidUrl);
            PlayerPrefs.SetString ("IconBotUrl", IconBotUrl);
            PlayerPrefs.SetString ("IconTopName", IconTopName);
            PlayerPrefs.SetString ("IconMidName", IconMidName);
            PlayerPrefs.SetString ("IconBotName", IconBotName);

            PlayerPrefs.Save();
		}
		
    /// <summary>
    /// Writes the starting values straight into PlayerPrefs and saves, but leaves this instance's
    /// fields as they are. The in-memory values stay until LoadData runs again, and a SaveData
    /// called before that writes them back over the reset keys. The cross-promotion keys are left
    /// untouched.
    /// </summary>
    public void ResetData(){

        // These values mirror the field initializers: first-time flag 1, sound 1, multiplier 1,
        // coins and score 0, and only the first car owned.
        PlayerPrefs.SetInt("IsFirstTimePlaying", 1);
        PlayerPrefs.SetInt("indexSelectedCar", 0);
        PlayerPrefs.SetInt("IsSoundEnabled", 1);
        PlayerPrefs.SetInt("CoinsEarned", 0);
        PlayerPrefs.SetInt("X2Multiplier", 1);
        PlayerPrefs.SetInt ("PointsEarned", 0);
        
        PlayerPrefs.SetInt ("Car00Purchased", 1);
        PlayerPrefs.SetInt ("Car01Purchased", 0);
        PlayerPrefs.SetInt ("Car02Purchased", 0);
        PlayerPrefs.SetInt ("Car03Purchased", 0);
        
        PlayerPrefs.SetInt ("Car00TorqueOnAir", 0);
        PlayerPrefs.SetInt ("Car00Fuel", 0);
        PlayerPrefs.SetInt ("Car00Control", 0);
        PlayerPrefs.SetInt ("Car00Power", 0);
        
        PlayerPrefs.SetInt ("Car01TorqueOnAir", 0);
        PlayerPrefs.SetInt ("Car01Fuel", 0);
        PlayerPrefs.SetInt ("Car01Control", 0);
        PlayerPrefs.SetInt ("Car01Power", 0);
        
        PlayerPrefs.SetInt ("Car02TorqueOnAir", 0);
        PlayerPrefs.SetInt ("Car02Fuel", 0);
        PlayerPrefs.SetInt ("Car02Control", 0);
        PlayerPrefs.SetInt ("Car02Power", 0);
        
        PlayerPrefs.SetInt ("Car03TorqueOnAir", 0);
        PlayerPrefs.SetInt ("Car03Fuel", 0);
        PlayerPrefs.SetInt ("Car03Control", 0);
        PlayerPrefs.SetInt ("Car03Power", 0);
        
        PlayerPrefs.SetInt ("PlayerHasPlayed", 0);
        PlayerPrefs.SetInt ("GameCenterAuth", 0);
        PlayerPrefs.SetInt ("PlayerConnectionAttemps", 0);
        
        // The social-button keys are written as the string "False", the same format the static
        // Load helpers parse.
        PlayerPrefs.SetString ("FacebookButton", "False");
        PlayerPrefs.SetString ("TwitterButton", "False");
        PlayerPrefs.SetString ("GooglePlusButton", "False");
        
        PlayerPrefs.SetInt ("Coins01Achieve", 0);
        PlayerPrefs.SetInt ("Coins02Achieve", 0);
        PlayerPrefs.SetInt ("Points01Achieve", 0);
        PlayerPrefs.SetInt ("Points02Achieve", 0);
        PlayerPrefs.SetInt ("Points03Achieve", 0);

        PlayerPrefs.Save ();
    }
		
		
		//-------------------------------------------------------
		
		public void RefreshPanelNGUI(GameObject _panel){
		// If the object has no UIPanel, nothing happens. Otherwise BroadcastMessage calls any
		// method named "Update" on every component of that object and its children, giving them
		// one extra update on demand.
		UIPanel panel = _panel.GetComponent <UIPanel>();
		if(panel!= null)
			panel.BroadcastMessage("Update");
	}
		
		//-------------------------------------------------------
	
		public static void SaveFacebookButton(bool isEnabled){
			// The static social-button helpers work without Instance and outside LoadData and
			// SaveData. Each stores "True" or "False" as text and saves at once, so the choice
			// survives even if SaveData is never called.
			if(isEnabled)
				PlayerPrefs.SetString("FacebookButton","True");
			else
				PlayerPrefs.SetString("FacebookButton","False");
			PlayerPrefs.Save();
		}
		
		public static bool LoadFacebookButton(){
			// With the key absent, the default "False" is parsed, so a fresh install returns
			// false. bool.Parse accepts the two strings that SaveFacebookButton writes.
			return bool.Parse(PlayerPrefs.GetString("FacebookButton","False"));
		}
		
		public static void SaveTwitterButton(bool isEnabled){
			// Same "True"/"False" format as the Facebook key, saved immediately.
			if(isEnabled)
				PlayerPrefs.SetString("TwitterButton","True");
			else
				PlayerPrefs.SetString("TwitterButton","False");
			PlayerPrefs.Save();
		}
		
		public static bool LoadTwitterButton(){
			// Returns false until SaveTwitterButton has stored "True".
			return bool.Parse(PlayerPrefs.GetString("TwitterButton","False"));
		}

		public static void SaveGooglePlusButton(bool isEnabled){
			// Same "True"/"False" format as the Facebook key, saved immediately.
			if(isEnabled)
				PlayerPrefs.SetString("GooglePlusButton","True");
			else
				PlayerPrefs.SetString("GooglePlusButton","False");
			PlayerPrefs.Save();
		}
		
		public static bool LoadGooglePlusButton(){
			// Returns false until SaveGooglePlusButton has stored "True".
			return bool.Parse(PlayerPrefs.GetString("GooglePlusButton","False"));
		}
		
		//-------------------------------------------------------
		
		
		// First time playing
		public int IsFirstTimePlaying {
			// Stored as an int under "IsFirstTimePlaying", starting at 1.
			get {return isFirstTimePlaying;}
			set {isFirstTimePlaying = value;}
		}
		//-------------------------------------------------------
		//Sound Management
		public int IsSoundEnabled {
			// Stored as an int under "IsSoundEnabled", starting at 1.
			get {return isSoundEnabled;}
			set {isSoundEnabled = value;}
		}
		//-------------------------------------------------------
		// Points and Bonus Management
		public int CoinsEarned {
			// Coin total, persisted under "CoinsEarned". The setter accepts any int.
			get {return coinsEarned;}
			set {coinsEarned = value;}
		}
		public int X2Multiplier {
			get {return x2Multiplier;}
			set {x2Multiplier = value;}
		}
		public int BestScore {
			get {return bestScore;}
			set {bestScore = value;}
		}
    //---------------------------------------------
    // Car Purchases Management
    public int Car00Purchased {
        get {return car00Purchased;}
        set {car00Purchased = value;}
    }
    public int Car01Purchased {
        get {return car01Purchased;}
        set {car01Purchased = value;}
    }
    
    public int Car02Purchased {
        get {return car02Purchased;}
        set {car02Purchased = value;}
    }
    
    public int Car03Purchased {
        get {return car03Purchased;}
        set {car03Purchased = value;}
    }
		//---------------------------------------------
		// Car Upgrades Management CAR 00
    public int Car00TorqueOnAir {
        get {return car00TorqueOnAir;}
        set {
            // A level above 8 is ignored without error and the previous level stays. For example,
            // at level 8 setting 9 leaves 8. Values of 8 or less, including negatives, are stored.
            // All sixteen upgrade setters follow this same rule.
            if(value <= 8)
                car00TorqueOnAir = value;
            }
    }
    public int Car00Fuel {
        get {return car00Fuel;}
        set {
            if(value <= 8)
                car00Fuel = value;
            }
    }
    public int Car00Control {
        get {return car00Control;}
        set {
            if(value <= 8)
                car00Control = value;
            }
    }
    public int Car00Power {
        get {return car00Power;}
        set {
            if(value <= 8)
                car00Power = value;
            }
    }
    
    //---------------------------------------------
    // Car Upgrades Management CAR 01
    public int Car01TorqueOnAir {
        // Second car's levels, with the same cap of 8 as the first car.
        get {return car01TorqueOnAir;}
        set {
            if(value <= 8)
                car01TorqueOnAir = value;
            }
    }
    public int Car01Fuel {
        get {return car01Fuel;}
        set {
            if(value <= 8)
                car01Fuel = value;
            }
    }
    public int Car01Control {
        get {return car01Control;}
        set {
            if(value <= 8)
                car01Control = value;
            }
    }
    public int Car01Power {
        get {return car01Power;}
        set {
            if(value <= 8)
                car01Power = value;
            }
    }
    
    //---------------------------------------------
    // Car Upgrades Management CAR 02
    public int Car02TorqueOnAir {
        // Third car's levels, with the same cap of 8.
        get {return car02TorqueOnAir;}
        set {
            if(value <= 8)
                car02TorqueOnAir = value;
            }
    }
    public int Car02Fuel {
        get {return car02Fuel;}
        set {
            if(value <= 8)
                car02Fuel = value;
            }
    }
    public int Car02Control {
        get {return car02Control;}
        set {
            if(value <= 8)
                car02Control = value;
            }
    }
    public int Car02Power {
        get {return car02Power;}
        set {
            if(value <= 8)
                car02Power = value;
            }
    }
    
    //---------------------------------------------
    // Car Upgrades Management CAR 03
    public int Car03TorqueOnAir {
        // Fourth car's levels, with the same cap of 8.
        get {return car03TorqueOnAir;}
        set {
            if(value <= 8)
                car03TorqueOnAir = value;
            }
    }
    public int Car03Fuel {
        get {return car03Fuel;}
        set {
            if(value <= 8)
                car03Fuel = value;
            }
    }
    public int Car03Control {
        get {return car03Control;}
        set {
            if(value <= 8)
                car03Control = value;
            }
    }
    public int Car03Power {
        get {return car03Power;}
        set {
            if(value <= 8)
                car03Power = value;
            }
    }



        public bool PlayerHasPlayed {
            // Any positive stored int reads as true, so a stored 2 also counts. The setter always
            // stores 1 or 0.
            get {return playerHasPlayed > 0;}
            set {playerHasPlayed = value ? 1 : 0;}
        }
        
        public bool GameCenterAuth {
            // Persisted as 1 or 0 by SaveData, and read back with a "> 0" test in LoadData.
            get {return gameCenterAuth;}
            set {gameCenterAuth = value;}
        }
        
        /// <summary>
        /// PlayerBuying and ShowingAd exist only in memory and start false each run.
        /// </summary>
        public bool PlayerBuying {
            get {return playerBuying;}
            set {playerBuying = value;}
        }
        public bool ShowingAd {
            get {return showingAd;}
            set {showingAd = value;}
        }
        
        public int PlayerConnectionAttemps {
            // Backed by connectionAttemps and persisted under "PlayerConnectionAttemps". ResetData
            // writes 0 to it.
            get {return connectionAttemps;}
            set {connectionAttemps = value;}
        }
        
        public bool Coins01Achieve {
            // The five achievement properties use the same 1/0 int storage as PlayerHasPlayed.
            get {return coins01Achieve > 0;}
            set {coins01Achieve = value ? 1 : 0;}
        }
        
        public bool Coins02Achieve {
            get {return coins02Achieve > 0;}
            set {coins02Achieve = value ? 1 : 0;}
        }
        
        public bool Points01Achieve {
            get {return points01Achieve > 0;}
            set {points01Achieve = value ? 1 : 0;}
        }
        
        public bool Points02Achieve {
            get {return points02Achieve > 0;}
            set {points02Achieve = value ? 1 : 0;}
        }
        
        public bool Points03Achieve {
            get {return points03Achieve > 0;}
            set {points03Achieve = value ? 1 : 0;}
        }

        public bool ShowingMoreGames
        {
            get { return showingMoreGames; }
            set { showingMoreGames = value; }
        }

        public bool ShouldShowLeaderboard
        {
            // Backed by shouldShowLeaderboards. It is not persisted, so it starts false in every
            // run.
            get { return shouldShowLeaderboards; }
            set { shouldShowLeaderboards = value; }
        }

        public string PackageToBuy {
            // Starts as an empty string and is kept only in memory.
            get {return packageToBuy;}
            set {packageToBuy = value;}
        }

        public int Badge
        {
            // Badge and GamesPlayed are kept only in memory and start at 0.
            get { return badge; }
            set { badge = value; }
        }

        public int GamesPlayed {
            get {return gamesPlayed;}
            set {gamesPlayed = value;}
        }

    //CROSS PROMOTION
    public long TimeCrossPromotion {
        // Wraps the long timestamp, which SaveData stores as decimal text.
        get {return LastTimeCrossPromotion;}
        set {LastTimeCrossPromotion = value;}
    }

    public float CheckTimeCrossPromotion {
        // Wraps the float check time, which is stored with SetFloat.
        get {return LastCheckTimeCrossPromotion;}
        set {LastCheckTimeCrossPromotion = value;}
    }

    public string UrlIconTopCrossPromotion {
        // The six icon properties wrap the cross-promotion strings. Whatever is assigned here is
        // what SaveData passes to SetString.
        get {return IconTopUrl;}
        set {IconTopUrl = value;}
    }

    public string UrlIconMidCrossPromotion {
        get {return IconMidUrl;}
        set {IconMidUrl = value;}
    }

    public string UrlIconBotCrossPromotion {
        get {return IconBotUrl;}
        set {IconBotUrl = value;}
    }

    public string NameIconTopCrossPromotion {
        get {return IconTopName;}
        set {IconTopName = value;}
    }

    public string NameIconMidCrossPromotion {
        get {return IconMidName;}
        set {IconMidName = value;}
    }

    public string NameIconBotCrossPromotion {
        get {return IconBotName;}
        set {IconBotName = value;}
    }
}
