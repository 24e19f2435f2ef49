/*
 * Serializable saved player state, exposed as UserPreferences.instance.playerData; other code
 * changes its fields and then calls Save. New data starts with progress 1, sound and music on, and
 * consent not given.
 */
using System;

[Serializable]
public class PlayerData
{
    //Visit Data
    public string lastVisitDate = string.Empty;
    public int visitedDaysInRow;
  

    public int displayedInterstitialAdsNumber;
    public int watchedV4VCAdsNumber;

    /// <summary>
    /// Both the rate-app and the ad frequency rules in GameEndPermissions read this counter.
    /// </summary>
    public int completedGamesNumber;
    public int gameRuns;
    public bool gameRated;

    public bool adsDisabled_IAP;

    public int progress = 1;
    public int money;
    public int tutorialProgress;
    public bool sound = true;
    public bool music = true;
    public string userId = string.Empty;
    public string saveDate = string.Empty;
    public int localNotificationDelayStateId;
    public bool dailyBonusRemindButtonActive = true;

    //Informace czy użytkownik wyraził zgode na RODO
    public bool RODOAccepted = false;
}
