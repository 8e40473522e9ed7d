// Stand-in for the NGUI asset (global namespace, as NGUI is): the controls (UIInput, UICheckbox, UISlider,
// UIButton and its helpers, UIEventListener). Not NGUI's code; only the members Card Slugger calls.
// The controls answer the messages NGUI's UICamera sends (OnClick...), here sent by the player.
using UnityEngine;

// Holds the typed text; its label shows the text, or InitialText while the text is empty.
public class UIInput : MonoBehaviour
{
    public UILabel label;
    public Color activeColor = Color.white;
    public bool isPassword;
    string mText = string.Empty;
    string mInitialText = string.Empty;

    // Card Slugger's own addition to its NGUI: the prompt shown while nothing is typed.
    public string InitialText { get { return mInitialText; } set { mInitialText = value ?? string.Empty; Show(); } }
    public string text { get { return mText; } set { mText = value ?? string.Empty; Show(); } }

    public bool selected
    {
        get { return UICamera.selectedObject == gameObject; }
        set
        {
            if (value) UICamera.selectedObject = gameObject;
            else if (selected) UICamera.selectedObject = null;
        }
    }

    void Show()
    {
        if (label != null) label.text = mText.Length > 0 ? mText : mInitialText;
    }
}

// Toggles itself when clicked; the check sprite shows while checked.
public class UICheckbox : MonoBehaviour
{
    public UISprite checkSprite;
    bool mChecked;

    public bool isChecked { get { return mChecked; } set { Set(value); } }

    public void Set(bool state)
    {
        mChecked = state;
        if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
    }

    void Start() { Set(mChecked); }
    void OnClick() { if (enabled) Set(!mChecked); }
}

public class UISlider : MonoBehaviour
{
    public Transform foreground;
    public Transform thumb;
    float mValue = 1f;
    public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.white;
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite, hoverSprite, pressedSprite;
}

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
}

public class UIButtonOffset : MonoBehaviour { }

public class UIButtonKeys : MonoBehaviour { }

public class UIButtonSound : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }
    public AudioClip audioClip;
    public Trigger trigger = Trigger.OnClick;
    public float volume = 1f;

    void OnClick() { if (enabled && trigger == Trigger.OnClick) NGUITools.PlaySound(audioClip, volume); }
}

// Hands the messages its object gets to the delegates set on it.
public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public object parameter;
    public BoolDelegate onHover, onPress;
    public VectorDelegate onDrag;
    public FloatDelegate onScroll;

    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnScroll(float delta) { if (onScroll != null) onScroll(gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}
