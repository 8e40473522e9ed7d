// Stand-in for the NGUI asset (global namespace, as NGUI is): the tweens (UITweener, TweenAlpha,
// TweenPosition, TweenColor, TweenScale) and UpdateManager. Not NGUI's code; only the members Card
// Slugger calls. A tween moves its value from `from` to `to` over `duration` seconds of game time in its
// Update, then disables itself and calls onFinished.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public float duration = 1f;
    public OnFinished onFinished;
    float mElapsed;

    void Update()
    {
        mElapsed += Time.deltaTime;
        float f = duration > 0f ? mElapsed / duration : 1f;
        if (f < 0.9999f)
        {
            Sample(Ease(f));
            return;
        }
        Sample(1f);
        enabled = false;
        if (onFinished != null) onFinished(this);
    }

    float Ease(float f)
    {
        const float halfPi = Mathf.Deg2Rad * 90f;
        switch (method)
        {
            case Method.EaseIn: return 1f - (float)System.Math.Cos(f * halfPi);
            case Method.EaseOut: return (float)System.Math.Sin(f * halfPi);
            case Method.EaseInOut: return (1f - (float)System.Math.Cos(f * 2f * halfPi)) / 2f;
            default: return f;
        }
    }

    // Sets the tweened value at the eased factor (0 at `from`, 1 at `to`).
    protected abstract void Sample(float factor);

    // The tween of that type on the object (added if missing), started over for that duration.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.mElapsed = 0f;
        tween.onFinished = null;
        tween.enabled = true;
        return tween;
    }
}

// The alpha of the widget on its object, or else of the panels under it (a whole screen).
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void Sample(float f)
    {
        float a = from + (to - from) * f;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = a;
            return;
        }
        foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true)) panel.alpha = a;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
}

// The colour of the widget on its object.
public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void Sample(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = Color.Lerp(from, to, f);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = Begin<TweenColor>(go, duration);
        UIWidget widget = go.GetComponent<UIWidget>();
        tween.from = widget != null ? widget.color : color;
        tween.to = color;
        return tween;
    }
}

public static class UpdateManager
{
    // Destroys the object after that many seconds.
    public static void AddDestroy(Object obj, float delay) { Object.Destroy(obj, delay); }
}
