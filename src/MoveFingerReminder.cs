/*
 * Shows a looping Spine hint on its own canvas, fading it in while the game state allows and out
 * otherwise, until the player drags downward. A coroutine started in Awake re-checks the state
 * every half second and Update watches the pointer. Both paths go through the fade methods, whose
 * showingAnimation flag stops repeated calls from restarting tweens.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class MoveFingerReminder : MonoBehaviour
{
    private ZoomAtBarController zoomAtBar;
    private Canvas canvas;
    private SkeletonGraphic spineAnimation;
    private Vector3 startPosition;
    private Vector3 currentPosition;
    /// <summary>
    /// A downward drag sets this and only ResetAnimation clears it; while it is set, the periodic
    /// check can only fade the hint out.
    /// </summary>
    private bool fingerMoved;
    private bool showingAnimation;
    private bool isAnimationSet;

    private void Awake()
    {
        zoomAtBar = GetComponent<ZoomAtBarController>();
        StartCoroutine(CheckingForPermission());
        CreateCanvasWithAnimation();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startPosition = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            currentPosition = Input.mousePosition;

            // Screen y grows upward, so this catches a press dragged more than 50 pixels below
            // where it started.
            if (currentPosition.y < startPosition.y - 50)
            {
                fingerMoved = true;
                FadeOutSpineAnimation();
            }
        }
    }

    private IEnumerator CheckingForPermission()
    {
        WaitForSeconds waitTime = new WaitForSeconds(0.5f);
        while (true)
        {
            CheckForPermissionToShowAnimation();
            yield return waitTime;
        }
    }

    private void CheckForPermissionToShowAnimation()
    {
        TutorialPanel tutorialPanel = FindObjectOfType<TutorialPanel>();
        PausePanel pausePanel = FindObjectOfType<PausePanel>();
        BottleController bottleController = FindObjectOfType<BottleController>();
        LosePanel losePanel = FindObjectOfType<LosePanel>();
        WinPanel winPanel = FindObjectOfType<WinPanel>();

        // The hint shows only with no tutorial, pause, lose or win panel present, the view zoomed
        // at the bar, a BottleController present and bottles not globally blocked.
        if (!fingerMoved && tutorialPanel == null && pausePanel == null && zoomAtBar.IsZoomAtBar() && !BottleController.blockAllBottlesController && losePanel == null && winPanel == null && bottleController != null)
        {
            FadeInSpineAnimation();
        }
        else
        {
            FadeOutSpineAnimation();
        }
    }

    private void CreateCanvasWithAnimation()
    {
        GameObject animation = Instantiate(Resources.Load("Prefabs/MoveFingerReminder/UI_MoveFingerReminder")) as GameObject;
        canvas = animation.GetComponent<Canvas>();
        spineAnimation = canvas.GetComponentInChildren<SkeletonGraphic>();
        ChangeSpineAnimationColor(0);
    }

    private void FadeOutSpineAnimation()
    {
        if (showingAnimation)
        {
            showingAnimation = false;
            float startValue = spineAnimation.color.a;

            // The fade starts from the current alpha, so cutting off a fade-in does not first jump
            // to full opacity.
            iTween.ValueTo(gameObject, iTween.Hash("from", startValue, "to", 0f, "onupdate", "ChangeSpineAnimationColor", "time", 0.4f));
        }
    }

    private void FadeInSpineAnimation()
    {
        if (!showingAnimation)
        {
            if (!isAnimationSet)
            {
                // Looping animation 4 on track 0 is set only on the first fade-in and keeps
                // running through later fades.
                spineAnimation.AnimationState.SetAnimation(0, "4", true);
                isAnimationSet = true;
            }

            showingAnimation = true;
            float startValue = spineAnimation.color.a;

            iTween.ValueTo(gameObject, iTween.Hash("from", startValue, "to", 1f, "onupdate", "ChangeSpineAnimationColor", "time", 0.3f));
        }
    }

    /// <summary>
    /// iTween calls this by name as the onupdate handler, passing each tweened alpha.
    /// </summary>
    public void ChangeSpineAnimationColor(float alpha)
    {
        Color changedAlphaColor = spineAnimation.color;
        changedAlphaColor.a = alpha;
        spineAnimation.color = changedAlphaColor;
    }

    public void DestroyAnimation()
    {
        Destroy(canvas.gameObject);
        Destroy(this);
    }

    public void ResetAnimation()
    {
        fingerMoved = false;
    }
}
