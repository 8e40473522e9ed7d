/*
 * Builds a small message dialog whose text label starts empty, adds a MessageScreenHandler to the
 * root object, and places an Ok button wired to MessageButtonHandler. The text is not set here.
 */
using Domain;
using UnityEngine;

/// <summary>
/// Extension of base UI generator class for messages.
/// </summary>
public class SluggerUIGenMessage : BaseUIGen {
  #region Overrides
  public SluggerUIGenMessage() {
  }
  public override string GetWidthScale() {
    return "Small";
  }
  public override string GetHeightScale() {
    return "ExtraSmall";
  }
  public override string GetPanelTopScale() {
    return "Medium";
  }
  public override GameObject CreateUI(GameState gs, string name,
      string header, float height, float width,
      string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center) {
    if (gs == null || string.IsNullOrEmpty(name)) {
      return null;
    }
    GameObject uiObj = base.CreateUI(gs, name, header,
        height, width, layerName, headerPivot);
    if (uiObj == null) { return null; }
    GameObject panel = UITools.GetPanel(uiObj);
    if (panel == null) {
      return null;
    }
    var factory = new UIFactory();
    GameObject obj = null;

    // The handler goes on the root UI object rather than on the panel.
    var handler = uiObj.AddComponent<MessageScreenHandler>();

    // Above-the-fold texts.
    float sc = UITools.SC(gs);
    // The label is created with empty text.
    string t = string.Empty;
    obj = factory.Create(gs,  "Label", uiObj, "MessageText",
          new Rect(0f, 5f * sc, width * 0.9f, 100f * sc), t);
    UILabel lbl = GameObjectUtils.GetComponentNamed<UILabel>(obj, "MessageText");
    if (lbl != null) {
      // The wrap width matches the label rect's 0.9 width, cast to int; for width 300 this gives
      // 270. shrinkToFit then scales down text that is too tall.
      lbl.lineWidth = (int)(width * 0.9f);
      lbl.shrinkToFit = true;
      lbl.MakePixelPerfect();
    }
    // Any button based stuff.
    Rect buttonRect = new Rect(0f, -50f * sc,
        this.GetButtonWidth(gs), this.GetButtonHeight(gs));
    // The button reuses the name CloseButton and sits 50*sc below centre.
    obj = factory.Create(gs, "Button", uiObj, "CloseButton", buttonRect,
        "Ok", "MessageButtonHandler");

    return uiObj;
  }
  #endregion
}
