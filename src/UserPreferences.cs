using UnityEngine;

/// <summary>
/// Holds the saved player data. It is reached through `instance`, which finds the scene copy or
/// creates one on a "Utilities" object.
/// </summary>
public class UserPreferences : MonoBehaviour
{
    private static UserPreferences _instance;

    private string playerDataFileName = "/playerData.dat";

    public PlayerData playerData;

    public static UserPreferences instance
    {
        get { return GetInstance(); }
    }

    private static UserPreferences GetInstance()
    {
        if (_instance == null) FindOrCreateInstance();
        return _instance;
    }

    private static void FindOrCreateInstance()
    {
        UserPreferences foundInstance = FindObjectOfType<UserPreferences>();
        if (foundInstance != null)
        {
            _instance = foundInstance;
        }
        else
        {
            CreateNewUserPreferences();
        }
    }

    private static void CreateNewUserPreferences()
    {
        GameObject utilities = GameObject.Find("Utilities");
        if (utilities == null)
        {
            utilities = new GameObject("Utilities");
            // Only a newly made "Utilities" object is marked to survive scene loads.
            DontDestroyOnLoad(utilities);
        }

        // AddComponent runs Awake at once, so playerData is loaded before `_instance` is returned.
        _instance = utilities.AddComponent<UserPreferences>();
    }

    private void Awake()
    {
        Load();
    }

    /// <summary>
    /// Player data saved before is read back; without a readable file the player starts anew.
    /// </summary>
    private void Load()
    {
        string path = Application.persistentDataPath + playerDataFileName;
        PlayerData loaded = null;
        if (CryptedFileSaver.IsFileExists(path))
        {
            loaded = CryptedFileSaver.LoadFileWithBinaryFormater<PlayerData>(path);
        }

        playerData = loaded != null ? loaded : new PlayerData();
    }

    public void Save()
    {
        CryptedFileSaver.SaveFileWithBinaryFormater(Application.persistentDataPath + playerDataFileName, playerData);
    }
}
