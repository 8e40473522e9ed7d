using Domain;
using UnityEngine;

/// <summary>
/// Extension of base UI generator class for the main menu.
/// </summary>
public class SluggerUIGenMainMenu : BaseUIGen {
  #region Overrides
  public SluggerUIGenMainMenu() {
  }
  public override string GetWidthScale() {
    return "Medium";
  }
  public override string GetHeightScale() {
    return "VerySmall";
  }
  public override string GetPanelTopScale() {
    return "Large";
  }

  /// <summary>
  /// Creates the UI object and adds the background.
  /// </summary>
  /// <returns>The created UI.</returns>
  /// <param name="name">Name.</param>
  /// <param name="header">Header string.</param>
  /// <param name="height">Height of the UIPanel of the returned object.</param>
  /// <param name="width">Width of the UIPanel of the returned object.</param>
  /// <param name="layerName">Layer name. Default is empty.</param>
  /// <param name="headerPivot">Header pivot. Default is center.</param>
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

    // Add main menu handler to the panel object.
    var mainMenu = panel.AddComponent<MainMenuHandler>();

    // Account for the "header" offset.
    float yShift = GetPanelYShift(gs, height);

    // Make sure it goes away when close is clicked.
    this.AddCloseButton(gs, uiObj, "MainMenuCloseHandler");

    float sc = UITools.SC(gs);

    // Place the game logo at the top.
    float iw = 230f * sc;
    float ih = 38f * sc;
    float yTopOfDialog = 8f * sc;
    // Make it a little smaller than the artwork in case it's too big.
    iw *= 0.9f;
    ih *= 0.9f;
    // The logo centre is yTopOfDialog plus half its height below the top edge. For example, height
    // 300 at sc 1 gives ih 34.2 and y = 150 - 17.1 - 8 = 124.9.
    obj = factory.Create(gs, "Sprite", uiObj, "TopName",
        new Rect(-10f * sc, (height / 2f) - (ih / 2f) - yTopOfDialog, iw, ih),
            string.Empty, string.Empty, "TopBarName");
    // A failed logo returns null. The creations after it are not checked.
    if (obj == null) { return null; }

    // Here yShift is inside the scale product, not added after scaling as in the other dialogs.
    float topButtonY = (40f + yShift) * sc;
    // Height is shrunk significantly on Android so that it fits.
    float btnSize = 58f * sc;

    // For example, sc 2 gives 116 - 5 = 111.
    if (sc > 1.0f) {
      // HiDPI.
      btnSize -= 5.0f * (sc - 1.0f);
    }
    float baseballDim = btnSize;

    // The ball centre is half a ball plus 5 scaled units in from the left edge.
    float imageX = -width / 2f + btnSize / 2f + 5f * sc;
    float imageY = topButtonY + 5f * sc;
    // Shrink the button within the height of the button.
    float buttonX = btnSize / 4f + 15f * sc;
    float w = width - (2f * buttonX) - (20f * sc);
    float h = this.GetButtonHeight(gs);
    // Vertical step between the buttons.
    float dy = -63f * sc;

    // New Game button.
    obj = factory.Create(gs, "Button", uiObj, "NewGameButton",
        new Rect(buttonX, topButtonY, w, h),
        "New Game", "ButtonScreenNameHandler");
    // Ball for highlight effect.
    obj = factory.Create(gs, "Sprite", uiObj, "NewGameBall",
        new Rect(imageX, imageY, baseballDim, baseballDim),
        string.Empty, string.Empty, "Baseball");
    // Decrement Y due to sketch.
    imageY += dy;
    topButtonY += dy;

    // Completed games button.
    obj = factory.Create(gs, "Button", uiObj, "CompletedGamesButton",
        new Rect(buttonX, topButtonY, w, h),
        "Completed Games", "ButtonScreenNameHandler");
    // Ball for highlight effect.
    obj = factory.Create(gs, "Sprite", uiObj, "CompletedGamesBall",
        new Rect(imageX, imageY, baseballDim, baseballDim),
        string.Empty, string.Empty, "Baseball");
    imageY += dy;
    topButtonY += dy;

    // Leader board categories
    obj = factory.Create(gs, "Button", uiObj, "LeaderboardCategoriesButton",
        new Rect(buttonX, topButtonY, w, h),
        "Leader Boards", "ButtonScreenNameHandler");
    // Ball for highlight effect.
    obj = factory.Create(gs, "Sprite", uiObj, "LeaderboardCategoriesBall",
        new Rect(imageX, imageY, baseballDim, baseballDim),
        string.Empty, string.Empty, "Baseball");
    imageY += dy;
    topButtonY += dy;

    return uiObj;
  }
  #endregion
}
