/*
 * Drives the failure panel shown at the end of a round: it finds its child widgets by name, shows
 * the message and picture for the given LoseReason, and offers either an ad-backed continue or
 * only restart and menu buttons. While the ad option is visible, a coroutine polls the ads
 * controller every 0.1 s and enables the continue button only when an interstitial is loaded. Each
 * button plays a click, triggers the Hide animation and calls GameController; OnEndHide resumes
 * background music and destroys the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LosePanel : MonoBehaviour {

    private LanguageController lang;
    private Text subTitle;
    private GameObject tooMuchImage;
    private GameObject tooSlowImage;
    private GameObject wrongLiquidImage;
    private GameObject panelWithAdButton;
    private GameObject panelWithoutAdButton;
    private Button adContinueButton;
    private AdsController adsController;
    private Coroutine coroutineWaitForAd;

    void Awake() {
        lang = LanguageController.instance;

        subTitle = transform.FindDeepChild("SubTitle_Text").GetComponent<Text>();
        tooMuchImage = transform.FindDeepChild("TooMuch_Image").gameObject;
        tooSlowImage = transform.FindDeepChild("TooSlow_Image").gameObject;
        wrongLiquidImage = transform.FindDeepChild("WrongLiquid_Image").gameObject;

        panelWithAdButton = transform.FindDeepChild("PanelWithAdButton").gameObject;
        panelWithoutAdButton = transform.FindDeepChild("PanelWithoutAdButton").gameObject;
        adContinueButton = panelWithAdButton.transform.FindDeepChild("ContinueAd_Button").GetComponent<Button>();

        adsController = FindObjectOfType<AdsController>();
    }

    void Start() {
        GameEndPermissions.IncreaseCompletedGamesNumber();
        GameEndPermissions.ShowSpecialPanel(false);
    }

    public void OnShowEnd() {

    }

    public void OnEndHide() {
        AudioController.instance.UnPauseBackground();
        Destroy(gameObject);
    }

    /// <summary>
    /// Starts by hiding all three pictures, so only the one matching reason stays visible.
    /// TOO_LITTLE reuses the too-slow picture and OVERFLOWED the too-much picture; a reason outside
    /// these five leaves the subtitle unchanged and shows no picture.
    /// </summary>
    public void SetReasonAndButtons(LoseReason reason, bool canUseContinueAd) {
        tooMuchImage.SetActive(false);
        tooSlowImage.SetActive(false);
        wrongLiquidImage.SetActive(false);

        switch (reason) {
            case LoseReason.TOO_MUCH:
                subTitle.text = lang.GetStringWithNewLinesAndSpaces("LosePanel_TooMuch");
                tooMuchImage.SetActive(true);
                break;
            case LoseReason.TOO_SLOW:
                subTitle.text = lang.GetStringWithNewLinesAndSpaces("LosePanel_TooSlow");
                tooSlowImage.SetActive(true);
                break;
            case LoseReason.WRONG_LIQUID:
                subTitle.text = lang.GetStringWithNewLinesAndSpaces("LosePanel_WrongLiquid");
                wrongLiquidImage.SetActive(true);
                break;
            case LoseReason.TOO_LITTLE:
                subTitle.text = lang.GetStringWithNewLinesAndSpaces("LosePanel_TooLittle");
                tooSlowImage.SetActive(true);
                break;
			case LoseReason.OVERFLOWED:
				subTitle.text = lang.GetStringWithNewLinesAndSpaces("LosePanel_Overflowed");
				tooMuchImage.SetActive(true);
				break;
		}

        panelWithAdButton.SetActive(false);
        panelWithoutAdButton.SetActive(false);

        // Exactly one of the two button panels ends up active.
        if (canUseContinueAd) {
            panelWithAdButton.SetActive(true);
            coroutineWaitForAd = StartCoroutine(IsAdReady());
        }
        else {
            panelWithoutAdButton.SetActive(true);
        }
    }

    /// <summary>
    /// Loops until ActionOnClickContinueAd stops it; with no AdsController in the scene it ends at
    /// once and the button keeps its prefab interactable state.
    /// </summary>
    IEnumerator IsAdReady() {
        if (adsController != null) {
            WaitForSeconds wait = new WaitForSeconds(0.1f);
            while (true) {
                if (adsController.IsInterstitialAdLoaded()) {
                    adContinueButton.interactable = true;
                }
                else {
                    adContinueButton.interactable = false;
                }

                yield return wait;
            }
        }
    }

    public void OnClickContinueAd() {
        AudioController.instance.Play("button");
        StartCoroutine(ActionOnClickContinueAd());
    }

    /// <summary>
    /// Stopping the poll first keeps it from re-enabling the button and allowing a second press.
    /// When an interstitial is loaded, hiding and restarting wait 0.1 s after the show call; when
    /// none is loaded, the drink restarts immediately without an ad.
    /// </summary>
    IEnumerator ActionOnClickContinueAd() {
        StopCoroutine(coroutineWaitForAd);
        adContinueButton.interactable = false;
        if (adsController.IsInterstitialAdLoaded()) {
            adsController.ShowInterstitialAd();
            yield return new WaitForSeconds(0.1f);
        }
        GetComponent<Animator>().SetTrigger("Hide");
        FindObjectOfType<GameController>().RestartCurrentDrink();
    }

    public void OnClickRestart() {
        AudioController.instance.Play("button");
        GetComponent<Animator>().SetTrigger("Hide");
        FindObjectOfType<GameController>().OnRestartLevel();
    }

    public void OnClickMenu() {
        AudioController.instance.Play("button");
        GetComponent<Animator>().SetTrigger("Hide");
        FindObjectOfType<GameController>().BackToMainMenu();
    }
}
