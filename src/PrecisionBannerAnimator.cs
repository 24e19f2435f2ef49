/*
 * Animates a banner made of a sprite, two shine sprites and a shadowed text. Awake finds the parts
 * by name, makes them transparent and offsets the sprite 0.7 right and the text 0.7 left.
 * AnimateBannerShow plays a sound, slides both to x = 0 and fades them in with a brief shine
 * flash, and AnimateBannerHide drifts them apart while fading out, then destroys the object.
 * iTween drives the fades by calling BannerShowTween and ShineShowTween by name with each
 * interpolated value.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrecisionBannerAnimator : MonoBehaviour {

    Transform bannerTransform;
    Transform textTransform;
    SpriteRenderer bannerSprite;
    SpriteRenderer bannerShine;
    SpriteRenderer bannerShineWhite;
    Text mainTextComponent;
    Text shadowTextComponent;

    [SerializeField]
    private string soundName;

    void Awake() {
        DefineConnections();
        PrepareToAnimate();
    }

    void DefineConnections() {
        bannerTransform = transform.FindDeepChild("BannerSprite");
        bannerSprite = bannerTransform.GetComponent<SpriteRenderer>();
        bannerShine = transform.FindDeepChild("BannerShine").GetComponent<SpriteRenderer>();
        bannerShineWhite = transform.FindDeepChild("BannerShineWhite").GetComponent<SpriteRenderer>();

        textTransform = transform.FindDeepChild("Text");
        mainTextComponent = textTransform.FindDeepChild("MainText").GetComponent<Text>();
        shadowTextComponent = textTransform.FindDeepChild("ShadowText").GetComponent<Text>();
    }

    void PrepareToAnimate() {
        SetSpriteRendererAlpha(bannerSprite, 0);
        SetSpriteRendererAlpha(bannerShine, 0);
        SetSpriteRendererAlpha(bannerShineWhite, 0);

        SetTextAlpha(mainTextComponent, 0);
        SetTextAlpha(shadowTextComponent, 0);

        bannerTransform.position = transform.position + (Vector3.right * 0.7f);
        textTransform.position = transform.position + (Vector3.left * 0.7f);
    }

    void SetSpriteRendererAlpha(SpriteRenderer spriteRenderer, float alpha) {
        Color spriteColor = spriteRenderer.color;
        spriteColor.a = alpha;
        spriteRenderer.color = spriteColor;
    }

    void SetTextAlpha(Text text, float alpha) {
        Color textColor = text.color;
        textColor.a = alpha;
        text.color = textColor;
    }

    public void AnimateBannerShow() {

		AudioController.instance.Play(soundName);
		// Targets keep this object's y and z but use world x = 0, so both parts meet at the
		// horizontal center.
		iTween.MoveTo(bannerTransform.gameObject, new Vector3(0f, transform.position.y, transform.position.z), 0.53f);
        iTween.MoveTo(textTransform.gameObject, new Vector3(0f, transform.position.y, transform.position.z), 0.53f);

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "onupdate", "BannerShowTween",
            "time", 0.25f
        ));

        // The shine ramps up from 0.05 s to 0.15 s, and the next tween fades it from 0.15 s to
        // 0.65 s; both drive the same callback, and the delays keep them from overlapping.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "onupdate", "ShineShowTween",
            "time", 0.1f,
            "delay", 0.05f
        ));

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "onupdate", "ShineShowTween",
            "time", 0.5f,
            "delay", 0.15f
        ));
    }

    public void AnimateBannerHide() {
        // Each part moves 0.35 toward the other side over 1.5 s, but the fade lasts only 0.4 s and
        // its completion destroys the object, so the movement is cut short.
        iTween.MoveTo(bannerTransform.gameObject, transform.position + (Vector3.left * 0.35f), 1.5f);
        iTween.MoveTo(textTransform.gameObject, transform.position + (Vector3.right * 0.35f), 1.5f);

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "onupdate", "BannerShowTween",
            "oncomplete", "DestroyAnimation",
            "time", 0.4f
        ));
    }

    void BannerShowTween(float value) {
        SetSpriteRendererAlpha(bannerSprite, value);
        SetTextAlpha(mainTextComponent, value);
        // The shadow appears only in the last tenth of the fade: value 0.95 gives shadow alpha 0.5
        // and value 1 gives 1, so it never shows before the main text is nearly opaque.
        if (value > 0.9f) {
            SetTextAlpha(shadowTextComponent, (value - 0.9f) * 10.0f);
        }
        else {
            SetTextAlpha(shadowTextComponent, 0);
        }
    }

    void DestroyAnimation() {
        Destroy(gameObject);
    }

    void ShineShowTween(float value) {
        SetSpriteRendererAlpha(bannerShine, value);
        SetSpriteRendererAlpha(bannerShineWhite, value);
    }
}
