/*
 * Fades through a coroutine started on ClientGameState. The alpha is moved each frame on the
 * object's renderer material. The callback fires once in every case, whether the fade runs or
 * cannot start.
 */
using System.Collections;
using Domain;
using UnityEngine;

/// <summary>
/// Fades an object's renderer over time on the client's coroutines, then hands the object to the callback.
/// </summary>
public class RenderUtils
{
    public static void FadeIn(GameObject go, float time, ObjectDelegate callback)
    {
        Fade(go, 0f, 1f, time, callback);
    }

    public static void FadeOut(GameObject go, float time, ObjectDelegate callback)
    {
        Fade(go, 1f, 0f, time, callback);
    }

    private static void Fade(GameObject go, float from, float to, float time, ObjectDelegate callback)
    {
        ClientGameState gs = BaseBehaviour.gs as ClientGameState;
        // With no object, no client state, or no coroutine started, the callback runs at once, so
        // the caller is never left waiting.
        if (go == null || gs == null || gs.StartCoroutine(DoFade(go, from, to, time, callback)) == null)
        {
            if (callback != null) callback(go);
        }
    }

    private static IEnumerator DoFade(GameObject go, float from, float to, float time, ObjectDelegate callback)
    {
        // Alpha follows used/time. Fading in over 0.5s, at 0.25s the alpha is 0.5. If time is 0 or
        // less, the loop is skipped.
        for (float used = 0f; used < time && go != null; used += Time.deltaTime)
        {
            SetAlpha(go, Mathf.Lerp(from, to, used / time));
            yield return null;
        }
        // The last frame's lerp stops short of the target, so the end alpha is set exactly. A
        // destroyed object ends the loop early, and the callback still runs.
        SetAlpha(go, to);
        if (callback != null) callback(go);
    }

    private static void SetAlpha(GameObject go, float alpha)
    {
        if (go == null || go.renderer == null || go.renderer.material == null) return;
        Color c = go.renderer.material.color;
        go.renderer.material.color = new Color(c.r, c.g, c.b, alpha);
    }
}
