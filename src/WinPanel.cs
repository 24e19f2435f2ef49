/*
 * Runs the level-complete panel. Start pauses background music, plays the win sound and updates
 * GameEndPermissions; a caller chooses stars, crown and drink through SetStarsCrownAndDrink. When
 * the show animation calls OnShowEnd, PlayAllAnimation plays star 1, 2, 3 and then the crown one
 * after another, each advancing a fixed step per frame. CreateDrink places a static copy of the
 * finished glass under the Glass child. Button handlers trigger the Animator's Hide state and hand
 * control to GameController; OnEndHide resumes the music and destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class WinPanel : MonoBehaviour
{

    /// <summary>
    /// Star delays are zero, so the stars play back to back; the crown waits 0.6 seconds after the
    /// last star.
    /// </summary>
    float timeBeforeStar1Animation = 0;
    float timeBeforeStar2Animation = 0;
    float timeBeforeStar3Animation = 0;
    float timeBeforeCrownAnmation = 0.6f;

    // This speed should be the same for star and fills
    float speedStar1Animation = 0.15f;
    /// <summary>
    /// Speeds are progress added per frame, so timing depends on frame rate: at 0.15 a fill reaches
    /// 1 on the seventh frame (6 × 0.15 = 0.9, then clamped to 1).
    /// </summary>
    float speedStar2Animation = 0.15f;
    float speedStar3Animation = 0.15f;
    float speedCrownAnimation = 0.15f;

    /// <summary>
    /// Each star scales from its min to its max size and back during its pop, so it settles at its
    /// min size; star 2 ranges 1.0 to 1.15, the others 0.85 to 1.0.
    /// </summary>
    float star1MinSize = 0.85f;
    float star1MaxSize = 1.0f;

    float star2MinSize = 1.0f;
    float star2MaxSize = 1.15f;

    float star3MinSize = 0.85f;
    float star3MaxSize = 1.0f;

    /// <summary>
    /// At 0.2 per frame, the star pop and the crown fades each take 5 frames up and 5 down.
    /// </summary>
    float speedResizeStar = 0.2f;
    float crownSpeedAlpha = 0.2f;

    /// <summary>
    /// Full fill height in pixels, read once in Awake.
    /// </summary>
    float starFillMaxHeight;
    RectTransform star1Fill;
    RectTransform star2Fill;
    RectTransform star3Fill;
    RectTransform crownFill;
    Image crownFillImage;

    /// <summary>
    /// These stay false unless SetStarsCrownAndDrink sets them, in which case PlayAllAnimation
    /// shows nothing.
    /// </summary>
    bool showStar1;
    bool showStar2;
    bool showStar3;
    bool showCrown;

    public GameObject starParticlesPrefab;
    Transform glassPosition;
    GameObject instanceDrink;

    /// <summary>
    /// Local scale given to the drink copy once it is parented under the Glass child.
    /// </summary>
    float drinkScale = 30f;

    void Awake()
    {
        // Every child is found by name, so a missing name fails here, because FindDeepChild
        // returns null and the next call is made on it.
        star1Fill = transform.FindDeepChild("Star1").FindDeepChild("Star_Fill").GetComponent<RectTransform>();
        star2Fill = transform.FindDeepChild("Star2").FindDeepChild("Star_Fill").GetComponent<RectTransform>();
        star3Fill = transform.FindDeepChild("Star3").FindDeepChild("Star_Fill").GetComponent<RectTransform>();
        crownFill = transform.FindDeepChild("Crown").FindDeepChild("Crown_Fill").GetComponent<RectTransform>();

        // Only star 1's sprite height is read, and all three fills use it as their full height.
        starFillMaxHeight = star1Fill.GetComponent<Image>().sprite.rect.height;

        // Fills start at zero height and the crown fill fully transparent, so nothing shows until
        // the animations run.
        star1Fill.sizeDelta = new Vector3(star1Fill.sizeDelta.x, 0);
        star2Fill.sizeDelta = new Vector3(star2Fill.sizeDelta.x, 0);
        star3Fill.sizeDelta = new Vector3(star3Fill.sizeDelta.x, 0);

        crownFillImage = crownFill.GetComponent<Image>();
        crownFillImage.color = new Color(crownFillImage.color.r, crownFillImage.color.g, crownFillImage.color.b, 0);

        glassPosition = transform.FindDeepChild("Glass");
    }

    void Start()
    {
        AudioController.instance.PauseBackground();
        AudioController.instance.Play("winning");

        GameEndPermissions.IncreaseCompletedGamesNumber();
        GameEndPermissions.ShowSpecialPanel(true);
    }

    /// <summary>
    /// Particles are parented to the given transform; the prefab needs a child named
    /// Particle_Foreground with its own ParticleSystem.
    /// </summary>
    void PlayStarPartciles(Transform position)
    {
        GameObject particlesObject = Instantiate(starParticlesPrefab, position);
        ParticleSystem particle = particlesObject.GetComponent<ParticleSystem>();
        particle.Play();

        ParticleSystem particleForeground = particlesObject.transform.Find("Particle_Foreground").GetComponent<ParticleSystem>();
        particleForeground.Play();
    }

    /// <summary>
    /// Yielding on StartCoroutine waits for each animation to finish before the next delay starts,
    /// keeping the sequence strict.
    /// </summary>
    IEnumerator PlayAllAnimation()
    {
        if (showStar1)
        {
            yield return new WaitForSeconds(timeBeforeStar1Animation);
            yield return StartCoroutine(PlayAnimationStar(starFillMaxHeight, star1Fill, speedStar1Animation, star1MinSize, star1MaxSize, "star_1"));
        }
        if (showStar2)
        {
            yield return new WaitForSeconds(timeBeforeStar2Animation);
            yield return StartCoroutine(PlayAnimationStar(starFillMaxHeight, star2Fill, speedStar2Animation, star2MinSize, star2MaxSize, "star_2"));
        }
        if (showStar3)
        {
            yield return new WaitForSeconds(timeBeforeStar3Animation);
            yield return StartCoroutine(PlayAnimationStar(starFillMaxHeight, star3Fill, speedStar3Animation, star3MinSize, star3MaxSize, "star_3"));
        }

        if (showCrown)
        {
            yield return new WaitForSeconds(timeBeforeCrownAnmation);
            yield return StartCoroutine(PlayAnimationCrown());
        }
    }

    /// <summary>
    /// The fill and shine fade in together, then only the shine fades out, so the crown fill stays
    /// opaque.
    /// </summary>
    IEnumerator PlayAnimationCrown()
    {
        Image shine = crownFill.parent.FindDeepChild("Crown_Shine").GetComponent<Image>();
        PlayStarPartciles(crownFill.parent);
        AudioController.instance.Play("crown_in_complete_room");

        float progress = 0;

        while (progress < 1)
        {
            progress = Mathf.Min(1, progress + crownSpeedAlpha);

            crownFillImage.color = new Color(crownFillImage.color.r, crownFillImage.color.g, crownFillImage.color.b, progress);
            shine.color = new Color(shine.color.r, shine.color.g, shine.color.b, progress);

            yield return new WaitForEndOfFrame();
        }

        while (progress > 0)
        {
            progress = Mathf.Max(0, progress - crownSpeedAlpha);
            shine.color = new Color(shine.color.r, shine.color.g, shine.color.b, progress);

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Three phases: the fill grows from 0 to maxHeight; then particles and starAudio, with
    /// Star_Fill2 and the shine fading in as the parent scales up; then the shine fades and the
    /// scale returns to minSize while Star_Fill2 stays opaque. Example: star 2 at progress 0.4 has
    /// scale 1.0 + 0.4 × 0.15 = 1.06.
    /// </summary>
    IEnumerator PlayAnimationStar(float maxHeight, RectTransform trans, float speedFill, float minSize, float maxSize, string starAudio)
    {
        Image fill2 = trans.parent.transform.FindDeepChild("Star_Fill2").GetComponent<Image>();
        Image shine = trans.parent.transform.FindDeepChild("Star_Shine").GetComponent<Image>();

        float progress = 0;

        AudioController.instance.Play("star_loading_sound");
        while (progress < 1)
        {
            progress = Mathf.Min(1, progress + speedFill);

            SetProgress(progress, maxHeight, trans);

            yield return new WaitForEndOfFrame();
        }

        PlayStarPartciles(trans.parent);
        AudioController.instance.Play(starAudio);

        // Reset so the pop phase starts from minSize and full transparency.
        progress = 0;
        while (progress < 1)
        {
            progress = Mathf.Min(1, progress + speedResizeStar);

            fill2.color = new Color(fill2.color.r, fill2.color.g, fill2.color.b, progress);
            shine.color = new Color(shine.color.r, shine.color.g, shine.color.b, progress);

            float newValue = minSize + progress * (maxSize - minSize);
            trans.parent.localScale = new Vector3(newValue, newValue);

            yield return new WaitForEndOfFrame();
        }

        // Progress is exactly 1 here from the clamp, so this reverses the pop over the same number
        // of frames.
        while (progress > 0)
        {
            progress = Mathf.Max(0, progress - speedResizeStar);
            shine.color = new Color(shine.color.r, shine.color.g, shine.color.b, progress);
            float newValue = minSize + progress * (maxSize - minSize);
            trans.parent.localScale = new Vector3(newValue, newValue);

            yield return new WaitForEndOfFrame();
        }


    }

    private void SetProgress(float progressValue, float maxHeight, RectTransform trans)
    {
        // Height is linear in progress: with maxHeight 200 and progress 0.45 the fill is 90 pixels
        // tall.
        float newHeight = maxHeight * progressValue;
        trans.sizeDelta = new Vector3(trans.sizeDelta.x, newHeight);
    }

    /// <summary>
    /// Must be called after SetStarsCrownAndDrink, since PlayAllAnimation reads the flags it sets.
    /// </summary>
    public void OnShowEnd() //message from animation
    {
        StartCoroutine(PlayAllAnimation());
    }

    public void OnEndHide()
    {
        AudioController.instance.UnPauseBackground();
        Destroy(this.gameObject);
    }

    public void SetStarsCrownAndDrink(int howManyStars, bool crown, GameObject glassFilledPrefab)
    {
        // Stars add up: 2 shows stars 1 and 2. Any count outside 1 to 3 shows no stars.
        switch (howManyStars)
        {
            case 1:
                showStar1 = true;
                break;
            case 2:
                showStar1 = true;
                showStar2 = true;
                break;
            case 3:
                showStar1 = true;
                showStar2 = true;
                showStar3 = true;
                break;
        }

        showCrown = crown;

        // A null prefab means the panel shows no drink.
        if (glassFilledPrefab != null)
            CreateDrink(glassFilledPrefab);
    }

    void CreateDrink(GameObject glassFilledPrefab)
    {
        // Source and copy are paired by index, which holds because Instantiate clones the whole
        // hierarchy. Each copied Liquid takes the source height, and its colour and size are
        // recorded before the copied Liquid component is destroyed.
        instanceDrink = Instantiate(glassFilledPrefab);

        Liquid[] sourceLiquids = glassFilledPrefab.GetComponentsInChildren<Liquid>();
        Liquid[] targetLiquids = instanceDrink.GetComponentsInChildren<Liquid>();

        LiquidColorData[] liquidColorData = new LiquidColorData[targetLiquids.Length];
        Vector2[] liquidSizes = new Vector2[targetLiquids.Length];

        for (int i = 0; i < targetLiquids.Length; i++)
        {
            targetLiquids[i].SetRawHeight(sourceLiquids[i].GetRawHeight());
            liquidColorData[i] = sourceLiquids[i].GetColorData();
            liquidSizes[i] = new Vector2(sourceLiquids[i].GetRawWidth(), sourceLiquids[i].GetRawHeight());
            Destroy(targetLiquids[i]);
        }

        // Adding 400 to every renderer and mask of the drink keeps their relative order while
        // raising them as a group.
        int sortingOrderDrinkModifier = 400;

        instanceDrink.transform.position = new Vector3(instanceDrink.transform.position.x, instanceDrink.transform.position.y, -9);

        SpriteRenderer[] spriteRenderers = instanceDrink.GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            switch (spriteRenderers[i].gameObject.name)
            {
                // The two illumination sprites get fixed orders instead of being shifted from
                // their current ones.
                case GlassAndLiquidUtil.BRIGHTER_ILLUMINATION_NAME:
                    spriteRenderers[i].sortingOrder = GlassAndLiquidUtil.BRIGHTER_LIQUID_SORTING_ORDER + sortingOrderDrinkModifier;
                    break;

                case GlassAndLiquidUtil.BRIGHTEST_ILLUMINATION_NAME:
                    spriteRenderers[i].sortingOrder = GlassAndLiquidUtil.BRIGHTEST_LIQUID_SORTING_ORDER + sortingOrderDrinkModifier;
                    break;



                default:
                    spriteRenderers[i].sortingOrder += sortingOrderDrinkModifier;
                    break;
            }
        }

        SpriteMask[] spriteMasks = instanceDrink.GetComponentsInChildren<SpriteMask>();
        for (int i = 0; i < spriteMasks.Length; i++)
        {
            switch (spriteMasks[i].gameObject.name)
            {
                case GlassAndLiquidUtil.ILLUMINATOIN_BRIGHTER_MASK_NAME:
                    spriteMasks[i].frontSortingOrder = GlassAndLiquidUtil.BRIGHTER_LIQUID_SORTING_ORDER + sortingOrderDrinkModifier;
                    // The back order sits one below the front, so each mask's custom range covers
                    // just its illumination's order.
                    spriteMasks[i].backSortingOrder = GlassAndLiquidUtil.BRIGHTER_LIQUID_SORTING_ORDER - 1 + sortingOrderDrinkModifier;
                    break;

                case GlassAndLiquidUtil.ILLUMINATION_BRIGHTEST_MASK_NAME:
                    spriteMasks[i].frontSortingOrder = GlassAndLiquidUtil.BRIGHTEST_LIQUID_SORTING_ORDER + sortingOrderDrinkModifier;
                    spriteMasks[i].backSortingOrder = GlassAndLiquidUtil.BRIGHTEST_LIQUID_SORTING_ORDER - 1 + sortingOrderDrinkModifier;
                    break;

                default:
                    spriteMasks[i].frontSortingOrder = spriteMasks[i].frontSortingOrder + sortingOrderDrinkModifier;
                    spriteMasks[i].backSortingOrder = spriteMasks[i].backSortingOrder + sortingOrderDrinkModifier;
                    break;
            }
        }

        // The target lines are hidden in the result display.
        instanceDrink.transform.FindDeepChild("TargetLines").gameObject.SetActive(false);

        MeshRenderer[] meshRenderers = instanceDrink.GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < meshRenderers.Length; i++)
        {
            // The i-th mesh renderer takes the colours recorded for the i-th liquid, so both lists
            // are expected to be in the same order.
            meshRenderers[i].transform.FindDeepChild(GlassAndLiquidUtil.BRIGHTER_ILLUMINATION_NAME).GetComponent<SpriteRenderer>().color = liquidColorData[i].glassLiquidBrighter;
            meshRenderers[i].transform.FindDeepChild(GlassAndLiquidUtil.BRIGHTEST_ILLUMINATION_NAME).GetComponent<SpriteRenderer>().color = liquidColorData[i].glassLiquidBrightest;
        }

        var liquidBases = new GameObject[meshRenderers.Length];

        // Each mesh liquid becomes a sliced sprite of the recorded size, raised by half its height
        // so its bottom sits at the mesh object's origin: a height of 4 gives local y 2. The mesh
        // renderer and mesh filter are removed.
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            var meshObject = meshRenderers[i].gameObject;
            liquidBases[i] = new GameObject(GlassAndLiquidUtil.LIQUID_BASE_NAME);
            liquidBases[i].transform.parent = meshObject.transform;
            liquidBases[i].transform.localPosition = new Vector3(0, liquidSizes[i].y / 2.0f, liquidBases[i].transform.localPosition.z);
            Destroy(meshRenderers[i]);
            Destroy(meshRenderers[i].gameObject.GetComponent<MeshFilter>());

            SpriteRenderer spriteRenderer = liquidBases[i].AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = Resources.Load<Sprite>(GlassAndLiquidUtil.LIQUID_BASE_SPRITE_NAME);
            spriteRenderer.drawMode = SpriteDrawMode.Sliced;
            spriteRenderer.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
            spriteRenderer.sortingOrder = GlassAndLiquidUtil.LIQUID_BASE_SORTING_ORDER + sortingOrderDrinkModifier;
            spriteRenderer.color = liquidColorData[i].glassLiquidBase;
            spriteRenderer.size = liquidSizes[i];
        }

        // SetParent keeps the world position by default, so local position and scale are reset
        // afterwards to centre the drink on Glass.
        instanceDrink.transform.SetParent(glassPosition);
        instanceDrink.transform.localScale = new Vector3(drinkScale, drinkScale, drinkScale);
        instanceDrink.transform.localPosition = new Vector3(0f, 0f, instanceDrink.transform.localPosition.z);
    }

    public void OnClickRestart()
    {
        AudioController.instance.Play("button");
        // Hide is triggered before GameController acts; OnEndHide then restores the music and
        // destroys the panel.
        GetComponent<Animator>().SetTrigger("Hide");
        FindObjectOfType<GameController>().OnRestartLevel();
    }

    public void OnClickMenu()
    {
        AudioController.instance.Play("button");
        GetComponent<Animator>().SetTrigger("Hide");
        FindObjectOfType<GameController>().BackToMainMenu(true);
    }

    public void OnClickNextLevel()
    {
        AudioController.instance.Play("button");
        GetComponent<Animator>().SetTrigger("Hide");
        FindObjectOfType<GameController>().OnNextLevel();
    }
}
