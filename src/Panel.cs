using System;
using UnityEngine;

/// <summary>
/// Panels under the canvas and the back key.
/// </summary>
public static class Panel
{
    /// <summary>
    /// Show the panel of that name under Canvas.
    /// </summary>
    /// <param name="name">Panel name.</param>
    public static void Open(string name)
    {
        GameObject.Find("Canvas").transform.Find(name).gameObject.SetActive(true);
    }
    /// <summary>
    /// Call back when the back key was pressed this frame.
    /// </summary>
    /// <param name="onBack">What the back key does.</param>
    public static void CheckBackButton(Action onBack)
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            onBack();
        }
    }
}
