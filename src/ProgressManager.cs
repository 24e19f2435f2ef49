/*
 * Keeps the player's per-level progress as a list of Level records, saved through CryptedFileSaver
 * to a file under Application.persistentDataPath. The constructor runs a fixed sequence: load the
 * saved list or start with only the first level unlocked, count the consecutive "level_N" sections
 * in the levels INI resource, add records for levels the save lacks, sort by absolute id, assign
 * world ids in blocks of levelsPerWorld, unlock the level after the last played one, and save.
 * Later, SetAndSaveLevelProgress records a result, unlocks the next level on first completion and
 * saves only if something changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProgressManager
{
    string progressFileName = "/progress.dat";
    string levelsFileName = "DataFiles/levels";

    int minLevel = 1;
    /// <summary>
    /// maxLevel and maxWorldId stay 0 until CheckMaxLevelId and GroupLevelsByWorlds run in the
    /// constructor.
    /// </summary>
    int maxLevel = 0;
    int levelsPerWorld = 20;
    int minWorldId = 1;
    int maxWorldId = 0;

    [SerializeField]
    List<Level> levels = null;

    public ProgressManager()
    {
        // The list must exist before InitializeLevelsProgress, because CreateNewLevelsProgress
        // adds to it; LoadLevelProgress may replace it with the loaded list.
        levels = new List<Level>();

		InitializeLevelsProgress();
        CheckMaxLevelId();
        CreateProgressForNewLevels();
        // Sorting must come before grouping and unlocking, since both work by list index rather
        // than by id.
        SortLevelsByAbsoluteLevelId();
        GroupLevelsByWorlds();
        CheckAndUnlockNextLevel(true);
        SaveLevelProgress();
    }

    public int GetMinLevelId()
    {
        return minLevel;
    }

    public int GetMaxLevelId()
    {
        return maxLevel;
    }

    public int GetMinWorldId()
    {
        return minWorldId;
    }

    public int GetMaxWorldId()
    {
        return maxWorldId;
    }

    // It requires to have levels sequense fixed 
    // e.g. "20" - "21" - ...
    private void CheckMaxLevelId()
    {
        // Counting stops at the first missing section: with level_1 to level_5 and level_7
        // present, maxLevel becomes 5 and level_7 is ignored; without level_1, maxLevel stays 0.
        int newLevel = minLevel;

        INIParser iniParser = new INIParser();
        TextAsset textLoaded = (TextAsset)Resources.Load(levelsFileName, typeof(TextAsset));
        iniParser.Open(textLoaded);

        while (iniParser.IsSectionExists("level_" + newLevel.ToString()))
        {
            maxLevel = newLevel;
            ++newLevel;
        }

        iniParser.Close();
    }

    public void CreateProgressForNewLevels()
    {
        // Add new levels that never existed in player progress
        for (int i = minLevel; i <= maxLevel; i++)
        {
            // GetLevel is a linear scan, so this loop costs levels times maxLevel; saved records
            // with ids above maxLevel are kept, not removed.
            var existingLevel = GetLevel(i);

            if (existingLevel == null)
            {
                Level newLevel = new Level(i);
                levels.Add(newLevel);
            }
        }
    }

    private void SortLevelsByAbsoluteLevelId()
    {
        // Bubble sort: each outer pass carries the smallest remaining id down to index j - 1, and
        // only strictly greater ids are swapped, so equal ids keep their order.
        for (int j = 1; j < levels.Count; j++)
        {
            for (int i = levels.Count - 1; i >= j; i--)
            {
                if (levels[i - 1].AbsoluteLevelId > levels[i].AbsoluteLevelId)
                {
                    Level tmp = levels[i - 1];
                    levels[i - 1] = levels[i];
                    levels[i] = tmp;
                }
            }
        }
    }

    private void GroupLevelsByWorlds()
    {
        // World ids come from list position, not from AbsoluteLevelId: with 20 per world, indexes
        // 0 to 19 get world 1, and index 20 gets world 2, in-world id 1. An empty list leaves
        // maxWorldId at 0.
        int currentWorld = minWorldId;
        int worldLevelCounter = 1;
        for (int i = 0; i < levels.Count; i++)
        {
            levels[i].WorldId = currentWorld;
            levels[i].WorldLevelId = worldLevelCounter;
            maxWorldId = currentWorld;
            ++worldLevelCounter;
            if (worldLevelCounter > levelsPerWorld)
            {
                ++currentWorld;
                worldLevelCounter = 1;
            }
        }
    }

    /// <summary>
    /// Check progress and open next level for user
    /// </summary>
    /// <param name="updateUserPreferences"></param>
    private void CheckAndUnlockNextLevel(bool updateUserPreferences)
    {
        int newLevelToOpen = -1;
        // Walks back to the last played entry and unlocks only the entry after it; if that entry
        // is the last one, nothing unlocks and newLevelToOpen stays -1. Example: levels 1 to 5
        // with 1 to 3 played unlocks level 4 at index 3.
        for (int i = levels.Count - 1; i >= 0; i--)
        {
            if (levels[i].PlayedThisLevel)
            {
                if (i + 1 <= levels.Count - 1)
                {
                    levels[i + 1].IsLocked = false;
                    newLevelToOpen = i + 1;
                }
                break;
            }
        }

        var uiLevelsPicker = Object.FindObjectOfType<UILevelsPicker>();
        if (uiLevelsPicker != null && newLevelToOpen != -1)
            uiLevelsPicker.OnWorldChanged(levels[newLevelToOpen].WorldId);

        // The user preference is written only on the constructor path (SetAndSaveLevelProgress
        // passes false) and only when the opened level's id is 2 or more.
        if (newLevelToOpen != -1 && updateUserPreferences && levels[newLevelToOpen].AbsoluteLevelId >= 2)
        {
            UserPreferences.instance.playerData.progress = levels[newLevelToOpen].AbsoluteLevelId; // update user data
            UserPreferences.instance.Save();
        }
    }

    private void InitializeLevelsProgress()
    {
        // progressFileName begins with "/", so plain concatenation forms the path.
        if (CryptedFileSaver.IsFileExists(Application.persistentDataPath + progressFileName))
        {
            LoadLevelProgress();
        }
        else
        {
            CreateNewLevelsProgress();
        }
    }

    private void LoadLevelProgress()
    {
        List<Level> loadedLevels = CryptedFileSaver.LoadFileWithBinaryFormater<List<Level>>(Application.persistentDataPath + progressFileName);
        // A null result falls back to fresh progress, the same as having no file.
        if (loadedLevels != null)
        {
            levels = loadedLevels;
        }
        else
        {
            CreateNewLevelsProgress();
        }
    }

    private void CreateNewLevelsProgress()
    {
        // Fresh progress holds only the first level, unlocked, and is saved at once; the
        // constructor later adds the remaining levels and saves again.
        Level level1 = new Level(minLevel);
        level1.IsLocked = false;
        levels.Add(level1);
        SaveLevelProgress();
    }

    public void SaveLevelProgress()
    {
        SaveLocal();
    }

    protected void SaveLocal()
    {
		DebugUtil.Log ("Saving Progress");
		CryptedFileSaver.SaveFileWithBinaryFormater(Application.persistentDataPath + progressFileName, levels);
    }

    public Level GetLevel(int absoluteLevelId)
    {
        for (int i = 0; i < levels.Count; ++i)
        {
            if (levels[i].AbsoluteLevelId == absoluteLevelId)
                return levels[i];
        }

        // return null if not found, should not happen at all 
        return null;
    }

    /// <summary>
    /// Stars are capped at 3 and both stars and crown only ever increase. GetLevel gives null for
    /// an unknown id and the result is used unchecked, so the id must exist. Example: a played
    /// level with 2 stars, called with 1 star and no crown, changes nothing and does not save.
    /// </summary>
    public void SetAndSaveLevelProgress(int absoluteLevelId, byte howManyStars, bool crown)
    {
        if (howManyStars > 3)
            howManyStars = 3;

        bool needSave = false;
        var level = GetLevel(absoluteLevelId);

        if (level.Stars < howManyStars)
        {
            level.Stars = howManyStars;
            needSave = true;
        }

        if (!level.HaveCrown && crown)
        {
            level.HaveCrown = true;
            needSave = true;
        }

        if (!level.PlayedThisLevel)
        {
            AnalyticsController.LevelCompleted(absoluteLevelId);

            // PlayedThisLevel is set before the unlock so the backward scan in
            // CheckAndUnlockNextLevel can see this level.
            level.PlayedThisLevel = true;
            needSave = true;

            CheckAndUnlockNextLevel(false);
        }

        if (needSave)
        {
            var uiLevelsPicker = Object.FindObjectOfType<UILevelsPicker>();
            if (uiLevelsPicker != null)
                uiLevelsPicker.OnWorldChanged(level.WorldId);

            SaveLevelProgress();
        }
    }

    public List<Level> GetAllLevels()
    {
        // Returns the live list, so caller changes reach the file on the next save.
        return levels;
    }

    public List<Level> GetLevelsInWorlds(int worldId)
    {
        List<Level> worldLevels = new List<Level>();
        for (int i = 0; i < levels.Count; i++)
        {
            // WorldId is only meaningful after GroupLevelsByWorlds has run in the constructor.
            if (levels[i].WorldId == worldId)
                worldLevels.Add(levels[i]);
        }
        return worldLevels;
    }

    public Level GetLastUnlockedLevel()
    {
        // The highest-index unlocked level wins; null if every level is locked or the list is
        // empty.
        for (int i = levels.Count - 1; i >= 0; i--)
        {
            if (!levels[i].IsLocked)
                return levels[i];
        }

        return null;
    }
}
