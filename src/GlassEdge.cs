using UnityEngine;

public class GlassEdge : MonoBehaviour
{
    private float glassMaxWidth;
    private Transform glassFront;
    private float[] glassMaskWidth;
    private Transform glassMask;

    private void Awake()
    {
        glassFront = transform.FindDeepChild("GlassFront");
        GenerateEdgePoints();
        CalculateGlassMaskWidth();
        glassMask = transform.FindDeepChild("LiquidMask");
    }

    /// <summary>
    /// The height is rounded to whole pixels at 100 per unit and offset from the middle row, where
    /// the mask's position is. Any height outside the mask returns width 0.
    /// </summary>
    public float GetGlassWidthAtHeight(float liquidHeight)
    {
        float maskHeight = liquidHeight - glassMask.position.y;
        int heightOffset = Mathf.RoundToInt(maskHeight * 100f); //ignoring 0.01 places so the move on edges is more fluent
        int heightZeroPositionOnMaskTexture = Mathf.RoundToInt((float)glassMaskWidth.Length / 2);
        int index = heightZeroPositionOnMaskTexture + heightOffset;
        if (index >= 0 && index < glassMaskWidth.Length)
        {
            return glassMaskWidth[index];
        }
        else
        {
            return 0;
        }
    }

    private void CalculateGlassMaskWidth()
    {
        Sprite maskSprite = transform.FindDeepChild("LiquidMask").GetComponent<SpriteMask>().sprite;
        Texture2D maskTexture = maskSprite.texture;
        // There is one width entry per texture row. Pixels with alpha above 0.5 count as inside
        // the glass, and the texture must be readable for GetPixels.
        glassMaskWidth = new float[maskTexture.height];
        Color[] maskRow = null;
        int width = 0;
        for (int i = 0; i < maskTexture.height; i++)
        {
            maskRow = maskTexture.GetPixels(0, i, maskTexture.width, 1);   // getting one row of pixels out of mask texture
            width = 0;
            for(int j = 0; j < maskRow.Length; j++)
            {
                if(maskRow[j].a > 0.5f)
                {
                    width++;
                }
            }
            glassMaskWidth[i] = width / 100f; // 100 pixels is a 1m measurment in game pixel per unit var at Level Manager prefab
        }
    }

    private void GenerateEdgePoints()
    {
        Transform glassEdge = transform.FindDeepChild("Edge");
        int pointsCount = glassEdge.childCount;
        // The width is set only when Edge has exactly two children. Otherwise it stays 0.
        if (pointsCount == 2)
        {
            float edgePoint1 = glassEdge.GetChild(0).position.x;
            float edgePoint2 = glassEdge.GetChild(1).position.x;
            glassMaxWidth = (Mathf.Abs(edgePoint2 - edgePoint1));
        }
       
    }

    public float GetGlassMaxWidth()
    {
        return glassMaxWidth;
    }

    public Vector3 GetGlassUpperEdgePosition()
    {
        return glassFront.GetComponent<SpriteRenderer>().bounds.max;
    }

}
