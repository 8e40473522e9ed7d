using System.Collections.Generic;
using Domain;
using Domain.CardGame;
using UnityEngine;

public static class GameObjectUtils
{
    /// <summary>
    /// The first T on the descendant (or the object itself) of that name, or under go where the name is empty;
    /// inactive objects included.
    /// </summary>
    public static T GetComponentNamed<T>(this GameObject go, string name) where T : Component
    {
        if (go == null) return null;
        // With an empty name the search starts at go itself;
        if (!string.IsNullOrEmpty(name)) go = FindChild(go, name);
        if (go == null) return null;

        // Inactive objects are included, and the object's own component comes before those of its
        // descendants;
        T[] found = go.GetComponentsInChildren<T>(true);
        if (found == null || found.Length < 1) return null;
        return found[0];
    }

    /// <summary>
    /// The object itself or the first descendant of that name, active or not.
    /// </summary>
    public static GameObject FindChild(this GameObject go, string name)
    {
        if (go == null || string.IsNullOrEmpty(name)) return null;
        // The search is depth-first. With duplicate names, the first match in child order wins,
        // even if a shallower match exists in a later branch;
        if (go.name == name) return go;

        foreach (Transform child in go.transform)
        {
            GameObject found = FindChild(child.gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    public static IList<T> GetComponents<T>(GameObject go) where T : Component
    {
        if (go == null) return new List<T>();
        return new List<T>(go.GetComponentsInChildren<T>(true));
    }

    public static GameObject GetRoot(GameObject go)
    {
        if (go == null) return null;
        return go.transform.root.gameObject;
    }

    public static void DestroyAllChildren(GameObject go)
    {
        if (go == null) return;

        List<GameObject> children = new List<GameObject>();
        // Children are copied out first because detaching changes the child list being enumerated.
        // Detaching also removes them from the parent at once, since Destroy waits until the end
        // of the frame;
        foreach (Transform child in go.transform) children.Add(child.gameObject);
        foreach (GameObject child in children)
        {
            child.transform.parent = null;
            Object.Destroy(child);
        }
    }

    public static float GetCardMaskAlpha(GameState gs)
    {
        CardGameData data = gs == null ? null : gs.data as CardGameData;
        // With no CardGameData, a fresh instance's default value is used;
        if (data == null) return new CardGameData().CardMaskAlpha;
        return data.CardMaskAlpha;
    }
}
