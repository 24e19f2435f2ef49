/*
 * Draws a liquid as a wavy strip mesh inside a glass and raises its level as it is poured. The
 * mesh has one cell row, ySize = 1, and xSize columns. Every FixedUpdate it pulls the bottom and
 * top wave rows from WaveGenerator, rebuilds the vertices and moves the two LiquidIllumination
 * sprites with the middle column. Awake finds the sibling, parent and child components. Start then
 * sets xSize and width from the glass before it sizes the arrays, because the arrays depend on
 * xSize. FillUpLiquid raises the level until the wave crest would pass liquidLimitPosition. After
 * that, the overflow path runs once.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class Liquid : MonoBehaviour
{
    private float height;

    [HideInInspector]
    public LiquidType type;

    private int xSize;
    private int ySize = 1;

    private float width = 1.8f;
    private float oneSegmentWidth = 0.18f;

    private Vector3[] vertices;
    private int[] triangles;

    private float[] upperWave;
    private float[] lowerWave;

    private int lowerWaveBufferIndex;
    private int upperWaveBufferIndex;

    private float upperWaveMultiplier;
    private float lowerWaveMultiplier;

    private float targetUpperWaveMultiplier;
    private float targetLowerWaveMultiplier;

    private bool stop = false;
    private Mesh mesh;
    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;
    private WaveGenerator waveGenerator;
    private GlassEdge glassEdge;

    private LiquidIllumination brighterLiquid;
    private LiquidIllumination brightestLiquid;

    private float liquidLimitPosition;

    private LiquidColorData colorData;

    private void Awake()
    {
        DefineConnections();
    }

    private void Start()
    {
        InitializeLiquidParameters();
        InitializeArrays();
    }

    private void FixedUpdate()
    {
        GetWavesBuffers();
        GenerateMesh();
        // xSize / 2 is integer division, so for xSize 11 the middle index is 5. The brightest
        // layer follows the wave at half the amplitude.
        brighterLiquid.SetIlluminationHeight(height + upperWave[Mathf.RoundToInt(xSize / 2)] * upperWaveMultiplier);
        brighterLiquid.SetIlluminationLowerEdgePosition(height, lowerWave[Mathf.RoundToInt(xSize / 2)] * lowerWaveMultiplier);
        
        brightestLiquid.SetIlluminationHeight(height + upperWave[Mathf.RoundToInt(xSize / 2)] * upperWaveMultiplier * 0.5f);
        brightestLiquid.SetIlluminationLowerEdgePosition(height, lowerWave[Mathf.RoundToInt(xSize / 2)] * lowerWaveMultiplier * 0.5f);
    }

    public void FillUpLiquid(float speed)
    {
        float currentGlassWidth = glassEdge.GetGlassWidthAtHeight(GetLiquidUpperPosition().y);
        // Narrower glass fills faster: at a width of 1.6 the factor is 1 + 2 × 0.55 = 2.1, and at
        // 3.6 it is 1.
        float fasterTime = 1 + (3.6f - currentGlassWidth) * 0.55f;
        float addHeight = fasterTime * speed * Time.deltaTime;
        
        // The check uses the crest, not the flat level, so the wave peak never passes the limit;
        // after stop is set, further calls do nothing.
        if (!stop && (GetLiquidWaveUpperPosition()+ addHeight) <= liquidLimitPosition)
        {
            height += addHeight;
            waveGenerator.CreateFillingUpWave(speed);
        }
        else if (!stop)
        {
            // This branch runs once. It flattens the wave, tops the level up by the lost crest
            // height and tells the GameController about the overflow.
            stop = true;
            waveGenerator.CreateFillingUpWave(0);
            waveGenerator.SpeedUpZeroingParameters();

            StartCoroutine(FillUpLiquidToReachGlassEdge());
            FindObjectOfType<GameController>().OnDrinkOverflowed();
        }
    }
    private IEnumerator FillUpLiquidToReachGlassEdge()
    {
        // The crest height at overflow is added back as flat level, so the surface ends near where
        // the peak reached.
        float heightToPour = waveGenerator.GetCurrentAmplitude() * upperWaveMultiplier;
        if (heightToPour <= 0)
            yield break;

        while (heightToPour > 0)
        {
            // The level rises at 4 × upperWaveMultiplier per second; the last step can pass
            // heightToPour by up to one frame's delta.
            float deltaHeight = Time.deltaTime * 4 * upperWaveMultiplier;
            height += deltaHeight;
            heightToPour -= deltaHeight;
            yield return null;
        }
    }
    /// <summary>
    /// targetHeight is a world y. With the transform at y 1, height 0.5 and a target of 2, height
    /// becomes 1.0.
    /// </summary>
    public void FillUpLiquidPerfectlyToHeight(float targetHeight)
    {
        height += targetHeight - GetLiquidUpperPosition().y;
    }
    public float GetLiquidWaveUpperPosition()
    {
        // World y of the wave crest: the flat level plus the current amplitude scaled by the
        // top-row multiplier.
        return transform.position.y + height + waveGenerator.GetCurrentAmplitude() * upperWaveMultiplier;
    }

    public Vector3 GetLiquidUpperPosition()
    {
        Vector3 tmpPos = transform.position;
        tmpPos.y += height;
        return tmpPos;
    }

    /// <summary>
    /// Below 0.01 the mesh is drawn flat, with no wave offsets.
    /// </summary>
    public bool IsLiquidPoured()
    {
        if (height > 0.01f)
            return true;
        return false;
    }

    /// <summary>
    /// Each multiplier moves toward its target at 0.2 per second; going from 0 to 0.5 takes 2.5 s.
    /// </summary>
    public void SetNewWaveMultipliers(float newLowerWaveMultiplier, float newUpperWaveMultiplier)
    {
        targetLowerWaveMultiplier = newLowerWaveMultiplier;
        targetUpperWaveMultiplier = newUpperWaveMultiplier;
        StartCoroutine(UpdateLowerWaveMultiplier());
        StartCoroutine(UpdateUpperWaveMultiplier());
    }

    public void SetWaveBufferIndexes(int lowerWaveIndex, int upperWaveIndex)
    {
        lowerWaveBufferIndex = lowerWaveIndex;
        upperWaveBufferIndex = upperWaveIndex;
    }

    public void SetLiquidLimitPosition(float limit)
    {
        liquidLimitPosition = limit;
    }

    private void GenerateMesh()
    {
        for (int i = 0, y = 0; y <= ySize; y++)
        {
            for (int x = 0; x <= xSize; x++, i++)
            {
                // X runs from -width/2 to +width/2 in xSize equal steps; row 0 sits at y 0 and row
                // 1 at height.
                vertices[i].x = -width * 0.5f + x * (width / xSize);
                vertices[i].y = y * (height / ySize);

                if (IsLiquidPoured())
                {
                    if (y == 0)
                        vertices[i].y += lowerWave[x] * lowerWaveMultiplier;
                    else
                        vertices[i].y += upperWave[x] * upperWaveMultiplier;
                }
            }
        }

        int triangleIndex = 0, bufferIndex = 0;
        // bufferIndex gets one extra step per row so that it skips the last vertex of each row.
        // Each cell makes two triangles: (b, b+xSize+1, b+1) and (b+1, b+xSize+1, b+xSize+2). For
        // xSize 2, the first cell gives (0,3,1) and (1,3,4).
        for (int y = 0; y < ySize; y++, bufferIndex++)
        {
            for (int x = 0; x < xSize; x++, bufferIndex++)
            {
                triangles[triangleIndex] = bufferIndex;
                triangles[triangleIndex+3] = triangles[triangleIndex+2] = bufferIndex + 1;
                triangles[triangleIndex+4] = triangles[triangleIndex+1] = bufferIndex + xSize + 1;
                triangles[triangleIndex + 5] = bufferIndex + xSize + 2;
                triangleIndex += 6;
            }
        }

        mesh.RecalculateBounds();
        mesh.vertices = vertices;
        mesh.triangles = triangles;
    }

    private void GetWavesBuffers()
    {
        waveGenerator.GetWaveBuffer(ref lowerWave, lowerWaveBufferIndex);
        waveGenerator.GetWaveBuffer(ref upperWave, upperWaveBufferIndex);
    }

    private void InitializeLiquidParameters()
    {
        float maxWidth = glassEdge.GetGlassMaxWidth();
        // The strip is made at least as wide as the glass: a maximum width of 2.0 gives
        // floor(11.1) + 1 = 12 columns and a width of 2.16.
        int columnCount = Mathf.FloorToInt(maxWidth / oneSegmentWidth) + 1;
        xSize = columnCount;
        
        width = columnCount * oneSegmentWidth;

        brighterLiquid.InitializeIllumination(width, transform.position.y);
        brightestLiquid.InitializeIllumination(width, transform.position.y);
    }

    private void InitializeArrays()
    {
        vertices = new Vector3[(xSize + 1) * (ySize + 1)];
        triangles = new int[xSize * ySize * 6];
        // Each wave buffer has one entry per vertex column, which is xSize + 1.
        lowerWave = new float[xSize + 1];
        upperWave = new float[xSize + 1];
    }

    public void SetLiquidTypeAndLiquidMaterial(LiquidType liquidType)
    {
        // This local value shadows the colorData field, which stays unset until GetColorData or
        // ShineOnEndOfPouringLiquid loads it.
        LiquidColorData colorData = Globals.instance.liquidColorsDataManager.GetColorDataForLiquid(liquidType);
        type = liquidType;
        // Depending on the type, this either starts the bubbles or removes that component.
        GetComponent<FizzyBubblesController>().CheckIfLiquidIsFizzy(type);

        var material = meshRenderer.sharedMaterial;
        // Colouring a new copy leaves the shared material of other liquids unchanged.
        Material newMaterial = new Material(material);
        newMaterial.color = colorData.glassLiquidBase;
        newMaterial.name = LiquidTypes.GetLiquidName(liquidType);
        meshRenderer.material = newMaterial;

        brighterLiquid.SetIlluminationColor(colorData.glassLiquidBrighter);
        brightestLiquid.SetIlluminationColor(colorData.glassLiquidBrightest);
        
    }

    private void DefineConnections()
    {
        waveGenerator = GetComponentInParent<WaveGenerator>();
        glassEdge = GetComponentInParent<GlassEdge>();
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        // meshFilter.mesh gives this renderer its own mesh instance, so rebuilding it affects only
        // this liquid.
        mesh = meshFilter.mesh;
        brighterLiquid = transform.FindDeepChild("BrighterIllumination").GetComponent<LiquidIllumination>();
        brightestLiquid = transform.FindDeepChild("BrightestIllumination").GetComponent<LiquidIllumination>();
    }

    private IEnumerator UpdateLowerWaveMultiplier()
    {
        if (lowerWaveMultiplier < targetLowerWaveMultiplier)
        {
            while (true)
            {
                lowerWaveMultiplier += 0.2f * Time.deltaTime;
                if (lowerWaveMultiplier >= targetLowerWaveMultiplier)
                {
                    lowerWaveMultiplier = targetLowerWaveMultiplier;
                    break;
                }
                yield return null;
            }
        }
        else if (lowerWaveMultiplier > targetLowerWaveMultiplier)
        {
            while (true)
            {
                lowerWaveMultiplier -= 0.2f * Time.deltaTime;
                if (lowerWaveMultiplier <= targetLowerWaveMultiplier)
                {
                    lowerWaveMultiplier = targetLowerWaveMultiplier;
                    break;
                }
                yield return null;
            }
        }
    }

    private IEnumerator UpdateUpperWaveMultiplier()
    {
        if (upperWaveMultiplier < targetUpperWaveMultiplier)
        {
            while (true)
            {
                upperWaveMultiplier += 0.2f * Time.deltaTime;
                if (upperWaveMultiplier >= targetUpperWaveMultiplier)
                {
                    upperWaveMultiplier = targetUpperWaveMultiplier;
                    break;
                }
                yield return null;
            }
        }
        else if (upperWaveMultiplier > targetUpperWaveMultiplier)
        {
            while (true)
            {
                upperWaveMultiplier -= 0.2f * Time.deltaTime;
                if (upperWaveMultiplier <= targetUpperWaveMultiplier)
                {
                    upperWaveMultiplier = targetUpperWaveMultiplier;
                    break;
                }
                yield return null;
            }
        }
     }

    public void ShineOnEndOfPouringLiquid()
    {
        if (colorData == null)
        {
            colorData = Globals.instance.liquidColorsDataManager.GetColorDataForLiquid(type);
        }

        // The colours brighten over 0.25 s, and then ChangeBackColors fades them back over 0.6 s.
        // iTween calls both handlers by name, so their names must stay as they are.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f,
            "to", 1f,
            "easetype", iTween.EaseType.easeInOutCirc,
            "onupdate", "ChangeColorsTween",
            "oncomplete", "ChangeBackColors",
            "time", 0.25f));
    }

    private void ChangeBackColors()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f,
            "to", 0.0f,
            "easetype", iTween.EaseType.easeInQuad,
            "onupdate", "ChangeColorsTween",
            "time", 0.6f));
    }

    private void ChangeColorsTween(float value)
    {
        meshRenderer.material.color = Color.Lerp(colorData.glassLiquidBase, colorData.glassLiquidBaseShine, value);
        brighterLiquid.SetIlluminationColor(Color.Lerp(colorData.glassLiquidBrighter, colorData.glassLiquidBrighterShine, value));
        brightestLiquid.SetIlluminationColor(Color.Lerp(colorData.glassLiquidBrightest, colorData.glassLiquidBrightestShine, value));

    }


    /// <summary>
    /// The value is the height above the Liquid transform, not a world y.
    /// </summary>
    public float GetRawHeight()
    {
        return height;
    }

    public void SetRawHeight(float height)
    {
        this.height = height;
    }

    public float GetRawWidth()
    {
        return width;
    }

    public LiquidColorData GetColorData()
    {
        if (colorData == null)
        {
            colorData = Globals.instance.liquidColorsDataManager.GetColorDataForLiquid(type);
        }
        return colorData;
    }
}
