/*
 * Turns a pour score into a grade from 1 to 5, spawns the matching banner near the top of the
 * view, shows and hides it on a timer and passes the grade to GameController's star count.
 */
using System.Collections;
using UnityEngine;

public class PouringPrecisionController : MonoBehaviour
{
    private GameController gameController;
    private Vector3 bannerSpawnPoint;
    /// <summary>
    /// Upper bounds per grade: a score takes the first bound it does not exceed, so 0.5 gets index
    /// 2 and banner 3, and scores above 1 fall back to index 0.
    /// </summary>
    private float[] precisionRanges = new float[] { 0, 0.25f, 0.6f, 0.9f, 1 };

    private void Awake()
    {
        gameController = GetComponent<GameController>();
        CalculateBannerSpawnPoint();
    }

    private void CalculateBannerSpawnPoint()
    {
        float cameraYSize = Camera.main.orthographicSize;
        float y = cameraYSize - 2.4f;
        bannerSpawnPoint = new Vector3(0, y, 0);
    }

    public void SpawnBanner(float score)
    {
        int precisionId = FindPrecisionIdForScore(score) + 1;

        string bannerPath = "Prefabs/PrecisionBanners/" + "PrecisionBanner_" + precisionId;
        GameObject banner = Instantiate(Resources.Load(bannerPath), bannerSpawnPoint, new Quaternion()) as GameObject;

        StartCoroutine(ShowBanner(banner.GetComponent<PrecisionBannerAnimator>()));

        gameController.AddScoreToStars(precisionId);
    }

    private IEnumerator ShowBanner(PrecisionBannerAnimator bannerAnimator)
    {
        yield return new WaitForSeconds(0.25f);

        bannerAnimator.AnimateBannerShow();

        yield return new WaitForSeconds(0.7f);

        bannerAnimator.AnimateBannerHide();
    }

    private int FindPrecisionIdForScore(float score)
    {
        for (int i = 0; i < precisionRanges.Length; i++)
        {
            if (score <= precisionRanges[i])
            {
                return i;
            }
        }

        return 0;
    }
}
