using System.Collections.Generic;
using UnityEngine;
 
public static class BezierMeshCalculator
{
    /// <summary>
    /// Cubic Bezier: (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3; t=0 gives p0 and t=1
    /// gives p3.
    /// </summary>
    public static Vector3 PointOnPath(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        var u = 1f - t;
        var tt = t * t;
        var uu = u * u;
        var uuu = uu * u;
        var ttt = tt * t;

        var p = uuu * p0; //first term
        p += 3 * uu * t * p1; //second term
        p += 3 * u * tt * p2; //third term
        p += ttt * p3; //fourth term

        return p;
    }
 
    public static void CreateBezier(Vector3 start, Vector3 end, Vector3 handle1, Vector3 handle2, out List<Vector3> vertList, out List<int> triList, int resolution = 12, float thickness = .25f)
    {
        CreateBezierFromTo(start, end, handle1, handle2, out vertList, out triList, resolution, thickness, 0, 1);
    }

    /// <summary>
    /// Builds a flat ribbon along the curve from t=from to t=to, two vertices per step.
    /// </summary>
    public static void CreateBezierFromTo(Vector3 start, Vector3 end, Vector3 handle1, Vector3 handle2, out List<Vector3> vertList, out List<int> triList, int resolution = 12, float thickness = .25f, float from = 0, float to = 1)
    {
        //rescale thickness on x and y
        float yScale = thickness / 2f;
 
        vertList = new List<Vector3>();
        triList = new List<int>();
 
        Vector3 normal = new Vector3(0, 0, -1);
 
        float sizeOfSegment = to - from;
        // E.g. from 0 to 1 with resolution 12 gives steps of 1/12.
        float delta = sizeOfSegment / resolution;
 
        for (int r = 0; r < resolution; r++)
        {
            //get position on curve for this segement, and the next.
            float thisT = (r * delta) + from;
            float nextT = ((r + 1) * delta) + from;
 
            Vector3 thisP = PointOnPath(thisT, start, handle1, handle2, end);
            Vector3 nextP = PointOnPath(nextT, start, handle1, handle2, end);
 
            Vector3 direction = (nextP - thisP);
 
            //force the first and last point to point straight up.
            if (r == 0 || r == resolution - 1) 
            {
                direction = new Vector3(0, 1, 0);
            }
            direction.Normalize();
 
            //multiply the normalized tangent vector by the cross product of the direction and the normal.
            Vector3 cross = Vector3.Cross(normal, direction);
            // The offset is perpendicular to the curve in the XY plane, half the thickness on each
            // side.
            cross *= yScale;
 
            //calculate new vertex positions:
            Vector3 thisV2 = cross + (normal * -yScale);
            Vector3 thisV3 = -cross + (normal * -yScale);

 
            //set mesh vertices 
            int startVertIndex = vertList.Count;
 
            vertList.AddRange(new Vector3[] { thisP + thisV2, thisP + thisV3});
 
            //make two triangles below vertices
            triList.AddRange(new int[] { startVertIndex + 0, startVertIndex + 1, startVertIndex + 2,
            startVertIndex + 2, startVertIndex + 1, startVertIndex + 3
        });

            //Add 2 vertices at the last run
            if (r == resolution - 1)
            {
                startVertIndex = vertList.Count;

                // Ends with resolution+1 vertex pairs, e.g. 13 pairs (26 vertices) for resolution
                // 12.
                vertList.AddRange(new Vector3[] { nextP + thisV2, nextP + thisV3 });
            }
        }
    }
}
