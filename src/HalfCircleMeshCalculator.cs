/*
 * Builds flat triangle-fan half-disc meshes whose center vertex sits at the origin, facing down or
 * up depending on a ±90° start angle. Both public methods share one builder and return fresh
 * vertex and index arrays.
 */
using UnityEngine;

public static class HalfCircleMeshCalculator {

    public static void CreateHalfCircleDownPart(int xSize, float width, out Vector3[] vertList, out int[] triList)
    {
        CreateHalfCirclePart(xSize, width, out vertList, out triList, 90f);
    }

    public static void CreateHalfCircleTopPart(int xSize, float width, out Vector3[] vertList, out int[] triList)
    {
        CreateHalfCirclePart(xSize, width, out vertList, out triList, -90f);
    }

    /// <summary>
    /// Vertex 0 is the center and vertices 1 to xSize−1 lie on the arc in xSize−2 equal steps. For
    /// example, with xSize 12 that is 10 steps of 18° each. The radius is width·xSize, and xSize
    /// must be above 2 for the step to be finite.
    /// </summary>
    private static void CreateHalfCirclePart(int xSize, float width, out Vector3[] vertList, out int[] triList, float angleOffset)
    {
        vertList = new Vector3[xSize];

        vertList[0] = Vector3.zero;

        float spaceBetweenSegments = 180f / (xSize - 2);

        Vector3 scaleVector = new Vector3(width * xSize, width * xSize);

        for (int i = 1; i < xSize; i++)
        {
            vertList[i] = (Quaternion.AngleAxis(angleOffset + spaceBetweenSegments * (i - 1), Vector3.back) * Vector3.up);

            vertList[i] = Vector3.Scale(vertList[i], scaleVector);
        }

        GenerateTriangles(xSize, out triList);
    }

    /// <summary>
    /// Makes a fan (0, i+1, i+2) for i from 0 to numVerts−3. The array holds numVerts·3 entries, so
    /// the last 6 keep their default zero.
    /// </summary>
    private static void GenerateTriangles(int numVerts, out int[] triList)
    {
        triList = new int[numVerts * 3];

        for (int i = 0; i + 2 < numVerts; i++)
        {
            int index = i * 3;

            triList[index] = 0;
            triList[index + 1] = i + 1;
            triList[index + 2] = i + 2;
        }
    }

}
