using UnityEngine;

public class AnimUtils
{
    /// <summary>
    /// The Animator on the object named childName within the active object objectName (under parentName where one is given).
    /// </summary>
    public static Animator GetAnimator(string objectName, string childName, string parentName = "")
    {
        // A missing object at either step yields null rather than throwing, since FindChild and
        // GetComponentNamed both accept null;
        GameObject go = string.IsNullOrEmpty(parentName) ? GameObject.Find(objectName) : GameObject.Find(parentName).FindChild(objectName);
        return go.GetComponentNamed<Animator>(childName);
    }
}
