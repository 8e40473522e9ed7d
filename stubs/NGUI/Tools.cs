// Stand-in for the NGUI asset (global namespace, as NGUI is): NGUITools, NGUIMath and Localization.
// Not NGUI's code; only the members Card Slugger calls.
using System.Linq;
using UnityEngine;

public static class NGUITools
{
    // A new object under the parent, at its origin, on its layer.
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // A new child named after the component type, with that component.
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    // A new child widget drawn above the widgets already under the parent.
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        T widget = AddChild<T>(go);
        widget.depth = depth;
        return widget;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UIAtlas.Sprite sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
        UISprite widget = AddWidget<UISprite>(go);
        widget.type = (sprite == null || sprite.inner == sprite.outer) ? UISprite.Type.Simple : UISprite.Type.Sliced;
        widget.atlas = atlas;
        widget.spriteName = spriteName;
        return widget;
    }

    // One more than the highest depth of the widgets under the object (inactive ones included).
    public static int CalculateNextDepth(GameObject go)
    {
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        return widgets.Length == 0 ? 0 : widgets.Max(w => w.depth) + 1;
    }

    // A box collider around the widgets of the object, made or resized.
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
        return box;
    }

    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    // Plays nothing audible: an AudioSource beside the AudioListener takes the clip and plays.
    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
        if (clip == null || listener == null) return null;
        AudioSource source = listener.GetComponent<AudioSource>();
        if (source == null) source = listener.gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.Play();
        return source;
    }
}

public static class NGUIMath
{
    // The box around the active widgets under child, relative to root. A widget's size is its scale, placed by its pivot.
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
        bool first = true;
        Bounds b = new Bounds();
        foreach (UIWidget w in widgets)
        {
            Vector3 size = w.transform.localScale;
            Vector2 pv = w.pivotOffset;
            Vector3 min = w.transform.position - root.position - new Vector3(pv.x * size.x, pv.y * size.y, 0f);
            if (first) b = new Bounds(min, Vector3.zero);
            first = false;
            b.Encapsulate(min);
            b.Encapsulate(min + new Vector3(size.x, size.y, 0f));
        }
        return b;
    }
}

// No language files are loaded here: a key is its own text.
public class Localization : MonoBehaviour
{
    public static Localization instance { get { return Object.FindObjectOfType(typeof(Localization)) as Localization; } }

    public string Get(string key) { return key; }

    public static string Localize(string key)
    {
        Localization loc = instance;
        return loc != null ? loc.Get(key) : key;
    }
}
