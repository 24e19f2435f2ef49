/*
 * Holds game-wide settings and shared services behind a lazily found singleton. The instance
 * getter uses an existing Globals in the scene if there is one. Otherwise it adds one to a
 * "Utilities" GameObject, creating that object and marking it DontDestroyOnLoad if it is absent.
 * Awake sets display and input options, seeds Random, and picks store links and IAP availability
 * by platform. It also creates the BackManager and the data managers that other code reaches
 * through this instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Globals : MonoBehaviour
{

    private static Globals _instance;

    /// <summary>
    /// Reading this can add a GameObject and component to the scene on first use.
    /// </summary>
    public static Globals instance
    {
        get { return GetInstance(); }
        private set { _instance = value; }
    }


    //wartość do zmiany na true zostawiana podczas rozwoju gry.
    public bool debugRun;
    public int applicationId = 21;

    [Space(10)]
    public int startMoney;
    /// <summary>
    /// NonSerialized means scene data cannot override the initializer, so this field starts at 1.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public int coinsOnCorrectAnswer = 1;
    public int crossWordCoinsOnCorrectAnswer = 1;
    public int wordSeekCoinsOnCorrectAnswer = 3;
    public int coinOnLevelFinished = 10;
    public int hintPrice;
    

    public int questionHintLockLevel = 20;
    public int buyNoAdsPanelFrequency;//co N-ty poziom będzie wyświetlany panel do kupienia wersji bez reklam
    public int buyNoAdsPanelFirstApearAfterLevel;//po czym panel zaczyna się wyświetlać.
    [Space(10)]
    public bool ios = false;
    public bool showRateAppPanel = false;
    public bool showBuyNoAdsPanel = false;
  

    

    [Space(10)]
    public string privacyPolicyLink = "http://games.example/MTMPrivacyPolicy/policy.html";


    [Space(10)]
    public string ourGamesLink_Android = "https://play.google.com/store/apps/developer?id=Example+Studio";
    public string ourGamesLink_IOS = "https://play.google.com/store/apps/developer?id=Example+Studio";
    /// <summary>
    /// Filled in Awake from the platform-specific field, and left empty on platforms other than
    /// Android and iOS.
    /// </summary>
    [HideInInspector]
    public string ourGamesLink = string.Empty;

    [Space(10)]
    public string fbFanpageLink = "https://www.facebook.com/ExampleStudio-000000000000000?fref=ts";
    public string fbFanpageApplication = "fb://page/000000000000000";

    [Space(10)]
    public string rateAppLink_iOS = string.Empty;
    public string rateAppLink_Android = "https://play.google.com/store/apps/details?id=com.example.game";

    /// <summary>
    /// Filled in Awake from the platform-specific field; UIRateAppPanel opens this link.
    /// </summary>
    [HideInInspector]
    public string rateAppLink = string.Empty;


    public bool googlePlayLoggedIn;
    public bool serverLoggedIn;

    public SystemLanguage language;

    public BackManager backManager;
    public string imagesSourcesUrl = "http://static.games.example/stawiaj_na_miliony_sources.html";



    public LiquidColorsDataManager liquidColorsDataManager;
    public ButtonsColorsDataManager buttonsColorsDataManager;
    public ProgressManager progressManager;
    public int watchedAdPrize;
    public bool isUserPrefenecesNetworkSync;
    [HideInInspector]
    public bool iapEnabled;

    //Panel przypominający o ocenieniu gry
    [Space(10)]
    public bool rateAppPanelEnabled = true;
    /// <summary>
    /// GameEndPermissions compares completed games with this value. The frequency below is used as
    /// a modulo divisor and must not be zero.
    /// </summary>
    public int rateAppPanelFirstAppearAfterLevel = 10;
    public int rateAppPanelShowFrequency = 10;

    //Wyświetlanie reklam interstition
    public int showAdsFrequency = 2;
    /// <summary>
    /// Compared with player progress in GameEndPermissions.CanAdBeShow; after a win the threshold
    /// is one higher.
    /// </summary>
    public int showAdsFirstAppearAfterLevel = 3;
    public int v4vcPrize = 3;
    public int interstitialPrize = 1;
    public int wonQuickGamePrize = 5;
    public int lostQuickGamePrize = 1;

    private static Globals GetInstance()
    {
        if (_instance == null)
        {
            FindOrCreateInstance();
        }

        return _instance;
    }

    private static void FindOrCreateInstance()
    {
        // FindObjectOfType skips inactive objects, so an inactive Globals is not found and a new
        // one is created instead.
        Globals foundInstance = FindObjectOfType<Globals>();
        if (foundInstance != null)
        {
            _instance = foundInstance;
        }
        else
        {
            CreateNewGlobals();
        }
    }

    private static void CreateNewGlobals()
    {
        GameObject globalsGameObject = GetUtilitiesGameObject();
        // On an active GameObject, AddComponent runs Awake before returning, so the managers exist
        // by the time the getter returns.
        _instance = globalsGameObject.AddComponent<Globals>();
    }

    private static GameObject GetUtilitiesGameObject()
    {
        GameObject globalsGameObject = GameObject.Find("Utilities");
        if (globalsGameObject == null)
        {
            globalsGameObject = new GameObject("Utilities");
            // Only a newly created Utilities object is marked DontDestroyOnLoad; an existing one
            // found by name keeps its own lifetime.
            DontDestroyOnLoad(globalsGameObject);
        }

        return globalsGameObject;
    }

    private void Awake()
    {
        InitializeGlobalsVariables();
    }

    private void InitializeGlobalsVariables()
    {
        InitializeDisplaySettings();
        Input.multiTouchEnabled = false;
        // Seeding from the tick count gives each launch a different UnityEngine.Random sequence.
        Random.InitState(System.Environment.TickCount);
        SetPlatformDependecies();
        // BackManager is added beside Globals so it shares this object's lifetime; panels reach it
        // through Globals.instance.backManager.
        backManager = gameObject.AddComponent<BackManager>();
        liquidColorsDataManager = new LiquidColorsDataManager();
        // ButtonsColorsDataManager reads its INI asset in its constructor, so button data is ready
        // once Awake finishes.
        buttonsColorsDataManager = new ButtonsColorsDataManager();
        progressManager = new ProgressManager();
    }

    private void InitializeDisplaySettings()
    {
        // With vSyncCount at 0, targetFrameRate takes effect and caps the game at 60 frames per
        // second. NeverSleep keeps the screen from dimming.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }



    private void SetPlatformDependecies()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                SetAndroidDependecies(); break;

            case RuntimePlatform.IPhonePlayer:
                SetIOSDependecies(); break;

            // Editor and desktop runs get empty links and IAP disabled.
            default:
                SetDefaultPlatformDependecies(); break;
        }
    }

    private void SetAndroidDependecies()
    {
        rateAppLink = rateAppLink_Android;
        ourGamesLink = ourGamesLink_Android;
        iapEnabled = true;
    }

    private void SetIOSDependecies()
    {
        rateAppLink = rateAppLink_iOS;
        ourGamesLink = ourGamesLink_IOS;
        iapEnabled = true;
        ios = true;
    }

    private void SetDefaultPlatformDependecies()
    {
        rateAppLink = string.Empty;
        ourGamesLink = string.Empty;
        iapEnabled = false;
    }

    public void OnRodoAccepted()
    {
        // Called by RODO.TryOpenRODOPanel when consent is already saved, and by
        // RODOInfoPanelController after the player agrees.
        Debug.Log("On Rodo Accepted");

        CluifyManager.InitializeCluify();
        GetComponent<AdsController>().InitializeAds();
    }

    public void OnRodoConsentWithhold()
    {
        // Called after RODOCancelConsentSucessfully has cleared and saved the consent flag.
        GetComponent<AdsController>().Reconfigure(false);
    }
}
