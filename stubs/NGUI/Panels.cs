// Stand-in for the NGUI asset (global namespace, as NGUI is): the containers of widgets (UIRoot, UICamera,
// UIAnchor, UIPanel, UIDrawCall) and the draggable (scrolling) panel. Not NGUI's code; only the members
// Card Slugger calls. Nothing is drawn and no pointer exists here: the player sends OnClick itself.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }
    public Scaling scalingStyle = Scaling.PixelPerfect;
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static GameObject selectedObject;
    public bool allowMultiTouch;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    // The UI camera that draws that layer.
    public static UICamera FindCameraForLayer(int layer)
    {
        foreach (UICamera c in Object.FindObjectsOfType(typeof(UICamera)))
        {
            Camera cam = c.cachedCamera;
            if (cam != null && (cam.cullingMask & (1 << layer)) != 0) return c;
        }
        return null;
    }
}

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
    public bool depthPass;
    public bool widgetsAreStatic;
    public float alpha = 1f;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 clipRange;
    public Vector2 clipSoftness = new Vector2(40f, 40f);

    // Nothing is drawn, so there is nothing to rebuild.
    public void Refresh() { }

    // The panel on the object or its nearest parent; one is added to the object if asked and none is found.
    public static UIPanel Find(Transform trans, bool createIfMissing)
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            UIPanel p = t.GetComponent<UIPanel>();
            if (p != null) return p;
        }
        return createIfMissing && trans != null ? trans.gameObject.AddComponent<UIPanel>() : null;
    }
}

// Scrolls its panel's contents: Scroll(delta) moves them by delta times the clipped area along the scale's
// axes, and moves the clip the other way, so the clip stays where it is on the screen.
public class UIDraggablePanel : MonoBehaviour
{
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public Vector3 scale = new Vector3(1f, 0f, 0f);
    public float scrollWheelFactor;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    Vector3 mStart;
    bool mMoved;

    public void Scroll(float delta)
    {
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null) return;
        if (!mMoved) { mStart = transform.localPosition; mMoved = true; }
        Vector3 move = new Vector3(scale.x * delta * panel.clipRange.z, scale.y * delta * panel.clipRange.w, 0f);
        transform.localPosition = transform.localPosition + move;
        panel.clipRange = new Vector4(panel.clipRange.x - move.x, panel.clipRange.y - move.y, panel.clipRange.z, panel.clipRange.w);
    }

    // Back to where the contents started.
    public void ResetPosition()
    {
        UIPanel panel = GetComponent<UIPanel>();
        if (!mMoved || panel == null) return;
        Vector3 back = mStart - transform.localPosition;
        transform.localPosition = mStart;
        panel.clipRange = new Vector4(panel.clipRange.x - back.x, panel.clipRange.y - back.y, panel.clipRange.z, panel.clipRange.w);
    }

    // Presses and drags come from a pointer, and there is none here.
    public void Press(bool pressed) { }
    public void Drag(bool dragging) { }
}

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
}
