/*
 * Decides, after a game ends, whether to show the rate-app panel or an interstitial ad. It reads
 * counters from UserPreferences.instance.playerData and thresholds from Globals. ShowSpecialPanel
 * shows at most one of the two and checks the rate-app rule first. IncreaseCompletedGamesNumber
 * updates the counter both rules depend on, then saves.
 */
using UnityEngine;

public class GameEndPermissions
{

    protected static bool CanRateAppBeShow()
    {
        if (!UserPreferences.instance.playerData.gameRated)
        {
            Globals globals = Globals.instance;

            int completedGamesNumber = UserPreferences.instance.playerData.completedGamesNumber;
            // Example: with first appearance 10 and frequency 10, the panel qualifies at 10, 20
            // and 30 completed games until gameRated is set. A frequency of 0 makes the modulo
            // throw DivideByZeroException.
            int gamesAfterFirstAppear = completedGamesNumber - globals.rateAppPanelFirstAppearAfterLevel;
            if (gamesAfterFirstAppear >= 0)
            {
                if (gamesAfterFirstAppear % globals.rateAppPanelShowFrequency == 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    protected static bool CanAdBeShow(bool isWin)
    {
        if (!UserPreferences.instance.playerData.adsDisabled_IAP)
        {
            Globals globals = Globals.instance;

            int firstApearAfterLevel = globals.showAdsFirstAppearAfterLevel;

            if (isWin)
            {
                // A win raises the threshold by one, so after a win progress must be one level
                // higher before ads can qualify.
                firstApearAfterLevel += 1;
            }
			
			//Najpierw musi przekroczyć
			if(UserPreferences.instance.playerData.progress <= firstApearAfterLevel)
			{
				return false;
			}
            
			int completedGamesNumber = UserPreferences.instance.playerData.completedGamesNumber;
            // Example: with frequency 2, ads qualify at 0, 2 and 4 completed games once progress
            // has passed the threshold.
            if (completedGamesNumber >= 0)
            {
                if (completedGamesNumber % globals.showAdsFrequency == 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static void ShowSpecialPanel(bool isWin)
    {
        if (CanRateAppBeShow())
        {
			DebugUtil.Log("Showing RateApp");
            ShowRateAppPanel();
        }
        else if (CanAdBeShow(isWin))
        {
			DebugUtil.Log("Showing Ad");
            ShowAd();
        }
    }

    protected static void ShowRateAppPanel()
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/UI_RateAppPanel");
        Object.Instantiate(prefab);
    }

    public static void ShowAd()
    {
        // The flag is checked again here because ShowAd is public and is also called directly, not
        // only after CanAdBeShow.
        if (UserPreferences.instance.playerData.adsDisabled_IAP)
        {
            return;
        }

        // If no AdsController exists in the scene, nothing is shown.
        AdsController controller = Object.FindObjectOfType<AdsController>();
        if (controller != null)
        {
            controller.ShowInterstitialAd();
        }
    }

    public static void IncreaseCompletedGamesNumber()
    {
        UserPreferences.instance.playerData.completedGamesNumber++;
        UserPreferences.instance.Save();
    }
}
