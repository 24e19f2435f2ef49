/*
 * One world's section in the level picker. It makes a panel for each level, with locked levels
 * getting a plain placeholder, and sums that world's stars and crowns for its label. Initialize
 * works once; later data goes through RecreatePanels. After the first layout pass, the grid's size
 * is fixed and UILevelsPicker is told. Once OnPanelInVerticalLayout has cached this panel's
 * position, Update hides the grid and label while the scroll content is outside this panel's
 * range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWorldPanel : MonoBehaviour
{
    [SerializeField]
    private Transform worldsGridTransform;

    [SerializeField]
    private UIWorldLabel label;

    [SerializeField]
    private UILevelPanel levelPanelPrefab;
    [SerializeField]
    private UILockedLevelPanel lockedLevelPanelPrefab;

    private int worldId;
    public int WorldId
    {
        get
        {
            return worldId;
        }
        protected set
        {
            worldId = value;
        }
    }
    private RectTransform parentRectTransform;
    private RectTransform thisRectTransform;

    private float anchoredY;
    private float panelEnd;
    private float multipledHeight;

    private List<ILevelProgress> levelsProgress = new List<ILevelProgress>();
    private List<GameObject> levelsPanels = new List<GameObject>();

    private bool initialized;

    private void Awake()
    {
        parentRectTransform = transform.parent.GetComponent<RectTransform>();
        thisRectTransform = GetComponent<RectTransform>();
    }

    public void Initialize(int worldId, List<ILevelProgress> levelsProgress)
    {
        // A second call does nothing, so the old panels are never duplicated.
        if (levelsPanels.Count != 0)
        {
            DebugUtil.Log("Panel for world: " + worldId + " already created, Use recreate to set new values");
            return;
        }
        WorldId = worldId;
        this.levelsProgress = levelsProgress;
        CreateLevelsPanels();
        InitializeWorldLabel();
        StartCoroutine(TurnOffContentSizeFitter());
    }

    public void RecreatePanels(List<ILevelProgress> levelsProgress)
    {
        this.levelsProgress = levelsProgress;
        DestroyOldLevels();
        CreateLevelsPanels();
        InitializeWorldLabel();
    }
    private void DestroyOldLevels()
    {
        for (int i =0; i < levelsPanels.Count; i++)
        {
            Destroy(levelsPanels[i]);
        }
        levelsPanels.Clear();
    }

    private IEnumerator TurnOffContentSizeFitter()
    {
        // Waiting for the end of the frame lets the ContentSizeFitter size the grid before that
        // size is copied and the fitter turned off.
        yield return new WaitForEndOfFrame();
        thisRectTransform.sizeDelta = worldsGridTransform.GetComponent<RectTransform>().sizeDelta;
        worldsGridTransform.GetComponent<ContentSizeFitter>().enabled = false;
        FindObjectOfType<UILevelsPicker>().OnWorldInitialized();
    }

    public void OnPanelInVerticalLayout()
    {
        // Example: anchoredY 500 and height 400 give panelEnd 1000 and multipledHeight 440. The
        // panel then stays visible while the parent's y is between 60 and 1000.
        anchoredY = Mathf.Abs(thisRectTransform.anchoredPosition.y);
        float height = thisRectTransform.sizeDelta.y;
        multipledHeight = height * 1.1f;
        panelEnd = anchoredY + height + 100f;
        initialized = true;
        label.EnableLabelMovement();
    }

    private void InitializeWorldLabel()
    {
        int totalStars = 0;
        int totalCrowns = 0;
        foreach (var progress in levelsProgress)
        {
            totalStars += progress.Stars;
            if (progress.HaveCrown)
                totalCrowns += 1;
        }
        // Each level can earn up to 3 stars and 1 crown, so the maximums are the level count times
        // 3 and the level count.
        label.Initialize(WorldId, totalStars, levelsProgress.Count * 3, totalCrowns, levelsProgress.Count);
    }

    private void CreateLevelsPanels()
    { 
        for (int i = 0; i < levelsProgress.Count; i++)
        {
            var progress = levelsProgress[i];
            if (!progress.IsLocked)
            {
                var panel = Instantiate(levelPanelPrefab, worldsGridTransform);
                panel.Initialize(WorldId, progress.WorldLevelId, progress.Stars, progress.HaveCrown, progress.AbsoluteLevelId);
                levelsPanels.Add(panel.gameObject);
            }
            else
            {
                // Locked levels get only the placeholder prefab, with no level data.
                var panel = Instantiate(lockedLevelPanelPrefab, worldsGridTransform);
                levelsPanels.Add(panel.gameObject);
            }
        }
    } 

    private void Update()
    {
        if (!initialized)
            return;
        if (parentRectTransform.anchoredPosition.y > panelEnd
            || parentRectTransform.anchoredPosition.y + multipledHeight < anchoredY)
        {
            // SetActive is called only when the state changes, not every frame.
            if (worldsGridTransform.gameObject.activeInHierarchy)
            {
                worldsGridTransform.gameObject.SetActive(false);
                label.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!worldsGridTransform.gameObject.activeInHierarchy)
            {
                worldsGridTransform.gameObject.SetActive(true);
                label.gameObject.SetActive(true);
            }
        }
    }
}
