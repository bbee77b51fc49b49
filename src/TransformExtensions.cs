/*
 * Extension methods on Transform that replace one or two components of a local position, a world
 * position or a local scale and keep the rest. Each one rebuilds the whole Vector3 because the
 * property returns a copy, so setting a field on that copy alone would leave the Transform
 * unchanged.
 */
using UnityEngine;

/// <summary>
/// Shorthands that change one or two components of a position or scale and keep the others.
/// </summary>
public static class TransformExtensions
{
    public static void SetLocalPositionY(this Transform t, float y)
    {
        Vector3 p = t.localPosition;
        t.localPosition = new Vector3(p.x, y, p.z);
    }

    public static void SetLocalPositionZ(this Transform t, float z)
    {
        Vector3 p = t.localPosition;
        t.localPosition = new Vector3(p.x, p.y, z);
    }

    public static void SetLocalPosition(this Transform t, float x, float y)
    {
        // Keeps the current z, so a 2D move leaves the depth alone.
        t.localPosition = new Vector3(x, y, t.localPosition.z);
    }

    public static void SetLocalScaleX(this Transform t, float x)
    {
        Vector3 s = t.localScale;
        t.localScale = new Vector3(x, s.y, s.z);
    }

    public static void SetLocalScale(this Transform t, float x, float y, float z)
    {
        t.localScale = new Vector3(x, y, z);
    }

    public static void SetPositionX(this Transform t, float x)
    {
        Vector3 p = t.position;
        t.position = new Vector3(x, p.y, p.z);
    }

    public static void SetPosition(this Transform t, float x, float y)
    {
        t.position = new Vector3(x, y, t.position.z);
    }
}
