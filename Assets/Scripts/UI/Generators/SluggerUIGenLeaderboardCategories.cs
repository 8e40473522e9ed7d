/*
 * Builds a menu of five leaderboard category buttons stacked top to bottom. Each button uses the
 * same "LeaderboardCategoryHandler". startY is lowered by a fixed step after each button.
 */
using UnityEngine;

public class SluggerUIGenLeaderboardCategories : BaseUIGen {
  public SluggerUIGenLeaderboardCategories() {} // ctor

  public override string GetWidthScale() {
    return "Large";
  } // GetWidthScale

  public override string GetHeightScale() {
    return "Large";
  } // GetHeightScale

  public override string GetPanelTopScale() {
    return "Medium";
  } // GetPanelTopScale

  public override GameObject CreateUI(Domain.GameState gs,
            string name,
            string header,
            float height,
            float width,
            string layerName = "",
            UIWidget.Pivot headerPivot = UIWidget.Pivot.Center) {
    // This goes straight to base.CreateUI, without the gs and name check used by the other
    // generators.
    GameObject go = base.CreateUI(gs, name, header, height, width, layerName, headerPivot);
    if (go == null) {
      return null;
    } // if
    GameObject panelGO = UITools.GetPanel(go);
    if (panelGO == null) {
      return null;
    } // if

    UIFactory factory = new UIFactory();
    GameObject obj = null;

    // adjusts for if user doesn't have enough info for UI with the buttons, textbox, etc.
    float yShift = GetPanelYShift(gs, height);

    // we need to convert from 320x480 iphone space to our desktop
    float platformScale = UITools.SC(gs);

    // With a scale above 1 the top moves up (scale - 1) × 5 more, e.g. scale 2 and yShift 0 give
    // 210 + 5 = 215.
    float startY = (105.0f * platformScale) + yShift;
    if (platformScale > 1f) {
      startY += (platformScale-1f)*5.0f;
    }
    float startX = 0.0f;
    float rectWidth = GetButtonWidth(gs);
    float rectHeight = GetButtonHeight(gs);
    // anomaly: adjacent buttons 
    float adjacentButtonY = -65.0f * platformScale;

    AddCloseButton(gs, go);


    // Buttons are 65 × scale apart, so at scale 1 and yShift 0 they sit at 105, 40, -25, -90 and
    // -155.
    obj = factory.Create(
      gs, "Button", go, "VintageHoFButton",
      new Rect(startX, startY, rectWidth, rectHeight),
      "Vintage HOFers & Stars", "LeaderboardCategoryHandler");
    startY = startY + adjacentButtonY;

    obj = factory.Create(gs, "Button", go, "VintageAllButton",
                         new Rect(startX, startY, rectWidth, rectHeight),
                         "Vintage All Players", "LeaderboardCategoryHandler");

    startY = startY + adjacentButtonY;

    obj = factory.Create(
      gs, "Button", go, "ModernHoFButton",
      new Rect(startX, startY, rectWidth, rectHeight),
      "Modern HOFers & Stars", "LeaderboardCategoryHandler");
    startY = startY + adjacentButtonY;

    obj = factory.Create(gs, "Button", go, "ModernAllButton",
                         new Rect(startX, startY, rectWidth, rectHeight),
                         "Modern All Players", "LeaderboardCategoryHandler");

    startY = startY + adjacentButtonY;

    obj = factory.Create(gs, "Button", go, "OverallButton",
                         new Rect(startX, startY, rectWidth, rectHeight),
                         "Points Leader Boards", "LeaderboardCategoryHandler");
    startY = startY + adjacentButtonY;

    // Only the last button's result is checked; earlier failures pass through.
    if (obj == null) {
      return null;
    }

    return go;
  } // CreateUI
} // SluggerUIGenLeaderboardCategories
