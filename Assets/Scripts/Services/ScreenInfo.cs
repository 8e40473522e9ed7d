using UnityEngine;

/// <summary>
/// The size of the screen in pixels.
/// </summary>
public class ScreenInfo
{
    /// <summary>
    /// Read on every access, so values follow a resize or rotation.
    /// </summary>
    public static int width
    {
        get { return Screen.width; }
    }

    public static int height
    {
        get { return Screen.height; }
    }
}
