/*
 * Serializable pair of an ad's sprite and the URL it opens.
 */
using UnityEngine;

[System.Serializable]
public class LocalBannerAdData {
    public string adUrl;
    public Sprite adSprite;
}
