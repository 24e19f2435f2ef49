/*
 * Serves localized strings from an INI text asset chosen by the device language. One controller is
 * reached through the static instance property, which searches the scene or builds a persistent
 * one on demand. When a controller initialises in Awake, it records itself as the instance, picks
 * the language and opens Resources/Languages/Strings_<language>. Lookups read the "text" key of a
 * named section, and the helper getters swap placeholder characters and fall back to an empty
 * string on any failure.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LanguageController : MonoBehaviour {

    private static LanguageController _instance;

    // Właściwości

    public static LanguageController instance
    {
        get
        {
            if (_instance	==	null)
            {	
                // Próba znalezienia jej na scenie
                FindOrCreateInstance();
            }

            return _instance;
        }

        private set
        {
            _instance	=	value;
        }
    }

    // Zmienne prywatne

	// Nasze zmienne lokalne

	private SystemLanguage			gameLanguage;
	private string					gameLanguageString;

	/// <summary>
	/// Stays null until Initialize runs; a lookup then throws inside GetString and its catch
	/// returns an empty string.
	/// </summary>
	private INIParser				languageFile;

    private const string LANGUAGE_FILE_PREFIX           = "Strings_";
    private const string LANGUAGE_KEY                   = "text";
    private const string LANGUAGE_DIRECTIORY            = "Languages/";
    
    // Metody Statyczne
    
    /// <summary>
    /// Tworzy nową instancję kontrolera języka, jeżeli taka nie istnieje
    /// </summary>
    private static void FindOrCreateInstance()
    {
        // Sprawdź scene, może już instancja menedżera jest na scenie?
        LanguageController instance	=	FindObjectOfType<LanguageController>();
        
        if (instance	!=	null)
        {
            // The private setter only records the found controller; it does not run that
            // controller's initialisation.
            LanguageController.instance	=	instance;
        }
        else
        {
            // Stwórz nowy obiekt i żądaj utworzenia na nim menedżera
            CreateNewLanguageController();
        }
    }

    /// <summary>
    /// Tworzy nowy kontroler języka
    /// </summary>
    private static void CreateNewLanguageController()
    {
        GameObject gameObject					=	new GameObject("LanguageController");
        // AddComponent runs the new component's Awake at once, and its Initialize stores it in
        // _instance, so nothing here assigns it.
        gameObject.AddComponent<LanguageController>();
        
        // Keeps the controller and its opened language file alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    // Funkcje ogólne

    /// <summary>
    /// Zwraca tekst w danej sekcji z podmienionymi znakami nowej lini
    /// </summary>

    public string GetStringWithNewLines(string sectionName)
    { 
        try
        { 
            string text     =   GetString(sectionName);
            // Each '#' becomes a line break, e.g. "Play#Again" becomes "Play" and "Again" on
            // separate lines.
            string newText  =   text.Replace('#', '\n');

            return newText;
        }
        catch
        { 
            DebugUtil.Log("Error occurred while geting localized string with new line characters");
            return string.Empty; 
        }
    }

    /// <summary>
    /// Zwraca tekst w danej sekcji z podmienionymi krótkimi spacjami
    /// </summary>

    public string GetStringWithSpaces(string sectionName)
    { 
        try
        { 
            string text     =   GetString(sectionName);
            // Each '^' becomes an ordinary space, e.g. "10^km" becomes "10 km".
            string newText  =   text.Replace('^', ' ');

            return newText;
        }
        catch
        { 
            DebugUtil.Log("Error occurred while geting localized string with space characters");
            return string.Empty; 
        }
    }

    /// <summary>
    /// Zwraca tekst w danej sekcji z podmienionymi krótkimi spacjami oraz znakami nowej lini 
    /// </summary>

    public string GetStringWithNewLinesAndSpaces(string sectionName)
    { 
        try
        { 
            string text     =   GetString(sectionName);
            string newText  =   text.Replace('#', '\n');
                   // The two swaps are independent, so "A#B^C" gives "A", a line break, then "B
                   // C".
                   newText  =   newText.Replace('^', ' ');

            return newText;
        }
        catch
        { 
            DebugUtil.Log("Error occurred while geting localized string with new line and space characters");
            return string.Empty; 
        }
    }

    /// <summary>
    /// Zwraca tekst w danej sekcji
    /// </summary>

    public string GetString(string sectionName)
    { 
        try
        { 
                // With string.Empty as the default, a missing section or key comes back as an
                // empty string, which the next call reports.
                string text = languageFile.ReadValue (sectionName, LANGUAGE_KEY, string.Empty);
                // Only logs; the text is returned as is even when empty.
                TestValueForEmptyString (text, sectionName);
                return text;
        }
        catch
        { 
            DebugUtil.Log("Error occurred while geting localized string");
            return string.Empty; 
        }
    }

	public string GetRichString(string sectionName)
	{
		// No try/catch here; this relies on GetString returning an empty string rather than
		// throwing.
		string text = GetString (sectionName);
		// Replaces the literal tag "<br>" with a line break, e.g. "Hi<br>there" becomes two lines.
		string replaceText = text.Replace("<br>", "\n");
		return replaceText;
	}

	protected void TestValueForEmptyString(string valueToTest, string sectionName)
	{
		// Both an empty value and a single space count as untranslated; other whitespace-only
		// values are not logged.
		if (valueToTest == string.Empty || valueToTest == " ")
		{
            DebugUtil.Log("MISSING LANG: sectionName=" + sectionName + " -> " + valueToTest);
		}
	}

    /// <summary>
    /// Wywoływane jest tylko raz, na samym początku sesji
    /// </summary>
    private void Awake () 
    {
        // Only the first controller to wake initialises; a later one leaves the existing instance
        // and its data untouched.
        if (_instance == null)
        {
            Initialize();
        }
    }

    private void Initialize()
    {
        // Set first, so instance reads made during the load below return this object instead of
        // searching again.
        LanguageController._instance	=	this;

		// The language must be known before loading, because the file name is built from
		// gameLanguageString.
		InitializeGameLanguage();
        
        // Inicjacja zestawu językowego gry
        InitializeGameLanguageData();
    }

	private void InitializeGameLanguage()
	{
		gameLanguage		=	GameLanguage.GetSystemLanguageForDevice();
		// The enum name becomes the file suffix, e.g. SystemLanguage.Polish gives "Polish".
		gameLanguageString	=	gameLanguage.ToString();

		DebugUtil.Log ("Język w którym wyświetlamy teksty: " + gameLanguageString);
	}

    private void InitializeGameLanguageData()
    {
        // Closes any earlier parser before a new one is opened.
        CloseCurrentLanguageFile();
		LoadCurrentLanguageIniParser ();
    }

    private void CloseCurrentLanguageFile()
    {
        if (languageFile != null)
        {
            languageFile.Close();
            languageFile	=	null;
        }
    }

    private void LoadCurrentLanguageIniParser()
    {
        TextAsset languageFileTextAsset	=	GetCurrentLanguageTextAsset();

        this.languageFile	=	new INIParser();
        this.languageFile.Open(languageFileTextAsset);
    }

    private TextAsset GetCurrentLanguageTextAsset()
    {  
        string currentLanguageFileName	=	GetCurrentLanguageFileName();

        // The path is relative to a Resources folder, e.g. "Languages/Strings_Polish";
        // Resources.Load returns null when no such asset exists.
        TextAsset languageFileTextAsset	=	Resources.Load<TextAsset>(LANGUAGE_DIRECTIORY + currentLanguageFileName);

        return languageFileTextAsset;
    }

	private string GetCurrentLanguageFileName()
	{
		string languageFileName     =	LANGUAGE_FILE_PREFIX + gameLanguageString;
		return languageFileName;
	}
}
