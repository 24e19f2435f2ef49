/*
 * Rebuilds a flat mesh every frame for a liquid stream: a Bezier strip with a half-disc cap at
 * each end. The caps are moved to the strip's ends and turned to follow its direction there, and
 * the strip's end vertices are then overwritten with cap points so the pieces meet. Finally the
 * three pieces are merged into one vertex and index list. SetWidth, SetPosition and the public
 * curve fields drive the shape, and a width of 0 empties the mesh.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class LiquidFalling : MonoBehaviour
{

    private MeshFilter meshFilter;
    private MeshRenderer meshRender;

    private Vector3[] vertices;
    private int[] triangles;
    private Mesh mesh;

    private float height;
    /// <summary>
    /// The actual width, which SetWidth scales from orginalWidth; any value of 0 or below clears
    /// the mesh.
    /// </summary>
    public float width;
    private float heightOfStraightSegment;

    public int xSize = 12;
    private int ySize = 10;

    private float orginalHeight = 0.04f;
    private float orginalWidth = 0.04f;

    public int resolution = 12;

    Vector3 start = new Vector3(0,0);
    public Vector3 end = new Vector3(1, 1);
    public Vector3 handle1 = new Vector3(0, 1);
    public Vector3 handle2 = new Vector3(-1, 6);

    [Range(0, 1)]
    public float from = 0f;
    [Range(0, 1)]
    public float to = 1f;

    private void Awake()
    {
        height = orginalHeight;
        width = orginalWidth;
        DefineConnections();
    }

    // Update is called once per frame
    void Update()
    {
        GenerateMesh();
    }

    void DefineConnections()
    {
        meshRender = GetComponent<MeshRenderer>();
        meshFilter = GetComponent<MeshFilter>();
        // In Unity, reading MeshFilter.mesh gives this object its own mesh instance, so per-frame
        // edits don't touch the shared asset.
        mesh = meshFilter.mesh;
    }

    private void GenerateCompositeMesh()
    {
        Vector3[] downVertsList;
        int[] downTrisList;
        // Half of width is passed as the cap's scale, so the cap radius (xSize·width/2) is half
        // the strip thickness (xSize·width).
        HalfCircleMeshCalculator.CreateHalfCircleDownPart(xSize, width / 2, out downVertsList, out downTrisList);

        //annotation: list contains cached points for Bezier curve
        List<Vector3> middleVertsList;
        List<int> middleTriangles;
        BezierMeshCalculator.CreateBezierFromTo(start, end, handle1, handle2, out middleVertsList, out middleTriangles, resolution, xSize * width, from, to);

        Vector3[] topVertList;
        int[] topTrisList;

        HalfCircleMeshCalculator.CreateHalfCircleTopPart(xSize, width / 2, out topVertList, out topTrisList);

        // Half the strip thickness: the caps' centers shift by it to the side of each end point.
        Vector3 transformVector = new Vector3(xSize * width / 2, 0);

        // The top cap's direction comes from two cached points near the end of the strip's list,
        // and the cap is rotated about its center, vertex 0.
        Quaternion quaternionTopArc = Quaternion.FromToRotation(Vector3.up, middleVertsList[middleVertsList.Count - 5] - middleVertsList[middleVertsList.Count - 7]);
        for (int i = 0; i < topVertList.Length; i++)
        {
            topVertList[i] += middleVertsList[middleVertsList.Count - 1] + transformVector;            
            topVertList[i] = RotatePointAroundPivot(topVertList[i], topVertList[0], quaternionTopArc.eulerAngles);
        }

        // The bottom cap's direction comes in the same way from cached points 2 and 4 near the
        // start.
        Quaternion quaternionDownArc = Quaternion.FromToRotation(Vector3.up, middleVertsList[4] - middleVertsList[2]);
        for (int i = 0; i < downVertsList.Length; i++)
        {
            downVertsList[i] += middleVertsList[0] - transformVector;            
            downVertsList[i] = RotatePointAroundPivot(downVertsList[i], downVertsList[0], quaternionDownArc.eulerAngles);
        }

        // Snaps the strip's end vertices onto cap rim points so no gap shows between the strip and
        // the caps.
        middleVertsList[middleVertsList.Count - 3] = topVertList[1];
        middleVertsList[middleVertsList.Count - 1] = topVertList[topVertList.Length - 1];
        middleVertsList[middleVertsList.Count - 2] = topVertList[topVertList.Length - 1];
        middleVertsList[middleVertsList.Count - 4] = topVertList[topVertList.Length - 1];

        middleVertsList[0] = downVertsList[1];

        Vector3[] mergedVertList;
        int[] mergedTrisList;
        // Merges bottom cap and strip first and then the top cap, so the vertex order is bottom,
        // strip, top.
        MergeTwoMeshes(downVertsList, downTrisList, middleVertsList.ToArray(), middleTriangles.ToArray(), out mergedVertList, out mergedTrisList);

        Vector3[] finalVertList;
        int[] finalTrianglesList;
        MergeTwoMeshes(mergedVertList, mergedTrisList, topVertList, topTrisList, out finalVertList, out finalTrianglesList);

        vertices = finalVertList;
        triangles = finalTrianglesList;

    }

    /// <summary>
    /// Rotates point about pivot; the rotation arrives as Euler angles, so callers convert their
    /// quaternions with eulerAngles.
    /// </summary>
    public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot; // get point direction relative to pivot
        dir = Quaternion.Euler(angles) * dir; // rotate it
        point = dir + pivot; // calculate rotated point        
        return point; // return it
    }

    /// <summary>
    /// Copies both vertex arrays end to end and both index arrays end to end. For example, with 12
    /// vertices in the first mesh, index 0 of the second becomes 12.
    /// </summary>
    protected void MergeTwoMeshes(Vector3[] vertList1, int[] triList1, Vector3[] vertList2, int[] triList2, out Vector3[] resultVertList, out int[] resultTriList)
    {
        resultVertList = new Vector3[vertList1.Length + vertList2.Length];
        resultTriList = new int[triList1.Length + triList2.Length];

        for (int i = 0; i < vertList1.Length; i++)
        {
            resultVertList[i] = vertList1[i];
        }

        for (int i = 0; i < vertList2.Length; i++)
        {
            resultVertList[i + vertList1.Length] = vertList2[i];            
        }

        for (int i = 0; i < triList1.Length; i++)
        {
            resultTriList[i] = triList1[i];
        }

        for (int i = 0; i < triList2.Length; i++)
        {
            // Indices of the second mesh are shifted by the first vertex count, as its vertices
            // follow the first mesh's.
            resultTriList[i + triList1.Length] = triList2[i] + vertList1.Length;
        }        
    }    

    private void GenerateMesh()
    {
        // Each frame produces the same vertex count, because xSize and resolution are fixed, so
        // vertices can be assigned before triangles.
        if (width > 0)
        {
            GenerateCompositeMesh();
            mesh.vertices = vertices;
            mesh.triangles = triangles;
        }
        else
        {
            mesh.Clear();
        }

        // Bounds are recalculated even when the mesh was cleared, so culling follows the new
        // shape.
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }

    public void SetWidth(float width)
    {
        // The argument is a factor of orginalWidth: 0.5 gives 0.02, and 0 hides the stream at the
        // next Update.
        this.width = width * orginalWidth;
    }

    public void SetPosition(Vector3 start, Vector3 end, Vector3 handle1, Vector3 handle2, float from, float to)
    {        
        // The object is moved to start and end is stored relative to it; from and to go to
        // BezierMeshCalculator as the part of the curve to build.
        transform.position = start;
        this.end = end - start;
        this.handle1 = handle1;
        this.handle2 = handle2;

        this.from = from;
        this.to = to;
    }

    public void SetMaterial(Material material)
    {
        meshRender.material = material;
    }

}
