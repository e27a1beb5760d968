/*
 * Evaluates a cubic Bézier curve by nested linear interpolation: t = 0 returns p1, t = 1 returns
 * p4, and p2, p3 bend the curve.
 */
using UnityEngine;

public static class BezierTool  {

    public static Vector3 CalculateBezier(Vector3 p1,Vector3 p2,Vector3 p3,Vector3 p4,float t)
    {
        Vector3 v1 = Vector3.Lerp(p1, p2, t);
        Vector3 v2 = Vector3.Lerp(p2, p3, t);
        Vector3 v3 = Vector3.Lerp(p3, p4, t);

        Vector3 v4 = Vector3.Lerp(v1, v2, t);
        Vector3 v5 = Vector3.Lerp(v2, v3, t);

        return Vector3.Lerp(v4, v5, t);
    }
}
