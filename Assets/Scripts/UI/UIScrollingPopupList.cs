/*
 * Drives a dropdown whose items show in a scrolling panel built by `UIFactory` under this object's
 * parent. On click the list is built: one label per item, a highlight sprite, colliders and
 * pointer listeners. Presses, drags and scrolls on items are forwarded to the `UIDraggablePanel`
 * under `parentObject`. A release within 5 pixels of the press selects the item and closes the
 * list. The `selection` setter pushes each change to the label, the delegate and `eventReceiver`.
 * `OnSelect(false)` closes the list only while `canCloseNow` is true, so every deliberate close
 * sets the flag, calls it and clears it again.
 */
using System.Collections.Generic;
using Domain;
using Services;
using UnityEngine;

//
// This code is based on NGUI's UIPopupList
// enhanced to scroll through many items at once
//
public class UIScrollingPopupList : BaseBehaviour
{
    /// <summary>
    /// Receives the newly selected item string.
    /// </summary>
    public delegate void OnSelectionChange (string item);

    /// <summary>
    /// Gate read by `OnSelect`; while false, an `OnSelect(false)` call leaves the list open.
    /// </summary>
    public bool canCloseNow = false;

    // Maximum items shown at once
    public int MaxItemsShown = 6;

    // constant font setting
    public float fontSize = 20f;

    /// <summary>
    /// Width of the dropdown rectangle; half of it is used as the panel's x offset in `OnClick`.
    /// </summary>
    public int popupwidth = 100;

    /// <summary>
    /// `Auto` opens above when the trigger sits in the lower half of the viewport.
    /// </summary>
    public enum Position
    {
        Auto,
        Above,
        Below,
    }

    // Constants
    const float animSpeed = 0.15f;

    // Currently selected item
    [HideInInspector][SerializeField] string mSelectedItem;
    /// <summary>
    /// Found on first open and then kept for later opens.
    /// </summary>
    UIPanel mPanel;
    /// <summary>
    /// Root of the open dropdown; `isOpen` is true while this is non-null.
    /// </summary>
    GameObject mChild;
    /// <summary>
    /// The "ScrollPanel" child under `parentObject` that holds labels and highlight; destroyed
    /// directly on a non-animated close.
    /// </summary>
    GameObject mScrollPanel;
    // Sprite used to highlight the item under the cursor
    UISprite mHighlight;
    /// <summary>
    /// Last label highlighted; `OnKey` uses it to find the current index.
    /// </summary>
    UILabel mHighlightedLabel;
    float mBgBorder = 0f;

    /// <summary>
    /// True only inside `Start`; it stops the label text and delegate updates there but not the
    /// `SendMessage` call.
    /// </summary>
    bool setupSelection = false;

    /// <summary>
    /// Every item gets a label; `MaxItemsShown` only limits the visible height.
    /// </summary>
    public List<string> items = new List<string>();
    public Vector2 padding = new Vector3(4f, 4f);
    public float textScale = 1f;
    public Color textColor = Color.white;
    public Color backgroundColor = Color.white;
    public Color highlightColor = new Color(152f / 255f, 1f, 0.2f, 1f);
    public bool isAnimated = true;
    /// <summary>
    /// Message name sent to `eventReceiver` on each change.
    /// </summary>
    public string functionName = "OnSelectionChange";
    /// <summary>
    /// Labels in item order, for keyboard navigation; cleared on both open and close.
    /// </summary>
    List<UILabel> mLabelList = new List<UILabel>();

    /// <summary>
    /// Set only while the `selection` setter notifies, so receivers can tell which list fired.
    /// </summary>
    public static UIScrollingPopupList current;

    public UIAtlas atlas;
    /// <summary>
    /// Container searched for "ScrollPanel", "PopupLabel" and the draggable panel; it is renamed
    /// "ParentObject" on open.
    /// </summary>
    public GameObject parentObject;
    public UIFont font;
    public UILabel textLabel;
    public string backgroundSprite;
    public string highlightSprite;
    public Position position = Position.Auto;
    public bool isLocalized = false;
    public GameObject eventReceiver = null;
    public OnSelectionChange onSelectionChange;

