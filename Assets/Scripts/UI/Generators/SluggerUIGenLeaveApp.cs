/*
 * Builds a small dialog telling the user they are about to leave the app, with a close button, a
 * wrapped warning label and a Continue button wired to LeaveAppHandler.
 */
using Domain;
using UnityEngine;

/// <summary>
/// Extension of base UI generator class for leaving the app.
/// </summary>
public class SluggerUIGenLeaveApp : BaseUIGen {
  #region Overrides
  public SluggerUIGenLeaveApp() {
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
    // A missing game state or name returns null before any object is created.
    if (gs == null || string.IsNullOrEmpty(name)) {
      return null;
    }
    // The header is always centred here; the headerPivot argument is not passed on.
    GameObject uiObj = base.CreateUI(gs, name, header,
        height, width, layerName, UIWidget.Pivot.Center);
    if (uiObj == null) { return null; }
    GameObject panel = UITools.GetPanel(uiObj);
    if (panel == null) {
      return null;
    }
    var factory = new UIFactory();
    GameObject obj = null;

    this.AddCloseButton(gs, uiObj, "");

    float sc = UITools.SC(gs);

    // Above-the-fold texts.
    string t = "This will take you outside the\nCardSlugger App.";
    obj = factory.Create(gs,  "Label", uiObj, "LeaveText",
          new Rect(0f, 5f * sc, width * 0.9f, 100f * sc), t);
    UILabel lbl = GameObjectUtils.GetComponentNamed<UILabel>(obj, "LeaveText");
    if (lbl != null) {
      // The wrap width, 0.95 of the panel width, is wider than the label's 0.9-width rect, and
      // shrinkToFit scales the text down if it still overflows.
      lbl.lineWidth = (int)(width * 0.95f);
      lbl.shrinkToFit = true;
      lbl.MakePixelPerfect();
    }

    // Any button based stuff.
    Rect buttonRect = new Rect(0f, -50f * sc,
        this.GetButtonWidth(gs), this.GetButtonHeight(gs));

    // The button sits 50*sc below centre, under the label that starts 5*sc above centre.
    obj = factory.Create(gs, "Button", uiObj, "LeaveButton", buttonRect,
        "Continue", "LeaveAppHandler");

    return uiObj;
  }
  #endregion
}
