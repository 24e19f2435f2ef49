/*
 * Gives press feedback for a UI image through EventTrigger calls. Pointer down swaps in the
 * pressed sprite and tweens the scale toward 0.8, and pointer up swaps back and tweens the scale
 * to 1. onButtonPressed fires on release only if the press began while steering was enabled and
 * the pointer did not leave. Named tweens let each new phase stop the previous one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventTrigger))]
public class UIScalableButton : MonoBehaviour {

    public Image targetImage;
    public Sprite releasedSprite;
    public Sprite pressedSprite;

    bool isPressed;
    bool scaleUpDelayed;

    string pointerDownTween = "pointerDownTween";
    string pointerUpTween = "pointerUpTween";

    [SerializeField]
    private bool steeringEnabled = true;
    public bool SteeringEnabled {
        get { return steeringEnabled; }
        set { steeringEnabled = value; }
    }
    float minimumButtonScale = 0.80f;
    float animationSpeed = 1.5f;

    [Space(30)]
    public UnityEvent onButtonPressed = new UnityEvent();

    public void OnPointerDown(BaseEventData data) {
        if (SteeringEnabled) {
            targetImage.sprite = pressedSprite;

            iTween.StopByName(gameObject, pointerDownTween);
            iTween.StopByName(gameObject, pointerUpTween);

            float from = transform.localScale.x;
            iTween.ValueTo(gameObject, iTween.Hash(
                "name", pointerDownTween,
                "from", from,
                "to", minimumButtonScale,
                "onupdate", "OnButtonScaleUpdate",
                "oncomplete", "OnPointerDownTweenCompleted",
                "speed", animationSpeed,
                "easetype", iTween.EaseType.easeOutBack
            ));

            isPressed = true;
        }
    }

    public void OnPointerUp(BaseEventData data) {
        targetImage.sprite = releasedSprite;
        
        float from = transform.localScale.x;
        // While the shrink is still running, growing back waits for OnPointerDownTweenCompleted,
        // so a quick tap still shows the full squash; a scale of 0.9 sets the flag, while 1 or 0.8
        // starts the grow at once.
        if (from > minimumButtonScale && from < 1f) {
            scaleUpDelayed = true;
        }
        else {
            iTween.StopByName(gameObject, pointerDownTween);
            iTween.StopByName(gameObject, pointerUpTween);
            scaleUpDelayed = false;
            iTween.ValueTo(gameObject, iTween.Hash(
                "name", pointerUpTween,
                "from", from,
                "to", 1f,
                "onupdate", "OnButtonScaleUpdate",
                "speed", animationSpeed,
                "easetype", iTween.EaseType.easeOutBack
            ));
        }

        if (isPressed) {
            onButtonPressed.Invoke();
            isPressed = false;
        }
    }

    /// <summary>
    /// Clearing isPressed first means sliding off the button cancels the click while the sprite and
    /// scale are still restored.
    /// </summary>
    public void OnPointerExit(BaseEventData data) {
        isPressed = false;
        OnPointerUp(data);
    }

    void OnButtonScaleUpdate(float scale) {
        transform.localScale = Vector3.one * scale;
    }

    void OnPointerDownTweenCompleted() {
        if (scaleUpDelayed) {
            // OnPointerUp does not read its argument, so null is passed. The scale is now at the
            // minimum, so it takes the grow branch, and isPressed is already cleared, so no second
            // click fires.
            OnPointerUp(null);
            scaleUpDelayed = false;
        }
    }
}
