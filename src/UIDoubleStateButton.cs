using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[Serializable]
public class DoubleStateButtonEvent : UnityEvent<bool> {
}

# pragma warning disable 0108
[RequireComponent(typeof(Button))]
public class UIDoubleStateButton : MonoBehaviour {

    public Image targetImage;
    public Sprite onActive;
    public Sprite onInactive;

    bool state;

    [Space(20)]
    public DoubleStateButtonEvent onStateChanged = new DoubleStateButtonEvent();

    /// <summary>
    /// Sets the state and asset of button.
    /// </summary>
    /// <param name="state">If set to <c>true</c> state change to active.</param>
    /// <param name="raiseEvent">If set to <c>true</c> raise state changed event.</param>
    public void SetState(bool state, bool raiseEvent = false) {
        this.state = state;
        SetGraphics();

        if (raiseEvent) {
            onStateChanged.Invoke(state);
        }
    }

    void SetGraphics() {
        if (state) {
            targetImage.sprite = onActive;
        }
        else {
            targetImage.sprite = onInactive;
        }
    }

    /// <summary>
    /// Hooked to the button click; flips the state and always raises the event.
    /// </summary>
    public void OnStateChanged() {
        SetState(!state, raiseEvent: true);
    }

    /// <summary>
    /// Editor reset: turns off the button color transition so only sprite swaps show state, and
    /// takes the current sprite as the active one.
    /// </summary>
    void Reset() {
        // Disable color blocking of targeting button
        var button = GetComponent<Button>();
        button.transition = Selectable.Transition.None;

        // Get image component from button with initial sprite as on active state sprite
        var image = GetComponent<Image>();
        if (image != null) {
            targetImage = image;
            onActive = image.sprite;
        }
    }
}
