/*
 * Builds a paged how-to-play view: a left-pivoted text label that fills the panel, with Prev and
 * Next page buttons under it. A HowToPlayScreenHandler on the panel receives the label's rect as
 * PanelRect. Without a parent above the panel, the method stops once the label is created and adds
 * no buttons or handler.
 */
using UnityEngine;

public class SluggerUIGenHowToPlay : BaseUIGen {
  public SluggerUIGenHowToPlay() {} // ctor

  /// <summary>
  /// Only the width scale is overridden; height and panel-top scales come from the base class.
  /// </summary>
  public override string GetWidthScale() {
    return "Large";
  } // GetWidthScale

  public override GameObject CreateUI(
    Domain.GameState gs,
    string name,
    string header,
    float height,
    float width,
    string layerName = "",
    UIWidget.Pivot headerPivot = UIWidget.Pivot.Center) {
    if ((gs == null) || string.IsNullOrEmpty(name)) {
      return null;
    } // if

    GameObject go = base.CreateUI(gs, name, header, height, width, layerName, UIWidget.Pivot.Center);
    if (go == null) {
      return null;
    } // if
    GameObject panelGO = UITools.GetPanel(go);
    if (panelGO == null) {
      return null;
    } // if

    UIFactory factory = new UIFactory();
    GameObject obj = null;

    AddCloseButton(gs, go);

    // we now need to convert from 320x480 iphone space to our current desktop space
    // the factory uses this space for creating objects, so we need to adjust
    float platformScale = UITools.SC(gs);

    float startX = 0f;
    float startY = 0f;
    float rectWidth = width - 10f*platformScale;
    // The label fills the panel less 85 × scale of height, e.g. height 400 at scale 1 gives a
    // 315-high rect.
    float rectHeight = height - 85f*platformScale; // offset for close button
    Rect rect = new Rect(startX, startY, rectWidth, rectHeight);
    // The label is created with no text.
    obj = factory.Create(gs, "Label", go, "TextField", rect,
                         ""); // url (rules) loaded via config
    ChangeLabelPivot(obj, "TextField", UIWidget.Pivot.Left);

    // With no parent above the panel, the dialog is returned with the label and close button only.
    if (panelGO.transform.parent == null) {
      return go;
    } // if

    // PAGE UP/DOWN BUTTONS
    float buttonX = 0f; // center
    float buttonWidth = 107.0f;
    float buttonHeight = 50.0f;
    // Button sizing follows the same three scale bands: [1.4, 1.6) scales 107 × 50, other scales
    // above 1 get 214 × 92, and the rest keep 107 × 50.
    if ((platformScale >= 1.4) && (platformScale < 1.6)) {
      buttonWidth = buttonWidth * platformScale;
      buttonHeight = buttonHeight * platformScale;
    } else if (platformScale > 1.0f) {
      buttonWidth = 214f;
      buttonHeight = 92f;
    }
    // With rectHeight 315 at scale 1, the buttons sit at -157.5 - 25 + 4 = -178.5, just under the
    // label's bottom edge.
    float buttonY = startY - rectHeight / 2.0f - buttonHeight/2.0f + (4f*platformScale);

    obj = factory.Create(
                         gs, "Button", go, "PrevButton",
                         new Rect(
                          buttonX - width / 4.0f, buttonY,
                          buttonWidth, buttonHeight),
                         "",
                         "",
                         "PrevButton" + UITools.GetButtonFileSuffix(gs));
    // A page handler is attached and the object name is pinned to "PrevButton"; the Next button
    // repeats this.
    if (obj != null) {
      ButtonPageHandler handler = obj.AddComponent<ButtonPageHandler>();
      obj.name = "PrevButton";
    }
    obj = factory.Create(
                         gs, "Button", go, "NextButton",
                         new Rect(
                          buttonX + width / 4.0f, buttonY,
                          buttonWidth, buttonHeight),
                         "",
                         "",
                         "NextButton" + UITools.GetButtonFileSuffix(gs));
    if (obj != null) {
      ButtonPageHandler handler = obj.AddComponent<ButtonPageHandler>();
      obj.name = "NextButton";
    }

    // PAGE HANDLER
    HowToPlayScreenHandler handler2 = panelGO.AddComponent<HowToPlayScreenHandler>();
    // The handler gets the text label's rect as its page bounds.
    handler2.PanelRect = rect;

    return go;
  } // CreateUI
} // SluggerUIGenHowToPlay
