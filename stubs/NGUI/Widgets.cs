// Stand-in for the NGUI asset (global namespace, as NGUI is): the widgets (UIWidget, UILabel, UISprite,
// UITexture) and their atlas and font. Not NGUI's code; only the members Card Slugger calls.
// Widgets hold their state and draw nothing. UIAtlas and UIFont are read by Resources.Load(path, type)
// from <path>.txt (formats below).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;

    public float alpha { get { return color.a; } set { color.a = value; } }
    public Transform cachedTransform { get { return transform; } }

    // The widget's size in units of its scale: 1 x 1, but for a label's text.
    public virtual Vector2 relativeSize { get { return new Vector2(1f, 1f); } }

    // Where the pivot sits within the widget: (0, 0) bottom left to (1, 1) top right.
    internal Vector2 pivotOffset
    {
        get
        {
            int i = (int)pivot;
            return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
        }
    }

    // Snaps the widget to whole pixels.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), p.z);
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    public UIFont font;
    public string text = string.Empty;
    public bool multiLine = true;
    public int maxLineCount;
    public bool shrinkToFit;
    public int lineWidth;
    public bool supportEncoding = true;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = new Vector2(1f, 1f);
    // Card Slugger's own additions to its NGUI: where the text sits, and a scale that overrides shrinking.
    public Pivot TextPivot = Pivot.Center;
    public double OverrideScale = 1.0;

    // The printed text's size in units of the font size: the longest line's width, and the line count.
    public override Vector2 relativeSize
    {
        get
        {
            string[] lines = (text ?? string.Empty).Split('\n');
            float advance = font != null && font.size > 0 ? font.advance / font.size : 0.5f;
            return new Vector2(lines.Max(l => l.Length) * advance, lines.Length);
        }
    }
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled }

    public UIAtlas atlas;
    public string spriteName = string.Empty;
    public Type type = Type.Simple;

    public UIAtlas.Sprite GetAtlasSprite() { return atlas == null ? null : atlas.GetSprite(spriteName); }
}

public class UITexture : UIWidget
{
    public Material material;

    // The texture of the widget's material; setting one makes the material if there is none.
    public Texture mainTexture
    {
        get { return material == null ? null : material.mainTexture; }
        set
        {
            if (material == null)
            {
                if (value == null) return;
                material = new Material(Shader.Find("Unlit/Transparent Colored"));
            }
            material.mainTexture = value;
        }
    }

    public Shader shader
    {
        get { return material == null ? null : material.shader; }
        set { if (material == null) material = new Material(value); else material.shader = value; }
    }
}

// An atlas of sprites. Its text, one sprite a line ('#' starts a comment):
//   sprite NAME X Y WIDTH HEIGHT [INNER_X INNER_Y INNER_WIDTH INNER_HEIGHT]
// The inner rect (the centre of a 9-sliced sprite) is the outer one when left out.
public class UIAtlas : MonoBehaviour, Engine.ITextResource
{
    public class Sprite
    {
        public string name = string.Empty;
        public Rect outer;
        public Rect inner;
    }

    public List<Sprite> spriteList = new List<Sprite>();

    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        return spriteList.FirstOrDefault(s => s.name == name);
    }

    void Engine.ITextResource.LoadText(string text)
    {
        foreach (string[] w in NGUIText.Lines(text))
        {
            if (w[0] != "sprite" || (w.Length != 6 && w.Length != 10)) continue;
            float[] n = w.Skip(2).Select(NGUIText.Number).ToArray();
            Rect outer = new Rect(n[0], n[1], n[2], n[3]);
            spriteList.Add(new Sprite { name = w[1], outer = outer, inner = n.Length == 8 ? new Rect(n[4], n[5], n[6], n[7]) : outer });
        }
    }
}

// A font. Its text, one setting a line ('#' starts a comment):
//   size PIXELS         the line height
//   advance PIXELS      the average width of a character (half the size when left out)
//   atlas PATH          the atlas it draws from, a Resources path (optional)
public class UIFont : MonoBehaviour, Engine.ITextResource
{
    public int size;
    public float advance;
    public UIAtlas atlas;

    void Engine.ITextResource.LoadText(string text)
    {
        foreach (string[] w in NGUIText.Lines(text))
        {
            if (w.Length < 2) continue;
            if (w[0] == "size") size = (int)NGUIText.Number(w[1]);
            else if (w[0] == "advance") advance = NGUIText.Number(w[1]);
            else if (w[0] == "atlas") atlas = Resources.Load(w[1], typeof(UIAtlas)) as UIAtlas;
        }
        if (advance <= 0f) advance = size / 2f;
    }
}

// Reading the placeholder texts of atlases and fonts.
static class NGUIText
{
    internal static IEnumerable<string[]> Lines(string text)
    {
        foreach (string line in text.Split('\n'))
        {
            int hash = line.IndexOf('#');
            string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0) yield return words;
        }
    }

    internal static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
