/*
 * Rotates through the inspector-filled ad list and saves the next index in PlayerPrefs, so the
 * rotation resumes between sessions.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalBannerAdsManager : MonoBehaviour {

    private int adIndex;
    public List<LocalBannerAdData> localAdsData = new List<LocalBannerAdData>();
    private string prefsIndex = "lbaid";

    void Awake() {
        adIndex = PlayerPrefs.GetInt(prefsIndex, 0);
    }

    public LocalBannerAdData GetNext() {
        // Min clamps a saved index past a shortened list: a saved 5 with 3 ads serves item 2, then
        // the index wraps to 0.
        LocalBannerAdData returned = localAdsData[Mathf.Min(adIndex, localAdsData.Count - 1)];

        adIndex++;
        if (adIndex >= localAdsData.Count) {
            adIndex = 0;
        }

        PlayerPrefs.SetInt(prefsIndex, adIndex);
        return returned;
    }
}
