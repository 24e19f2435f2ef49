/*
 * Sets this object's uniform local scale once, in Awake, from the main camera's width-to-height
 * aspect ratio. Ratios narrower than the default 9:16 interpolate linearly between the default
 * scale and the thin-screen scale set for 1:2. Ratios above 9:16, up to 3:4, interpolate toward
 * the thick-screen scale. Exactly 9:16, or anything wider than 3:4, gets the default scale.
 */
using UnityEngine;

public class AspectRatioScaler : MonoBehaviour
{
    public float scaleAtDefaultScreenRatio;
    public float scaleAtThinScreenRatio;
    public float scaleAtThickScreenRatio;

    private float defaultScreenRatio = 9f / 16f;
    private float thinScreenRatio = 1f / 2f;
    private float thickScreenRatio = 3f / 4f;

    void Awake()
    {
        this.SetTransformScale();
    }

    private void SetTransformScale()
    {
        float aspectRatio = Camera.main.aspect;
        Vector3 newScale = new Vector3();
        // Example: with default scale 1 and thin scale 0.8, aspect 0.53125 lies halfway between
        // 0.5625 and 0.5, so scaleDeviation is 0.5 × 0.2 = 0.1 and the scale is 0.9. The value is
        // not clamped, so aspects below 0.5 keep extrapolating past the thin scale.
        if (aspectRatio < this.defaultScreenRatio)
        {
            float ratioScaleRange = this.defaultScreenRatio - this.thinScreenRatio;
            float scaleRange = this.scaleAtDefaultScreenRatio - this.scaleAtThinScreenRatio;
            float ratioDeviation = this.defaultScreenRatio - aspectRatio;
            float scaleDeviation = (ratioDeviation / ratioScaleRange) * scaleRange;
            float scaleValue = this.scaleAtDefaultScreenRatio - scaleDeviation;

            newScale.Set(scaleValue, scaleValue, scaleValue);
            this.transform.localScale = newScale;
        }
        else if (aspectRatio > this.defaultScreenRatio && aspectRatio <= this.thickScreenRatio)
        {
            float ratioScaleRange = this.thickScreenRatio - this.defaultScreenRatio;
            float scaleRange = this.scaleAtThickScreenRatio - this.scaleAtDefaultScreenRatio;
            float ratioDeviation = aspectRatio - this.defaultScreenRatio;
            float scaleDeviation = (ratioDeviation / ratioScaleRange) * scaleRange;
            float scaleValue = this.scaleAtDefaultScreenRatio + scaleDeviation;

            newScale.Set(scaleValue, scaleValue, scaleValue);
            this.transform.localScale = newScale;
        }
        else // domyślna proporcja lub za duża
        {
            newScale.Set(this.scaleAtDefaultScreenRatio, this.scaleAtDefaultScreenRatio, this.scaleAtDefaultScreenRatio);
            this.transform.localScale = newScale;
        }
    }
}
