/*
 * Sizes and places a sprite layer that brightens the liquid. It is set up once with the liquid's
 * width and base y, then updated every FixedUpdate by Liquid. The sprite's height is the liquid
 * height minus a gap for its level, and its bottom edge sits at a fixed base plus the wave offset.
 * The Brighter and Brightest levels differ only in their base offset and height gap.
 */
using UnityEngine;

public class LiquidIllumination : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    private Vector2 spriteSize;
    private Vector3 spritePosition;
    private float initialPosition;

    public IlluminationLevel illuminationLevel;

    private float brighterLiquidOffset = 0.3f;
    private float brighterLiquidHeightDifference = 0.7f;

    private float brightestLiquidOffset = 0.45f;
    private float brightestLiquidHeightDifference = 1.2f;

    public enum IlluminationLevel
    {
        Brighter,
        Brightest
    }

    private void Awake()
    {
        DefineConnections();
        // Width and height start at zero until InitializeIllumination and SetIlluminationHeight
        // set them.
        spriteSize = Vector2.zero;
        spritePosition = this.transform.position;
    }

    private void DefineConnections()
    {
        spriteRenderer = this.GetComponent<SpriteRenderer>();
    }

    public void InitializeIllumination(float liquidWidth, float liquidPosY)
    {
        spriteSize.x = liquidWidth;
        if (illuminationLevel == IlluminationLevel.Brighter)
        {
            initialPosition = liquidPosY + brighterLiquidOffset;
        }
        else if (illuminationLevel == IlluminationLevel.Brightest)
        {
            initialPosition = liquidPosY + brightestLiquidOffset;
        }
    }
    public void SetIlluminationHeight(float liquidHeight)
    {
        if (illuminationLevel == IlluminationLevel.Brighter)
        {
            // For Brighter, a liquid height of 1.5 gives 0.8; heights below 0.7 give 0, which
            // hides the sprite.
            spriteSize.y = liquidHeight - brighterLiquidHeightDifference;
            if (spriteSize.y < 0)
                spriteSize.y = 0;
        }
        else if (illuminationLevel == IlluminationLevel.Brightest)
        {
            spriteSize.y = liquidHeight - brightestLiquidHeightDifference;
            if (spriteSize.y < 0)
                spriteSize.y = 0;
        }
        UpdateSpriteSize();
    }

    public void SetIlluminationLowerEdgePosition(float liquidHeight, float offset)
    {
        UpdateSpritePosition(liquidHeight, offset);
    }

    private void UpdateSpriteSize()
    {
        spriteRenderer.size = spriteSize;
    }

    private void UpdateSpritePosition(float liquidHeight, float offset)
    {
        // Adding half the height keeps the bottom edge at initialPosition + offset. This uses the
        // height from the last SetIlluminationHeight call, so Liquid calls that method first.
        spritePosition.y = initialPosition + offset + spriteSize.y * 0.5f;
        spritePosition.x = this.transform.position.x;
        spritePosition.z = this.transform.position.z;
        this.transform.position = spritePosition;
    }

    public void SetIlluminationColor(Color32 color)
    {
        spriteRenderer.color = color;
    }

}
