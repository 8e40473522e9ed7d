using Domain;
using UnityEngine;

/// <summary>
/// Extension of base UI generator class.
/// </summary>
public class SluggerUIGenNewGame : BaseUIGen {
  #region Overrides
  public SluggerUIGenNewGame() {
  }
  public override string GetWidthScale() {
    return "Large";
  }
  public override string GetHeightScale() {
    return "Small";
  }
  public override string GetPanelTopScale() {
    return "Large";
  }
  /// <summary>
  /// Builds the new-game menu: a close button and four stacked choices, each with its own object
  /// name and all routed to NewGameButtonHandler. Returns null when gs or name is missing or no
  /// panel exists.
  /// </summary>
  public override GameObject CreateUI(GameState gs, string name,
      string header, float height, float width,
      string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center) {
    if (gs == null || string.IsNullOrEmpty(name)) {
      return null;
    }
    GameObject uiObj = base.CreateUI(gs, name, header, height, width, layerName, headerPivot);
    if (uiObj == null) { return null; }
    GameObject panel = UITools.GetPanel(uiObj);
    if (panel == null) {
      return null;
    }
    var factory = new UIFactory();
    GameObject obj = null;

    // Account for the "header" offset.
    float yShift = GetPanelYShift(gs, height);

    // Add a close button.
    AddCloseButton(gs, uiObj);

    // Place 4 buttons.
    float x = 0f;
    // Header is 40 high, so we need extra padding from the top of the panel.
    float y = (70f + yShift) * UITools.SC(gs);
    float w = 245f * UITools.SC(gs); // Shrunk a bit from the '250'.
    float h = this.GetButtonHeight(gs);
    // A negative step, so each button sits below the one before it.
    float dy = -63f * UITools.SC(gs);

    // A. Vintage HoFer & Stars
    obj = factory.Create(gs,  "Button", uiObj, "VintageHoFButton", new Rect(x, y, w, h),
          "Vintage HOFers & Stars", "NewGameButtonHandler");
    // Only the first button is checked; if it fails, the whole menu call returns null.
    if (obj == null) { return null; }
    y += dy;

    // B. Vintage All Players
    obj = factory.Create(gs,  "Button", uiObj, "VintageAllButton", new Rect(x, y, w, h),
          "Vintage All Players", "NewGameButtonHandler");
    y += dy;

    // C. Modern 2000-Present HoFer & Stars
    obj = factory.Create(gs,  "Button", uiObj, "ModernHoFButton", new Rect(x, y, w, h),
          "Modern HOFers & Stars", "NewGameButtonHandler");
    y += dy;

    // D. Modern 2000-Present All Players
    obj = factory.Create(gs,  "Button", uiObj, "ModernAllButton", new Rect(x, y, w, h),
          "Modern All Players", "NewGameButtonHandler");
    y += dy;

    return uiObj;
  }
  #endregion
}
