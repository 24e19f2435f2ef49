/*
 * On creation, takes the next ad from the scene's LocalBannerAdsManager, shows its sprite without
 * stretching, and opens its stored URL when the ad is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalBannerAd : MonoBehaviour {

    [SerializeField]
    private Image adImage;
    private string adUrl;

    void Awake() {
        LocalBannerAdData adData = FindObjectOfType<LocalBannerAdsManager>().GetNext();
        adImage.sprite = adData.adSprite;
        adImage.preserveAspect = true;
        adUrl = adData.adUrl;
    }

    public void OnAdPressed() {
        AudioController.instance.Play("button");
        Application.OpenURL(adUrl);
    }
}
