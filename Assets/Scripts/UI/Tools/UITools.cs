/*
 * Picks UI scale factors, art-size suffixes and atlas/font assets from the current screen size in
 * `ScreenInfo`, and offers helpers for NGUI hierarchies. The screen breakpoints are shared by all
 * the sizing methods: heights from `BigScreenMinHeight` up count as large, and the `Mid*` pair
 * marks the middle band. Asset lookups first search the atlases or fonts already loaded, matching
 * names without regard to case, and only then load from `Resources`. The hierarchy helpers set
 * layers recursively, toggle named children, find panels and clear a panel's children while
 * keeping its "background" and "header".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Domain;

public class UITools
{
    public const int BigScreenMinHeight = 959;
    public const int MidHeight = 760;
    public const int MidWidth = 440;
    public static Color ErrorColor = new Color(1f, 0.5f, 0.5f, 1f);
    /// <summary>
    /// Screens of height 760–958 and width at least 440 give 1.5, other screens under 959 give 1,
    /// and taller ones give 2; for example 800×480 gives 1.5, 800×400 gives 1, and 1000 tall gives
    /// 2.
    /// </summary>
    public static float SC(GameState gs)
    {
        if (ScreenInfo.height >= MidHeight && ScreenInfo.height < BigScreenMinHeight && ScreenInfo.width >= MidWidth)
        {
            return 1.5f;
        }

        if (ScreenInfo.height < BigScreenMinHeight)
        {
            return 1f;
        }
        return 2f;
    }
    /// <summary>
    /// Maps the suffix from `GetFileNameSuffix` to an image size letter: Mobile gives "s", Web
    /// gives "m", and Tablet gives "l".
    /// </summary>
    public static string CardImageSize(GameState gs)
    {
        string suffix = GetFileNameSuffix(gs);
        if (suffix == "Mobile")
        {
            return "s";
        }
        if (suffix == "Web")
        {
            return "m";
        }

        return "l";
    }
    /// <summary>
    /// Height decides first: 959 or more is "Tablet" whatever the width. Otherwise both sides must
    /// be at least 500 for "Web", so a 700×480 screen is "Mobile".
    /// </summary>
    public static string GetFileNameSuffix(GameState gs)
    {
        string suffix = "Mobile";


        if (ScreenInfo.height >= BigScreenMinHeight)
        {
            suffix = "Tablet";
        }
        else if (ScreenInfo.width >= 500 && ScreenInfo.height >= 500)
        {
            suffix = "Web";
        }
        else
        {
            suffix = "Mobile";
        }
        return suffix;
    }
    /// <summary>
    /// Appends "Big" on screens 959 or more tall, so "Main" becomes "MainBig" there; an empty or
    /// null name becomes an empty string.
    /// </summary>
    static string GetResizedName(GameState gs, string name)
    {
        if (string.IsNullOrEmpty(name)) return string.Empty;
        if (ScreenInfo.height < BigScreenMinHeight)
            return name;
        return name + "Big";
    }

    public static float GetScreenButtonScale(GameState gs)
    {
        if (ScreenInfo.height >= 1000)
        {
            return 2f;
        }

        if (ScreenInfo.width >= MidWidth && ScreenInfo.height >= MidHeight)
        {
            return 2f;
        }


        return 1f;
    }

    /// <summary>
    /// A button scale of 2 gives "Big", but if `SC` exceeds 1.6 (only its 2 case) the suffix is
    /// emptied again. For example, 800×480 gives scale 2 and SC 1.5, so "Big"; 1000 tall gives
    /// scale 2 and SC 2, so "".
    /// </summary>
    public static string GetButtonFileSuffix(GameState gs)
    {
        float multiple = GetScreenButtonScale(gs);
        string suffix = multiple <= 1f ? string.Empty : "Big";
        if (SC(gs) > 1.6) suffix = string.Empty;

        return suffix;
    }
    /// <summary>
    /// The name is resized first, so on large screens the lookup is for the "Big" variant.
    /// </summary>
    public static UIAtlas FindAtlas(GameState gs, string name)
    {

        name = GetResizedName(gs, name);
        if (string.IsNullOrEmpty(name)) return null;


        UnityEngine.Object[] list = Resources.FindObjectsOfTypeAll(typeof(UIAtlas));

        foreach (var l in list)
        {
            var atlas = l as UIAtlas;
            if (atlas == null) continue;
            if (atlas.name.ToLower() == name.ToLower())
            {
                return atlas;
            }
        }


        // Only reached when no loaded atlas matched; the resized name picks the TabletArt or
        // MobileArt folder.
        name = GetFullResourceName(name);
        UIAtlas ret = Resources.Load(name, typeof(UIAtlas)) as UIAtlas;
        return ret;


    }

    /// <summary>
    /// Any name containing "Big" anywhere is treated as tablet art; an empty or null name is
    /// returned unchanged.
    /// </summary>
    public static string GetFullResourceName(string txt)
    {
        if (string.IsNullOrEmpty(txt)) return txt;
        if (txt.IndexOf("Big") >= 0) return "TabletArt/" + txt;
        return "MobileArt/" + txt;
    }

    /// <summary>
    /// Recurses depth-first, so every descendant gets the same layer as the root.
    /// </summary>
    public static void SetLayerAllChildren(GameObject go, string layer)
    {
        if (go == null) return;
        go.layer = LayerMask.NameToLayer(layer);
        foreach (Transform child in go.transform)
        {
            SetLayerAllChildren(child.gameObject, layer);
        }
    }
    public static UIFont FindFont(GameState gs, string name)
    {
        name = GetResizedName(gs, name);
        if (string.IsNullOrEmpty(name)) return null;


        UnityEngine.Object[] list = Resources.FindObjectsOfTypeAll(typeof(UIFont));

        foreach (var l in list)
        {
            var font = l as UIFont;
            if (font == null) continue;
            if (font.name.ToLower() == name.ToLower())
            {
                return font;
            }
        }
        // Unlike `FindAtlas`, the fallback always loads from MobileArt, even for a "Big" name.
        UnityEngine.Object obj = Resources.Load("MobileArt/" + name, typeof(UIFont));
        return obj as UIFont;

    }

    /// <summary>
    /// Keeps only objects whose GameObject has no hide flags set.
    /// </summary>
    public static List<T> FindInScene<T>() where T : Component
    {
        var tmp = Resources.FindObjectsOfTypeAll(typeof(T)) as T[];
        List<T> ret = new List<T>();
        foreach (T t in tmp)
        {
            if (t.gameObject.hideFlags == 0) ret.Add(t);
        }
        return ret;
    }

    public static void SetActive(string parentName, string name, bool val)
    {
        if (string.IsNullOrEmpty(parentName))
            return;
        GameObject parent = GameObject.Find(parentName);
        if (parent == null)
            return;
        // `parentName` is resolved with `GameObject.Find`, so it must name an active object; a
        // missing parent or child is silently ignored.
        SetActive(parent, name, val);
    }
    public static void SetActive(GameObject parent, string name, bool val)
    {
        if (parent == null || string.IsNullOrEmpty(name))
            return;
        GameObject who = parent.FindChild(name);
        if (who == null) return;
        NGUITools.SetActive(who, val);
    }


    /// <summary>
    /// A few items need to stay around or the panel wont clear correctly
    ///  the background and header are created at load
    /// </summary>
    public static bool IsClearName(string name)
    {
        if (string.IsNullOrEmpty(name))
            return true;
        if (name.ToLower() == "background" || name.ToLower() == "header" )
            return false;
        return true;
    }
    /// <summary>
    /// Expects four space-separated numbers in 0..1, parsed with invariant culture, for example "1
    /// 0.5 0 1". Fewer parts, an unparsable part or a value outside the range gives white; parts
    /// after the fourth are ignored.
    /// </summary>
    public static Color CreateColorFromRGBAString(string color)
    {

        if (string.IsNullOrEmpty(color))
            return Color.white;

        string[] vals = color.Split(' ');
        if (vals == null || vals.Length < 4)
            return Color.white;
        float[] cs = new float[4];
        for (int i = 0;i < 4; i++)
        {
            cs[i] = -1f;
            if (!float.TryParse(vals[i], NumberStyles.Float, CultureInfo.InvariantCulture, out cs[i]))
                return Color.white;
            if (cs[i] < 0f || cs[i] > 1f)
                return Color.white;

        }

        return new Color() { r = cs[0], g = cs[1], b = cs[2], a = cs[3] };


    }

    /// <summary>
    /// Looks up "UIRoot" followed by `name`, then returns the first `UIPanel` found on it or its
    /// children.
    /// </summary>
    public static GameObject GetPanel(string name)
    {
        return UITools.GetPanel(GameObject.Find("UIRoot" + name));
    }

    public static GameObject GetPanel(GameObject go)
    {

        if (go == null)
            return null;


        var up = go.GetComponentInChildren<UIPanel>();

        if (up == null)
            return null;

        return up.transform.gameObject;
    }
    /// <summary>
    /// Acts only where `go` carries a `UIPanel`, then recurses into every remaining child, panel or
    /// not.
    /// </summary>
    public static void ClearAllChildren(GameObject go)
    {
        if (go == null)
            return;
        bool iscorrect = false;
        UIPanel pan = go.GetComponent<UIPanel>();
        if (pan != null) iscorrect = true;
        if (iscorrect)
        {
            // These components sit on `go` itself and share its transform, so unparenting them
            // detaches `go` unless its name is background or header.
            var comps = go.GetComponents(typeof(UIWidget));

            if (comps != null)
            {
                for (int i = 0; i < comps.Length; i++)
                {
                    var w = comps[i] as UIWidget;
                    if (w == null)
                        continue;
                    if (UITools.IsClearName(w.name))
                        w.transform.parent = null;
                }
            }
        }
        if (iscorrect)
        {
            // Children are collected first because detaching while indexing would shift `GetChild`
            // indices.
            var removelist = new List<GameObject>();
            for (int i = 0; i < go.transform.childCount; i++)
            {
                bool canremove = true;
                GameObject g = go.transform.GetChild(i).gameObject;
                if (!IsClearName(g.name))
                { canremove = false; }

                if (canremove)
                {
                    var w = g.GetComponent<UIWidget>();
                    if (w != null)
                    {
                        if (!IsClearName(w.name))
                        {

                            canremove = false;
                        }
                    }
                }
                if (canremove)
                {


                    removelist.Add(g);
                }
            }

            foreach (var gg in removelist)
            {
                // Detaching before the deferred `Destroy` drops the child from `childCount` at
                // once, so the recursion below skips it.
                gg.transform.parent = null;
                UnityEngine.Object.Destroy(gg);
            }
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject g = go.transform.GetChild(i).gameObject;

            UITools.ClearAllChildren(g);
        }

    }
    /// <summary>
    /// The new child gets an identity local transform and the widget's layer; a null or empty name
    /// becomes "NewChild".
    /// </summary>
    public static GameObject AddChildToComponent(MonoBehaviour widget, string name = "NewChild")
    {
        if (widget == null || widget.gameObject == null)
            return null;

        if (string.IsNullOrEmpty(name)) name = "NewChild";
        GameObject go = new GameObject();
        go.name = "GameObject";
        go.transform.parent = widget.transform;
        go.name = name;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.layer = widget.gameObject.layer;
        return go;
    }
}
