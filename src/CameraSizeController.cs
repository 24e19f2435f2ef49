/*
 * Sets the main camera's orthographic size once at startup by linear interpolation on the screen's
 * width-to-height ratio, blending toward thickSize above the default ratio and toward thinSize
 * below it.
 */
using UnityEngine;

public class CameraSizeController : MonoBehaviour {
    private float defaultAspect = 0.5625f;
    private float thinAspect = 0.48214287f;
    private float thickAspect = 0.75f;

    public float defaultSize;
    public float thinSize;
    public float thickSize;

    void Awake() {
        float currentAspect = (float)Screen.width / (float)Screen.height;

        if (currentAspect >= defaultAspect) {
            float aspectDelta = currentAspect - defaultAspect;
            // Example: a ratio of 0.65625 gives 0.09375 / 0.1875 = 0.5, so the size lands halfway
            // from defaultSize to thickSize; the fraction is not clamped.
            float percentOfMaxDelta = aspectDelta / (thickAspect - defaultAspect);
            float currentSize = defaultSize + (thickSize - defaultSize) * percentOfMaxDelta;
            Camera.main.orthographicSize = currentSize;
        }
        else if (currentAspect < defaultAspect) {
            float aspectDelta = currentAspect - defaultAspect;
            // Numerator and denominator are both negative here, so the fraction is positive and
            // grows as the screen gets narrower.
            float percentOfMinDelta = aspectDelta / (thinAspect - defaultAspect); 
            float currentSize = defaultSize + (thinSize - defaultSize) * percentOfMinDelta;
            Camera.main.orthographicSize = currentSize;
        }
    }
}
