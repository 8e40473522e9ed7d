using Domain;
using UnityEngine;

/// <summary>
/// Extension of base UI generator class.
/// </summary>
public class SluggerUIGenNews : BaseUIGen {
  #region Overrides
  public SluggerUIGenNews() {
  }
  /// <summary>
  /// News screen: a text label over most of the panel, prev/next page buttons under it, and a
  /// full-width More News button at the bottom.
  /// </summary>
  public override GameObject CreateUI(GameState gs, string name,
      string header, float height, float width,
      string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center) {
    if (gs == null || string.IsNullOrEmpty(name)) {
      return null;
    }
    GameObject uiObj = base.CreateUI(gs, name, header,
        height, width, layerName, UIWidget.Pivot.Center);
    if (uiObj == null) { return null; }
    GameObject panel = UITools.GetPanel(uiObj);
    if (panel == null) {
      return null;
    }
    var factory = new UIFactory();
    GameObject obj = null;

    this.AddCloseButton(gs, uiObj);

    float sc = UITools.SC(gs);

    float bgShiftX = 0f;
    // Background shift is relative to the buttons, leaving space between the text and the buttons.
    float bgShiftY = this.GetButtonHeight(gs) / 2f;
    float bgWidth = width - 20f * sc;
    // One button height is taken from the text area on top of the 85 scaled units. For example,
    // height 400 at sc 1 with 40-unit buttons gives bgHeight 275 centred at y 20.
    float bgHeight = height - 85f * sc - this.GetButtonHeight(gs);
    Rect panelRect = new Rect(bgShiftX, bgShiftY, bgWidth, bgHeight);

    obj = factory.Create(gs, "Label", uiObj, "TextField", panelRect, string.Empty);
    this.ChangeLabelPivot(obj, "TextField", UIWidget.Pivot.Left);

    // With no parent panel, only the text label is built. The page buttons, handler and More News
    // button are skipped.
    if (!panel.transform.parent) { return uiObj; }

    // By default the buttons are 107 x 50 pixels.
    // Theoretically, we should multiple by sc, but that would only work for
    // iPhone 6S Plus which is 1.625, since the original phones are 1.5 and 1.0.
    float btnX = 0f;
    float btnWidth = 107f;
    float btnHeight = 50f;
    // This uses the same size rule as the leaderboard buttons: [1.4, 1.6) scales 107x50, other
    // scales above 1 use 214x92.
    if (sc >= 1.4 && sc < 1.6) {
      // iPhone 6S Plus screen scale factor.
      btnWidth *= sc;
      btnHeight *= sc;
    } else if (sc > 1.0f) {
      // HiDPI.
      btnWidth = 214f;
      btnHeight = 92f;
    }
    // The buttons hang below the text rect's bottom edge, overlapping it by 4 scaled units.
    float btnY = bgShiftY - bgHeight / 2.0f -
        btnHeight / 2f + 4f * sc;
    obj = factory.Create(gs, "Button", uiObj, "PrevButton",
        new Rect(btnX - width / 4f, btnY,
        btnWidth, btnHeight), string.Empty, string.Empty,
        "PrevButton" + UITools.GetButtonFileSuffix(gs),
        default(Color), UIWidget.Pivot.Center);
    if (obj != null) {
      // Attach a ButtonPageHandler.
      var btn = obj.AddComponent<ButtonPageHandler>();
      btn.name = "PrevButton";
    }

    obj = factory.Create(gs, "Button", uiObj, "NextButton",
        new Rect(btnX + width / 4f, btnY,
            btnWidth, btnHeight), string.Empty, string.Empty,
        "NextButton" + UITools.GetButtonFileSuffix(gs), default(Color), UIWidget.Pivot.Center);
    if (obj != null) {
      // Attach a ButtonPageHandler.
      var btn = obj.AddComponent<ButtonPageHandler>();
      btn.name = "NextButton";
    }

    // Attach the news handler to the panel.
    var handler = panel.AddComponent<NewsScreenHandler>();
    // The handler gets the same rect as the text label.
    handler.PanelRect = panelRect;

    // Add a "More News" button.
    btnY -= btnHeight;
    obj = factory.Create(gs,  "Button", uiObj, "NewsButton",
          new Rect(0f, btnY, width - 20f * sc, this.GetButtonHeight(gs)),
          "More News", "NewsButtonHandler");

    return uiObj;
  }
  #endregion
}
