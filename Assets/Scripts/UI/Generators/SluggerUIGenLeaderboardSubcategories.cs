/*
 * Builds the leaderboard subcategory screen: a close button, a black list background, Prev and
 * Next page buttons below it, and a hard-clipped list container. A LeaderboardSubcategoryHandler
 * on the panel gets the same rect used for the background, so the list layout and the clip region
 * share one geometry. A null base UI, panel or background makes the method return null; a panel
 * without a parent, or a failed container, returns the UI unfinished.
 */
using Domain;
using UnityEngine;

public class SluggerUIGenLeaderboardSubcategories : BaseUIGen {
  #region Overrides
  public SluggerUIGenLeaderboardSubcategories() {
  }
  public override string GetWidthScale() {
    return "ExtraLarge";
  }
  public override string GetHeightScale() {
    return "Large";
  }
  public override string GetPanelTopScale() {
    return "Medium";
  }
  public override GameObject CreateUI(GameState gs, string name,
      string header, float height, float width,
      string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center) {
    GameObject uiObj = base.CreateUI(gs, name, header,
        height, width, layerName, headerPivot);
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
    float bgShiftY = 0f;
    // The background fills the panel except for 10*sc of width and 85*sc of height; for example,
    // height 500 at sc 1 gives bgHeight 415.
    float bgWidth = width - 10f * sc;
    float bgHeight = height - 85f * sc;
    Rect panelRect = new Rect(bgShiftX, bgShiftY, bgWidth, bgHeight);
    GameObject listBg = factory.Create(gs, "Sprite", uiObj, "ListBackground",
        panelRect, string.Empty, string.Empty, "BlackBox",
        default(Color), UIWidget.Pivot.Center);
    if (listBg == null) { return null; }

    // Without a parent there is nowhere to attach the clipping container, so the screen is
    // returned with no page buttons and no handler.
    if (!panel.transform.parent) { return uiObj; }

    // By default the buttons are 107 x 50 pixels.
    // Theoretically, we should multiple by sc, but that would only work for
    // iPhone 6S Plus which is 1.625, since the original phones are 1.5 and 1.0.
    float buttonX = 0f;
    float buttonWidth = 107f;
    float buttonHeight = 50f;
    // For sc 1.5 the buttons become 160.5 x 75; any other sc above 1.0 uses a fixed 214 x 92, and
    // sc 1.0 keeps 107 x 50.
    if (sc >= 1.4 && sc < 1.6) {
      // iPhone 6S Plus screen scale factor.
      buttonWidth *= sc;
      buttonHeight *= sc;
    } else if (sc > 1.0f) {
      // HiDPI.
      buttonWidth = 214f;
      buttonHeight = 92f;
    }
    // This puts button centres half a button below the background's bottom edge, raised 4*sc to
    // overlap it: for example, 0 - 207.5 - 25 + 4 = -228.5.
    float buttonY = bgShiftY - bgHeight / 2.0f -
        buttonHeight / 2f + 4f * sc;
    obj = factory.Create(gs, "Button", uiObj, "PrevButton",
        new Rect(buttonX - width / 4f, buttonY,
        buttonWidth, buttonHeight), string.Empty, string.Empty,
        "PrevButton" + UITools.GetButtonFileSuffix(gs),
        default(Color), UIWidget.Pivot.Center);
    if (obj != null) {
      // Attach a ButtonPageHandler.
      var btn = obj.AddComponent<ButtonPageHandler>();
      btn.name = "PrevButton";
    }

    obj = factory.Create(gs, "Button", uiObj, "NextButton",
        new Rect(buttonX + width / 4f, buttonY,
            buttonWidth, buttonHeight), string.Empty, string.Empty,
        "NextButton" + UITools.GetButtonFileSuffix(gs), default(Color), UIWidget.Pivot.Center);
    if (obj != null) {
      // Attach a ButtonPageHandler.
      var btn = obj.AddComponent<ButtonPageHandler>();
      btn.name = "NextButton";
    }

    // The container is a sibling of the panel, so its own UIPanel clips the list without affecting
    // the dialog.
    obj = NGUITools.AddChild(panel.transform.parent.gameObject);
    if (obj == null) {
      return uiObj;
    }
    var handler = panel.AddComponent<LeaderboardSubcategoryHandler>();
    handler.PanelRect = panelRect;

    obj.name = "ListContainer";
    UIPanel component = obj.AddComponent<UIPanel>();
    component.clipping = UIDrawCall.Clipping.HardClip;
    // The clip rectangle is the background rect widened by 3*sc and shifted right by 1*sc, so the
    // list edges are not cut against the border.
    component.clipRange = new Vector4(
        panelRect.x + 1f * sc, panelRect.y,
        panelRect.width + 3f * sc,
        panelRect.height + 3f * sc);
    component.clipSoftness = new Vector2(2f, 2f);
    Vector3 v = obj.transform.localPosition;
    // Only z is changed, to -20, which moves the clipped list in front of the background.
    component.transform.localPosition = new Vector3(v.x, v.y, -20f);

    return uiObj;
  }
  #endregion
}
