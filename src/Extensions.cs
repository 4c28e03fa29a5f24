using UnityEngine;

/// <summary>
/// Extension methods used by the game.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Copy of the vector with x replaced.
    /// </summary>
    public static Vector3 NewX(this Vector3 vector, float x)
    {
        vector.x = x;
        return vector;
    }
    /// <summary>
    /// Copy of the vector with y replaced.
    /// </summary>
    public static Vector3 NewY(this Vector3 vector, float y)
    {
        vector.y = y;
        return vector;
    }
    /// <summary>
    /// Copy of the vector with z replaced.
    /// </summary>
    public static Vector3 NewZ(this Vector3 vector, float z)
    {
        vector.z = z;
        return vector;
    }
    /// <summary>
    /// Copy of the vector with x replaced.
    /// </summary>
    public static Vector2 NewX(this Vector2 vector, float x)
    {
        vector.x = x;
        return vector;
    }
    /// <summary>
    /// Copy of the color with alpha replaced.
    /// </summary>
    public static Color NewA(this Color color, float a)
    {
        color.a = a;
        return color;
    }
    /// <summary>
    /// The component of the first direct child whose game object is inactive and has one.
    /// </summary>
    /// <returns>The component, or null.</returns>
    public static T FindFirstInactiveChild<T>(this Transform parent) where T : Component
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!child.gameObject.activeSelf && child.GetComponent<T>() != null)
            {
                return child.GetComponent<T>();
            }
        }
        return null;
    }
}