    /// <summary>
    /// Touch position at press, compared on release to tell a tap from a drag.
    /// </summary>
    Vector2 startPressPos = Vector2.zero;

    // Is the dropdown list open?
    public bool isOpen { get { return mChild != null; } }

    // Currently selected item
    public string selection
    {
        get { return mSelectedItem; }
        // Acts only on a real change. The value is stored before any notification, and `current`
        // is cleared afterwards. `SendMessage` is skipped outside play mode.
        set
        {
            if (mSelectedItem != value)
            {
                mSelectedItem = value;

                if (textLabel != null && !setupSelection)
                    textLabel.text = isLocalized ? Localization.Localize(value) : value;

                current = this;

                if (onSelectionChange != null && !setupSelection) onSelectionChange(mSelectedItem);

                if (eventReceiver != null && !string.IsNullOrEmpty(functionName) && Application.isPlaying)
                    eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);

                current = null;
            }
        }
    }

    /// <summary>
    /// Reads true when no enabled `UIButtonKeys` is present; setting it true disables that
    /// component, so arrow keys reach `OnKey` instead.
    /// </summary>
    bool handleEvents
    {
        get
        {
            var keys = GetComponent<UIButtonKeys>();
            return (keys == null || !keys.enabled);
        }
        set
        {
            var keys = GetComponent<UIButtonKeys>();
            if (keys != null) keys.enabled = !value;
        }
    }

    // Auto-select the first item
    void Start()
    {
        setupSelection = true;

        if (string.IsNullOrEmpty(mSelectedItem))
        {
            if (items.Count > 0) selection = items[0];
        }
        else
        {
            // The stored value is nulled so the setter sees a change and notifies `eventReceiver`
            // of the serialized selection.
            string s = mSelectedItem;
            mSelectedItem = null;
            selection = s;
        }

        setupSelection = false;
    }

    // Localize the label based on language
    void OnLocalize(Localization loc)
    {
        if (isLocalized && textLabel != null)
            textLabel.text = loc.Get(mSelectedItem);
    }

    // Highlight the specified label
    void Highlight(UILabel lbl, bool instant)
    {
        // Skips labels whose position tween is still running, such as during the open animation.
        // The sprite's inner-minus-outer border shifts the highlight so its frame surrounds the
        // label: an inner xMin of 10 and outer of 4 move it 6 to the left.
        if (mHighlight != null)
        {
            var position = lbl.GetComponent<TweenPosition>();
            if (position != null && position.enabled) return;
            mHighlightedLabel = lbl;
            var atlasSprite = mHighlight.GetAtlasSprite();
            if (atlasSprite == null) return;
            float offsetx = atlasSprite.inner.xMin - atlasSprite.outer.xMin;
            float offsety = atlasSprite.inner.yMin - atlasSprite.outer.yMin;
            var pos = lbl.cachedTransform.localPosition + new Vector3(-offsetx, offsety - 7, 0f);

            if (instant || !isAnimated)
            {
                mHighlight.cachedTransform.localPosition = pos;
            }
            else
            {
                TweenPosition p = TweenPosition.Begin(mHighlight.gameObject, 0.1f, pos);
                p.method = UITweener.Method.EaseOut;
            }
        }
    }

    // Highlight the item under the cursor
    void OnItemHover(GameObject go, bool isOver)
    {
        // Only entering an item moves the highlight; leaving does nothing.
        if (isOver)
        {
            var lbl = go.GetComponent<UILabel>();
            Highlight(lbl, false);
        }
    }

    // Select the specified label
    void Select(UILabel lbl, bool instant)
    {
        Highlight(lbl, instant);
        var listener = lbl.gameObject.GetComponent<UIEventListener>();
        // The raw item string comes from the listener parameter set in `OnClick`, not from the
        // label text, which may be localized.
        selection = listener.parameter as string;
        if (parentObject != null)
        {
            UILabel popupLabel = parentObject.GetComponentNamed<UILabel>("PopupLabel");
            if (popupLabel != null)
            {
                popupLabel.text = selection;
            }
        }

        // Click sounds come from `UIButtonSound` components on this object with an OnClick
        // trigger.
        var sounds = GetComponents<UIButtonSound>();
        for (int i = 0; i < sounds.Length; ++i)
        {
            var si = sounds[i];
            if (si.trigger == UIButtonSound.Trigger.OnClick)
            {
                NGUITools.PlaySound(si.audioClip, si.volume);
            }
        }
    }

    // Scroll list
    void OnItemScroll(GameObject go, float delta)
    {
        if (parentObject != null)
        {
            var panel = parentObject.GetComponentInChildren<UIDraggablePanel>();
            if (panel != null)
            {
                panel.Scroll(delta);

            }
        }
    }

    // Highlight when pressed
    void OnItemPress(GameObject go, bool isPressed)
    {
        // Both press edges are forwarded to the draggable panel so dragging works through the item
        // colliders.
        if (isPressed)
        {
            startPressPos = UICamera.currentTouch.pos;
            if (parentObject != null)
            {
                var panel = parentObject.GetComponentInChildren<UIDraggablePanel>();
                if (panel != null)
                {
                    panel.Press(isPressed);
                }
            }
        }
        else
        {
            if (parentObject != null)
            {
                var panel = parentObject.GetComponentInChildren<UIDraggablePanel>();
                if (panel != null)
                {
                    panel.Press(isPressed);
                }
            }
            var endPressPos = UICamera.currentTouch.pos;
            // A tap is movement under 5 pixels: a press at (100,200) released at (103,203) moves
            // about 4.2 and selects, while (103,204) moves exactly 5 and does not.
            if ((endPressPos - startPressPos).magnitude < 5f) 
            {
                canCloseNow = true;
                Select(go.GetComponent<UILabel>(), true);

                OnSelect(false);
                canCloseNow = false;
            }
        }
    }

    // Forward drags to the draggable panel
    public void OnItemDrag(GameObject go, Vector2 vec)
    {
        if (parentObject != null)
        {
            var panel = parentObject.GetComponentInChildren<UIDraggablePanel>();
            if (panel != null)
            {
                panel.Drag(false);
            }
        }
    }

    // Navigate the list with keyboard arrows, and close with escape
    void OnKey(KeyCode key)
    {
        if (enabled && NGUITools.GetActive(gameObject) && handleEvents)
        {
            // The index is -1 when nothing is highlighted, so Up does nothing and Down selects the
            // first item.
            int index = mLabelList.IndexOf(mHighlightedLabel);

            if (key == KeyCode.UpArrow)
            {
                if (index > 0) Select(mLabelList[--index], false);
            }
            else if (key == KeyCode.DownArrow)
            {
                if (index + 1 < mLabelList.Count) Select(mLabelList[++index], false);
            }
            else if (key == KeyCode.Escape)
                OnSelect(false);
        }
    }

    // Remove all children
    void OnSelect(bool isSelected)
    {
        // Clearing the list and restoring `UIButtonKeys` come before teardown, so keys stop
        // reaching `OnKey`.
        if (canCloseNow && !isSelected && mChild != null)
        {
            mLabelList.Clear();
            handleEvents = false;


            if (isAnimated)
            {
                // Widgets fade to transparent over `animSpeed`. Colliders are disabled so the
                // fading items take no clicks, and `UpdateManager` destroys `mChild` after the
                // fade.
                var widgets = mChild.GetComponentsInChildren<UIWidget>();

                 for (int i = 0, imax = widgets.Length; i < imax; ++i)
                {
                    var w = widgets[i];
                    Color c = w.color;
                    c.a = 0f;
                    TweenColor.Begin(w.gameObject, animSpeed, c).method = UITweener.Method.EaseOut;

                }
            

                var cols = mChild.GetComponentsInChildren<Collider>();
                for (int i = 0, imax = cols.Length; i < imax; ++i)
                {
                    cols[i].enabled = false;
                }
                UpdateManager.AddDestroy(mChild, animSpeed);
            }
            else
            {
                // Destroy the panel
                GameObject bg = mChild.FindChild("ScrollBG");
                if (bg != null)
                {
                    Destroy(bg);
                }
                if (mScrollPanel != null)
                {
                    Destroy(mScrollPanel);
                }
            }
            // References are cleared at once, so `isOpen` turns false even while the fade is still
            // running.
            mHighlight = null;
            mChild = null;
            mScrollPanel = null;
        }
    }

    // Animate the opacity of the label list
    void AnimateColor(UIWidget widget)
    {
        // The widget starts fully transparent and tweens back to its original colour.
        Color c = widget.color;
        widget.color = new Color(c.r, c.g, c.b, 0f);
        TweenColor tc = TweenColor.Begin(widget.gameObject, animSpeed, c);
        tc.method = UITweener.Method.EaseOut;
    }

    // Animate the position of the label list
    void AnimatePosition(UIWidget widget, bool placeAbove, float bottom)
    {
        // The widget starts at `bottom` when opening above, or at y 0 otherwise, and tweens back
        // to its laid-out position.
        Vector3 pos = widget.cachedTransform.localPosition;
        Vector3 from = placeAbove ? new Vector3(pos.x, bottom, pos.z) : new Vector3(pos.x, 0f, pos.z);

        widget.cachedTransform.localPosition = from;

        GameObject go = widget.gameObject;
        TweenPosition tp = TweenPosition.Begin(go, animSpeed, pos);
        tp.method = UITweener.Method.EaseOut;
    }

    // Animate the scale of the label list
    void AnimateScale(UIWidget widget, bool placeAbove, float bottom)
    {
        // The widget starts squashed to one row's height (font size × `textScale` plus twice
        // `mBgBorder`) and tweens back to its full scale. When placed above, its position is also
        // tweened so the widget grows from the row's end.
        GameObject go = widget.gameObject;
        Transform t = widget.cachedTransform;

        float fontScale = font.size * textScale + mBgBorder * 2f;
        Vector3 localScale = t.localScale;
        t.localScale = new Vector3(localScale.x, fontScale, localScale.z);

        TweenScale tc = TweenScale.Begin(go, animSpeed, localScale);
        tc.method = UITweener.Method.EaseOut;

        if (placeAbove)
        {
            Vector3 pos = t.localPosition;
            t.localPosition = new Vector3(pos.x, pos.y - localScale.y + fontScale, pos.z);

            TweenPosition tp = TweenPosition.Begin(go, animSpeed, pos);
            tp.method = UITweener.Method.EaseOut;
        }
    }

    void Animate(UIWidget widget, bool placeAbove, float bottom)
    {
        AnimateColor(widget);
        AnimatePosition(widget, placeAbove, bottom);
    }

    /// <summary>
    /// Climbs at most four parents, stopping early at a root, then closes every popup list below
    /// that ancestor, this one included.
    /// </summary>
    public void CloseAllPanels(GameObject go)
    {
        for (int i = 0; i < 4; ++i)
        {
            if (go == null) break;
            if (go.transform == null) break;
            if (go.transform.parent == null) break;
            if (go.transform.parent.gameObject == null) break;
            go = go.transform.parent.gameObject;
        }

        if (go == null) return;
        UIScrollingPopupList[] children = go.GetComponentsInChildren<UIScrollingPopupList>();
        foreach (var i in children)
        {
            i.canCloseNow = true;
            i.OnSelect(false);
            i.canCloseNow = false;
        }
    }

    // When the popup list is activated
    void OnClick()
    {
        // If the list is already open or something is missing, the else branch closes it, so
        // clicking toggles.
        if (mChild == null && atlas != null && font != null && items.Count > 0 && parentObject != null)
        {
            mLabelList.Clear();
            CloseAllPanels(transform.gameObject);
            handleEvents = true;

            // Auto-locate the panel responsible for this object
            if (mPanel == null) mPanel = UIPanel.Find(transform, true);

            // Calculate the dimensions of the object triggering the popup list
            var myTrans = transform;
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(myTrans.parent, myTrans);

            // Now's the time to calculate the maximum items the dropdown can fit.
            if (MaxItemsShown < 2)
                MaxItemsShown = 2; // minimum is 2 scrolled up/down (one is visible)
            int itemCount = items.Count;
            if (itemCount > MaxItemsShown)
                itemCount = MaxItemsShown;
            // For example, 10 items with `MaxItemsShown` 6, `fontSize` 20 and `padding.y` 4 give 6
            // × (20 + 8) = 168.
            int listHeight = (int)(itemCount * (fontSize + padding.y * 2));

            UIFactory factory = new UIFactory();
            mChild = new GameObject(name);

            if (myTrans == null || myTrans.parent == null) return;
            int popuphalfwidth = popupwidth / 2;
            // With `popupwidth` 100 and height 168 the rect is at (50, -104), using integer
            // halving of the height, with a 20-unit extra drop.
            Rect popupRect = new Rect(popuphalfwidth, -listHeight / 2 - 20, popupwidth, listHeight);
            // The empty object made above is discarded, and `mChild` becomes the panel returned by
            // the factory, styled from the "UIDropdownBackgroundName" setting.
            Destroy(mChild);
            mChild = factory.Create(gs, "ScrollPanel", myTrans.parent.gameObject, "Dropdown", popupRect, string.Empty, string.Empty, "vertical " + gs.settings.Find("UIDropdownBackgroundName") + " None", new Color(), UIWidget.Pivot.Center, string.Empty, string.Empty);

            if (parentObject != null)
            {
                parentObject.name = "ParentObject";
            }
            GameObject sv = parentObject.FindChild("ScrollPanel");
            mScrollPanel = sv;

            mChild.layer = gameObject.layer;
            Transform t = mChild.transform;
            t.parent = myTrans.parent;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            if (sv != null)
            {
                var sl = sv.transform.localPosition;
                // Moving the scroll panel one unit toward the camera draws it over the dropdown
                // background.
                sv.transform.localPosition = new Vector3(sl.x, sl.y, sl.z - 1);
            }
            // An 8-unit margin used for label line width and collider and highlight widths.
            Vector4 boundarySize = new Vector4(8, 8, 8, 8);

            // Add a sprite used for the selection
            mHighlight = NGUITools.AddSprite(sv, atlas, highlightSprite);
            mHighlight.pivot = UIWidget.Pivot.TopLeft;
            mHighlight.color = highlightColor;

            var hlsp = mHighlight.GetAtlasSprite();
            if (hlsp == null) return;
            float hlspHeight = hlsp.inner.yMin - hlsp.outer.yMin;
            float fontHeight = fontSize;
            float labelWidth = 0f;
            float y = -padding.y;
            List<UILabel> itemLabels = new List<UILabel>();

            // Add each item
            for (int i = 0, imax = items.Count; i < imax; ++i) {

                string s = items[i];
                if (sv == null) continue;
                UILabel lbl = NGUITools.AddWidget<UILabel>(sv);
                lbl.pivot = UIWidget.Pivot.TopLeft;
                lbl.font = font;
                lbl.text = isLocalized && Localization.instance != null ? Localization.instance.Get(s) : s;
                lbl.color = textColor;
                // The two half-width terms cancel for even widths, so x equals `padding.x`. Rows
                // step down by `fontSize` + `padding.y`: with 20 and 4, y runs -4, -28, -52.
                lbl.cachedTransform.localPosition = new Vector3(-popupwidth / 2 + padding.x + popuphalfwidth, y, 0.1f);

                //Support Text that are longer than limit of the popup boxsize
                lbl.shrinkToFit = true;
                // With width 100 this gives 100 - 4 - 8 = 88; longer text shrinks to fit.
                lbl.lineWidth = (int)(popupwidth - padding.x - boundarySize.x);

                lbl.MakePixelPerfect();
                itemLabels.Add(lbl);

                y -= fontHeight;
                y -= padding.y;

                // The label's scale is `fontHeight`, so its relative width times `fontHeight`
                // gives its displayed width.
                labelWidth = Mathf.Max(labelWidth, lbl.relativeSize.x * fontHeight);
                UIEventListener listener = UIEventListener.Get(lbl.gameObject);
                listener.onHover = OnItemHover;
                listener.onPress = OnItemPress;
                listener.onDrag = OnItemDrag;
                listener.onScroll = OnItemScroll;
                listener.parameter = s;

                // Highlight the item if it matches the current one
                if (mSelectedItem == s) Highlight(lbl, true);

                // Add the label to the list of labels
                mLabelList.Add(lbl);               

                // Update the label's scale
                lbl.MakePixelPerfect();
                // Labels are scaled by `fontHeight`, so collider values below are divided by it to
                // stay in local units.
                lbl.cachedTransform.localScale = new Vector3(fontHeight, fontHeight, 1f);
            }

            // The list is never narrower than the trigger's bounds minus the margins on both
            // sides.
            labelWidth = Mathf.Max(labelWidth, bounds.size.x - (boundarySize.x + padding.x) * 2f);
            Vector3 bc = new Vector3(labelWidth * 0.5f / fontHeight, -0.5f, 0f);
            // For example, a width of 120 and `fontHeight` 20 give a box 6 × 1.2 local units, that
            // is 120 × 24. The centre y of -0.5 hangs the box below the top-left pivot.
            Vector3 bs = new Vector3(labelWidth / fontHeight, (fontHeight + padding.y) / fontHeight, 1f);

            for (int i = 0, imax = itemLabels.Count; i < imax; ++i)
            {
                UILabel lbl = itemLabels[i];
                BoxCollider bb = NGUITools.AddWidgetCollider(lbl.gameObject);
                bc.z = bb.center.z;
                bb.center = bc;
                bb.size = bs;
            }

            labelWidth += (boundarySize.x + padding.x) * 2f;
            y -= boundarySize.y;

            // Scale highlight sprite
            mHighlight.cachedTransform.localScale = new Vector3(labelWidth - (boundarySize.x + padding.x) * 2f + (hlsp.inner.xMin - hlsp.outer.xMin) * 2f, fontHeight + hlspHeight * 2, 1f);
            // This assignment replaces the scale set just before, so the highlight ends up
            // `popupwidth` wide and `fontHeight` + 4 tall.
            mHighlight.transform.localScale = new Vector3(popupwidth, fontHeight + 4, 1);

            bool placeAbove = (position == Position.Above);

            if (position == Position.Auto)
            {
                UICamera cam = UICamera.FindCameraForLayer(gameObject.layer);

                if (cam != null)
                {
                    Vector3 viewPos = cam.cachedCamera.WorldToViewportPoint(myTrans.position);
                    // Viewport y counts up from the bottom, so a trigger in the lower half opens
                    // its list above.
                    placeAbove = (viewPos.y < 0.5f);
                }
            }

            if (isAnimated)
            {
                // The start point for the slide-in when the list opens above.
                float dest = y + fontHeight;
                Animate(mHighlight, placeAbove, dest);
                for (int i = 0, imax = mLabelList.Count; i < imax; ++i) Animate(mLabelList[i], placeAbove, dest);
            }

            if (placeAbove)
            {
                // Opening above pushes the dropdown one unit back in z.
                t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, t.localPosition.z + 1);
            }

            if (sv != null)
            {
                var dp = sv.GetComponent<UIDraggablePanel>();
                if (dp != null)
                {
                    // Scrolls back to the first item and enables momentum dragging.
                    dp.ResetPosition();
                    dp.dragEffect = UIDraggablePanel.DragEffect.Momentum;
                }
            }
        }
        else
        {
            // Closes an open list on a second click.
            canCloseNow = true;
            OnSelect(false);
            canCloseNow = false;
        }
    }
}
