/*
 * Pressing Space spawns the banner prefab at index i, shows it after 0.25 seconds and hides it 0.7
 * seconds later. Each press starts its own coroutine, so banners can overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnBannersDebug : MonoBehaviour
{
    [SerializeField] private List<GameObject> bannersPrefabs = new List<GameObject>();

    [SerializeField] private int i;




    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            StartCoroutine( ShowBanner(Instantiate(bannersPrefabs[i]).GetComponent<PrecisionBannerAnimator>()));
        }
    }

    private IEnumerator ShowBanner(PrecisionBannerAnimator bannerAnimator)
    {
        yield return new WaitForSeconds(0.25f);
        bannerAnimator.AnimateBannerShow();
        yield return new WaitForSeconds(0.7f);
        bannerAnimator.AnimateBannerHide();
    }
}
