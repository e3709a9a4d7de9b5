/*
 * Builds quadratic Bézier paths. GetUpControlPoint derives a control point from two points, and
 * GetBeizerList samples the curve through it into an array.
 */
using UnityEngine;

public class BezierUtils
{
    /*
     * 求二阶贝塞尔的坐标点
     */
    static Vector3 CalculateQuadraticBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        // Evaluates (1-t)²p0 + 2t(1-t)p1 + t²p2, so t = 0 gives p0 and t = 1 gives p2.
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;

        Vector3 p = uu * p0;//(1-t)^2 * a
        p += 2 * u * t * p1;//2*t*(1-t)*p1
        p += tt * p2;//t^2 * b
        return p;
    }

    /*
     * @functionName：求贝塞尔曲线点集合
     * @startPoint：起点
     * @controlPoint：控制点
     * @endPoint：终点
     * @segmentNum：生成多少个点
     */
    public static Vector3[] GetBeizerList(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint
        , int segmentNum)
    {
        Vector3[] path = new Vector3[segmentNum];

        // t runs from 1/segmentNum up to 1, so the start point is left out and the end point is
        // the last entry. For example, segmentNum 4 gives t = 0.25, 0.5, 0.75, 1.
        for (int i = 1; i <= segmentNum; i += 1)
        {
            float t = i / (float)segmentNum;
            Vector3 pixel = CalculateQuadraticBezierPoint(t, startPoint, controlPoint, endPoint);
            path[i - 1] = pixel;
        }

        return path;
    }

    /*
     * @functionName：得到控制点（一阶段）
     * @startPoint：起点
     * @endPoint：终点
     */
    public static Vector3 GetUpControlPoint(Vector2 startPoint, Vector2 endPoint)
    {
        // x holds the vertical gap scaled by 0.4 and y the horizontal gap scaled by 0.7. For start
        // (0,0) and end (10,5), the control point is (-7, 2, 0).
        float x = endPoint.y - startPoint.y;
        float y = endPoint.x - startPoint.x;
        x *= 0.4f;
        y *= 0.7f;
        Vector3 controlPoint = new Vector3(startPoint.x - y, startPoint.y + x, 0.0f);
        return controlPoint;
    }
}
