using Domain;
using UnityEngine;

public class ObjScreenUtils
{
    /// <summary>
    /// Scales the object to the given width and height.
    /// </summary>
    public static void SetApparentSize(GameState gs, GameObject go, float width, float height)
    {
        if (go == null) return;
        // Only the x and y scale change; z is kept;
        go.transform.localScale = new Vector3(width, height, go.transform.localScale.z);
    }
}
