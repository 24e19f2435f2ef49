/*
 * Runs the bar game's level flow on top of a level controller, bottles, liquid buttons and
 * on-screen counters. Awake wires the scene components and Start spawns the glasses of the saved
 * level; the start button zooms to the bar, then buttons, bottles, counters and the pause button
 * appear. Pour input goes to the current glass, and DrinkReady moves on to the next glass or wins
 * the level. Overflow, wrong liquid and timeout all end in OnLoseLevel. The fillingUpEnabled and
 * alreadyShowingLosePanel flags gate input and the lose panel, and the setup and restart paths
 * clear them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour, IBackAction
{

    private ZoomAtBarController zoomAtBarController;
    private LiquidPicker liquidPicker;
    private LiquidFrameController liquidFrameController;
    private LevelController levelController;
    private PouringPrecisionController pouringPrecisionController;
    /// <summary>
    /// Taken from the current glass in SetupGlassObjectAndControllers; GlassFillingUp needs it set,
    /// so it can't run before a level start.
    /// </summary>
    private GlassFillingUpController glassFillingUpController;
    /// <summary>
    /// The glass being filled now; it changes whenever SetupGlassObjectAndControllers runs.
    /// </summary>
    private GameObject glassObject;
    public Transform glassSpawnPoint;
    private string glassPrefabPath = "Prefabs/Glasses/";
    private BottlesManager bottlesManager;
    private ButtonsPickLiquidManager buttonsPickLiquidManager;
    private GameObject canvasOverlayObject;
    /// <summary>
    /// The timer, stars, drink counter and pause button stay null until the first level start
    /// creates them, which is why PauseTimer and ResumeTimer check for null.
    /// </summary>
    private TimeCounter timeCounter;
    private StarsManager starsManager;
    private DrinkCounter drinkCounter;
    private PauseButton pauseButton;

    /// <summary>
    /// Replaced in Start by the saved progress. It is also compared against 2 for the timer and
    /// against 4 for tutorials.
    /// </summary>
    public int levelToLoad = 0;

    private float zoomedOutGlassScale = 0.412f;
    /// <summary>
    /// Cleared on win and on lose so pour input is dropped; set again when a glass is set up or the
    /// current drink is restarted.
    /// </summary>
    private bool fillingUpEnabled = true;

    public bool FillingUpEnabled
    {
        get { return fillingUpEnabled; }
    }

    void Awake()
    {
        Globals.instance.backManager.RegisterObject(this);

        //check for rodo
        RODO.TryOpenRODOPanel();

        // Runs in Awake so levelController and the other references exist before Start uses them.
        DefineConnections();
        
    }

    /// <summary>
    /// Set once the lose sequence begins. It blocks DrinkReady and further lose panels until the
    /// next glass setup or a drink restart clears it.
    /// </summary>
    private bool alreadyShowingLosePanel = false;

    // Use this for initialization
    void Start()
    {
        // The saved progress overrides any inspector value of levelToLoad.
        levelToLoad = UserPreferences.instance.playerData.progress;

        //audio
        AudioController.instance.PlayBackground("msc_background");

        //load level and spawn 
        List<string> drinkNames = levelController.LoadLevel(levelToLoad);

        levelController.SpawnGlassesForDrinks(drinkNames, false, true);

    }
    
    /// <summary>
    /// Some references come from this GameObject and others come from the whole scene, including
    /// the canvas found by the name "Canvas_Buttons". Any that is absent stays null.
    /// </summary>
    private void DefineConnections()
    {
        zoomAtBarController = this.GetComponent<ZoomAtBarController>();
        liquidPicker = this.GetComponent<LiquidPicker>();
        liquidFrameController = FindObjectOfType<LiquidFrameController>();
        levelController = this.GetComponent<LevelController>();
        bottlesManager = FindObjectOfType<BottlesManager>();
        buttonsPickLiquidManager = FindObjectOfType<ButtonsPickLiquidManager>();
        pouringPrecisionController = this.GetComponent<PouringPrecisionController>();
        canvasOverlayObject = GameObject.Find("Canvas_Buttons");
    }

    //LOAD BUTTONS AND BOTTLES (GLASS SPAWN POSITION)
    public void LoadLiquidButtons(List<LiquidType> liquidTypes)
    {
        // Passes the overlay canvas found in DefineConnections.
        buttonsPickLiquidManager.CreateButtons(liquidTypes, canvasOverlayObject);
               
    }

    public void LoadBottles(List<LiquidType> liquidTypes, Transform glassTransform)
    {
        bottlesManager.CreateBottles(liquidTypes, glassTransform);
    }


    //GAME CONTROLS
    public void GlassFillingUp(float value)
    {
        // Pour input that arrives after a win or a loss is ignored here.
        if (!fillingUpEnabled) return;

        // Zero means pouring stopped: the glass gets a zero fill and then its end-of-filling step.
        // This happens on each zero received, and the comparison is exact.
        if (value == 0)
        {
            //stop filling up the glass
            glassFillingUpController.FillUpGlass(0);
            glassFillingUpController.EndOfFillingUpGlass();
        }
        else
        {
            glassFillingUpController.FillUpGlass(value);                       
        }
    }

    public void DrinkReady()
    {        
        // A drink that finishes after the lose sequence has started is not counted.
        if (alreadyShowingLosePanel) return;

        //test if it is the last drink -> end of level        
        if (drinkCounter.GetCurrentDrink() >= drinkCounter.GetMaxDrinks())
        {
            StartCoroutine(OnWinLevel());
           return;
        }

        // The coroutine runs only up to its first wait here, so the next two lines switch
        // glassObject to the next glass before OnDrinkReady resumes and spawns bottles for it.
        StartCoroutine(OnDrinkReady());

        levelController.SetNextCurrentDrink();

        SetupGlassObjectAndControllers();
    }

    /// <summary>
    /// Locks the pause button, stops the timer and input, then saves stars and crown for
    /// levelToLoad. The saved player progress becomes the last unlocked level, which Start loads on
    /// the next launch. After 1 second the win panel appears and the drinks move.
    /// </summary>
    private IEnumerator OnWinLevel()
    {
        pauseButton.LockButton();
        PauseTimer();
        DestroyPausePanel();

        fillingUpEnabled = false;

        buttonsPickLiquidManager.DeleteButton();

        //save progress
        Globals.instance.progressManager.SetAndSaveLevelProgress(levelToLoad, (byte)starsManager.GetStars(), timeCounter.IsCrownVisible());
        UserPreferences.instance.playerData.progress = Globals.instance.progressManager.GetLastUnlockedLevel().AbsoluteLevelId; //save progress
        UserPreferences.instance.Save();

        yield return new WaitForSeconds(1f);

        WinPanel winPanel = FindObjectOfType<WinPanel>();

        // The panel is created and filled only if none exists yet; an existing WinPanel is left
        // unchanged.
        if (winPanel == null)
        {
            //load win panel from ressources
            GameObject resPanel = Resources.Load<GameObject>("Prefabs/UI_WinPanel");
            GameObject uiPanel = Instantiate(resPanel);
            winPanel = uiPanel.GetComponent<WinPanel>();
            winPanel.SetStarsCrownAndDrink(starsManager.GetStars(), timeCounter.IsCrownVisible(), levelController.GetCurrentGlassObject());
        }

        AudioController.instance.StopSounds("sparkling_water_in_glass_loop");

        levelController.MoveDrinks();
    }

    /// <summary>
    /// Used on win and on lose to remove a pause panel that is open at that moment.
    /// </summary>
    private void DestroyPausePanel()
    {
        PausePanel panel = FindObjectOfType<PausePanel>();
        if (panel != null)
        {
            Destroy(panel.gameObject);
        }
    }
    
    /// <summary>
    /// Blocks every bottle and liquid button through the static flags, waits 1 second, and then
    /// moves the drinks. After that it sets up buttons and bottles for the glass that DrinkReady
    /// already made current, counts the drink and selects its liquid.
    /// </summary>
    private IEnumerator OnDrinkReady()
    {
        //block bottle on glasses
        BottleController.blockAllBottlesController = true;
        ButtonPickLiquidController.blockAllButtonPickLiquidController = true;

        yield return new WaitForSeconds(1f);

        levelController.MoveDrinks();

        OnGlassInPosition();

        //increment drink counter
        drinkCounter.AddNextDrink();

        //sound
        AudioController.instance.Play("monster_enjoy");

        SelectCurrentLiquid();
    }

    private void SelectCurrentLiquid()
    {
        LiquidType currentType = levelController.CurrentLiquidType();
        // LiquidType.Null means there is nothing to select, so no button is touched.
        if (currentType != LiquidType.Null)
        {
            buttonsPickLiquidManager.SelectLiquid(currentType);
        }
    }

    /// <summary>
    /// Must run after the level controller's current drink changes, since it reads the current
    /// glass and rewires the picker and the filling controller to it.
    /// </summary>
    private void SetupGlassObjectAndControllers()
    {
        fillingUpEnabled = true;
        alreadyShowingLosePanel = false;

        //change current gameObject glass
        glassObject = levelController.GetCurrentGlassObject();

        //get connections        
        liquidPicker.SetUpConnectionsWithGlassObject(glassObject);
        glassFillingUpController = glassObject.GetComponent<GlassFillingUpController>();
    }

    private void OnGlassInPosition()
    {
        // The glass must carry a GlassEdge; the liquid frame is placed at its upper edge.
        liquidFrameController.SetLiquidFrameHeight(glassObject.GetComponent<GlassEdge>().GetGlassUpperEdgePosition());

        List<LiquidType> liquids = levelController.GetLiquidTypesOfCurrentDrink();
        
        //spawn liquid buttons
        LoadLiquidButtons(liquids);

        //spawn bottles
        LoadBottles(liquids, glassObject.transform);
        
        levelController.ShowCurrentDrinkTargets();
    }

    public void RestartScene()
    {
        // Reloads the whole active scene, so all of this component's state starts over.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void OnStartButtonPressed()
    {
        // Menu buttons respond only while the camera is not zoomed at the bar.
        if (!zoomAtBarController.IsZoomAtBar())
        {
            LevelStart();

            //dzwiek
            AudioController.instance.Play("button");
        }
    }

    public void OnOptionsButtonPressed()
    {
        
        if (!zoomAtBarController.IsZoomAtBar())
        {
            //load options panel           
            GameObject resPanel = Resources.Load<GameObject>("Prefabs/UI_OptionsPanel");
            Instantiate(resPanel);

            AudioController.instance.Play("button");
        }
    }

    public void OnSelectLevelButtonPressed()
    {        
        if (!zoomAtBarController.IsZoomAtBar())
        {
            // A UILevelsPicker must exist in the scene, as Show is called on the result without a
            // null check.
            UILevelsPicker panel = FindObjectOfType<UILevelsPicker>();

            panel.Show();

            AudioController.instance.Play("button");
        }
    }

    

    #region ZOOM & MENU

    /// <summary>
    /// Hands the glass transforms to the zoom, starts it, and wires up the first glass at once.
    /// Everything that needs the glass in place waits 1.1 seconds.
    /// </summary>
    private void LevelStart()
    {        
        zoomAtBarController.glass = levelController.GetArrayOfGlassTransforms();
        zoomAtBarController.ZoomAtBar();

        SetupGlassObjectAndControllers();

        StartCoroutine(WaitForZoomToEnd(1.1f));
    }

    private IEnumerator WaitForZoomToEnd(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        //do actions after zoom
        OnGlassInPosition();
        InitializeLevelCounters();
        // The pause button is created on the first level start and is then shown and unlocked.
        if (pauseButton == null) CreatePauseButton();
        pauseButton.ShowPauseButton();
        pauseButton.UnlockButton();

        OnLevelEnter();

        SelectCurrentLiquid();
    }

    /// <summary>
    /// Levels 0 to 2 keep the timer paused and hidden, and later levels run and show it. Stars
    /// restart at 0 and the drink counter at 1 of the level's drinks. With true the counters must
    /// already exist.
    /// </summary>
    private void InitializeLevelCounters(bool updateValues = false)
    {
        // The timer, stars and drink counter prefabs are created only on the first level start; later
        // starts and restarts (which pass true) only reset their values.
        if (!updateValues && timeCounter == null)
        {
            LoadTimerBar();
            LoadStars();
            LoadDrinkCounter();
        }

        // OnLevelTimeEnd is passed as the callback for when time runs out.
        timeCounter.InitTimer(levelController.GetTimeForLevel(), levelController.GetExcellentTimeForLevel(), OnLevelTimeEnd);

        if (levelToLoad > 2)
        {
            ResumeTimer();

            timeCounter.ShowTimer();
        }
        else
        {
            PauseTimer();
        }

        starsManager.SetProgress(0);
        starsManager.ShowStars();

        drinkCounter.InitWith(1, levelController.GetDrinksInLevelAmount());
        drinkCounter.ShowDrinkCounter();
    }
       
    /// <summary>
    /// Creates the prefab from Resources through the overlay canvas's CanvasWorldSpaceResize and
    /// hides it at once, so it appears only when InitializeLevelCounters shows it. LoadStars,
    /// LoadDrinkCounter and CreatePauseButton follow the same pattern.
    /// </summary>
    private void LoadTimerBar()
    {
        //ladowanie uioverlaid        
        GameObject resPanel = Resources.Load<GameObject>("Prefabs/UI_Bar_Timer");
        GameObject tempBarTimeObj = canvasOverlayObject.GetComponent<CanvasWorldSpaceResize>().CreateGameObject(resPanel, resPanel.name);
        timeCounter = tempBarTimeObj.GetComponent<TimeCounter>();
        timeCounter.HideTimer(true);
    }

    private void LoadStars()
    {
        //ladowanie uioverlaid        
        GameObject resPanel = Resources.Load<GameObject>("Prefabs/UI_StarsPanel");
        GameObject tempStarsObj = canvasOverlayObject.GetComponent<CanvasWorldSpaceResize>().CreateGameObject(resPanel, resPanel.name);
        starsManager = tempStarsObj.GetComponent<StarsManager>();
        starsManager.HideStars(true);
    }

    private void LoadDrinkCounter()
    {
        //ladowanie uioverlaid        
        GameObject resPanel = Resources.Load<GameObject>("Prefabs/UI_DrinkCounter");
        GameObject tempCounterObj = canvasOverlayObject.GetComponent<CanvasWorldSpaceResize>().CreateGameObject(resPanel, resPanel.name);
        drinkCounter = tempCounterObj.GetComponent<DrinkCounter>();
        drinkCounter.HideDrinkCounter(true);
    }

    private void CreatePauseButton()
    {
        //ladowanie uioverlaid        
        GameObject resPanel = Resources.Load<GameObject>("Prefabs/UI_Pause_Button");
        GameObject btnPause = canvasOverlayObject.GetComponent<CanvasWorldSpaceResize>().CreateGameObject(resPanel, resPanel.name);
        pauseButton = btnPause.GetComponent<PauseButton>();
        pauseButton.HidePauseButton(true);

        // A click on the pause button opens the pause panel through OnStartPause.
        pauseButton.SetOnClickButtonAction(OnStartPause);
    }

    /// <summary>
    /// Pauses the timer, blocks the bottles and opens the pause panel. The panel calls OnEndPause
    /// when it finishes hiding.
    /// </summary>
    public void OnStartPause()
    {
        PauseTimer();

        BottleController.blockAllBottlesController = true;

        //ladowanie uioverlaid                
        GameObject resPanel = Resources.Load<GameObject>("Prefabs/UI_PausePanel");
        GameObject uiPanel = Instantiate(resPanel);

        PausePanel panelScript = uiPanel.GetComponent<PausePanel>();
        panelScript.SetOnEndHideAction(OnEndPause);

        AudioController.instance.Play("button");
    }

    public void OnEndPause()
    {
        // For levels 0 to 2, ResumeTimer does nothing.
        ResumeTimer();

        BottleController.blockAllBottlesController = false;
    }

    /// <summary>
    /// Common lose path: it stops the pouring loop sound, input, the timer and the pause button,
    /// closes any pause panel, and removes the liquid buttons and the current bottle. The lose
    /// panel follows after waitTime seconds.
    /// </summary>
    public void OnLoseLevel(float waitTime, LoseReason reason)
    {
        AudioController.instance.StopSounds("sparkling_water_in_glass_loop");

        fillingUpEnabled = false;
        PauseTimer();

        pauseButton.LockButton();

        DestroyPausePanel();

        buttonsPickLiquidManager.DeleteButton();

        bottlesManager.SlideOutCurrentBottleEndLevel();

        StartCoroutine(WaitToShowLosePanel(waitTime, reason));
    }

    /// <summary>
    /// The splash takes the color of the last poured liquid; the glass must have an
    /// OverflowSplashController. Overflow uses a shorter delay (0.35 s) than the other lose reasons
    /// (0.5 s).
    /// </summary>
    public void OnDrinkOverflowed()
    {
        //spawn overflow glass particle
        glassObject.GetComponent<OverflowSplashController>().SetSplashColor(glassFillingUpController.GetLastLiquid().GetColorData());
        glassObject.GetComponent<OverflowSplashController>().MakeSplash();

        OnLoseLevel(0.35f, LoseReason.OVERFLOWED);
    }

    private IEnumerator WaitToShowLosePanel(float waitTime, LoseReason reason)
    {
        if (alreadyShowingLosePanel)
        {
            //is already showing, dont show more than once
            yield break;
        }

        //pauza z muzyka w tle, scrach
        if (AudioController.instance.isBackgroundPlaying("msc_background"))
        {
            scrachBackgroundCorutine = StartCoroutine(ScratchMusicEnumerator());
        }        
        
        // Set before the wait, so a second lose call during the delay ends at the guard above.
        alreadyShowingLosePanel = true;

        yield return new WaitForSeconds(waitTime);

        //load lose panel from ressources
        GameObject losePanel = Instantiate(Resources.Load("Prefabs/UI_LosePanel")) as GameObject;

        bool canWatchAdToContinue = false;

        //czy mozna wswietlic? (reklama)
        if (levelController.canWatchAdToRestartDrink && drinkCounter.GetMaxDrinks() >= 2) 
        {
            canWatchAdToContinue = true;            
        }
        
        losePanel.GetComponent<LosePanel>().SetReasonAndButtons(reason, canWatchAdToContinue);
    }

    /// <summary>
    /// Handle kept so restarts and the return to menu can stop the slowdown early through
    /// StopScrachCorutine.
    /// </summary>
    private Coroutine scrachBackgroundCorutine = null;
    
    /// <summary>
    /// Lowers the music pitch by 0.33 per second, frame by frame, so from 1 it reaches 0 in about 3
    /// seconds. Mathf.Max stops it at exactly 0, which ends the loop. The pitch then goes back to 1
    /// and the music is paused, so it resumes at normal speed.
    /// </summary>
    private IEnumerator ScratchMusicEnumerator()
    {
        WaitForEndOfFrame yieldAction = new WaitForEndOfFrame();
        
        GameObject background = AudioController.instance.GetBackground();        
        AudioSource backgroundSource = background.GetComponent<AudioSource>();

        while (backgroundSource.pitch > 0)
        {
            //slow down evenly
            backgroundSource.pitch = Mathf.Max(0, backgroundSource.pitch - (0.33f * Time.deltaTime));

            yield return yieldAction;
        }

        backgroundSource.pitch = 1f;

        AudioController.instance.PauseBackground();
        scrachBackgroundCorutine = null;
    }

    public void OnWrongLiquidPoured()
    {
        bottlesManager.SlideOutCurrentBottleEndLevel();
        OnLoseLevel(0.5f, LoseReason.WRONG_LIQUID);
    }

    public void OnLevelTimeEnd()
    {
        bottlesManager.SlideOutCurrentBottleEndLevel();
        OnLoseLevel(0.5f, LoseReason.TOO_SLOW);
    }   

    /// <summary>
    /// Maps precision id 1 to 5 linearly onto 0 to 1 and adds that share of scorePerLiquid. For
    /// example, id 4 gives 0.75, and with scorePerLiquid 10 the score grows by 7.5. Ids outside 1
    /// to 5 are not clamped, so 0 gives −0.25.
    /// </summary>
    public void AddScoreToStars(int precisionId)
    {
        const int PRECISION_GREAT = 5;

        float percentOfPrecision = ((float)precisionId - 1) / ((float)PRECISION_GREAT - 1);

        float liquidScore = percentOfPrecision * levelController.scorePerLiquid;

        levelController.currentScore += liquidScore;

        starsManager.SetProgress(levelController.currentScore);
    }

    /// <summary>
    /// The counters must already exist, which means a level has been started before.
    /// </summary>
    void HideLevelCounters(bool immediately)
    {
        timeCounter.HideTimer(immediately);
        PauseTimer();

        starsManager.HideStars(immediately);

        drinkCounter.HideDrinkCounter(immediately);
    }

    /// <summary>
    /// Stops any music slowdown, optionally switches to the last unlocked level, resets the zoom
    /// and clears glasses, buttons, bottles and counters. The level's glasses are respawned after 1
    /// second. pauseButton must already exist.
    /// </summary>
    public void BackToMainMenu(bool goToCurrentLevel = false)
    {
        StopScrachCorutine();

        if (goToCurrentLevel)
        {
            levelToLoad = Globals.instance.progressManager.GetLastUnlockedLevel().AbsoluteLevelId;
        }

        //HARD RESET !
        zoomAtBarController.ResetZoom();
        pauseButton.HidePauseButton(false);

        levelController.MoveDrinksOutsideScreen();

        buttonsPickLiquidManager.DeleteButton();
        levelController.DestroyGlasses();
        bottlesManager.DeleteBottles();

        HideLevelCounters(false);

        StartCoroutine(ReloadLevel(1f));
    }

    public void BackToMainMenuAfterLastLevel()
    {
        BackToMainMenu(true);

        // Runs after the 1-second reload has been scheduled and opens the levels picker after 0.5
        // seconds.
        StartCoroutine(WaitToShowLevelsPanelAfterLastLevel());
    }

    private IEnumerator WaitToShowLevelsPanelAfterLastLevel()
    {
        yield return new WaitForSeconds(0.5f);
        var picker = FindObjectOfType<UILevelsPicker>();
        picker.Show();
    }

    #endregion

    public IEnumerator ReloadLevel(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Also needed when this runs from OnCustomLevelPicked, which has not destroyed the glasses
        // before.
        levelController.DestroyGlasses();

        List<string> listOfDrinks = levelController.LoadLevel(levelToLoad);
        levelController.SpawnGlassesForDrinks(listOfDrinks, true, true);

        levelController.MoveDrinks(0f);

        // The null check covers a reload before the first level start, when the pause button
        // doesn't exist yet.
        if (pauseButton != null) pauseButton.UnlockButton();
    }

    public void OnRestartLevel()
    {
        StartCoroutine(RestartLevelEnumerator());
    }

    /// <summary>
    /// Blocks bottles and buttons, then clears glasses, buttons, bottles and counters. After 0.5
    /// seconds it respawns the level without any zoom and sets up the first glass with its buttons
    /// and bottles. After another 0.25 seconds it resets the counters without recreating them, then
    /// selects the liquid and checks for a tutorial.
    /// </summary>
    private IEnumerator RestartLevelEnumerator()
    {
        StopScrachCorutine();

        BottleController.blockAllBottlesController = true;
        ButtonPickLiquidController.blockAllButtonPickLiquidController = true;

        levelController.DestroyGlasses();

        buttonsPickLiquidManager.DeleteButton();
        bottlesManager.DeleteBottles();

        HideLevelCounters(false);

        yield return new WaitForSeconds(0.5f);

        List<string> listOfDrinks = levelController.LoadLevel(levelToLoad);
        levelController.SpawnGlassesForDrinks(listOfDrinks, true, false);

        levelController.MoveDrinks(0f);

        SetupGlassObjectAndControllers();

        OnGlassInPosition();

        pauseButton.UnlockButton();

        yield return new WaitForSeconds(0.25f);

        InitializeLevelCounters(true);

        SelectCurrentLiquid();

        OnLevelEnter();
    }

    public void OnNextLevel()
    {
        Level levelProgress = Globals.instance.progressManager.GetLastUnlockedLevel();
        levelToLoad = levelProgress.AbsoluteLevelId;

        // When the last unlocked level is the highest one and has already been played, the game
        // returns to the menu and the levels picker. Otherwise that level is restarted in place.
        if (levelToLoad == Globals.instance.progressManager.GetMaxLevelId() && levelProgress.PlayedThisLevel)
        {
            BackToMainMenuAfterLastLevel();
        }
        else
        {
            OnRestartLevel();
        }
    }

    public void OnCustomLevelPicked(int levelId)
    {        
        levelToLoad = levelId;        
        // Only reloads the glasses; the level starts when the start button is pressed.
        StartCoroutine(ReloadLevel(0.15f));
    }

    public void RestartCurrentDrink()
    {
        StartCoroutine(OnRestartCurrentDrink());                
    }

    /// <summary>
    /// Restarts only the current drink. It rebuilds the liquid buttons (bottles are not respawned),
    /// restores the stars from currentScore and sets the timer back to the time saved when the
    /// drink changed. The timer resumes 0.35 seconds later, and only on levels above 2.
    /// </summary>
    private IEnumerator OnRestartCurrentDrink()
    {
        //hide liquid buttons
        buttonsPickLiquidManager.DeleteButton();

        StopScrachCorutine();
        yield return new WaitForSeconds(0.1f);

        fillingUpEnabled = true;
        alreadyShowingLosePanel = false;

        levelController.ResetCurrentDrink();

        //spawn liquid buttons
        LoadLiquidButtons(levelController.GetLiquidTypesOfCurrentDrink());

        starsManager.SetProgress(levelController.currentScore);

        timeCounter.SetCurrentTime(levelController.savedTimeAtChangingDrink);

        pauseButton.UnlockButton();

        yield return new WaitForSeconds(0.1f);

        SelectCurrentLiquid();

        yield return new WaitForSeconds(0.25f);

        ResumeTimer();
    }

    /// <summary>
    /// Ends a running music slowdown the same way its natural end does: the pitch goes back to 1
    /// and the music is paused.
    /// </summary>
    private void StopScrachCorutine()
    {
        if (scrachBackgroundCorutine != null)
        {
            StopCoroutine(scrachBackgroundCorutine);
            scrachBackgroundCorutine = null;

            GameObject background = AudioController.instance.GetBackground();
            if (background != null)
            {               
                background.GetComponent<AudioSource>().pitch = 1f;
                AudioController.instance.PauseBackground();
            }
        }
    }

    public void OnTutorialClosed()
    {
        // Undoes the pause that OnLevelEnter makes when a tutorial opens.
        ResumeTimer();
    }

    #region TIMER PAUSE

    public void OnLevelEnter()
    {
        // Tutorials are tried only for levels 0 to 3 and only when none is open; the timer pauses
        // only if one actually opened.
        if (levelToLoad < 4 && !TutorialsManager.IsTutorialOpen)
        {
            if (TutorialsManager.OpenTutorial(levelToLoad))
            {
                PauseTimer();
            }
        }
    }

    #endregion

    #region IBackAction

    public void OnBackAction()
    {
        // The back action quits the application only from the menu view; while zoomed at the bar
        // it does nothing.
        if (!zoomAtBarController.IsZoomAtBar())
        {
            Application.Quit();
        }
    }

    #endregion

    #region TIMER

    void PauseTimer()
    {
        if(timeCounter != null) timeCounter.PauseTimer();
    }

    void ResumeTimer()
    {
        // Levels 0 to 2 never resume the timer, which keeps it stopped there even after a pause or
        // a tutorial ends.
        if (timeCounter != null && levelToLoad > 2) timeCounter.ResumeTimer();
    }

    #endregion
}
