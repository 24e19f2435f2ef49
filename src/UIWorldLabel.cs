/*
 * Shows a world's title with its star and crown tallies and, once EnableLabelMovement has run,
 * repositions itself each frame within its parent to follow the scrolling list inside fixed
 * limits.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWorldLabel : MonoBehaviour
{
    [SerializeField]
    private Text worldText = null;

    [SerializeField]
    private Text starsProgressText = null;

    [SerializeField]
    private Text crownsProgressText = null;

    [SerializeField]
    private Image panelBackground = null;

    [SerializeField]
    private WorldsColoursList worldsColours = null;

    private RectTransform listRectTransform;
    private RectTransform parentRectTransfrom;
    private RectTransform thisRectTransform;
    private float initialPosition;
    private bool movementEnabled;
    private float initialAnchor;
    private float maxAnchor;

    public void Initialize(int worldId, int stars, int starsCount, int crowns, int crownsCount)
    {
        worldText.text = LanguageController.instance.GetStringWithNewLinesAndSpaces("LevelPicker_World") + worldId.ToString();
        starsProgressText.text = stars + "/" + starsCount;
        crownsProgressText.text = crowns + "/" + crownsCount;
        panelBackground.color = worldsColours.GetPalette(worldId).worldPanel;
    }

    public void EnableLabelMovement()
    {
        listRectTransform = GetComponentInParent<VerticalLayoutGroup>().GetComponent<RectTransform>();
        parentRectTransfrom = transform.parent.GetComponent<RectTransform>();
        thisRectTransform = GetComponent<RectTransform>();



        initialAnchor = Mathf.Abs(thisRectTransform.anchoredPosition.y);
        // Movement range inside the parent: a parent 1000 high with a 100-high label at y = -20
        // gives initialAnchor 20 and maxAnchor |1000 - 20 - 100| + 40 = 920.
        maxAnchor = Mathf.Abs(parentRectTransfrom.sizeDelta.y - Mathf.Abs(initialAnchor) - thisRectTransform.sizeDelta.y) + 2 * initialAnchor;


        initialPosition = Mathf.Abs(parentRectTransfrom.anchoredPosition.y) + Mathf.Abs(thisRectTransform.anchoredPosition.y);
        movementEnabled = true;
    }

    private void LateUpdate()
    {
        if (!movementEnabled)
            return;

        // The list's progress past the label's start sets the offset: with initialPosition 520, a
        // list at y = 700 gives 700 - 520 + 20 = 200, placing the label at y = -200 unless the
        // clamp limits it.
        var listPos = listRectTransform.anchoredPosition.y;
        var result = listPos - initialPosition;
        result += initialAnchor;
        var pos = Mathf.Clamp(result, initialAnchor, maxAnchor);
        thisRectTransform.anchoredPosition = new Vector2(thisRectTransform.anchoredPosition.x, -pos);
    }
}
