/*
 * Builds an overlay ad screen from the base UI and adds a single Play Now button wired to
 * OverlayAdButtonHandler. The button is centred 120 units below the panel centre, and this offset
 * is not scaled by sc.
 */
using Domain;
using UnityEngine;

/// <summary>
/// Extension of base UI generator class.
/// </summary>
public class SluggerUIGenOverlayAd : BaseUIGen {
  #region Overrides
  public SluggerUIGenOverlayAd() {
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

    // Add the "Play Now" button.
    Rect buttonRect = new Rect(0f, 0f - 240f / 2f, this.GetButtonWidth(gs), this.GetButtonHeight(gs));
    // If the button cannot be created, null is returned instead of the partly built UI.
    obj = factory.Create(gs, "Button", uiObj, "PlayButton",
        buttonRect, "Play Now", "OverlayAdButtonHandler");
    if (obj == null) { return null; }

    return uiObj;
  }
  #endregion
}
